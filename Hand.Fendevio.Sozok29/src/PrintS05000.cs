/*
 * Prints the spouse tax reduction statement on one page. The data is the first KSOZK11 row with a
 * non-zero C1 and a C27 of 0, in C1 order. The matching S010001 row is found through the base
 * MatchRows by the spouse's C2. PrintS050F0 and PrintS050F1 inherit this selection unchanged.
 */
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第5表 配偶者の税額軽減額の計算書 (S05000)。配偶者 (KSOZK11 の C27=0 の相続人) の氏名と第1表の金額 (S010001)、
    /// 税額軽減額 (S05000_T_…) を1ページに印字します。第5表の付表 (S050F0・S050F1) も同じデータで、レイアウトだけが違います。
    /// </summary>
    internal class PrintS05000 : SozokuPrintClass
    {
        public PrintS05000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS05000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "KSOZK11";
            this.SortCol = "C1";
        }

        public override void SetSelectedItems()
        {
            DataRow[] spouse = this.DataManager.T.Tables[this.DBID].Select("C1<>0 AND C27=0", this.SortCol);
            // Only the first match is used. With no match, the slot holds null rather than leaving
            // the set empty.
            DataRow[] first = new DataRow[] { spouse.Length > 0 ? spouse[0] : null };
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][] { first, this.MatchRows(first, "C2", "S010001", "C2") };
                // The page count is fixed at 1, whatever the data.
                dc.SetMaxPageNo(1);
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS05000 : SozokuDrawClass
        {
            public DrawS05000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
