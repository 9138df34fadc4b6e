/*
 * Holds process-wide defaults for the font, colours and line widths that the measuring tools apply
 * to the shapes and labels they create; Initilize fills them in.
 */
using System;
using System.Drawing;

namespace CompLibViewer.DrawingMeasure
{
        public class DefaultSettings
        {
                public static Font DefaultFont { get; set; }
                public static Single DefaultLineWidth { get; set; }
                public static Color DefaultFontColor { get; set; }
                public static Color DefaultLineColor { get; set; }
                public static Color DefaultConnectorLineColor { get; set; }
                public static Single DefaultConnectorLineWidth { get; set; }

                /// <summary>
                /// Must run before any tool completes a shape. Until then DefaultFont is null and
                /// the colours are Color.Empty, while Lable.ChangeFont reads the font's Name.
                /// </summary>
                public static  void Initilize()
                {
                        DefaultFont = new Font("Arial", 12);
                        DefaultLineWidth = 2;
                        DefaultFontColor = Color.Blue;
                        DefaultLineColor = Color.Blue;
                        DefaultConnectorLineColor = Color.White;
                        DefaultConnectorLineWidth = 1;
                }


        }
}
