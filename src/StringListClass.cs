using System;
using Microsoft.VisualBasic.CompilerServices;

namespace WindowsApplication1
{
    /// <summary>
    /// The game's table of text cells. Length is the last row index, -1 when empty. A list belongs
    /// to the library named Library, which holds it under its own id LibId; ID is its id in the game.
    /// </summary>
    public class StringListClass
    {
        public int ID;
        public string Library = "";
        public int LibId;
        public string[,] Data = new string[0, 0];
        public int Length = -1;

        /// <summary>Appends a row; the table widens to the longest row, with "" in empty cells.</summary>
        public void AddRow(params string[] cells)
        {
            int width = Math.Max(Data.GetLength(1), cells.Length);
            if (Length + 1 >= Data.GetLength(0) | width > Data.GetLength(1))
            {
                string[,] grown = new string[Math.Max(4, (Length + 1) * 2), width];
                for (int row = 0; row < grown.GetLength(0); row++)
                {
                    for (int col = 0; col < width; col++)
                        grown[row, col] = row <= Length & col < Data.GetLength(1) ? Data[row, col] : "";
                }
                Data = grown;
            }
            Length++;
            for (int col = 0; col < cells.Length; col++)
                Data[Length, col] = cells[col];
        }

        /// <summary>The index of the first row whose cell in col holds value as text, -1 when none.</summary>
        public int FindRow(int col, object value)
        {
            return FindRow3(col, value, col, value, col, value);
        }

        /// <summary>The outCol cell of the first row whose cell in col holds value as text, "" when none.</summary>
        public string GetData(int col, object value, int outCol)
        {
            return GetData3(col, value, col, value, col, value, outCol);
        }

        /// <summary>The outCol cell of the first row matching both keys, "" when none.</summary>
        public string GetData2(int col1, object value1, int col2, object value2, int outCol)
        {
            return GetData3(col1, value1, col2, value2, col2, value2, outCol);
        }

        /// <summary>The outCol cell of the first row matching all three keys, "" when none.</summary>
        public string GetData3(int col1, object value1, int col2, object value2, int col3, object value3, int outCol)
        {
            int row = FindRow3(col1, value1, col2, value2, col3, value3);
            if (row == -1)
                return "";
            return Data[row, outCol];
        }

        /// <summary>Writes value into the outCol cell of the first row matching both keys. Every caller passes false for the flag.</summary>
        public void SetData2(int col1, object value1, int col2, object value2, int outCol, object value, bool flag)
        {
            int row = FindRow3(col1, value1, col2, value2, col2, value2);
            if (row > -1)
                Data[row, outCol] = Conversions.ToString(value);
        }

        private int FindRow3(int col1, object value1, int col2, object value2, int col3, object value3)
        {
            string text1 = Conversions.ToString(value1);
            string text2 = Conversions.ToString(value2);
            string text3 = Conversions.ToString(value3);
            for (int row = 0; row <= Length; row++)
            {
                if (Data[row, col1] == text1 && Data[row, col2] == text2 && Data[row, col3] == text3)
                    return row;
            }
            return -1;
        }
    }
}
