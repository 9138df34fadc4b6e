/*
 * Holds a square structuring element of m_size by m_size bytes, stored row by row in one array,
 * where cells equal to Value count as set. create_Wizard builds a square, a disc, a middle row, a
 * middle column, or one of several fixed 3×3 patterns. Import_Matrix loads an element from a byte
 * array or a digit string. The element can be exported as the same array, a 2-D copy, or a digit
 * string. T_DrawLine uses the Circle form as its line stamp.
 */
using System;

namespace ImageLib
{
    /// <summary>
    /// Klasa wykorzystywana przy elementach strukturalnych
    /// </summary>
    public class T_StructureElement
    {
        /// <summary>
        /// Tablica wartości
        /// </summary>
        private byte[] bufer;
        /// <summary>
        /// Tablica 2 D
        /// </summary>
        private double[,] radian;
        //wymiar
        private int m_size;
        /// <summary>
        /// Value that marks a set cell; create_Wizard takes it from value_ except for the fixed
        /// patterns, and both importers set it to 1.
        /// </summary>
        private byte m_value;
        /// <summary>
        /// Wartość bitu ustawionego w elemencie
        /// </summary>
        public byte Value
        {
            get { return this.m_value; }
        }
        /// <summary>
        /// Wymair
        /// </summary>
        public int Size
        {
            get { return this.m_size; }
        }
        /// <summary>
        /// Pobieranie bufora
        /// </summary>
        public byte[] GetBufer
        {
            get { return this.bufer; }
        }
        
        /// <summary>
        /// Tworzenie
        /// </summary>
        /// <param name="type">Typ elementu strukturalnego</param>
        /// <param name="size_">Rozmiar elmentu strukturalnego</param>
        public void Wizard(EnumStructureElementType type, int size_)
        {
            this.create_Wizard(type, size_, 1);
        }

        public T_StructureElement()
        { 
            
        }
        public T_StructureElement(EnumStructureElementType type, int size_)
        {
            this.create_Wizard(type, size_, 1);
        }

        public T_StructureElement(EnumStructureElementType type, int size_,byte value_)
        {
            this.create_Wizard(type, size_, value_);
        }

        /// <summary>
        /// Importowanie elementu strukturalnego w postaci tablicy liczb
        /// </summary>
        /// <param name="matrix">Tablica liczb</param>
        /// <returns>Prawda</returns>
        public bool Import_Matrix(byte[] matrix)
        {
            // Size is the truncated square root of the length, e.g. 9 gives 3; a length that is
            // not a perfect square still keeps every byte in bufer.
            int length = matrix.Length;
            m_size = (int)System.Math.Sqrt(length);
            this.bufer = new byte[length];
            this.m_value = 1;

            for (int i = 0; i < length; i++)
            {
                this.bufer[i] = matrix[i];
            }
            return true;
        }
        /// <summary>
        /// Eksportowanie elementu strukturalnego w postaci tablicy liczb
        /// </summary>
        public byte[] Export_Matrix()
        {
            // Returns the internal array itself, so changes by the caller alter this element.
            return this.bufer;
        }
        /// <summary>
        /// First index is the row, second the column; only the first m_size*m_size bytes are used.
        /// </summary>
        public byte[,] Export_2DMatrix()
        {
            byte[,] matrix = new byte[m_size, m_size];

            int p = 0;
            for (int j = 0; j < m_size; j++)
            {
                for (int i = 0; i < m_size; i++)
                {
                    matrix[j, i] = this.bufer[p];
                    p++;
                }
            }
            return matrix;
        }
        /// <summary>
        /// Importowanie elementu strukturalnego w postaci ciągu cyfr
        /// </summary>
        /// <param name="matrix">Ciąg cyfr</param>
        /// <returns>Prawda</returns>
        public bool Import_Matrix(string matrix)
        {
            // Each character is parsed as one digit, e.g. "010111010" fills a 3×3 element; a
            // non-digit makes Byte.Parse throw FormatException.
            int length = matrix.Length;

            m_size = (int)System.Math.Sqrt(length);
            this.bufer = new byte[length];
            this.m_value = 1;
            for (int i = 0; i < length; i++)
            {
                this.bufer[i] = System.Byte.Parse(matrix[i].ToString());
            }

            return true;
        }
        /// <summary>
        /// Eksportowanie elementu strukturalnego w postaci ciągu cyfr
        /// </summary>
        public string Export_MatrixString()
        {
            // Values above 9 produce more than one character, so only elements holding 0–9 read
            // back the same through Import_Matrix(string).
            string text = "";
            for (int i = 0; i < this.bufer.Length; i++)
            {
                text += this.bufer[i];
            }
            return text;
        }

        /// <summary>
        /// A fresh buffer starts all zero, so each shape only writes its set cells; a type not
        /// matched below leaves the buffer all zero.
        /// </summary>
        public void create_Wizard(EnumStructureElementType type, int size_, byte value_)
        {
            int Lenght = size_ * size_;
            m_size = size_;
            this.bufer = new byte[Lenght];
            this.radian = new double[2, 360];
            this.m_value = value_;
            int posX, posY;

            if (type == EnumStructureElementType.Squre)
            {
                for (int i = 0; i < Lenght; i++)
                {
                    this.bufer[i] = value_;
                }
                return;
            }



            if (type == EnumStructureElementType.Circle)
            {
                // Cosine and sine for every whole degree, row 0 holding cos and row 1 holding sin.
                for (int i = 0; i < 360; i++)
                {
                    double r = System.Convert.ToDouble(i) * System.Math.PI / 180.0;
                    radian[1, i] = System.Math.Sin(r);
                    radian[0, i] = System.Math.Cos(r);
                }

                // Draws rings of radius 0 to size_/2 around cell (size_/2, size_/2), which fills
                // the disc. Example size 5: radius 2 at 0° hits (4,2), and at 180° it hits (0,2).
                for (int j = 0; j < size_ / 2 + 1; j++)
                {
                    for (int i = 0; i < 360; i++)
                    {
                        posX = System.Convert.ToInt16(System.Math.Truncate(radian[0, i] * j) + size_ / 2);
                        posY = System.Convert.ToInt16(System.Math.Truncate(radian[1, i] * j) + size_ / 2);

                        int surf = posY * size_ + posX;

                        // posX < size_ drops cells past the right edge; this matters for even
                        // sizes, e.g. size 4 puts radius 2 at column 4.
                        if ((posX < size_) && (surf < Lenght) && (surf >= 0)) this.bufer[surf] = value_;
                    }
                }
                return;
            }


            if (type == EnumStructureElementType.HorizontalRectangle)
            {
                // Only the middle row, index size_/2, is set, across all columns.
                posY = size_ / 2;

                for (int i = 0; i < size_; i++)
                {
                    int surf = posY * size_ + i;

                    if ((surf < Lenght) && (surf >= 0)) this.bufer[surf] = value_;
                }
                return;
            }


            if (type == EnumStructureElementType.VerticalRectangle)
            {
                // Only the middle column, index size_/2, is set, down all rows.
                posX = size_ / 2;

                for (int i = 0; i < size_; i++)
                {
                    int surf = i * size_ + posX;

                    if ((surf < Lenght) && (surf >= 0)) this.bufer[surf] = value_;
                }
                return;
            }

            /*
             * Element Strukturalny dla retrunktuacji
             */

            if (type == EnumStructureElementType.HitAndMissStep1)
            {
                string pattern = "011211220";

                // The fixed patterns are always 3×3 with Value 1, whatever size_ and value_ were
                // passed; the buffer is reallocated when size_ was not 3.
                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }

            if (type == EnumStructureElementType.HitAndMissStep2)
            {
                string pattern = "110112022";

                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }

            if (type == EnumStructureElementType.HitAndMissStep3)
            {
                string pattern = "022112110";

                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }

            if (type == EnumStructureElementType.HitAndMissStep4)
            {
                string pattern = "220211011";

                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }

            if (type == EnumStructureElementType.ThiningStep1)
            {
                string pattern = "222010111";

                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }

            if (type == EnumStructureElementType.ThiningStep2)
            {
                string pattern = "102112102";

                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }

            if (type == EnumStructureElementType.ThiningStep3)
            {
                string pattern = "111010222";

                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }

            if (type == EnumStructureElementType.ThiningStep4)
            {
                string pattern = "201211201";

                if (this.bufer.Length != 9) this.bufer = new byte[9];

                this.m_size = 3;
                this.m_value = 1;

                for (int i = 0; i < 9; i++)
                {
                    this.bufer[i] = System.Byte.Parse(pattern[i].ToString());
                }

                return;
            }
        }

    }
}
