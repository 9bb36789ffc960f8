/*
 * Selects the Table 12 acquirer rows from S120001 and pairs each one with its KSOZK11 row, one
 * person per page. Every overload goes through SetHeirs after HeirColumn has translated C102= into
 * C2=, so a filter written on the heir code works on this table.
 */
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第12表 農地等についての納税猶予の適用を受ける特例農地等の明細書 (S12000)。特例農地等の取得者
    /// (S120001、C2 が相続人コード) を1ページに1人、氏名 (KSOZK11) と並べて印字します。
    /// プレビューは相続人コードを "C102=" で渡すので、相続人コードの列 C2 に読み替えます。
    /// </summary>
    internal class PrintS12000 : SozokuPrintClass
    {
        public PrintS12000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS12000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S120001";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems()
        {
            this.SetHeirs("C2<>0");
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            // For example, ("C102=", 5) becomes the filter C2=5.
            this.SetHeirs(this.HeirColumn(columnName_) + value_);
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            List<string> columns = new List<string>();
            if (columnNameList_ != null)
            {
                foreach (string column in columnNameList_)
                {
                    columns.Add(this.HeirColumn(column));
                }
            }
            string filter = this.MakeConditionStringFromList(columns, valueList_);
            // When no condition results, the method falls back to all rows that have a heir code,
            // the same as the parameterless overload.
            this.SetHeirs(filter == string.Empty ? "C2<>0" : filter);
        }

        /// <summary>
        /// 相続人コードの列 ("C102=" は "C2=") に読み替えます。
        /// </summary>
        private string HeirColumn(string columnName_)
        {
            // Any other column name passes through unchanged.
            return columnName_ == "C102=" ? "C2=" : columnName_;
        }

        private void SetHeirs(string filter_)
        {
            DataRow[] rows = this.DataManager.T.Tables[this.DBID].Select(filter_, this.SortCol);
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][] { rows, this.MatchRows(rows, "C2", "KSOZK11", "C2") };
                // The page count equals the row count because each acquirer gets one page; with no
                // rows it is 0.
                dc.SetMaxPageNo(rows.Length);
            }
        }

        private class DrawS12000 : SozokuDrawClass
        {
            public DrawS12000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
