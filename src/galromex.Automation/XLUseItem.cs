/*
 * Declares the Excel automation contract ExcelHelper implements: start, open or create a workbook,
 * pick and rename sheets, write cells, save as .xlsx or PDF, then quit.
 */
using System;
using System.Runtime.InteropServices;
namespace galromex.Automation {
	[Guid("0D6F88B3-7329-4ea8-AA27-433A0FE4B19C")]
	public interface XLUseItem {
		bool Start();
		bool OpenXLFile(string file_name);
		bool CreateEmpty();
		bool SelectSheet(int index);
		bool SelectSheet(string sheet_name);
		bool RenameSheet(string original, string new_one);
		bool WriteData(string cellstring, string data);
		bool WriteData(int row_index, int column_index, string data);
		bool xlSave(string file_name, string write_passwd);
		bool pdfSave(string file_name);
		void Quit();
	}
}
