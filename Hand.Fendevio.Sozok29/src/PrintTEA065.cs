/*
 * Lets the base class select the TEA0651 rows for each overload. AppendDonees then rewrites every
 * draw class's DataRows so that the selected rows stay at index 0 and the matching KZYUZO1 rows
 * are added at index 1.
 */
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 贈与税の申告書の添付書類のチェック (TEA065)。TEA0651 の行 (C2 が受贈者の番号、C1 の順) を1ページに1人、
    /// 受贈者 (KZYUZO1) の氏名と印字します。行は基底の選択 ("C2=" など) で選び、DataRows[1] に受贈者の行を足します。
    /// </summary>
    internal class PrintTEA065 : SozokuPrintClass
    {
        public PrintTEA065(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawTEA065("TEA065", "SozokPrn29.dll", dm_));
            this.DBID = "TEA0651";
            this.SortCol = "C1";
        }

        public override void SetSelectedItems()
        {
            // The base selection must run first, because AppendDonees reads the DataRows[0] it
            // produces.
            base.SetSelectedItems();
            this.AppendDonees();
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            base.SetSelectedItems(columnName_, value_);
            this.AppendDonees();
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            base.SetSelectedItems(columnNameList_, valueList_, sort_);
            this.AppendDonees();
        }

        private void AppendDonees()
        {
            foreach (DrawClass dc in this.drawClasses)
            {
                // Only DataRows[0] is kept, and any further arrays the base set are replaced. The
                // donee rows are matched through C2 on both tables.
                dc.DataRows = new DataRow[][] { dc.DataRows[0], this.MatchRows(dc.DataRows[0], "C2", "KZYUZO1", "C2") };
            }
        }

        private class DrawTEA065 : SozokuDrawClass
        {
            public DrawTEA065(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
