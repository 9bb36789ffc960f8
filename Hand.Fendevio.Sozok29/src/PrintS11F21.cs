/*
 * Prepares the data for a two-form print: a first page (S11F21) and, when rows overflow,
 * continuation pages (S11F22). SetSelectedItems gathers land rows from SZAKYO1 into a numbered
 * dictionary. The rows are reached through SZAIRI1 and filtered to four category names. When item
 * S11F10_T_3_1_1 is 0 it also gathers heir rows from KSOZK11. It then adds one DrawS11F21_1 per
 * form and fills each form's three DataRows slots through MakeKSOZK11DataTable and
 * MakeSZAKYO1RowDataTable, which lay rows out by slot, pad with blank rows, number them in VIEWIDX
 * and switch DataManager.InvokeEvent off while working. At print time DrawS11F21_1 formats single
 * fields through its JyokenPrint handler.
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
    /// Print class for this form pair; all data preparation happens in SetSelectedItems, and each
    /// form's output is filled by a nested DrawS11F21_1.
    /// </summary>
    class PrintS11F21 : Hand.Fendevio.Sozok29.Print.SozokuPrintClass
    {
        /// <summary>
        /// Land rows that fit on the first page; the dictionary keys 1 to 3 go there.
        /// </summary>
        public static int ROWNUM_PERPAGE_21 = 3;
        /// <summary>
        /// Land rows per continuation page, starting from dictionary key 4.
        /// </summary>
        public static int ROWNUM_PERPAGE_22 = 5;
        /// <summary>
        /// Heir slots per page, split into two blocks of three (DataRows[0] and DataRows[1]).
        /// </summary>
        public static int ROWNUM_SOZOK = 6;

        public PrintS11F21(string id_, DataManager dm_)
            : base(id_, dm_)
        {
        }

        /// <summary>
        /// Builds the draw classes and their row sets; an exception ends the work silently and
        /// keeps whatever draw classes were already added.
        /// </summary>
        public override void SetSelectedItems()
        {
            DataTable SZAKYO1DataTable = null;
            DataTable S11FKSOZK11DataTable = null;
            DataTable Temp2DataTable = null;

            DataRow[] S11FSZAIRI1Rows = null;
            DataRow[] S11FSZAKYO1Rows = null;
            // Keys run 1, 2, 3… with no gaps in gathering order; MakeSZAKYO1RowDataTable looks
            // each slot up as key i + 1, so the key is the row's overall print position.
            Dictionary<int, DB.SZAKYO1Row> SZAKYO1I_Dic = new Dictionary<int, DB.SZAKYO1Row>();
            int CountS11F21 = 1;
            int rowCountSozok = 0;
            int maxPageNo = 0;
            int[] PageCount = new int[2];

            try
            {
                // The SZAIRI1 rows with C211 above 0, in C211 order, fix the order in which land
                // groups are gathered.
                S11FSZAIRI1Rows = DataManager.T.Tables["SZAIRI1"].Select("C211>0", "C211");

                #region 特定項目のあるものを上から順に保存
                for (int i = 0; i < S11FSZAIRI1Rows.Length; i++)
                {
                    // For one SZAIRI1 row, takes the SZAKYO1 rows whose C2 equals that row's C1,
                    // whose C101 is not 0 and whose C211 is one of the four category names, sorted
                    // by C5.
                    S11FSZAKYO1Rows = DataManager.T.Tables["SZAKYO1"].Select("C2=" + S11FSZAIRI1Rows[i]["C1"].ToString() + " AND C101<>0 AND C211 IN('特定事業用宅地等','特定居住用宅地等','特定同族会社事業用宅地等','貸付事業用宅地等')", "C5");
                    for (int j = 0; j < S11FSZAKYO1Rows.Length; j++)
                    {
                        // CountS11F21 rises by one per added row, so Add never meets a duplicate
                        // key and ends as the row count plus 1.
                        SZAKYO1I_Dic.Add(CountS11F21, S11FSZAKYO1Rows[j] as DB.SZAKYO1Row);
                        CountS11F21++;
                    }
                }
                #endregion

                // Heir rows and their count come from KSOZK11 only when this item is 0. Otherwise
                // rowCountSozok stays 0, the heir blocks stay empty and heirs add no continuation pages.
                S11FSZAIRI1Rows = new DataRow[0];
                if (DataManager["S11F10_T_3_1_1"].I == 0)
                {
                    // The variable now holds heir rows: those with C37 = 0 and a nonzero C1, in C1
                    // order.
                    S11FSZAIRI1Rows = DataManager.T.Tables["KSOZK11"].Select("C37=0 AND C1<>0", "C1");
                    rowCountSozok = S11FSZAIRI1Rows.Length;
                }

                // The first form is always added; a continuation form is only added below.
                drawClasses.Add(new DrawS11F21_1("S11F21", "SozokPrn29.dll", DataManager));
                //後の改ページ用に今回使う分を置いとく
                PageCount[0] = (CountS11F21 - 1 - ROWNUM_PERPAGE_21) > 0 ? PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE_22, CountS11F21 - 1 - ROWNUM_PERPAGE_21) : 0;
                // PageCount[0] holds the land rows beyond the first three, passed to
                // PrintSozokuCommonCls.PageHantei with 5 per page. This line does the same for
                // heirs beyond the first six at 6 per page, and each entry is 0 when nothing
                // overflows. Example: 10 land rows give PageHantei(5, 7), while 4 heirs leave
                // PageCount[1] at 0.
                PageCount[1] = (rowCountSozok - ROWNUM_SOZOK) > 0 ? PrintSozokuCommonCls.PageHantei(ROWNUM_SOZOK, rowCountSozok - ROWNUM_SOZOK) : 0;

                // The larger count becomes the shared page count, so land and heir rows are laid
                // over the same continuation pages and the shorter list is padded with blank rows.
                if (SozokuUtility.Biggest(PageCount) != 0)
                {
                    drawClasses.Add(new DrawS11F21_1("S11F22", "SozokPrn29.dll", DataManager));
                    maxPageNo = SozokuUtility.Biggest(PageCount);
                }

                // In every form, DataRows[0] holds heir slots 1–3 of each page, DataRows[1] heir
                // slots 4–6 and DataRows[2] the land rows, each sorted by VIEWIDX.
                foreach (SozokuDrawClass p in drawClasses)
                {
                    switch (p.ID)
                    {
                        case "S11F21":
                            p.DataRows = new DataRow[3][];

                            // Both KSOZK11 tables are rebuilt from scratch through the ref
                            // parameters for each form, so the second form does not see the first
                            // form's rows.
                            MakeKSOZK11DataTable(S11FSZAIRI1Rows, p.ID, ref S11FKSOZK11DataTable, ref Temp2DataTable, maxPageNo);

                            p.DataRows[0] = S11FKSOZK11DataTable.Select(string.Empty, "VIEWIDX");
                            p.DataRows[1] = Temp2DataTable.Select(string.Empty, "VIEWIDX");
                            SZAKYO1DataTable = MakeSZAKYO1RowDataTable(SZAKYO1I_Dic, p.ID, maxPageNo);
                            p.DataRows[2] = SZAKYO1DataTable.Select(string.Empty, "VIEWIDX");
                            // The first form is always a single page.
                            p.SetMaxPageNo(1);
                            break;
                        case "S11F22":
                            p.DataRows = new DataRow[3][];

                            MakeKSOZK11DataTable(S11FSZAIRI1Rows, p.ID, ref S11FKSOZK11DataTable, ref Temp2DataTable, maxPageNo);

                            p.DataRows[0] = S11FKSOZK11DataTable.Select(string.Empty, "VIEWIDX");
                            p.DataRows[1] = Temp2DataTable.Select(string.Empty, "VIEWIDX");
                            SZAKYO1DataTable = MakeSZAKYO1RowDataTable(SZAKYO1I_Dic, p.ID, maxPageNo);
                            p.DataRows[2] = SZAKYO1DataTable.Select(string.Empty, "VIEWIDX");
                            // Continuation pages use the shared page count worked out above.
                            p.SetMaxPageNo(maxPageNo);
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The column and value lists are ignored; the full selection is rebuilt.
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList, List<int> valueList)
        {
            this.SetSelectedItems();
        }

        /// <summary>
        /// Splits heir rows into two tables of three slots per page, DT1_ for slots 0–2 and DT2_
        /// for slots 3–5, with a blank row wherever no heir exists.
        /// </summary>
        private void MakeKSOZK11DataTable(DataRow[] rows_, string ID_, ref DataTable DT1_, ref DataTable DT2_, int MaxPage_)
        {
            DataRow drow = null;

            // Events are off during the build and the earlier setting is put back in finally, even
            // after an exception.
            bool iE_saver = DataManager.InvokeEvent;
            int i = 1;
            int j = 1;

            try
            {
                DataManager.InvokeEvent = false;

                // Copy then Clear keeps the KSOZK11 columns with no rows, so ItemArray copies from
                // KSOZK11 rows line up.
                DT1_ = DataManager.T.Tables["KSOZK11"].Copy();
                DT2_ = DataManager.T.Tables["KSOZK11"].Copy();

                DT1_.Rows.Clear();
                DT2_.Rows.Clear();

                if (ID_ == "S11F21")
                {
                    // The first page always gets exactly six rows, heirs 0 to 5.
                    for (int k = 0; k < 6; k++)
                    {
                        switch (k)
                        {
                            case 0:
                            case 1:
                            case 2:
                                drow = DT1_.NewRow();
                                // A null array, or one too short to reach index k, yields a blank
                                // row of column defaults.
                                drow.ItemArray = rows_ == null ? (object[])DT1_.NewRow().ItemArray.Clone() : rows_.Length > k ? (object[])rows_[k].ItemArray.Clone() : (object[])DT1_.NewRow().ItemArray.Clone();

                                // DT1_ gets VIEWIDX 1–3 here while DT2_ gets 4–6 at its own
                                // assignment.
                                drow["VIEWIDX"] = k + 1;
                                DT1_.Rows.Add(drow);
                                break;
                            case 3:
                            case 4:
                            case 5:
                                drow = DT2_.NewRow();
                                drow.ItemArray = rows_ == null ? (object[])DT2_.NewRow().ItemArray.Clone() : rows_.Length > k ? (object[])rows_[k].ItemArray.Clone() : (object[])DT2_.NewRow().ItemArray.Clone();
                                drow["VIEWIDX"] = k + 1;
                                DT2_.Rows.Add(drow);
                                break;
                        }
                    }
                }
                else
                {
                    // Continuation slots start at heir index 6. Example: MaxPage_ 2 runs k from 6
                    // to 17, so DT1_ gets heirs 6–8 and 12–14 and DT2_ gets heirs 9–11 and 15–17.
                    for (int k = 6; k < MaxPage_ * ROWNUM_SOZOK + ROWNUM_SOZOK; k++)
                    {
                        switch (k % ROWNUM_SOZOK)
                        {
                            case 0:
                            case 1:
                            case 2:
                                drow = DT1_.NewRow();
                                drow.ItemArray = rows_ == null ? (object[])DT1_.NewRow().ItemArray.Clone() : rows_.Length > k ? (object[])rows_[k].ItemArray.Clone() : (object[])DT1_.NewRow().ItemArray.Clone();

                                // i and j each count from 1 in their own table, so VIEWIDX runs 1,
                                // 2, 3… across all continuation pages.
                                drow["VIEWIDX"] = i;
                                DT1_.Rows.Add(drow);
                                i++;
                                break;
                            case 3:
                            case 4:
                            case 5:
                                drow = DT2_.NewRow();
                                drow.ItemArray = rows_ == null ? (object[])DT2_.NewRow().ItemArray.Clone() : rows_.Length > k ? (object[])rows_[k].ItemArray.Clone() : (object[])DT2_.NewRow().ItemArray.Clone();
                                drow["VIEWIDX"] = j;
                                DT2_.Rows.Add(drow);
                                j++;
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
            finally { DataManager.InvokeEvent = iE_saver; }
        }

        /// <summary>
        /// Builds the land row table for one form from the numbered dictionary, padding absent keys
        /// with blank rows.
        /// </summary>
        private DataTable MakeSZAKYO1RowDataTable(Dictionary<int, DB.SZAKYO1Row> Dic_, string ID_, int MAXPage_)
        {
            DataTable DT_ = null;
            DB.SZAKYO1Row Row_ = null;
            DataRow d = null;

            int startrow = 0;
            int endRow = 0;
            bool iE_saver = DataManager.InvokeEvent;
            try
            {
                DataManager.InvokeEvent = false;

                DT_ = DataManager.T.Tables["SZAKYO1"].Copy();
                DT_.Rows.Clear();

                if (ID_ == "S11F21")
                {
                    startrow = 0;
                    endRow = 3;
                }
                else
                {
                    startrow = 3;
                    // Example: MAXPage_ 2 gives endRow 13, so keys 4 to 13 fill ten slots, five
                    // per continuation page.
                    endRow = MAXPage_ * ROWNUM_PERPAGE_22 + ROWNUM_PERPAGE_21;
                }

                for (int i = startrow; i < endRow; i++)
                {
                    // Keys past the last gathered row are absent and fall to the blank row below.
                    if (Dic_.ContainsKey(i + 1))
                    {
                        if (Dic_.TryGetValue(i + 1, out Row_))
                        {
                            d = DT_.NewRow();
                            d.ItemArray = (object[])Row_.ItemArray.Clone();
                            // VIEWIDX equals the dictionary key, so on continuation pages it
                            // starts at 4 rather than 1.
                            d["VIEWIDX"] = i + 1;
                            DT_.Rows.Add(d);
                        }
                    }
                    else
                    {
                        d = DT_.NewRow();
                        d.ItemArray = (object[])DT_.NewRow().ItemArray.Clone();
                        d["VIEWIDX"] = i + 1;
                        DT_.Rows.Add(d);
                    }
                }
            }
            catch
            {
            }
            finally { DataManager.InvokeEvent = iE_saver; }
            // Returns what was built before any exception, or null if the copy itself failed.
            return DT_;
        }

        /// <summary>
        /// Draw class for both forms; field formatting runs through the onJudgeJyoken event.
        /// </summary>
        public class DrawS11F21_1 : SozokuDrawClass
        {
            public DrawS11F21_1(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // Links JyokenPrint to the per-field condition event raised while printing.
                this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
            }


            /// <summary>
            /// In test mode only, replaces three land fields with fixed test text of the widths the
            /// real formatting uses.
            /// </summary>
            public override void OnEditData(ref OutRecClass outrec_)
            {
                if (base.IsTest == true)
                {
                    switch (outrec_.FieldName.ToString())
                    {
                        case "SZAKYO_D_3_C211":
                            // The category field prints only for the 特定居住用宅地等 element and is
                            // hidden for the others.
                            if (outrec_.Jyoken.個別判定要素 == "特定居住用宅地等")
                            {
                                outrec_.Text[0] = "9";
                            }
                            else { outrec_.IsPrint = false; }
                            break;
                        case "SZAKYO_D_3_C214":
                            if (outrec_.Jyoken.個別判定要素 == "整数部")
                            {
                                outrec_.Text[0] = "       99999";
                            }
                            break;
                        case "SZAKYO_D_3_C216":
                            if (outrec_.Jyoken.個別判定要素 == "整数部")
                            {
                                outrec_.Text[0] = "         999";
                            }
                            break;
                    }
                }
            }

            /// <summary>
            /// Formats one field for printing. An exception leaves outrec_ as it stood when it
            /// occurred.
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                int blankPos = 0;
                string txt = string.Empty;
                string no = string.Empty;

                try
                {
                    decimal Value = 0;
                    DB.SZAKYO1Row Row_ = null;

                    if (outrec_.FieldName.タグ名 == "SZAKYO")
                    {
                        // recno_ indexes the land rows in DataRows[2]; for fields of other tags
                        // Row_ stays null.
                        Row_ = (DB.SZAKYO1Row)base.DataRows[2][recno_];
                    }
                    switch (outrec_.FieldName.ToString())
                    {
                        case "SZAKYO_D_3_C1215":
                            // Appends C1216 directly after the text already set for C1215.
                            outrec_.Text[0] = outrec_.Text[0] + Row_.C1216;
                            break;
                        case "SZAKYO_D_3_C214":
                            Value = SozokuUtility.StringToDecimal(Row_.C214);
                            // A zero area hides both its integer and fraction parts.
                            if (Value == 0)
                            {
                                outrec_.IsPrint = false;
                                break;
                            }
                            switch (outrec_.Jyoken.個別判定要素)
                            {
                                case "整数部":
                                    outrec_.Text[0] = Utility.Integer(Value).ToString();
                                    if (outrec_.Text[0].Length < 12)
                                    {
                                        // The integer part is right-aligned in 12 characters;
                                        // "1234" becomes eight spaces followed by "1234".
                                        outrec_.Text[0] = new string(' ', 12 - outrec_.Text[0].Length) + outrec_.Text[0];
                                    }
                                    break;

                                case "小数部":
                                    int i = Row_.C214.IndexOf(".");
                                    if (i >= 0 && Row_.C214.Length > i + 1)
                                    {
                                        string str = Row_.C214.Substring(i + 1);
                                        // Fraction digits come straight from the stored string,
                                        // cut to 6 or padded on the right with spaces: "12.5"
                                        // gives "5" plus five spaces. A string with no digits
                                        // after a dot prints nothing.
                                        outrec_.Text[0] = str.Length > 6 ? str.Substring(0, 6) : (str + new string(' ', 6 - str.Length));
                                    }
                                    else { outrec_.Text[0] = string.Empty; }
                                    break;
                            }
                            break;

                        case "SZAKYO_D_3_C216":
                            Value = SozokuUtility.StringToDecimal(Row_.C216);
                            if (Value == 0)
                            {
                                outrec_.IsPrint = false;
                                break;
                            }
                            switch (outrec_.Jyoken.個別判定要素)
                            {
                                case "整数部":
                                    outrec_.Text[0] = Utility.Integer(Value).ToString();
                                    if (outrec_.Text[0].Length < 12)
                                    {
                                        outrec_.Text[0] = new string(' ', 12 - outrec_.Text[0].Length) + outrec_.Text[0];
                                    }
                                    break;

                                case "小数部":
                                    int dotIndex = Row_.C216.IndexOf(".");
                                    if (dotIndex >= 0 && Row_.C216.Length > dotIndex + 1)
                                    {
                                        string str = Row_.C216.Substring(dotIndex + 1);
                                        // The same as the C214 fraction part, but with 8
                                        // characters.
                                        outrec_.Text[0] = str.Length > 8 ? str.Substring(0, 8) : (str + new string(' ', 8 - str.Length));
                                    }
                                    else { outrec_.Text[0] = string.Empty; }
                                    break;
                            }
                            break;
                        case "S11F21_T_1_1_2":
                        case "S11F21_T_1_1_1":
                        case "S11F21_T_1_1_7":
                        case "S11F21_T_1_1_4":
                        case "S11F21_T_1_1_8":
                            // Element "1" prints only when S11F21_T_1_1_6 is 0 and element "2"
                            // only when it is not, so one of the two variants of each field
                            // appears.
                            switch (outrec_.Jyoken.個別判定要素)
                            {
                                case "1":
                                    if (DataManager["S11F21_T_1_1_6"].C != 0)
                                    {
                                        outrec_.IsPrint = false;
                                    }
                                    break;
                                case "2":
                                    if (DataManager["S11F21_T_1_1_6"].C == 0)
                                    {
                                        outrec_.IsPrint = false;
                                    }
                                    break;
                            }
                            // A zero value is hidden whatever the element decided.
                            if (SozokuUtility.StringToDecimal(outrec_.Text[0]) == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            //パーセント変換
                            if (outrec_.IsPrint)
                            {
                                // Commas are removed before measuring, so only digits and the dot
                                // count toward lengths.
                                txt = outrec_.Text[0].Replace(",", string.Empty);
                                blankPos = txt.IndexOf('.');
                                if (blankPos >= 0)
                                {
                                    // An integer part longer than 10 characters drops the fraction
                                    // and prints with group separators: "12345678901.5" becomes
                                    // "12,345,678,901".
                                    if (txt.Substring(0, blankPos).Length > 10)
                                    {
                                        no = txt.Substring(0, blankPos);
                                        txt = SozokuUtility.StringToDecimal(no).ToString("###,###,###,###,###,###,##0");
                                    }
                                    else
                                    {
                                        // Shorter values go through SozokuUtility.StringWariai and
                                        // are kept to at most 13 characters.
                                        txt = SozokuUtility.StringWariai(txt);   //文字型で処理。
                                        if (txt.Length > 13)
                                        {
                                            txt = txt.Substring(0, 13);
                                            blankPos = txt.IndexOf('.');
                                            // If the 13-character cut ends on the dot, the dot is
                                            // dropped too, so "123456789012." prints as
                                            // "123456789012".
                                            if (txt.Length - 1 == blankPos)
                                            {
                                                txt = txt.Substring(0, txt.Length - 1);
                                            }
                                        }
                                    }
                                    outrec_.Text[0] = txt;
                                }
                                else
                                {
                                    // Without a dot the original text, commas included, is passed
                                    // to SozokuUtility.StringWariai.
                                    outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);   //文字型で処理。
                                }
                            }
                            break;
                    }
                }
                catch
                {
                }
            }

        }
    }
}
