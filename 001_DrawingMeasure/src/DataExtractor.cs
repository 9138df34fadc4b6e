/*
 * Turns the measurements stored in the viewer's library into flat DataDetail records. Each Get
 * method walks Library.Lines or Library.Circles and keeps the entries whose Data.Tag matches a
 * fixed string. For each kept entry it copies a value, its scale text and a fixed title. Polygon
 * entries are read twice, area from Number1/Scale1 and perimeter from Number2/Scale2, so the two
 * polygon arrays line up index by index. Nothing is cached, and each call reads the library as it
 * is at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CompLibViewer
{
    /// <summary>
    /// One extracted measurement: the numeric value, the scale string stored with it, and a display
    /// title set by the extractor.
    /// </summary>
    public class DataDetail
    {
        public double Data;
        public string Scale;
        public string Title;
    }

    public class DataExtractor
    {
        private Viewer m_viewer;
        public DataExtractor(Viewer viewer)
        {
            m_viewer = viewer;
        }
        public DataDetail[] GetAllAngle()
        {
            List<DataDetail> ld = new List<DataDetail>();
            for (int i = 0; i < m_viewer.Library.Lines.Count; i++)
            {
                // The tag test is an ordinal, case-sensitive string comparison, so an entry tagged
                // "angle" is skipped; with no matches the result is an empty array, not null.
                if (m_viewer.Library.Lines[i].Data.Tag == "Angle")
                {
                    DataDetail dt = new DataDetail();
                    dt.Data = m_viewer.Library.Lines[i].Data.Number1;
                    dt.Scale = m_viewer.Library.Lines[i].Data.Scale1;
                    dt.Title = "Angle";
                    ld.Add(dt);
                }
            }
            return ld.ToArray();
        }

        public DataDetail[] GetAllLine()
        {
            List<DataDetail> ld = new List<DataDetail>();
            for (int i = 0; i < m_viewer.Library.Lines.Count; i++)
            {
                if (m_viewer.Library.Lines[i].Data.Tag == "Line")
                {
                    DataDetail dt = new DataDetail();
                    dt.Data = m_viewer.Library.Lines[i].Data.Number1;
                    dt.Scale = m_viewer.Library.Lines[i].Data.Scale1;
                    dt.Title = "Line Distance";
                    ld.Add(dt);
                }
            }
            return ld.ToArray();
        }

        public DataDetail[] GetAllCircle()
        {
            // Unlike the line-based methods there is no tag filter: every circle yields one
            // record, and the array is sized up front from the circle count.
            DataDetail[] ld = new DataDetail[m_viewer.Library.Circles.Count()];
            for (int i = 0; i < ld.Length; i++)
            {
                ld[i] = new DataDetail();
                ld[i].Data = m_viewer.Library.Circles[i].Data.Number1;
                ld[i].Scale = m_viewer.Library.Circles[i].Data.Scale1;
                ld[i].Title = "Circle Radius";
            }
            return ld;
        }

        public DataDetail[] GetAreaPolygon()
        {
            List<DataDetail> ld = new List<DataDetail>();
            for (int i = 0; i < m_viewer.Library.Lines.Count; i++)
            {
                if (m_viewer.Library.Lines[i].Data.Tag == "Polygon")
                {
                    DataDetail dt = new DataDetail();
                    dt.Data = m_viewer.Library.Lines[i].Data.Number1;
                    dt.Scale = m_viewer.Library.Lines[i].Data.Scale1;
                    dt.Title = "Area";
                    ld.Add(dt);
                }
            }
            return ld.ToArray();
        }
        public DataDetail[] GetPremetrPolygon()
        {
            List<DataDetail> ld = new List<DataDetail>();
            for (int i = 0; i < m_viewer.Library.Lines.Count; i++)
            {
                if (m_viewer.Library.Lines[i].Data.Tag == "Polygon")
                {
                    DataDetail dt = new DataDetail();
                    // Same polygon filter as GetAreaPolygon but with the second value pair, so
                    // element k here belongs to the same polygon as element k there.
                    dt.Data = m_viewer.Library.Lines[i].Data.Number2;
                    dt.Scale = m_viewer.Library.Lines[i].Data.Scale2;
                    dt.Title = "perimeter";
                    ld.Add(dt);
                }
            }
            return ld.ToArray();
        }
    }


}
