/*
 * Prints the HYOKIN1 table in VIEWIDX order through one draw object, twelve rows per page. The
 * no-argument SetSelectedItems loads the rows, trims empty ones by C1 and sets the page count. The
 * filtered overload runs that first, keeps only the pages holding a row that matches a requested
 * column value, and then recounts the pages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Hand.Fendevio;
using Hand.Fendevio.MPS;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Utility;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;


namespace Hand.Fendevio.Sozok29
{
    class PrintHYOKIN: SozokuPrintClass
    {
        int ROWNUM_PERPAGE = 12;
        public PrintHYOKIN(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawHYOKIN(id_, "SozokPrn29.dll", dm_));
            DBID = "HYOKIN1";
            SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems()
        {
            base.SetSelectedItems();
            // TrimEmptyRow returns the rows kept, and the page count rounds up with a floor of 1:
            // 25 rows give (25 + 11) / 12 = 3 pages, and 0 rows give 1.
            int sheets_ = PrintSozokuCommonCls.TrimEmptyRow(ref ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0], base.DataManager.T.Tables[DBID], "C1");
            ((SozokuDrawClass)this.DrawClasses[0]).MaxPageNo = (sheets_ > 0 ? ((sheets_ + ROWNUM_PERPAGE-1) / ROWNUM_PERPAGE) : 1);
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // An empty column list returns before any row is loaded.
            if (columnNameList_.Count <= 0) return;

            SetSelectedItems();
            List<DB.HYOKIN1Row> reclist_ = new List<DB.HYOKIN1Row>();
            foreach (DataRow rec_ in ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0]) reclist_.Add(rec_ as DB.HYOKIN1Row);

            //ROWNUM_PERPAGE件ごとに１ページとする
            List<int> pageverlist_ = new List<int>();

            for (int index_ = 0; index_ < columnNameList_.Count; index_++)
            {
                // The "=" is stripped from the name, and the value comes from valueList_ at the
                // same index. Only the first row whose int column equals it marks its 1-based
                // page, so a match at index 14 marks page 2.
                string colname_ = columnNameList_[index_].ToString().Replace("=", "");
                int value_ = valueList_[index_];
                for (int recnum_ = 0; recnum_ < reclist_.Count; recnum_++)
                {
                    if ((int)reclist_[recnum_][colname_] == value_)
                    {
                        if (pageverlist_.IndexOf((recnum_ / ROWNUM_PERPAGE) + 1) >= 0) break;
                        pageverlist_.Add((recnum_ / ROWNUM_PERPAGE) + 1);
                        break;
                    }
                }
            }
            // Pages are removed from the last one backwards and rows from the highest index down,
            // so earlier indices never shift; the Count check skips absent rows on a short final
            // page. With 30 rows and page 2 selected, rows 24 to 29 and then 0 to 11 go, leaving
            // 12.
            for (int maxpage_ = ((SozokuDrawClass)this.DrawClasses[0]).MaxPageNo; maxpage_ > 0; maxpage_--)
            {
                if (pageverlist_.IndexOf(maxpage_) < 0)
                {
                    for (int pagenum_ = ROWNUM_PERPAGE -1 ; pagenum_ >= 0; pagenum_--)
                    {
                        if (((maxpage_ - 1) * ROWNUM_PERPAGE) + pagenum_ < reclist_.Count) reclist_.RemoveAt(((maxpage_ - 1) * ROWNUM_PERPAGE) + pagenum_);
                    }
                }
            }
            ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0] = reclist_.ToArray();
            // If nothing matched, every row is gone and MaxPageNo falls back to 1.
            int sheets_ = ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0].Length;
            ((SozokuDrawClass)this.DrawClasses[0]).MaxPageNo = (sheets_ > 0 ? ((sheets_ + ROWNUM_PERPAGE-1) / ROWNUM_PERPAGE) : 1);
        }

        private class DrawHYOKIN : SozokuDrawClass
        {
            public DrawHYOKIN(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJudgeJyoken += new DrawClass.judgeJyoken(this.JyokenPrint);
            }
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                switch (outrec_.FieldName.ToString())
                {
                    //記号番号欄
                    case "HYOKIN_D_1_C21":
                        if (outrec_.Text[0] != string.Empty) outrec_.Text[0] = SozokuUtility.StringToDecimalFormat(outrec_.Text[0]);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
