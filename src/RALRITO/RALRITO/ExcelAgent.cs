/*
 * Drives one Excel application: Open loads a template, CreateNewSheet clones its first sheet under
 * a new name and saves, and SetCellValue writes into the clone; each call needs the workbook or
 * sheet the one before it set.
 */
namespace WPFExcelReport
{
    using Microsoft.Office.Interop.Excel;
    using System;

    public class ExcelAgent
    {
        public Application _app = new Application();
        public string strExcelFile;
        public Workbook workbook;
        public Worksheet worksheet;

        public void Open(string templatePath)
        {
            this.workbook = this._app.Workbooks.Open(templatePath);
        }

        public void CreateNewSheet(string filename, string docType, string sheetName, string reserved1, string reserved2)
        {
            Worksheet template = (Worksheet) this.workbook.Worksheets[1];
            // The copy goes before the template, so it becomes sheet 1 and the template becomes
            // sheet 2.
            template.Copy(template, Type.Missing);
            this.worksheet = (Worksheet) this.workbook.Worksheets[1];
            this.worksheet.Name = sheetName;
            this.workbook.SaveAs(filename);
        }

        public void SetCellValue(int row, int col, string value, bool reserved)
        {
            ((Range) this.worksheet.Cells[row, col]).Value2 = value;
        }
    }
}
