/*
 * Prints CRZ1601 rows in VIEWIDX order, one per page, together with the heir's KSOZK11 row. Each
 * overridden selection first lets the base fill DataRows[0] and the page count, then AppendHeirs
 * adds a second set matched on C2. The two-list overload without a sort reaches the overridden
 * three-argument one, so it also gets heirs.
 */
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続時精算課税の贈与の明細 (CRZ160)。CRZ1601 の行 (C2 が相続人コード) を1ページに1人、氏名 (KSOZK11) と印字します。
    /// 行は基底の選択 ("C2=" など) で選び、その後で DataRows[1] に人の KSOZK11 の行を足します。
    /// </summary>
    internal class PrintCRZ160 : SozokuPrintClass
    {
        public PrintCRZ160(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawCRZ160(id_, "SozokPrn29.dll", dm_));
            this.DBID = "CRZ1601";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems()
        {
            base.SetSelectedItems();
            this.AppendHeirs();
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            base.SetSelectedItems(columnName_, value_);
            this.AppendHeirs();
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            base.SetSelectedItems(columnNameList_, valueList_, sort_);
            this.AppendHeirs();
        }

        private void AppendHeirs()
        {
            foreach (DrawClass dc in this.drawClasses)
            {
                // MatchRows keeps positions, so row i and heir i print on the same page. A row
                // with no matching heir pairs with null, and the page count stays the CRZ1601
                // count.
                dc.DataRows = new DataRow[][] { dc.DataRows[0], this.MatchRows(dc.DataRows[0], "C2", "KSOZK11", "C2") };
            }
        }

        private class DrawCRZ160 : SozokuDrawClass
        {
            public DrawCRZ160(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
