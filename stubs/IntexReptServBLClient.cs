// Stand-in for the client of the INTEX report service, a server that can't be had here.
// RALRITO only hands it on, so the type is all it needs.
namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
    }
}
