/*
 * Prints the HZYOZY1 table in VIEWIDX order through one draw object, thirteen rows per page. The
 * no-argument SetSelectedItems loads the rows, trims empty ones by C1 and sets the page count. The
 * filtered overload runs it, keeps only the pages holding a row that matches a requested column
 * value, and recounts the pages. At print time, PRINT_C17, PRINT_C19 and PRINT_C21 are hidden when
 * their column is zero.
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
    class PrintHZYOZY : SozokuPrintClass
    {
        #region ROWNUM_PERPAGE
        /// <summary>
        /// Static, so every instance shares it; changing it alters the page split and page count
        /// for all of them.
        /// </summary>
        public static int ROWNUM_PERPAGE = 13;
        #endregion

        #region PrintHZYOZY (constructor)
        public PrintHZYOZY(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawHZYOZY(id_, "SozokPrn29.dll", dm_));
            DBID = "HZYOZY1";
            SortCol = "VIEWIDX";
        }
        #endregion

        #region SetSelectedItems
        public override void SetSelectedItems()
        {
            base.SetSelectedItems();
            // The page count is the rows rounded up to whole pages, with a minimum of 1: 27 rows
            // give (27 + 12) / 13 = 3.
            int sheets_ = PrintSozokuCommonCls.TrimEmptyRow(ref ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0], base.DataManager.T.Tables[DBID], "C1");
            ((SozokuDrawClass)this.DrawClasses[0]).MaxPageNo = (sheets_ > 0 ? ((sheets_ + ROWNUM_PERPAGE-1) / ROWNUM_PERPAGE) : 1);
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // An empty column list returns without loading any rows.
            if (columnNameList_.Count <= 0) return;

            SetSelectedItems();
            List<DB.HZYOZY1Row> reclist_ = new List<DB.HZYOZY1Row>();
            foreach (DataRow rec_ in ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0]) reclist_.Add(rec_ as DB.HZYOZY1Row);

            //ROWNUM_PERPAGE件ごとに１ページとする
            List<int> pageverlist_ = new List<int>();

            for (int index_ = 0; index_ < columnNameList_.Count; index_++)
            {
                string colname_ = columnNameList_[index_].ToString().Replace("=", "");
                // Only the first row whose int value in the named column, with "=" stripped,
                // equals value_ counts. Its page is recnum_ / 13 + 1, so index 13 is page 2, and a
                // page already listed is not added twice.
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
            // Pages are removed from the last back, and rows from high index to low, so earlier
            // positions stay valid. With 27 rows and only page 3 selected, rows 13 to 25 and then
            // 0 to 12 go, leaving row 26 on a single page.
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
            int sheets_ = ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0].Length;
            ((SozokuDrawClass)this.DrawClasses[0]).MaxPageNo = (sheets_ > 0 ? ((sheets_ + ROWNUM_PERPAGE-1) / ROWNUM_PERPAGE) : 1);
        }
        #endregion

        #region DrawHZYOZY
        private class DrawHZYOZY : SozokuDrawClass
        {
            public DrawHZYOZY(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJudgeJyoken += new DrawClass.judgeJyoken(this.JyokenPrint);
            }
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                DB.HZYOZY1Row rec = (DB.HZYOZY1Row)this.DataRows[0][recno_];
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_C17": if (rec.C17 == 0) outrec_.IsPrint = false;  break;
                    case "PRINT_C19": if (rec.C19 == 0) outrec_.IsPrint = false; break;
                    case "PRINT_C21": if (rec.C21 == 0) outrec_.IsPrint = false; break;
                }
            }
        }
        #endregion
    }
}
