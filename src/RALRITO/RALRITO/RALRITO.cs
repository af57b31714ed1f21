/*
 * A WPF screen that queries invoice positions from Oracle through a proxy, shows them in a grid,
 * and exports the grid rows into a new Excel sheet. SetUp must run first: it stores the connection
 * and proxy, creates the query helper m_Data and builds the UIData schema. Window_Loaded then
 * creates the detached dwUI row. btnQuery_Click copies the filter fields into dwUI and calls
 * RALRITOData.BuildRALRITOData, which calls GetINVOICE. The result is merged into setUI and its
 * INVOICE table is bound to the grid. btnEXCEL_Click hands setUI to RALRITOReport, which writes
 * that same INVOICE table to Excel.
 */
namespace WPFExcelReport
{
    using INTEX.DataBase.Tools;
    using ReflectionStudio.Components.UserControls;
    using ReflectionStudio.Core.Events;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Writes the rows of the INVOICE table in dsSource to an Excel sheet, one cell per name in
    /// columns.
    /// </summary>
    internal class RALRITOReport : BaseReport
    {
        private string ABPAUFFKRS;
        private string ABPAUFFLFD;
        private string ABPAUFFPOS;
        private string CellName = "";
        private string CellValue = "";
        private Dictionary<string, object> dicParamater;
        public DataSet dsResult;
        private string DocType;
        public IntexReptServBLClient proxy;
        public OracleConnection OracleDB;
        public OracleCommand orlReadCommand = new OracleCommand();
        private string strCompany;
        private string strExcelFile;
        public DataSet setUI = new DataSet();

        public RALRITOReport()
        {
        }

        /// <summary>
        /// Throws KeyNotFoundException if DocType, Company or ExcelFile is missing from the
        /// dictionary.
        /// </summary>
        public RALRITOReport(Dictionary<string, object> dicParamater) : base(dicParamater)
        {
            this.DocType = dicParamater["DocType"].ToString().Trim();
            this.strCompany = dicParamater["Company"].ToString().Trim();
            this.strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            // The order of these names sets the sheet column order. Each name must be a column or
            // alias selected by GetINVOICE, otherwise the row lookup in FillInExcelData throws.
            this.columns.Add("KDKUNDNA");
            this.columns.Add("AGENT");
            this.columns.Add("PI");
            this.columns.Add("ADPAY");
            this.columns.Add("VRKWAEHRSL");
            this.columns.Add("RE");
            this.columns.Add("VRPREPOS");
            this.columns.Add("VRKKOMPL");
            this.columns.Add("GU");
            this.columns.Add("GS");
            this.columns.Add("VRPLIEFSCH");
            this.columns.Add("VRPART");
            this.columns.Add("VRPFARBE");
            this.columns.Add("VRQTY");
            this.columns.Add("VRPMEEH");
            this.columns.Add("VRPRICE");
            this.columns.Add("VRPPREH");
            this.columns.Add("INVOICE");
            this.columns.Add("ENDINVOICE");
            this.columns.Add("AGINVOICE");
            this.columns.Add("RATE");
            this.columns.Add("COMMISSION");
        }

        /// <summary>
        /// xStart is the first sheet row and yStart the first column. With xStart 3 and yStart 1,
        /// the first data row fills row 3, columns 1 to 22. If the INVOICE table is absent, or any
        /// lookup fails, the exception is logged and the remaining rows are skipped. Cells already
        /// written stay in the sheet.
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 2, int yStart = 1)
        {
            try
            {
                int row = xStart;
                DataTable table = setSource.Tables["INVOICE"];
                foreach (DataRow dataRow in table.Rows)
                {
                    int col = yStart;
                    foreach (string column in columns)
                    {
                        // DBNull values turn into empty strings here, so NULL results become blank
                        // cells.
                        base.exAgent.SetCellValue(row, col, dataRow[column].ToString(), false);
                        col++;
                    }
                    row++;
                }
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }

        /// <summary>
        /// The fileType argument is not read. The template path is fixed here, replacing the
        /// ExcelFile value taken in the constructor.
        /// </summary>
        public override void WriteExcelReport(string fileType)
        {
            string docType = "RALRITO";
            this.strExcelFile = @"VALNOTO\VALNOTOStandard.xls";
            string templatePath = @"C:\intex.w\Report\" + this.strExcelFile;
            base.exAgent.Open(templatePath);
            base.exAgent.strExcelFile = this.strExcelFile;
            // Month and day are not zero-padded, so the length of this text varies with the date.
            string dateText = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
            string filename = "发票统计" + dateText + ".xls";
            // The sheet name is the short local time with colons removed, so its format follows
            // the current culture.
            string sheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            base.exAgent.CreateNewSheet(filename, docType, sheetName, "", "");
            // Data starts at row 3, column 1 of the new sheet.
            this.FillInExcelData(this.columns, base.dsSource, 3, 1);
            base.WriteExcelReport("OpenExcel");
        }
    }

    public partial class RALRITO : DocumentBase
    {
        private Dictionary<string, object> dicParamater;
        public DataSet dsResult;
        /// <summary>
        /// Both dates stay empty until a picker changes or a query fills in a default. They are
        /// compared as strings against VKPNEUDAT in the SQL.
        /// </summary>
        private string enddate = "";
        private string fromdate = "";
        /// <summary>
        /// Only used as the schema for dwUI. The row from NewRow is never added to this table and
        /// serves purely as a carrier for the query filters.
        /// </summary>
        private DataTable tableUI;
        /// <summary>
        /// m_Data runs queries and is created in SetUp. m_DataX is rebuilt on each export with the
        /// global parameters so it supplies the Excel agent.
        /// </summary>
        private RALRITOData m_Data;
        private RALRITOData m_DataX;
        public IntexReptServBLClient proxy;
        public INTEXDBC INTEXDBC;
        public OracleConnection OracleDB;
        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet setUI = new DataSet();
        private DataRow dwUI;
        public DataRow dwABPOS;
        public DataSet dsParamaters;

        public RALRITO()
        {
            this.InitializeComponent();
            base.Name = "开票情况统计";
        }

        /// <summary>
        /// Exports whatever setUI currently holds, so a query should run first. With an empty setUI
        /// the report finds no INVOICE table, logs the error and leaves the sheet unfilled.
        /// </summary>
        private void btnEXCEL_Click(object sender, RoutedEventArgs e)
        {
            this.m_DataX = new RALRITOData(this.dicParamater);
            this.m_DataX.exAgent._app.Visible = false;
            this.m_DataX.OracleDB = this.OracleDB;
            this.m_DataX.proxy = this.proxy;
            RALRITOReport report = new RALRITOReport(this.dicParamater) {
                dsSource = this.setUI,
                PrintType = "OpenExcel",
                exAgent = this.m_DataX.exAgent
            };
            report.WriteExcelReport("EXCEL");
        }

        /// <summary>
        /// Empty filters are replaced by the sentinel AAA, which the SQL treats as no filter. For
        /// example, a blank PI makes ":PI = 'AAA'" true, so every row passes that condition.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing setUI before the merge stops rows from an earlier query from remaining
                // in the grid.
                this.setUI.Clear();
                this.setUI.AcceptChanges();
                string invoice = this.txtINVOICE.Text.Trim();
                string customer = this.txtKUNDNR.Text.Trim();
                string status = this.cbSTATUS.IsChecked.Value.ToString();
                string pi = this.txtPI.Text.Trim();
                string agent = this.txtAGENT.Text.Trim();
                if (invoice == "")
                {
                    invoice = "AAA";
                }
                // A checked box restricts results to rows whose VRKKOMPL equals J. An unchecked
                // box applies no status filter.
                if (status == "True")
                {
                    this.dwUI["STATUS"] = "J";
                }
                else
                {
                    this.dwUI["STATUS"] = "AAA";
                }
                if (customer == "")
                {
                    customer = "AAA";
                }
                if (pi == "")
                {
                    pi = "AAA";
                }
                if (agent == "")
                {
                    agent = "AAA";
                }
                // The defaults are written back into the fields, so they persist for later queries
                // until a date picker changes them.
                if (this.fromdate == "")
                {
                    this.fromdate = "20000000";
                }
                if (this.enddate == "")
                {
                    this.enddate = "99999999";
                }
                this.dwUI["INVOICE"] = invoice;
                this.dwUI["PI"] = pi;
                this.dwUI["AGENT"] = agent;
                this.dwUI["KUNDNR"] = customer;
                this.dwUI["FROMDATE"] = this.fromdate;
                this.dwUI["ENDDATE"] = this.enddate;
                // If the query fails, BuildRALRITOData returns an empty DataSet, so
                // Tables["INVOICE"] is null and the grid is bound to null.
                this.setUI.Merge(this.m_Data.BuildRALRITOData(this.dwUI));
                this.MasterDg.DataContext = this.setUI.Tables["INVOICE"];
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }

        private void END_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing first means that if GetDate throws, the field stays empty and the next
                // query uses the default upper bound.
                this.enddate = "";
                this.enddate = this.m_Data.GetDate(sender);
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }

        private void FROM_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same reset as for the end date: on failure the next query falls back to the
                // default lower bound.
                this.fromdate = "";
                this.fromdate = this.m_Data.GetDate(sender);
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }

        private void InitDataBinding()
        {
        }

        /// <summary>
        /// Requires the OracleDB, dsParamaters and proxy keys in the dictionary. The UIData columns
        /// match exactly the seven keys GetINVOICE reads from dwUI.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            this.InitializeComponent();
            this.dicParamater = dicParamater;
            this.OracleDB = (OracleConnection) dicParamater["OracleDB"];
            this.dsParamaters = (DataSet) dicParamater["dsParamaters"];
            this.proxy = (IntexReptServBLClient) dicParamater["proxy"];
            this.orlReadCommand = this.OracleDB.CreateCommand();
            this.orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
            this.m_Data = new RALRITOData();
            this.m_Data.OracleDB = this.OracleDB;
            this.m_Data.proxy = this.proxy;
            this.INTEXDBC = new INTEXDBC(this.OracleDB, this.proxy);
            this.tableUI = new DataTable("UIData");
            this.tableUI.Columns.Add("PI", typeof(string));
            this.tableUI.Columns.Add("KUNDNR", typeof(string));
            this.tableUI.Columns.Add("AGENT", typeof(string));
            this.tableUI.Columns.Add("INVOICE", typeof(string));
            this.tableUI.Columns.Add("STATUS", typeof(string));
            this.tableUI.Columns.Add("FROMDATE", typeof(string));
            this.tableUI.Columns.Add("ENDDATE", typeof(string));
        }

        /// <summary>
        /// The handler passes nulls because btnQuery_Click does not use its sender or event
        /// arguments.
        /// </summary>
        private void txtART_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.btnQuery_Click(null, null);
            }
        }

        /// <summary>
        /// dwUI must exist before any query. If SetUp has not created tableUI, NewRow throws, the
        /// error is logged and queries later fail on a null row.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.dwUI = this.tableUI.NewRow();
                this.InitDataBinding();
                this.txtPI.Focus();
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }
    }

    public class RALRITOData : BaseFunction
    {
        public RALRITOData()
        {
        }

        public RALRITOData(Dictionary<string, object> DicGlobalPara) : base(DicGlobalPara)
        {
        }

        /// <summary>
        /// Errors are logged rather than thrown, so callers receive an empty DataSet when
        /// GetINVOICE's result cannot be merged.
        /// </summary>
        public DataSet BuildRALRITOData(DataRow dwUI)
        {
            DataSet result = new DataSet();
            try
            {
                result.Merge(this.GetINVOICE(dwUI));
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
            return result;
        }

        /// <summary>
        /// Builds a fresh command on each call, binds the seven filters, and runs it through
        /// Connect2Proxy. It renames the first result table to INVOICE so the grid binding and the
        /// Excel export can find it.
        /// </summary>
        public DataSet GetINVOICE(DataRow dwUI)
        {
            DataSet result = new DataSet();
            string tableName = "INVOICE";
            string pi = dwUI["PI"].ToString().Trim();
            string agent = dwUI["AGENT"].ToString().Trim();
            string invoice = dwUI["INVOICE"].ToString().Trim();
            string customer = dwUI["KUNDNR"].ToString().Trim();
            string status = dwUI["STATUS"].ToString().Trim();
            string fromDate = dwUI["FROMDATE"].ToString().Trim();
            string endDate = dwUI["ENDDATE"].ToString().Trim();
            try
            {
                this.orlReadCommand = this.OracleDB.CreateCommand();
                // Joins order positions to invoice positions under headers of type RE, and
                // excludes positions with VRPSTORNO J. Subqueries H and G add matching GU and GS
                // positions by referenced invoice, position, order and delivery note. Stored
                // integers are scaled: VRPGESWERT 1234500 becomes INVOICE 1234.5. COMMISSION is 0
                // when VRPVERTNR1 is blank. With a zero rate it is the invoice amount minus the GS
                // amount. Otherwise it is amount times rate, so amount 1000 with VRPPROVP1 500
                // (rate 0.05) gives 50.
                this.orlReadCommand.CommandText = "SELECT D.KDKUNDNA,A.VKPAUFKRS,A.VKPAUFLFD,A.VKPAUFPOS,  A.VKPAUFKRS||'-'||TO_NUMBER(A.VKPAUFLFD)||'-'||TRIM(D.KDKUNDNA) AS PI,  E.GLOAMICUC*0.01 AS ADPAY,B.VRKRENR AS RE,C.VRPREPOS,B.VRKWAEHRSL,  H.VRPRENR AS GU,G.VRPRENR AS GS,C.VRPLIEFSCH,B.VRKKOMPL,C.VRPGESWERT*0.001 AS INVOICE,  C.VRPART,C.VRPFARBE,C.VRPMENGE*0.01 AS VRQTY,C.VRPMEEH,  C.VRPPREIS*0.001 AS VRPRICE,C.VRPPREH,S.VEVERTNA AS AGENT,C.VRPPROVP1*0.0001 AS RATE,  H.VA AS ENDINVOICE,G.VA AS AGINVOICE,  DECODE(C.VRPVERTNR1,'        ',0,(CASE WHEN C.VRPPROVP1=0   THEN C.VRPGESWERT*0.001-G.VA ELSE C.VRPGESWERT*0.001*C.VRPPROVP1*0.0001 END )) AS COMMISSION  FROM VKPOS A,VRKOPF B,VRPOS C,KDSTAMM D,GLOPITEM E,VESTAMM S,  (SELECT A1.VRPAUFKRS,A1.VRPAUFLFD,A1.VRPAUFPOS,A1.VRPLIEFSCH,  A1.VRPRRENR,A1.VRPRREPOS,A1.VRPGESWERT*0.001 AS VA,A1.VRPRENR  FROM VRPOS A1,VRKOPF B1 WHERE A1.VRPMANDANT = B1.VRKMANDANT  AND A1.VRPRENR = B1.VRKRENR AND B1.VRKREART = 'GU' AND A1.VRPSTORNO <>'J') H,  (SELECT A1.VRPAUFKRS,A1.VRPAUFLFD,A1.VRPAUFPOS,A1.VRPLIEFSCH,  A1.VRPRRENR,A1.VRPRREPOS,A1.VRPGESWERT*0.001 AS VA,A1.VRPRENR  FROM VRPOS A1,VRKOPF B1 WHERE A1.VRPMANDANT = B1.VRKMANDANT  AND A1.VRPRENR = B1.VRKRENR AND B1.VRKREART = 'GS' AND A1.VRPSTORNO <>'J') G  WHERE A.VKPMANDANT = C.VRPMANDANT AND A.VKPAUFKRS = C.VRPAUFKRS  AND A.VKPAUFLFD = C.VRPAUFLFD AND A.VKPAUFPOS = C.VRPAUFPOS  AND A.VKPMANDANT = D.KDMANDANT AND A.VKPKUNDNR = D.KDKUNDNR  AND A.VKPMANDANT = E.GLOMANDANT(+) AND RPAD(TO_NUMBER(A.VKPKUNDNR),8,' ') = E.GLOACCOUNT(+)  AND RPAD(A.VKPAUFKRS||TO_NUMBER(A.VKPAUFLFD),10,' ') = E.GLOITEM(+)  AND C.VRPMANDANT = B.VRKMANDANT AND C.VRPRENR = B.VRKRENR  AND B.VRKREART = 'RE' AND C.VRPSTORNO <>'J' AND A.VKPSA <> 'AJ'  AND C.VRPMANDANT = S.VEMANDANT(+) AND C.VRPVERTNR1 = S.VEVERTNR(+)  AND C.VRPRENR = H.VRPRRENR(+) AND C.VRPREPOS = H.VRPRREPOS(+)   AND C.VRPAUFKRS = H.VRPAUFKRS(+) AND C.VRPAUFLFD = H.VRPAUFLFD(+)  AND C.VRPAUFPOS = H.VRPAUFPOS(+) AND C.VRPLIEFSCH = H.VRPLIEFSCH(+)  AND C.VRPRENR = G.VRPRRENR(+) AND C.VRPREPOS = G.VRPRREPOS(+)   AND C.VRPAUFKRS = G.VRPAUFKRS(+) AND C.VRPAUFLFD = G.VRPAUFLFD(+)  AND C.VRPAUFPOS = G.VRPAUFPOS(+) AND C.VRPLIEFSCH = G.VRPLIEFSCH(+)  AND (trim(D.KDKUNDNA) = :KUNDNR OR :KUNDNR = 'AAA' )  AND (A.VKPNEUDAT >= :FROMDATE AND  A.VKPNEUDAT <= :ENDDATE)  AND (A.VKPAUFKRS||'-'||TO_NUMBER(A.VKPAUFLFD)||'-'||TRIM(D.KDKUNDNA) = :PI OR :PI = 'AAA' )  AND (trim(S.VEVERTNA) = :AGENT OR :AGENT = 'AAA' )  AND (B.VRKKOMPL = :STATUS OR :STATUS = 'AAA' )  AND (TO_NUMBER(C.VRPRENR) = :INVOICE OR :INVOICE = 'AAA' )  ORDER BY 1,2,3,4 ";
                // Each parameter is added once even though the SQL names it twice; the provider
                // binds it by name to both places.
                this.orlReadCommand.Parameters.Add("KUNDNR", OracleType.NVarChar).Value = customer;
                this.orlReadCommand.Parameters.Add("FROMDATE", OracleType.NVarChar).Value = fromDate;
                this.orlReadCommand.Parameters.Add("ENDDATE", OracleType.NVarChar).Value = endDate;
                this.orlReadCommand.Parameters.Add("PI", OracleType.NVarChar).Value = pi;
                this.orlReadCommand.Parameters.Add("AGENT", OracleType.NVarChar).Value = agent;
                this.orlReadCommand.Parameters.Add("STATUS", OracleType.NVarChar).Value = status;
                this.orlReadCommand.Parameters.Add("INVOICE", OracleType.NVarChar).Value = invoice;
                DataSet query = this.Connect2Proxy(this.orlReadCommand);
                // The rename is skipped when no table came back, leaving an empty result.
                if (query.Tables.Count > 0)
                {
                    query.Tables[0].TableName = tableName;
                }
                result.Merge(query);
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
            return result;
        }
    }
}
