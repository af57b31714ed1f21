// Stand-in for Microsoft.Office.Interop.Excel: Excel is a host program that can't be had here.
// Only the members that ExcelAgent and RALRITO.cs call, shaped like the real interop types;
// workbooks, sheets and cells are kept in memory and no file is opened or written.
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections.Generic;

    public class Application
    {
        public bool Visible { get; set; }

        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks
    {
        /// <summary>
        /// Opening ignores the path and gives a new workbook with one empty sheet, unlike Excel,
        /// which reads the file and throws if it can't.
        /// </summary>
        public Workbook Open(string Filename)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        /// <summary>
        /// Saving writes nothing in this stub, unlike Excel, which writes the file.
        /// </summary>
        public void SaveAs(object Filename)
        {
        }
    }

    public class Sheets
    {
        internal List<Worksheet> items = new List<Worksheet>();

        public Sheets()
        {
            this.items.Add(new Worksheet { sheets = this });
        }

        public object this[object Index]
        {
            get { return this.items[(int) Index - 1]; }
        }
    }

    public class Worksheet
    {
        internal Sheets sheets;
        internal Dictionary<Tuple<int, int>, object> cells = new Dictionary<Tuple<int, int>, object>();

        public string Name { get; set; }

        public Range Cells
        {
            get { return new Range(this, 0, 0); }
        }

        public void Copy(object Before, object After)
        {
            Worksheet copy = new Worksheet { sheets = this.sheets };
            copy.cells = new Dictionary<Tuple<int, int>, object>(this.cells);
            this.sheets.items.Insert(this.sheets.items.IndexOf((Worksheet) Before), copy);
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly Tuple<int, int> cell;

        internal Range(Worksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.cell = Tuple.Create(row, column);
        }

        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(this.sheet, (int) RowIndex, (int) ColumnIndex); }
        }

        public object Value2
        {
            get
            {
                object value;
                this.sheet.cells.TryGetValue(this.cell, out value);
                return value;
            }
            set
            {
                this.sheet.cells[this.cell] = value;
            }
        }
    }
}
