/*
 * Prints the minor and disability credit statement from five lists, each filtered to a non-zero
 * C11 and sorted by C10. SetSelectedItems fills a ten-slot array in which slot i holds list i and
 * slot i+5 holds its KSOZK11 rows matched by C11. It sizes the page count by the longest list at
 * four rows per page. The same array instance goes to every draw class.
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
    /// 第6表 未成年者控除額・障害者控除額の計算書 (S06000)。5 つの一覧 S060001～S060005 (C11 が相続人コード、C10 の順) を
    /// それぞれ1ページに 4 行、氏名 (KSOZK11) と並べて印字します。DataRows[0..4] が一覧、DataRows[5..9] がその氏名です。
    /// </summary>
    internal class PrintS06000 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 4;

        /// <summary>
        /// The position of each table fixes its slot in DataRows, so the order matters.
        /// </summary>
        private static readonly string[] TABLES = { "S060001", "S060002", "S060003", "S060004", "S060005" };

        public PrintS06000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS06000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S060001";
            this.SortCol = "C10";
        }

        public override void SetSelectedItems()
        {
            DataRow[][] sets = new DataRow[TABLES.Length * 2][];
            // Starting at 1 keeps one page when every list is empty. If one list has 9 rows and
            // PageHantei gives 3, pages becomes 3 and the shorter lists end early.
            int pages = 1;
            for (int i = 0; i < TABLES.Length; i++)
            {
                sets[i] = this.DataManager.T.Tables[TABLES[i]].Select("C11<>0", this.SortCol);
                sets[i + TABLES.Length] = this.MatchRows(sets[i], "C11", "KSOZK11", "C2");
                pages = Math.Max(pages, PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, sets[i].Length));
            }
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = sets;
                dc.SetMaxPageNo(pages);
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS06000 : SozokuDrawClass
        {
            public DrawS06000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
