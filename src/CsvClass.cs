/*
 * Reads comma-separated text from a file or a string into a rectangular grid of strings, serves
 * single cells, and writes the grid back out as text. Loading takes two passes: a sizing pass
 * counts the rows and the widest row, the grid is allocated and filled with empty strings, and
 * then a second pass splits each line and stores its fields. Every comma is treated as a field
 * separator. The file constructor runs both passes in that order, because LoadCsvData writes into
 * a grid it does not allocate itself.
 */
using System;
using System.Linq;
using System.IO;

namespace AutoPresentation
{
    class CsvClass
    {
        public int NumberRows { get; set; }
        public int NumberColumns { get; set; }

        /// <summary>
        /// Grid of NumberRows by NumberColumns cells. It stays null until the file constructor or
        /// LoadCsvDataFromString allocates it.
        /// </summary>
        string[,] csvData;

        /// <summary>
        /// Leaves the sizes at zero and the grid unallocated. Call LoadCsvDataFromString before
        /// reading cells; LoadCsvData on its own has no grid to write into.
        /// </summary>
        public CsvClass() { }

        public CsvClass(string fileName)
        {
            int rows, cols;

            GetCsvSize(fileName, out rows, out cols);

            NumberRows = rows;
            NumberColumns = cols;

            csvData = new string[NumberRows, NumberColumns];

            // Rows shorter than the widest one are never written past their last field, so
            // pre-filling keeps those cells as "" instead of null.
            for (int i = 0; i < NumberRows; i++)
                for (int j = 0; j < NumberColumns; j++)
                    csvData[i, j] = "";

            LoadCsvData(fileName);
        }

        /// <summary>
        /// Counts every line as a row, blank ones included, and takes columns as the largest comma
        /// count plus one. Example: lines "a,b", "", "c,d,e" give rows 3 and cols 3.
        /// </summary>
        public void GetCsvSize(string fileName, out int rows, out int cols)
        {
            rows = 0;
            cols = 0;

            StreamReader reader = new StreamReader(fileName);

            string fullText = "";
            int currentCols = 0;
            int curIndex = 0;

            while (!reader.EndOfStream)
            {
                fullText = reader.ReadLine();

                if (fullText != "")
                {
                    currentCols++;

                    // Each pass counts one comma and drops the text up to and including it, so the
                    // loop ends once no comma remains.
                    while (fullText.Contains(','))
                    {
                        currentCols++;
                        curIndex = fullText.IndexOf(',');
                        fullText = fullText.Substring(curIndex + 1);
                    }
                }

                // A blank line still counts as a row, which matches LoadCsvData also advancing
                // curRow on blank lines.
                rows++;

                if (cols < currentCols)
                    cols = currentCols;

                currentCols = 0;
            }

            reader.Close();
        }

        public void GetCsvSizeFromString(string csvContents, out int rows, out int cols)
        {
            rows = 0;
            cols = 0;

            string fullText = "";
            string incomingText = "";
            int currentCols = 0;
            int curIndex = 0;

            // A trailing newline does not add an empty row, because the remaining text becomes ""
            // and the loop stops. Example: "a,b\r\nc\r\n" gives rows 2 and cols 2.
            while (csvContents != "")
            {
                int newLineIndex = csvContents.IndexOf('\n');
                // The line's '\n' (and any '\r' before it) is stripped below, as ReadLine does in
                // the file loader.
                incomingText = newLineIndex < 0 ? csvContents : csvContents.Substring(0, newLineIndex + 1);
                csvContents = newLineIndex < 0 ? "" : csvContents.Substring(newLineIndex + 1);

                fullText = incomingText.TrimEnd('\r', '\n');

                if (fullText != "")
                {
                    currentCols++;

                    while (fullText.Contains(','))
                    {
                        currentCols++;
                        curIndex = fullText.IndexOf(',');
                        fullText = fullText.Substring(curIndex + 1);
                    }
                }

                rows++;

                if (cols < currentCols)
                    cols = currentCols;

                currentCols = 0;
            }
        }

        /// <summary>
        /// Writes into the existing grid and assumes it was sized by GetCsvSize on the same file. A
        /// wider file would index past the grid.
        /// </summary>
        public void LoadCsvData(string fileName)
        {
            StreamReader reader = new StreamReader(fileName);

            string fullText = "";
            int curRow;
            int curCol;
            int curIndex;

            curRow = 0;
            curCol = 0;

            while (!reader.EndOfStream)
            {
                fullText = reader.ReadLine();

                if (fullText != "")
                {
                    while (fullText.Contains(','))
                    {
                        curIndex = fullText.IndexOf(',');
                        csvData[curRow, curCol] = fullText.Substring(0, curIndex);
                        fullText = fullText.Substring(curIndex + 1);
                        curCol++;
                    }
                    // The text after the last comma is the row's final field. A line with no comma
                    // lands entirely in column 0.
                    csvData[curRow, curCol] = fullText;
                }

                curRow++;
                curCol = 0;
            }

            reader.Close();
        }

        public void LoadCsvDataFromString(string csvContents)
        {
            int rows, cols;
            int i, j;

            // The grid is reallocated here, so any previous contents and sizes are replaced.
            GetCsvSizeFromString(csvContents, out rows, out cols);

            NumberRows = rows;
            NumberColumns = cols;

            csvData = new string[NumberRows, NumberColumns];

            for (i = 0; i < NumberRows; i++)
                for (j = 0; j < NumberColumns; j++)
                    csvData[i, j] = "";

            string fullText = "";
            string incomingText = "";
            int curRow;
            int curCol;
            int curIndex;

            curRow = 0;
            curCol = 0;

            while (csvContents != "")
            {
                int newLineIndex = csvContents.IndexOf('\n');
                incomingText = newLineIndex < 0 ? csvContents : csvContents.Substring(0, newLineIndex + 1);
                csvContents = newLineIndex < 0 ? "" : csvContents.Substring(newLineIndex + 1);

                fullText = incomingText.TrimEnd('\r', '\n');

                if (fullText != "")
                {
                    while (fullText.Contains(','))
                    {
                        curIndex = fullText.IndexOf(',');
                        csvData[curRow, curCol] = fullText.Substring(0, curIndex);
                        fullText = fullText.Substring(curIndex + 1);
                        curCol++;
                    }
                    csvData[curRow, curCol] = fullText;
                }

                curRow++;
                curCol = 0;
            }
        }

        public string GetCsvData(int rowIndex, int columnIndex)
        {
            // Only upper bounds are checked. Out-of-range requests return this message text
            // instead of throwing.
            if(rowIndex < NumberRows && columnIndex < NumberColumns && csvData[rowIndex,columnIndex] != null)
                return csvData[rowIndex, columnIndex];
            else
                return "Invalid indexes or data";
        }

        /// <summary>
        /// Counts the commas first, allocates commas+1 slots, and then fills them. Example: "x,,y"
        /// gives ["x", "", "y"], and "" gives [""].
        /// </summary>
        public static string[] GetRowArrayFromString(string csvRowString)
        {
            string[] outArray = { "" };
            string row = csvRowString;
            int numCommas = 0;
            int curIndex = 0;
            int vectorIndex = 0;
            while (row.Contains(','))
            {
                numCommas++;
                curIndex = row.IndexOf(',');
                row = row.Substring(curIndex + 1);
            }

            outArray = new string[numCommas + 1];
            for (int k = 0; k < numCommas + 1; k++)
                outArray[k] = "";

            row = csvRowString;
            while (row.Contains(','))
            {
                curIndex = row.IndexOf(',');
                outArray[vectorIndex] = row.Substring(0, curIndex);
                row = row.Substring(curIndex + 1);
                vectorIndex++;
            }

            outArray[vectorIndex] = row;

            return outArray;
        }

        public void WriteCsvDataToFile(string fileName)
        {
            string outText = ToString();

            // Creates the file or overwrites an existing one.
            StreamWriter writer = new StreamWriter(fileName);

            writer.Write(outText);

            writer.Close();
        }

        /// <summary>
        /// Writes every row at full width, so short rows come out padded with empty fields.
        /// Example: a 3-column grid whose row holds only "c" yields "c,,".
        /// </summary>
        public override string ToString()
        {
            string outText = "";

            for (int i = 0; i < NumberRows; i++)
            {
                for (int j = 0; j < NumberColumns; j++)
                {
                    outText += GetCsvData(i, j);

                    if (j != NumberColumns - 1)
                        outText += ",";
                }

                // Each row, including the last, ends with CRLF.
                outText += "\r\n";
            }

            return outText;
        }
    }
}
