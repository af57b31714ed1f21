/*
 * Base for report writers, holding the column list, source DataSet, print type and Excel agent;
 * neither constructor sets exAgent, so it must be assigned before WriteExcelReport, which here
 * only makes Excel visible.
 */
namespace WPFExcelReport
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public DataSet dsSource;
        public string PrintType;
        public ExcelAgent exAgent;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }

        public virtual void WriteExcelReport(string fileType)
        {
            this.exAgent._app.Visible = true;
        }
    }
}
