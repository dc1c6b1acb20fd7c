/*
 * Drives Excel through COM interop to fill a workbook and save it. Calls run in order: Start
 * creates the Application, OpenXLFile or CreateEmpty sets books and book, a SelectSheet sets
 * sheets and sheet, WriteData writes to that sheet, xlSave or pdfSave writes the file, and Quit
 * closes and releases everything. Most methods catch exceptions, store the message for
 * GetLastError and return false.
 */
using System;

using Microsoft.Office.Interop.Excel;

using System.Runtime.InteropServices;
using System.Reflection;

namespace galromex.Automation
{
    /// <summary>
    /// Fixed GUID so the class keeps one COM class identifier if it is exposed to COM.
    /// </summary>
    [Guid("601EF975-CFFF-4e87-A5A3-49312972CD19")]
    public class ExcelHelper : XLUseItem
    {
        /// <summary>
        /// COM objects shared between calls, from the Application down to the selected Worksheet;
        /// Quit releases them child first.
        /// </summary>
        private Application app;
        private Workbooks books;
        private Workbook book;
        private Sheets sheets;
        private Worksheet sheet;

        /// <summary>
        /// Holds the latest failure message; a success never clears it, so an older message can
        /// remain after a true return.
        /// </summary>
        protected string error_message = string.Empty;

        #region -------------------------- 생성자 및 내부 함수 ---------------------------

        public ExcelHelper()
        {

        }

        protected void ReleaseCOM(object obj)
        {
            if (obj != null)
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
        }

        public string GetLastError()
        {
            return error_message;
        }

        #endregion

        #region ------------------------------------ 맴버 함수 -----------------------------------

        public bool Start()
        {
            try
            {
                app = new Application();

                // Turning alerts off keeps Excel from showing prompts, such as an overwrite
                // confirmation on SaveAs, that would block an unattended run.
                app.AlertBeforeOverwriting = false;
                app.DisplayAlerts = false;
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }

            return true;
        }

        public bool OpenXLFile(string file_name)
        {
            try
            {
                books = app.Workbooks;

                // Every optional Open argument is Missing.Value, so Excel applies its defaults.
                book = books.Open(file_name, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }

            return true;
        }

        public bool CreateEmpty()
        {
            try
            {
                books = app.Workbooks;

                book = books.Add(Missing.Value);
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }
            return true;
        }


        /// <summary>
        /// The index is zero-based: 0 maps to sheets[1], because Excel collections start at 1.
        /// book.Sheets is read outside the try, so calling this before a workbook exists throws
        /// rather than returning false.
        /// </summary>
        public bool SelectSheet(int index)
        {
            sheets = book.Sheets;

            if (sheets.Count < index)
            {
                error_message = "인덱스에 해당하는 시트가 없습니다";
                return false;
            }

            try
            {
                sheet = sheets[index + 1] as Worksheet;
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }

            return true;
        }

        public bool SelectSheet(string sheet_name)
        {
            sheets = book.Sheets;

            // Walks 1 to Count and takes the first sheet whose name matches ignoring case; no
            // match returns false and leaves error_message as it was.
            for (int i = 1; i < sheets.Count + 1; i++)
            {
                Worksheet sheet_item = sheets[i] as Worksheet;

                if (sheet_item.Name.Equals(sheet_name, StringComparison.CurrentCultureIgnoreCase))
                {
                    sheet = sheet_item;

                    return true;
                }
            }
            return false;
        }

        public bool RenameSheet(string original, string new_one)
        {
            sheets = book.Sheets;

            for (int i = 1; i < sheets.Count + 1; i++)
            {
                Worksheet sheet_item = sheets[i] as Worksheet;

                if (sheet_item.Name.Equals(original, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Renames only the first case-insensitive match; this assignment is outside
                    // any try, so a name Excel refuses raises an exception instead of returning
                    // false.
                    sheet_item.Name = new_one;

                    return true;
                }
            }
            return false;
        }

        public bool WriteData(string cellstring, string data)
        {
            try
            {
                // cellstring is an A1-style reference such as "B3"; a range such as "A1:C2" puts
                // the same text in every cell.
                Microsoft.Office.Interop.Excel.Range range = sheet.get_Range(cellstring, Missing.Value);

                range.Value2 = data;

                ReleaseCOM(range);
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }

            return true;
        }

        public bool WriteData(int row_index, int column_index, string data)
        {
            try
            {
                // Row and column are one-based: (2, 3) writes cell C2.
                sheet.Cells[row_index, column_index] = data;
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }

            return true;
        }

        public bool xlSave(string file_name, string write_passwd)
        {
            try
            {
                // Saves as .xlsx; write_passwd fills the write-reservation password, not the open
                // password, and xlLocalSessionChanges keeps local changes without asking.
                book.SaveAs(file_name, XlFileFormat.xlOpenXMLWorkbook, Missing.Value, write_passwd, Missing.Value, Missing.Value, XlSaveAsAccessMode.xlExclusive, XlSaveConflictResolution.xlLocalSessionChanges, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }

            return true;
        }

        public bool pdfSave(string file_name)
        {
            try
            {
                book.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, file_name, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            catch (Exception e)
            {
                error_message = e.Message;
                return false;
            }

            return true;
        }

        public void Quit()
        {
            try
            {
                ReleaseCOM(sheet);

                ReleaseCOM(sheets);

                // Closes without saving, so writes are lost unless xlSave ran first.
                book?.Close(Microsoft.Office.Core.MsoTriState.msoFalse, Missing.Value, Missing.Value);

                ReleaseCOM(book);

                ReleaseCOM(books);

                // If Start never set app, this throws; the catch records the message and the
                // collection below still runs.
                app.Quit();

                ReleaseCOM(app);
            }
            catch (Exception e)
            {
                error_message = e.Message;
            }

            GC.Collect(0);
        }

        #endregion
    }
}
