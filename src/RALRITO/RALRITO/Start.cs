/*
 * Builds the parameters a report shell would pass, gives them to a new RALRITO view through SetUp,
 * then shows the view as the content of a window titled with its Name.
 */
namespace WPFExcelReport
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.OracleClient;
    using System.Windows;

    // The start: does the report shell's part for this view and no more.
    public static class Start
    {
        /// <summary>
        /// WPF needs its UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            // Throws NullReferenceException if the config has no INTEX connection string.
            dicParamater["OracleDB"] = new OracleConnection(ConfigurationManager.ConnectionStrings["INTEX"].ConnectionString);
            dicParamater["dsParamaters"] = new DataSet();
            dicParamater["proxy"] = new IntexReptServBLClient();
            dicParamater["DocType"] = "RALRITO";
            dicParamater["Company"] = ConfigurationManager.AppSettings["Company"];
            dicParamater["ExcelFile"] = @"VALNOTO\VALNOTOStandard.xls";
            RALRITO view = new RALRITO();
            view.SetUp(dicParamater);
            new Application().Run(new Window { Title = view.Name, Content = view });
        }
    }
}
