/*
 * xUnit tests for RALRITO: one checks that the query binds each filter column of a UI row as a
 * named parameter holding that row's value; the other exports two rows through the in-memory Excel
 * stub and checks the new sheet's cells.
 */
namespace WPFExcelReport
{
    using Microsoft.Office.Interop.Excel;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using Xunit;

    public class RALRITOTests
    {
        [Fact]
        public void QuerySendsTheFilterRowAsTheBindVariables()
        {
            string[] names = { "PI", "KUNDNR", "AGENT", "INVOICE", "STATUS", "FROMDATE", "ENDDATE" };
            DataTable tableUI = new DataTable("UIData");
            foreach (string name in names)
            {
                tableUI.Columns.Add(name, typeof(string));
            }
            DataRow dwUI = tableUI.Rows.Add("1001-5-ACME", "AAA", "AAA", "20001", "J", "20260101", "99999999");
            // The connection has no connection string, yet the test expects an empty DataSet back
            // rather than an exception.
            RALRITOData data = new RALRITOData { OracleDB = new OracleConnection() };

            DataSet result = data.BuildRALRITOData(dwUI);

            Assert.Empty(result.Tables);
            Assert.Equal(names.Length, data.orlReadCommand.Parameters.Count);
            foreach (string name in names)
            {
                // The \b stops a longer name such as :KUNDNR2 from passing for :KUNDNR.
                Assert.Matches(":" + name + @"\b", data.orlReadCommand.CommandText);
                Assert.Equal(dwUI[name], data.orlReadCommand.Parameters[name].Value);
            }
        }

        [Fact]
        public void ExportWritesTheInvoiceRowsFromRowThreeOnTheNewSheet()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>
            {
                { "DocType", "RALRITO" }, { "Company", "INTEX" }, { "ExcelFile", "" },
            };
            // The report takes the data object's ExcelAgent, so the assertions read the workbook
            // that the export writes.
            RALRITOData data = new RALRITOData(dicParamater);
            RALRITOReport report = new RALRITOReport(dicParamater)
            {
                dsSource = new DataSet(),
                PrintType = "OpenExcel",
                exAgent = data.exAgent
            };
            DataTable invoices = report.dsSource.Tables.Add("INVOICE");
            foreach (string column in report.columns)
            {
                invoices.Columns.Add(column);
            }
            for (int row = 1; row <= 2; row++)
            {
                DataRow dataRow = invoices.NewRow();
                foreach (string column in report.columns)
                {
                    // Each cell holds its column name plus its row number, e.g. KDKUNDNA1 in the
                    // first column of row 1.
                    dataRow[column] = column + row;
                }
                invoices.Rows.Add(dataRow);
            }

            report.WriteExcelReport("EXCEL");

            // The export's copy is inserted before the template, so the copy is sheet 1 and the
            // template sheet 2.
            Worksheet sheet = (Worksheet) data.exAgent.workbook.Worksheets[1];
            Worksheet template = (Worksheet) data.exAgent.workbook.Worksheets[2];
            Assert.Equal(22, report.columns.Count);
            // Data row 1 lands on sheet row 3 and data row 2 on row 4; column 22 is the last of
            // the 22 columns.
            Assert.Equal("KDKUNDNA1", ((Range) sheet.Cells[3, 1]).Value2);
            Assert.Equal("COMMISSION2", ((Range) sheet.Cells[4, 22]).Value2);
            for (int col = 1; col <= report.columns.Count; col++)
            {
                Assert.Equal(report.columns[col - 1] + "1", ((Range) sheet.Cells[3, col]).Value2);
                Assert.Equal(report.columns[col - 1] + "2", ((Range) sheet.Cells[4, col]).Value2);
            }
            // Row 5 stays empty, and so does the template's row 3, which shows the writing went
            // only to the copy.
            Assert.Null(((Range) sheet.Cells[5, 1]).Value2);
            Assert.Null(((Range) template.Cells[3, 1]).Value2);
            Assert.True(data.exAgent._app.Visible);
        }
    }
}
