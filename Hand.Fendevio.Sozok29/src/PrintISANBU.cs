/*
 * Lays out the ISANBU print as a list of one-page draw objects. First comes a title sheet, then an
 * ISANBU sheet with the first 20 ISANBU1 rows in one section and the next 40 in a second. ISANBU_2
 * sheets follow with up to 80 further ISANBU1 rows each, then ISANBU_3 sheets with up to 80
 * ISANBU2 rows each. Rows are split by position in VIEWIDX order only. The constructor adds
 * nothing, so TitleLeft must be set before SetSelectedItems runs.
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
    class PrintISANBU : SozokuPrintClass
    {
        /// <summary>
        /// True picks the ISANCL title sheet and ID, and false picks ISANCR.
        /// </summary>
        public bool TitleLeft
        {
            get { return this.titleLeft; }
            set { this.titleLeft = value; }
        }
        private bool titleLeft = true;

        public PrintISANBU(string id_, DataManager dm_)
            : base(id_, dm_)
        {
        }
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // Column filters are ignored, so every row of both tables is laid out.
            this.SetSelectedItems();
        }
        #region SetSelectedItems
        public override void SetSelectedItems()
        {
            if (this.titleLeft )
            {
                this.drawClasses.Add(new SozokuDrawClass("ISANCL", "SozokPrn29.dll", this.DataManager));
                this.ID = "ISANCL";
            }
            else
            {
                this.drawClasses.Add(new SozokuDrawClass("ISANCR", "SozokPrn29.dll", this.DataManager));
                this.ID = "ISANCR";
            }

            DB.ISANBU1Row[] rows = (DB.ISANBU1Row[])(this.DataManager.T as DB).ISANBU1.Select(string.Empty, "VIEWIDX");
            Int32 recordcnt = rows.Length;

            //１ページ目
            SozokuDrawClass drawisanbu = new SozokuDrawClass("ISANBU", "SozokPrn29.dll", this.DataManager);
            drawisanbu.DataRows = new DataRow[2][];
            drawisanbu.DataRows[0] = new DataRow[Math.Min(recordcnt, 20)];
            drawisanbu.DataRows[1] = new DataRow[Math.Max(Math.Min(recordcnt-20, 40), 0)];

            // With 20 rows or fewer, the sorted array itself becomes section 0 and section 1 stays
            // empty. Past 20 rows, section 0 gets rows 0 to 19 and section 1 gets up to 40 rows
            // from index 20; for example, 75 rows put rows 20 to 59 there.
            if (recordcnt <= 20) drawisanbu.DataRows[0] = rows;
            else if (recordcnt > 20) Array.Copy(rows, drawisanbu.DataRows[0], 20);
            if (recordcnt > 20) Array.Copy(rows, 20, drawisanbu.DataRows[1], 0, Math.Min(recordcnt - 20, 40));
            drawisanbu.MaxPageNo = 1;

            this.drawClasses.Add(drawisanbu);

            int rowcnt0, rowcnt1, startidx0, startidx1;
            SozokuDrawClass drawisanbu2;
            // One ISANBU_2 sheet is made per 80 rows beyond the first 60, rounded up, so 75 rows
            // give 1 sheet and 150 give 2. At 60 rows or fewer the bound is zero or below, and
            // none are made.
            for (int i = 0; i < Math.Ceiling((recordcnt - 60) / 80.00); i++)
            {
                rowcnt0 = 0;
                rowcnt1 = 0;
                startidx0 = 0;
                // startidx1 is where section 0 begins and startidx0 where section 1 begins, and
                // section 1 is filled only when section 0 takes a full 40. For 150 rows, the
                // second sheet starts at 140 and holds its 10 rows in section 0 only.
                startidx1 = (60 + (i * 80));

                rowcnt0 = Math.Min(recordcnt - startidx1, 40);
                if (rowcnt0 == 40)
                {
                    rowcnt1 = Math.Min(recordcnt - startidx1 - 40, 40);
                    if (rowcnt1 > 0) startidx0 = startidx1 + 40;
                }

                drawisanbu2 = new SozokuDrawClass("ISANBU_2", "SozokPrn29.dll", this.DataManager);
                drawisanbu2.DataRows = new DataRow[2][];
                drawisanbu2.DataRows[0] = new DataRow[rowcnt0];
                Array.Copy(rows, startidx1, drawisanbu2.DataRows[0], 0, rowcnt0);
                drawisanbu2.DataRows[1] = new DataRow[rowcnt1];
                if (rowcnt1 > 0) Array.Copy(rows, startidx0, drawisanbu2.DataRows[1], 0, rowcnt1);

                drawisanbu2.MaxPageNo = 1;
                this.drawClasses.Add(drawisanbu2);
            }

            DB.ISANBU2Row[] rows2 = (DB.ISANBU2Row[])(this.DataManager.T as DB).ISANBU2.Select(string.Empty, "VIEWIDX");

            Int32 recordcnt2 = rows2.Length;

            // ISANBU2 rows are paged the same way from index 0, 80 per ISANBU_3 sheet; an empty
            // table adds no sheet.
            for (int i = 0; i < Math.Ceiling(recordcnt2 / 80.00); i++)
            {
                rowcnt0 = 0;
                rowcnt1 = 0;
                startidx0 = 0;
                startidx1 = (i * 80);

                rowcnt0 = Math.Min(recordcnt2 - startidx1, 40);
                if (rowcnt0 == 40)
                {
                    rowcnt1 = Math.Min(recordcnt2 - startidx1 - 40, 40);
                    if (rowcnt1 > 0) startidx0 = startidx1 + 40;
                }

                drawisanbu2 = new SozokuDrawClass("ISANBU_3", "SozokPrn29.dll", this.DataManager);
                drawisanbu2.DataRows = new DataRow[2][];
                drawisanbu2.DataRows[0] = new DataRow[rowcnt0];
                Array.Copy(rows2, startidx1, drawisanbu2.DataRows[0], 0, rowcnt0);
                drawisanbu2.DataRows[1] = new DataRow[rowcnt1];

                if (rowcnt1 > 0) Array.Copy(rows2, startidx0, drawisanbu2.DataRows[1], 0, rowcnt1);
                drawisanbu2.MaxPageNo = 1;
                this.drawClasses.Add(drawisanbu2);
            }
        }
        #endregion

        private class DrawISANBU : SozokuDrawClass
        {
            public DrawISANBU(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
            }
        }
    }
}
