/*
 * Keeps only those blobs of a binary image whose shape ratio, built from area S and perimeter P,
 * falls in a percent range and whose area reaches AreaMin. Both methods find objects with
 * T_SearchObj on Copy, a matrix built from bin. Each object is scored, and accepted ones are drawn
 * into a new matrix of bin's size with T_Fill.FillVoid. Copy and the object list are released
 * before returning. The methods differ only in the ratio: 16·S/P² for squares and 4π·S/P² for
 * circles.
 */
using System;

namespace ImageLib.Classes.Binary_Image.Morphology_Detection
{
    public class T_MathMorphologyDetection
    {
        public static T_Matrix_Binary SqureDetection(T_Matrix_Binary bin, int PercentMin, int PercentMax, int AreaMin)
        {
            if(bin == null)
                return null;
            T_Matrix_Binary res = new T_Matrix_Binary(bin.Width, bin.Height);
            T_Matrix_Binary Copy = new T_Matrix_Binary(bin);

            T_ObjectsList oL;
            T_SearchObj search = new T_SearchObj();
            oL = search.SearchObjects(Copy);

            double P, S, C;

            ImageLib.Classes.Editor.T_Fill f = new ImageLib.Classes.Editor.T_Fill();
            for(int i = 0; i < oL.Count; i++)
            {
                S = oL[i].area;
                P = oL[i].perimeter;
                // Objects with zero perimeter are skipped, which keeps the division defined.
                if(P != 0)
                {
                    // A square of side a has S = a² and P = 4a, so 16·S/P² is 1 and C is 100. A
                    // 10×20 rectangle gives 200·16/3600·100 ≈ 89.
                    C = S * 16 / (P * P);
                    C *= 100;

                    // An exception from FillVoid is caught and ignored, and the loop moves on to
                    // the next object.
                    try
                    {
                        if(C >= PercentMin && C <= PercentMax && S >= AreaMin)
                        {
                            f.FillVoid(ref res, oL[i]);
                        }
                    }
                    catch { }
                }
            }

            Copy.Dispose();
            Copy = null;
            oL.Clear();
            oL = null;

            return res;
        }
        public static T_Matrix_Binary CircleDetection(T_Matrix_Binary bin, int PercentMin, int PercentMax, int AreaMin)
        {
            if(bin == null)
                return null;
            T_Matrix_Binary res = new T_Matrix_Binary(bin.Width, bin.Height);

            T_Matrix_Binary Copy = new T_Matrix_Binary(bin);

            T_ObjectsList oL;
            T_SearchObj search = new T_SearchObj();
            oL = search.SearchObjects(Copy);

            double P, S, C;

            ImageLib.Classes.Editor.T_Fill f = new ImageLib.Classes.Editor.T_Fill();
            for(int i = 0; i < oL.Count; i++)
            {
                S = oL[i].area;
                P = oL[i].perimeter;
                if(P != 0)
                {
                    // A circle of radius r has S = πr² and P = 2πr, so 4πS/P² is 1 and C is 100. A
                    // square scores about 79.
                    C = 4 * Math.PI * S / (P * P);
                    C *= 100;

                    try
                    {
                        if(C >= PercentMin && C <= PercentMax && S >= AreaMin)
                        {
                            f.FillVoid(ref res, oL[i]);
                        }
                    }
                    catch { }
                }
            }

            Copy.Dispose();
            Copy = null;
            oL.Clear();
            oL = null;

            return res;
        }
    }
}
