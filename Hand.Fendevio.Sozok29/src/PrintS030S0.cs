/*
 * Splits the corrected third table into two draw classes. S030S0 always prints one page with the
 * total row and the first heir. S030S1 is added only when more heirs exist. The remaining heirs
 * are dealt into two column arrays indexed by page, alternating left and right, so each S030S1
 * page shows two people.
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
    /// 第3表 (修正申告用) S030S0 と (続) S030S1。S030S01 の行を1人1列 (修正前・修正申告額・増減) にして、
    /// S030S0 は合計の行 (C1=0) と最初の相続人、S030S1 は残りの相続人を2人ずつ印字します。
    /// </summary>
    internal class PrintS030S0 : SozokuPrintClass
    {
        /// <summary>1ページの人数</summary>
        private const int PERSONS_PERPAGE = 2;

        public PrintS030S0(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS030S0("S030S0", "SozokPrn29.dll", dm_));
            this.DBID = "S030S01";
            this.SortCol = "C1";
        }

        /// <summary>
        /// 合計と相続人の全員を印刷します。
        /// </summary>
        public override void SetSelectedItems()
        {
            DataTable table = this.DataManager.T.Tables[this.DBID];
            // A missing total or heir row becomes a null entry, so the first page still gets one
            // slot in each row set.
            DataRow[] total = table.Select("C1=0");
            DataRow[] heirs = table.Select("C1<>0", this.SortCol);

            this.drawClasses.Clear();
            DrawS030S0 first = new DrawS030S0("S030S0", "SozokPrn29.dll", this.DataManager);
            first.DataRows = new DataRow[][]
            {
                new DataRow[] { total.Length > 0 ? total[0] : null },
                new DataRow[] { heirs.Length > 0 ? heirs[0] : null },
            };
            first.SetMaxPageNo(1);
            this.drawClasses.Add(first);

            // 2人目からは、左の列に 2・4・6 … 人目、右の列に 3・5・7 … 人目
            if (heirs.Length > 1)
            {
                // The two arrays are sized by this count, so it must be at least half of
                // heirs.Length - 1, rounded up, for the loop below to stay in range.
                int pages = PrintSozokuCommonCls.PageHantei(PERSONS_PERPAGE, heirs.Length - 1);
                DrawS030S0 rest = new DrawS030S0("S030S1", "SozokPrn29.dll", this.DataManager);
                rest.DataRows = new DataRow[][] { new DataRow[pages], new DataRow[pages] };
                for (int i = 1; i < heirs.Length; i++)
                {
                    // With 5 heirs, heirs[1] and heirs[3] go to column 0 on pages 1 and 2, and
                    // heirs[2] and heirs[4] go to column 1. With 4 heirs, the right slot of page 2
                    // stays null.
                    rest.DataRows[(i - 1) % PERSONS_PERPAGE][(i - 1) / PERSONS_PERPAGE] = heirs[i];
                }
                rest.SetMaxPageNo(pages);
                this.drawClasses.Add(rest);
            }
        }

        /// <summary>
        /// 表は全員で1組の計算書なので、条件によらず全員を印刷します。
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS030S0 : SozokuDrawClass
        {
            public DrawS030S0(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
