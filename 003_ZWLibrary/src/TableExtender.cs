/*
 * Fills a drawing table from a DataTable. Row 0 is left as an empty title cell, row 1 holds the
 * column names, and each data row follows below. A progress bar is stepped once per data cell, and
 * the layout is regenerated at the end.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    public static class TableExtender
    {
        /// <summary>
        /// Fills the table from a DataTable, one table column per data column; the table is
        /// expected to start with one column.
        /// </summary>
        public static ErrorStatus Insert (this Table tb, System.Data.DataTable data,Transaction tr, string progressMessage)
        {
            // This inserts one row of height 0.1 at index 1.
            tb.InsertRows(1,0.1,1);
            int rows= data.Rows.Count;
            int columns = data.Columns.Count;
            // The progress total is one step per data cell. A 3×4 DataTable gives 12 steps,
            // matching the bar.Step calls in the nested loop.
            ProgressBar bar = new ProgressBar(progressMessage, rows* columns);

            //插人列
            tb.InsertColumns(1, 1, columns - 1);
            //插人行
            tb.InsertRows(1, 0.1, rows);

            // Cell (0, 0) gets a single empty content entry and no text.
            tb.Cells[0, 0].Contents.Add();
            //输出DataTable列名
            for (int i = 0; i < columns; i++)
            {
                string s = data.Columns[i].ColumnName;
                // Column names go into row 1, one column per DataTable column.
                Cell cell = tb.Cells[1,i];
                cell.Contents.Add();
                cell.Contents[0].TextString = s;
            }
            // Two rows come before the data, so data row i lands in table row i + 2. Data row 0
            // goes to row 2.
            int j = 2;//表头行数
            //输出DataTable内容
            for (int i = 0; i < rows; i++)
            {
                for (int k = 0; k < columns; k++)
                {
                    // Each value is converted with ToString, so the cells hold only text.
                    string s = data.Rows[i][k].ToString();
                    Cell cell = tb.Cells[i + j, k];
                    cell.Contents.Add();
                    cell.Contents[0].TextString = s;
                    bar.Step();
                }
            }

            // The layout is regenerated once after all cells are filled, and only then is the
            // progress bar stopped.
            tb.GenerateLayout();
            bar.Stop();

            return ErrorStatus.OK;
        }
    }
}
