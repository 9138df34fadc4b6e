/*
 * Erases white objects from binary matrices by flood-filling from a seed pixel and zeroing every
 * 8-connected pixel of that object. Objects can be chosen by a list entry, by area threshold, by
 * coordinates, or as everything touching the image border. The RemoveObject and RemoveBorders
 * methods copy the input and work on the copy, while the ...Void methods change the given matrix
 * in place. The fill state (dimensions, buffer pointer, seed value, stack) is kept in fields
 * shared by RemoveObjectVoid and testPoint.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ImageLib.Classes.Binary_Image
{
    public class T_RemoveObject
    {
        private const byte FALSE = 0;
        private const byte TRUE = 255;
        private int W, H;
        private unsafe byte* start;
        private int Lenght;
        private byte objectValue;
        private Stack<Point> m_stack;

        public unsafe T_RemoveObject()
        {
            this.m_stack = new Stack<Point>();
            this.start = null;
            this.Lenght = 0;
            this.objectValue = 0;
        }
        ~T_RemoveObject()
        {
            m_stack.Clear();
            m_stack = null;
        }

        /// <summary>
        /// Erases every object whose area is at most Area and also deletes those entries from list.
        /// Example: with Area = 10, an object of area 10 goes and one of area 11 stays.
        /// </summary>
        public T_Matrix_Binary RemoveObject(T_Matrix_Binary matrix, ref T_ObjectsList list, int Area)
        {
            T_Matrix_Binary output = new T_Matrix_Binary(matrix);

            // Pixels for all matching entries are erased before any entry leaves the list, so this
            // loop sees the list unchanged.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].area <= Area)
                {
                    this.RemoveObjectVoid(output, list[i]);
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].area <= Area)
                {
                    // i-- makes the next iteration examine the same index again, where the entry
                    // after the removed one is expected.
                    list.Remove(i);
                    i--;
                }
            }
            return output;
        }
        public T_Matrix_Binary RemoveObject(T_Matrix_Binary matrix, T_Object obj)
        {
            T_Matrix_Binary output = new T_Matrix_Binary(matrix);
            RemoveObjectVoid(output, obj);            
            return output;
        }
        public T_Matrix_Binary RemoveObject(T_Matrix_Binary matrix, int x, int y)
        {
            T_Matrix_Binary output = new T_Matrix_Binary(matrix);
            RemoveObjectVoid(output, x, y);
            return output;
        }
        /// <summary>
        /// Uses the object's StartPoint2 as the fill seed, so that point must lie on the object.
        /// </summary>
        public void RemoveObjectVoid(T_Matrix_Binary matrix, T_Object obj)
        {
            this.RemoveObjectVoid(matrix, obj.StartPoint2.X, obj.StartPoint2.Y);
        }
        public T_Matrix_Binary RemoveBorders(T_Matrix_Binary matrix)
        {
            T_Matrix_Binary output = new T_Matrix_Binary(matrix);

            this.RemoveBordersVoid(output);
            
            return output;
        }
        /// <summary>
        /// Scans the top row, bottom row, left column and right column in turn. Each white pixel
        /// found seeds a fill that clears its whole object. Pixels already cleared read 0, so later
        /// scans skip them.
        /// </summary>
        public unsafe void RemoveBordersVoid(T_Matrix_Binary matrix)
        {
            byte* tempAdr=matrix.Adr;
             byte* current;
             current=tempAdr;

             int w=matrix.Width;
             int h=matrix.Height;

             for (int i = 0; i < w; i++)
             {
                 if (*current == TRUE)
                 {
                     this.RemoveObjectVoid(matrix, i, 0);
                 }
                 current++;
             }
             // Start of the last row, (h-1)*w bytes into the buffer; the column scans step by w to
             // move down one row.
             current = tempAdr + (h - 1) * w;
             for (int i = 0; i < w; i++)
             {
                 if (*current == TRUE)
                 {
                     this.RemoveObjectVoid(matrix, i, h - 1);
                 }
                 current++;
             }

             current = tempAdr;
             for (int j = 0; j < h; j++)
             {
                 if (*current == TRUE)
                 {
                     this.RemoveObjectVoid(matrix, 0, j);
                 }
                 current+=w;
             }
             current = tempAdr+w-1;
             for (int j = 0; j < h; j++)
             {
                 if (*current == TRUE)
                 {
                     this.RemoveObjectVoid(matrix, w-1, j);
                 }
                 current+=w;
             }
        }

        /// <summary>
        /// Flood fill from (x,y) that zeroes the seed's 8-connected component. It assumes a packed
        /// W*H row-major buffer, and a seed of 0 does nothing.
        /// </summary>
        public unsafe void RemoveObjectVoid(T_Matrix_Binary matrix,int x,int y)
        {
            this.W = matrix.Width;
            this.H = matrix.Height;
            int pos=y*W+x;
            this.start=matrix.Adr;
            this.Lenght = matrix.Lenght;

            if (start[pos]==FALSE) return;

            m_stack.Clear();

            m_stack.Push(new Point(x,y));

            Point p;
            int position = 0;

            byte* output = matrix.Adr;

            // The seed's own value defines the object, so any nonzero seed works. Pushed pixels
            // are marked with value^127 so they are not pushed again, and each is set to 0 when
            // popped.
            objectValue = start[pos];
            start[pos]=(byte)(objectValue^127);
            while (m_stack.Count > 0)
            {
                p = m_stack.Pop();
                x = p.X; y = p.Y;

                position = y * W + x;
                output[position] = 0;

                // Boundary checks on x and y keep neighbours on the same image instead of wrapping
                // to the adjacent row.
                if(x>0 && y>0)
                    this.testPoint(x-1,y-1);
                if(x>0)
                    this.testPoint(x-1,y);
                if(y>0)
                    this.testPoint(x,y-1 );
                if (x < W - 1)
                    this.testPoint(x + 1, y);
                if (y < H - 1)
                    this.testPoint(x,y+1 );
                if (x < W - 1 && y < H - 1)
                    this.testPoint(x + 1, y + 1);
                if (x > 0 && y < H - 1)
                    this.testPoint(x - 1, y + 1);
                if (x < W - 1 && y > 0)
                    this.testPoint(x + 1, y - 1);
                
            }
        }

        /// <summary>
        /// Pushes a neighbour only if it still equals the seed value, marking it first.
        /// </summary>
        private unsafe void testPoint(int x, int y)
        {
            int	pos = y*W+x;
	        if ( pos < Lenght && pos >= 0)
            {
		        byte* p = start+pos;
		        if( *p == objectValue ){
			        *p = (byte)(objectValue ^ 127);
			        m_stack.Push(new Point(x, y));
		        }
	        }
        }
    }
}
