/*
 * The constructor takes a connection and a service client but stores neither.
 */
namespace INTEX.DataBase.Tools
{
    using System.Data.OracleClient;
    using WPFExcelReport;

    public class INTEXDBC
    {
        public INTEXDBC(OracleConnection OracleDB, IntexReptServBLClient proxy)
        {
        }
    }
}
