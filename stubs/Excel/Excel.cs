// Stand-in for Microsoft Excel and its interop assemblies, which cannot be had or run here.
// It holds only what galromex.Automation calls and keeps a workbook in a plain-text layout
// of its own: a first line with the format's name (and, after a tab, the write-reservation
// password), then each sheet's name followed by one line per cell, its address, a tab, its value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// MsoTriState has a single member in this stub.
    /// </summary>
    public enum MsoTriState
    {
        msoFalse = 0
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlOpenXMLWorkbook = 51
    }

    public enum XlSaveAsAccessMode
    {
        xlExclusive = 3
    }

    public enum XlSaveConflictResolution
    {
        xlLocalSessionChanges = 2
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }

    public class Application
    {
        public bool AlertBeforeOverwriting { get; set; }

        public bool DisplayAlerts { get; set; }

        private readonly Workbooks workbooks = new Workbooks();
        private bool quit;

        // Once Excel has quit, its objects can no longer be reached.
        public Workbooks Workbooks
        {
            get
            {
                if (quit)
                {
                    throw new InvalidOperationException("Excel has quit.");
                }

                return workbooks;
            }
        }

        public void Quit()
        {
            quit = true;
        }
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            Workbook book = new Workbook();

            book.Sheets.items.Add(new Worksheet("Sheet1"));

            return book;
        }

        public Workbook Open(string file_name, params object[] options)
        {
            Workbook book = new Workbook();
            Worksheet sheet = null;

            foreach (string line in File.ReadAllLines(file_name).Skip(1))
            {
                int tab = line.IndexOf('\t');

                if (tab < 0)
                {
                    sheet = new Worksheet(line);
                    book.Sheets.items.Add(sheet);
                }
                else
                {
                    sheet.cells[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }

            return book;
        }
    }

    public class Workbook
    {
        public Sheets Sheets { get; } = new Sheets();

        public void SaveAs(object file_name, object file_format, object password, object write_passwd, params object[] options)
        {
            // The password argument is ignored here, unlike Excel, which encrypts the file with
            // it; only the write password is kept, after a tab on the first line.
            Write((string)file_name, file_format + "\t" + write_passwd);
        }

        public void ExportAsFixedFormat(XlFixedFormatType type, object file_name, params object[] options)
        {
            // Writes the plain-text layout under the format's name rather than a PDF, as Excel
            // would.
            Write((string)file_name, type.ToString());
        }

        /// <summary>
        /// Does nothing in this stub; Excel closes the workbook and saves it when asked to.
        /// </summary>
        public void Close(object save_changes, object file_name, object route_workbook)
        {
        }

        private void Write(string file_name, string first_line)
        {
            List<string> lines = new List<string> { first_line };

            foreach (Worksheet sheet in Sheets.items)
            {
                lines.Add(sheet.Name);
                lines.AddRange(sheet.cells.Select(cell => cell.Key + "\t" + cell.Value));
            }

            File.WriteAllLines(file_name, lines);
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> items = new List<Worksheet>();

        public int Count
        {
            get { return items.Count; }
        }

        // Excel counts sheets from 1.
        public object this[object index]
        {
            // Only a number works here; Excel also accepts a sheet's name as the index.
            get { return items[Convert.ToInt32(index) - 1]; }
        }
    }

    public class Worksheet
    {
        internal readonly Dictionary<string, object> cells = new Dictionary<string, object>();

        internal Worksheet(string name)
        {
            Name = name;
            Cells = new Range(this, null);
        }

        public string Name { get; set; }

        public Range Cells { get; }

        public Range get_Range(object cell1, object cell2)
        {
            // cell2 is ignored, unlike Excel, which spans both cells.
            return new Range(this, ((string)cell1).ToUpperInvariant());
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly string address;

        internal Range(Worksheet sheet, string address)
        {
            this.sheet = sheet;
            this.address = address;
        }

        public object Value2
        {
            set { sheet.cells[address] = value; }
        }

        // Cells[row, column] reaches the cell by its A1 address, so column 28 is AB.
        public object this[object row_index, object column_index]
        {
            set
            {
                string column = string.Empty;

                for (int number = Convert.ToInt32(column_index); number > 0; number = (number - 1) / 26)
                {
                    column = (char)('A' + (number - 1) % 26) + column;
                }

                sheet.cells[column + row_index] = value;
            }
        }
    }
}
