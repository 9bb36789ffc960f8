/*
 * Prints the successive inheritance credit statement with up to two earlier inheritances, one per
 * page. SetSelectedItems decides from four input items whether a second page exists. It then lays
 * the detail rows of S070001 and S070002 into fixed eight-row blocks per page through TabRows and
 * PageRows. At draw time JyokenPrint hides the items of the other inheritance, so both pages share
 * one layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第7表 相次相続控除額の計算書 (S07000)。前の相続は 2 つまで入力でき (項目 S07000_T_2～5 と S07000_T_102～105、
    /// 明細は S070001・S070002 の C1=1 と C1=2)、1ページに1つを印字します。2 つ目は年か金額を入力したときだけ 2 ページ目に。
    /// 明細は各人の取得財産の価額の相続人 (C11&lt;&gt;0、C5 の順) で、1ページに 8 人です。
    /// </summary>
    internal class PrintS07000 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 8;

        public PrintS07000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS07000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S070001";
            this.SortCol = "C5";
        }

        public override void SetSelectedItems()
        {
            // 明細の行は相続人ごとにいつもあるので、2 つ目の前の相続は入力 (年・金額) と控除額の総額で決めます
            bool hasSecond = this.DataManager["S07000_T_102_2_1"].I != 0 || this.DataManager["S07000_T_102_1_5"].C != 0
                || this.DataManager["S07000_T_102_1_6"].C != 0 || this.DataManager["S07000_T_103_1_5"].C != 0;
            // The rows with C1=2 are read even when there is one page; PageRows does not use them
            // then.
            int pages = hasSecond ? 2 : 1;
            DataRow[] second1 = this.TabRows("S070001", 2);
            DataRow[] second2 = this.TabRows("S070002", 2);
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][]
                {
                    this.PageRows(this.TabRows("S070001", 1), second1, pages),
                    this.PageRows(this.TabRows("S070002", 1), second2, pages),
                };
                dc.SetMaxPageNo(pages);
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        /// <summary>
        /// 前の相続 tab_ (1 か 2) の明細の行
        /// </summary>
        private DataRow[] TabRows(string tableId_, int tab_)
        {
            return this.DataManager.T.Tables[tableId_].Select("C11<>0 AND C1=" + tab_, this.SortCol);
        }

        /// <summary>
        /// 1 ページ目に first_、2 ページ目に second_ が来るように、1ページの行数で並べます (入りきらない行は印字しません)。
        /// </summary>
        private DataRow[] PageRows(DataRow[] first_, DataRow[] second_, int pages_)
        {
            // Slots without a row stay null. The length is a multiple of eight, so index 8 starts
            // page 2.
            DataRow[] rows = new DataRow[ROWNUM_PERPAGE * pages_];
            // With 10 rows for the first inheritance, only the first 8 are copied and the other
            // two are not printed. With 3 rows, slots 3 to 7 stay null.
            Array.Copy(first_, rows, Math.Min(first_.Length, ROWNUM_PERPAGE));
            if (pages_ > 1)
            {
                // Copies start at index 8; for example, 5 rows for the second inheritance fill
                // slots 8 to 12.
                Array.Copy(second_, 0, rows, ROWNUM_PERPAGE, Math.Min(second_.Length, ROWNUM_PERPAGE));
            }
            return rows;
        }

        private class DrawS07000 : SozokuDrawClass
        {
            public DrawS07000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
                this.onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            /// <summary>
            /// 前の相続の項目は同じ場所にあり、S07000_T_2～5 は 1 ページ目、S07000_T_102～105 は 2 ページ目だけに印字します。
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                FieldNameClass name = outrec_.FieldName;
                int block;
                if (name.IsItem && name.タグ名 == "S07000" && int.TryParse(name.要素１, out block))
                {
                    // The block number in the first element decides the page. On page 1,
                    // S07000_T_103 has block 103, so true differs from false and the item is
                    // hidden. On page 2, S07000_T_3 is hidden the same way. Items whose element is
                    // not a number are not affected.
                    if ((block >= 100) != (this.CurPageNo == 2))
                    {
                        outrec_.IsPrint = false;
                    }
                }
            }
        }
    }
}
