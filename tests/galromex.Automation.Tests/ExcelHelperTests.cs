/*
 * Drives ExcelHelper against the text-file Excel stub. Each test starts Excel, opens or creates a
 * workbook, selects a sheet, writes cells, then saves or exports. It reads the written file back
 * line by line to check which sheet was renamed or written and which cells changed. Failures are
 * expected as false returns, with a message left for GetLastError.
 */
using System;
using System.IO;

using Xunit;

namespace galromex.Automation.Tests
{
    public class ExcelHelperTests
    {
        /// <summary>
        /// Each call gives a new random name in the temp folder, so tests never share a file.
        /// </summary>
        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void NewWorkbookIsWrittenRenamedAndSaved()
        {
            string file_name = TempFile();
            ExcelHelper excel = new ExcelHelper();

            Assert.True(excel.Start());
            Assert.True(excel.CreateEmpty());
            Assert.True(excel.SelectSheet(0));
            // Row 2, column 3 turns up as C2 in the saved file.
            Assert.True(excel.WriteData(2, 3, "by position"));
            excel.WriteData("b5", "by address");
            // "sheet1" finds the stub's "Sheet1", so the name lookup ignores case, as "SECOND"
            // does below.
            Assert.True(excel.RenameSheet("sheet1", "Report"));
            Assert.True(excel.xlSave(file_name, "secret"));

            // "b5" is saved as "B5" because the stub upper-cases addresses.
            Assert.Equal(new[] { "xlOpenXMLWorkbook\tsecret", "Report", "C2\tby position", "B5\tby address" }, File.ReadAllLines(file_name));
        }

        [Fact]
        public void ExistingWorkbookIsWrittenAndExportedAsPdf()
        {
            string file_name = TempFile();
            string pdf_name = TempFile();
            File.WriteAllLines(file_name, new[] { "xlOpenXMLWorkbook\t", "First", "A1\tkept", "Second", "B2\told" });
            ExcelHelper excel = new ExcelHelper();

            Assert.True(excel.Start());
            Assert.True(excel.OpenXLFile(file_name));
            // The export writes the whole workbook, so the untouched sheet First appears too.
            Assert.True(excel.SelectSheet("SECOND"));
            Assert.True(excel.WriteData(3, 1, "new"));
            Assert.True(excel.pdfSave(pdf_name));

            Assert.Equal(new[] { "xlTypePDF", "First", "A1\tkept", "Second", "B2\told", "A3\tnew" }, File.ReadAllLines(pdf_name));
        }

        [Fact]
        public void FailedCallsReturnFalseAndSayWhy()
        {
            ExcelHelper excel = new ExcelHelper();
            Assert.True(excel.Start());

            Assert.False(excel.OpenXLFile(TempFile()));
            Assert.NotEqual(string.Empty, excel.GetLastError());

            Assert.True(excel.CreateEmpty());
            // A new workbook has one sheet, and index 1 fails as well, so SelectSheet counts from
            // 0.
            Assert.False(excel.SelectSheet(2));
            Assert.Equal("인덱스에 해당하는 시트가 없습니다", excel.GetLastError());
            Assert.False(excel.SelectSheet(1));
            Assert.False(excel.SelectSheet("Missing"));
            Assert.False(excel.RenameSheet("Missing", "Other"));

            ExcelHelper unopened = new ExcelHelper();
            Assert.True(unopened.Start());
            // After Quit the stub's Workbooks getter throws, which CreateEmpty has to turn into
            // false.
            unopened.Quit();
            Assert.False(unopened.CreateEmpty());
        }
    }
}
