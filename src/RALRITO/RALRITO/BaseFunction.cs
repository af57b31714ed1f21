/*
 * Shared base for report data classes: holds the Oracle connection, service client, a reusable
 * read command and an Excel agent, plus helpers for picker dates and query results.
 */
namespace WPFExcelReport
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.Windows.Controls;

    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand = new OracleCommand();
        public ExcelAgent exAgent;

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            this.exAgent = new ExcelAgent();
        }

        public string GetDate(object sender)
        {
            // Gives 20260101 for 1 January 2026 and an empty string when no date is picked; a
            // sender that isn't a DatePicker throws.
            return ((DatePicker) sender).SelectedDate?.ToString("yyyyMMdd") ?? "";
        }

        public DataSet Connect2Proxy(OracleCommand command)
        {
            DataSet result = new DataSet();
            new OracleDataAdapter(command).Fill(result);
            return result;
        }
    }
}
