/*
 * Builds the print job for form S02000: the constructor registers one drawing class, the "S020001"
 * data source and the VIEWIDX sort column. The drawer hooks two handlers into its base class,
 * which calls them per field and record. One hides a row's C11 and C12 amounts and their slash
 * when either amount is zero. The other answers a zero check for four total fields from related
 * totals, and the page count comes from the trimmed row count at nine rows a page.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;
using static Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29
{
    class PrintS02000 : SozokuPrintClass
    {
        /// <summary>
        /// Row capacity of one page, used as the divisor in SetMaxPageNo.
        /// </summary>
        const int ROWNUM_PERPAGE = 9;
        public PrintS02000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS02000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S020001";
            this.SortCol = "VIEWIDX";
        }

        class DrawS02000 : SozokuDrawClass
        {
            public DrawS02000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJudgeJyoken += new judgeJyoken(JyokenPrint);

                this.onJyokenZero += new JyokenZero(Zero);
            }

            public override void SetMaxPageNo(int dataCount_)
            {
                // Empty rows are trimmed from DataRows[0] in place, so the count covers only real
                // rows.
                int DataCount = PrintSozokuCommonCls.TrimEmptyRow(
                    ref this.DataRows[0], this.DataManager.T.Tables["S020001"]);

                // Ceiling division: 19 rows gives (19 + 8) / 9 = 3 pages; with no rows one page is
                // still produced.
                this.MaxPageNo = (DataCount>0) 
                    ? (DataCount + (ROWNUM_PERPAGE - 1)) / ROWNUM_PERPAGE
                    : 1;
            }

            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                switch (outrec_.FieldName.ToString())
                {
                    case "S02000_D_1_C11":
                    case "S02000_D_1_C12":
                    case "PRINT_Slash":
                        S020001Row kingakuRow = (S020001Row)this.DataRows[0][recno_];
                        // The product is zero when either amount is zero, so all three fields are
                        // hidden for that row.
                        if (kingakuRow.C11 * kingakuRow.C12 == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        break;

                    default:
                        break;

                }
            }

            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                switch (fieldname_.ToString())
                {
                    case "S02000_T_1_3_1":
                    case "S02000_T_2_1_1":
                        // Returns true only when the paired total is nonzero; otherwise control
                        // reaches return false.
                        if (this.DataManager["S02000_T_1_1_1"].C != (decimal)0)
                        {
                            return true;
                        }
                        break;
                    case "S02000_T_1_3_2":
                    case "S02000_T_2_1_2":
                        if (this.DataManager["S02000_T_1_1_2"].C != (decimal)0)
                        {
                            return true;
                        }
                        break;
                    default:
                        break;
                }
                return false;
            }
        }

    }
}
