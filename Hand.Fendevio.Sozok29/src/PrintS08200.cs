/*
 * Builds the page data for the S08200 print form from three related tables and decides, page by
 * page, which fields print. MeisaiSetting takes each selected S082001 row and gathers its S082002
 * and S082003 detail rows by C1. SetDBMeisai and SetDBMain then append those rows to the draw
 * class's three DataRows arrays, so each header row owns the same number of pages in every array.
 * SetDBMain turns C1 of the per-page header rows into flag bits, and the nested DrawS08200 reads
 * those bits for the current page to test or suppress fields. MakeDataTable runs before
 * MeisaiSetting because the blank padding rows come from its empty table copies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Table;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Schema;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Schema.Sozoku;
using DB = Hand.Fendevio.Sozok29.DB;
using DBFIELD = Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29 {
    #region プリントクラス

    /// <summary>
    /// プリントクラス
    /// </summary>
    public class PrintS08200 : SozokuPrintClass {
		/// <summary>
		/// Indices into the draw class's DataRows jagged array; SetDBMeisai picks the S082002 table
		/// only when the id is 1, so these values must stay as they are.
		/// </summary>
		private enum DBID { S082001 = 0, S082002 = 1, S082003 = 2 }
		/// <summary>
		/// Detail rows per page: 7 for S082002 and 3 for S082003, used both to count pages and to
		/// size the padding.
		/// </summary>
		private enum MaxPageID { PAGE_S082002 = 7, PAGE_S082003 = 3 }
        /// <summary>
        /// Bit flags ORed into C1 of the per-page header rows; the value 8 is used alongside them
        /// as a literal for the C351 page.
        /// </summary>
        private enum NoteType { Output = 2, Printable = 4 }

        /// <summary>
        /// Empty-schema copies filled by MakeDataTable; only their NewRow is used, to make blank
        /// rows with the right columns.
        /// </summary>
        private DataTable _DataTableS082001;
        private DataTable _DataTableS082002;
        private DataTable _DataTableS082003;

        /// <summary>
        /// 初期処理
        /// </summary>
        /// <param name="id_"></param>
        /// <param name="dm_"></param>
        public PrintS08200(string id_, DataManager dm_)
            : base(id_, dm_) {

            // Only this one draw class is registered, so MeisaiSetting's outer loop runs once.
            this.drawClasses.Add(new DrawS08200(id_, "SozokPrn29.dll", dm_));
            
        }

        protected override void MakeDataTable() {
            try {
                //プリントデータの作成は、dataTableData　ではなく、t　から行う
                this._DataTableS082001 = this.DataManager.T.Tables["S082001"].Copy();
                // Rows are cleared so each copy keeps just the columns; any exception is
                // swallowed, leaving the remaining fields unchanged.
                this._DataTableS082001.Rows.Clear();
                this._DataTableS082002 = this.DataManager.T.Tables["S082002"].Copy();
                this._DataTableS082002.Rows.Clear();
                this._DataTableS082003 = this.DataManager.T.Tables["S082003"].Copy();
                this._DataTableS082003.Rows.Clear();
            }
            catch (Exception) { }
        }

        public override void SetSelectedItems(string columnName_, int value_) {
            MakeDataTable();
            // The filter is the column name followed directly by the value, so for columnName_
            // "C1=" and value_ 5 the Select filter is "C1=5".
            this.MeisaiSetting(columnName_ + value_.ToString());
        }

        public override void SetSelectedItems() {
            // 選択された仮出力行を取得
            MakeDataTable();
            // An empty filter selects every S082001 row.
            this.MeisaiSetting(string.Empty);
        }

        private void MeisaiSetting(string Where_) {

            int maxPage1 = (int)MaxPageID.PAGE_S082002;    //Ｓ０８２００２　ページ内表示行数
            int maxPage2 = (int)MaxPageID.PAGE_S082003;    //Ｓ０８２００３　ページ内表示行数
            int page = 1;

            int allPage = 1;
            int page2 = 1;

            int padRec = 0;
            DBFIELD.S082001Row S082001Row = null;
            DataRow[] S082001Rows = null;
            DataRow[] S082002Rows = null;
            DataRow[] S082003Rows = null;

            try {
                int iCount;
                foreach (SozokuDrawClass DrawClass in drawClasses) {
                    // Header rows are taken in C10 order, which fixes the page order of the whole
                    // output.
                    S082001Rows = this.DataManager.T.Tables["S082001"].Select(Where_, "C10");
                    // The three arrays start null; SetDBMain and SetDBMeisai create them on first
                    // use and grow them afterwards.
                    DrawClass.DataRows = new DataRow[3][];
                    for (iCount = 0; iCount < S082001Rows.Length; iCount++) {
                        S082001Row = S082001Rows[iCount] as DBFIELD.S082001Row;
                        S082002Rows = this.DataManager.T.Tables["S082002"].
                                        Select("C1=" + S082001Row.C1 + " AND C102<>0", "C5");
                        // When no detail row has a nonzero C102, the C5=1 row with the same C1 is
                        // used instead, so the header can still show one S082002 line.
                        if (S082002Rows.Length == 0) {
                            S082002Rows = this.DataManager.T.Tables["S082002"].
                                            Select("C1=" + S082001Row.C1 + " AND C5=1");
                        }
                        S082003Rows = this.DataManager.T.Tables["S082003"].
                                        Select("C1=" + S082001Row.C1, "C20");

                        page = PrintSozokuCommonCls.PageHantei(maxPage1, S082002Rows.Length);
                        page2 = PrintSozokuCommonCls.PageHantei(maxPage2, S082003Rows.Length);
                        // The value from Biggest serves as the page count for all three arrays,
                        // which keeps one header's pages aligned across them; SetDBMain also
                        // receives page and page2 so it can mark where each detail list ends.
                        allPage = SozokuUtility.Biggest(page, page2);
                        this.SetDBMeisai(S082002Rows, DrawClass, allPage, (int)DBID.S082002, maxPage1);
                        this.SetDBMeisai(S082003Rows, DrawClass, allPage, (int)DBID.S082003, maxPage2);

                        // 線とか書くための情報。
                        this.SetDBMain(S082001Row, DrawClass, 0, allPage, page, page2);

                        // 他の様式と違ってp数に変数使ってるから念の為
                        padRec += allPage;
                    }
                    // With no selected header rows the arrays are still null; empty arrays are set
                    // so the drawer never receives a null entry.
                    if (DrawClass.DataRows[0] == null) {
                        DrawClass.DataRows[0] = new DataRow[0];
                    }
                    if (DrawClass.DataRows[1] == null) {
                        DrawClass.DataRows[1] = new DataRow[0];
                    }
                    if (DrawClass.DataRows[2] == null) {
                        DrawClass.DataRows[2] = new DataRow[0];
                    }
                    // The total page count is the sum of allPage over all headers, with a minimum
                    // of 1 when nothing was selected.
                    DrawClass.SetMaxPageNo(padRec == 0 ? 1 : padRec);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Appends MaxPage_ rows, one per page, to the header array at DBID_. Every new row carries
        /// C12, and the first row holds a full copy of the header with C1 reset to flag 2. The row
        /// at offset MaxPage1_ - 1 gets flag 4 plus C101, C201 and C202; the row at offset
        /// MaxPage2_ - 1 gets flag 8 plus C101 and C351. With MaxPage1_ and MaxPage2_ both 1, all
        /// of this lands on the first row, whose C1 becomes 2|4|8 = 14.
        /// </summary>
        private void SetDBMain(DBFIELD.S082001Row S082001Row_, SozokuDrawClass dc_, int DBID_, int MaxPage_, int MaxPage1_, int MaxPage2_) {
            int recCount = 0;
            try {

                if (dc_.DataRows[DBID_] == null) {
                    dc_.DataRows[DBID_] = new DataRow[MaxPage_];
                } else {
                    recCount = dc_.DataRows[DBID_].Length;
                    // The receiver is evaluated before the assignment inside the argument, so the
                    // old rows are copied into the start of the larger new array.
                    dc_.DataRows[DBID_].CopyTo(dc_.DataRows[DBID_] = new DataRow[dc_.DataRows[DBID_].Length + MaxPage_], 0);
                }

                int repeat;
                for (repeat = recCount; repeat < dc_.DataRows[DBID_].Length; repeat++) {
                    dc_.DataRows[DBID_][repeat] = this._DataTableS082001.NewRow();
                    dc_.DataRows[DBID_][repeat]["C12"] = S082001Row_.C12;
                }

                // ItemArray is cloned so the page row takes the header's values without sharing
                // its array; C1 is then overwritten, because on these rows it holds flag bits
                // instead of the C1 used to match detail rows.
                dc_.DataRows[DBID_][recCount].ItemArray = (object[])S082001Row_.ItemArray.Clone();
                dc_.DataRows[DBID_][recCount]["C1"] = 0;
                dc_.DataRows[DBID_][recCount]["C1"] = (int)dc_.DataRows[DBID_][recCount]["C1"] | (int)NoteType.Output;

                dc_.DataRows[DBID_][recCount + (MaxPage1_ - 1)]["C1"] = (int)dc_.DataRows[DBID_][recCount + (MaxPage1_ - 1)]["C1"]
                                                                        | (int)NoteType.Printable;
                dc_.DataRows[DBID_][recCount + (MaxPage1_ - 1)]["C101"] = S082001Row_.C101;
                dc_.DataRows[DBID_][recCount + (MaxPage1_ - 1)]["C201"] = S082001Row_.C201;
                dc_.DataRows[DBID_][recCount + (MaxPage1_ - 1)]["C202"] = S082001Row_.C202;

                dc_.DataRows[DBID_][recCount + (MaxPage2_ - 1)]["C1"] = (int)dc_.DataRows[DBID_][recCount + (MaxPage2_ - 1)]["C1"] | 8;
                dc_.DataRows[DBID_][recCount + (MaxPage2_ - 1)]["C101"] = S082001Row_.C101;
                dc_.DataRows[DBID_][recCount + (MaxPage2_ - 1)]["C351"] = S082001Row_.C351;
            }
            catch {}
        }

        /// <summary>
        /// Appends MaxPage_ * PageMeisai_ slots to the detail array at DBID_, fills them with blank
        /// rows of the matching table, then overwrites the first slots with TargetRow_ in order.
        /// For example, 9 S082002 rows with MaxPage_ 2 and PageMeisai_ 7 give 14 slots: 9 real rows
        /// followed by 5 blank ones, so the next header's rows start on a page boundary. Rows
        /// beyond the slot count are not copied.
        /// </summary>
        private void SetDBMeisai(DataRow[] TargetRow_, SozokuDrawClass dc_, int MaxPage_, int DBID_, int PageMeisai_) {
            int recCount = 0;
            try {

                if (dc_.DataRows[DBID_] == null) {
                    dc_.DataRows[DBID_] = new DataRow[MaxPage_ * PageMeisai_];
                } else {
                    recCount = dc_.DataRows[DBID_].Length;
                    dc_.DataRows[DBID_].CopyTo(dc_.DataRows[DBID_] = new DataRow[dc_.DataRows[DBID_].Length + (MaxPage_ * PageMeisai_)], 0);
                }

                int repeat;
                for (repeat = recCount; repeat < dc_.DataRows[DBID_].Length; repeat++) {
                    dc_.DataRows[DBID_][repeat] = (DBID_ == 1) ? (DataRow)this._DataTableS082002.NewRow()
                                                              : (DataRow)this._DataTableS082003.NewRow();
                    // Each slot's values are replaced with those of a second new row, so it holds
                    // the table's default column values.
                    dc_.DataRows[DBID_][repeat].ItemArray = (DBID_ == 1) ? (object[])this._DataTableS082002.NewRow().ItemArray.Clone()
                                                                         : (object[])this._DataTableS082003.NewRow().ItemArray.Clone();
                }

                for (int i = 0; i < MaxPage_ * PageMeisai_; i++) {
                    // Copying stops when the target rows run out, leaving the remaining slots
                    // blank.
                    if (TargetRow_.Length <= i) {
                        break;
                    }
                    dc_.DataRows[DBID_][recCount] = TargetRow_[i];
                    recCount++;
                }
            }
            catch {}
        }
        
        /// <summary>
        /// DrawClass定義
        /// </summary>
        private class DrawS08200 : SozokuDrawClass {

            public DrawS08200(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_) {

                this.onJyokenZero += new JyokenZero(this.Exec_JyokenZero);
                this.onJudgeJyoken += new judgeJyoken(this.Exec_judgeJyoken);
            }

            public override void OnDataManager(ref OutRecClass outrec_, int recno_) {
                // For fields whose 要素１ is "1", the record number becomes the current page index,
                // so they read that page's header row; other fields keep recno_.
                base.OnDataManager(ref outrec_, ((outrec_.FieldName.要素１ == "1") ? CurPageNo - 1 : recno_));
            }

            /// <summary>
            /// Handles onJyokenZero. It reads the flag bits from C1 of the current page's header
            /// row. For the listed fields whose flag is set (2 for the heading fields, 4 for C201
            /// and C202, 8 for C351), it returns whether that row's C101 is nonzero. Any other
            /// field, an unset flag or any exception gives false.
            /// </summary>
            public bool Exec_JyokenZero(Hand.Fendevio.Lambda.Print.FieldNameClass fieldname_, DataManager dm_, int recno_) {
                try {
                    byte category = byte.Parse(base.DataRows[(int)DBID.S082001][base.CurPageNo - 1]["C1"].ToString());

                    switch (fieldname_.ToString()) {
                        case "S08200_D_1_C102":
                        case "S08200_D_1_C104":
                        case "S08200_D_1_C111":
                        case "S08200_D_1_C112":
                        case "S08200_D_1_C121":
                        case "S08200_D_1_C131":
                        case "S08200_D_1_C132":
                        case "S08200_D_1_C301":
                        case "S08200_D_1_C311":
                        case "S08200_D_1_C313":
                        case "S08200_D_1_C321":
                        case "S08200_D_1_C323":
                        case "S08200_D_1_C331":
                        case "S08200_D_1_C332":
                        case "S08200_D_1_C341":
                            if ((category & (int)NoteType.Output) == (int)NoteType.Output) {
                                return (decimal)base.DataRows[(int)DBID.S082001][base.CurPageNo - 1]["C101"] != 0;
                            }
                            break;
                        case "S08200_D_1_C201":
                        case "S08200_D_1_C202":
                            if ((category & (int)NoteType.Printable) == (int)NoteType.Printable) {
                                return (decimal)base.DataRows[(int)DBID.S082001][base.CurPageNo - 1]["C101"] != 0;
                            }
                            break;
                        case "S08200_D_1_C351":
                            if ((category & 8) == 8) {
                                return (decimal)base.DataRows[(int)DBID.S082001][base.CurPageNo - 1]["C101"] != 0;
                            }
                            break;
                    }
                }
                catch {}
                return false;
            }

            /// <summary>
            /// Handles onJudgeJyoken by clearing IsPrint for fields that must not appear; it never
            /// sets IsPrint to true, and an exception leaves IsPrint as it was.
            /// </summary>
            private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_) {
                try {
                   	byte category = byte.Parse(base.DataRows[(int)DBID.S082001][base.CurPageNo - 1]["C1"].ToString());

                    switch (outrec_.FieldName.ToString()) {

                        case "S08200_D_2_C111":
                            // For an S082002 line with 実体なし, the field prints only when the row
                            // exists and C111 times C112 is nonzero; record numbers past the array
                            // end are suppressed.
                            if (outrec_.Jyoken.実体なし) {
                                if (this.DataRows[(int)DBID.S082002].Length <= recno_) {
                                    outrec_.IsPrint = false;
                                    break;
                                }
                                if ((decimal)this.DataRows[(int)DBID.S082002][recno_]["C111"]
                                    * (decimal)this.DataRows[(int)DBID.S082002][recno_]["C112"] != 0) {
                                    break;
                                }
                                outrec_.IsPrint = false;
                            }
                            break;

                        case "PRINT_HANTEI": 
                            break;

                        case "S08200_D_1_C101":
                        case "S08200_D_1_C102":
                        case "S08200_D_1_C103":
                        case "S08200_D_1_C104":
                        case "S08200_D_1_C111":
                        case "S08200_D_1_C112":
                        case "S08200_D_1_C121":
                        case "S08200_D_1_C122":
                        case "S08200_D_1_C131":
                        case "S08200_D_1_C132":
                        case "S08200_D_1_C301":
                        case "S08200_D_1_C311":
                        case "S08200_D_1_C312":
                        case "S08200_D_1_C313":
                        case "S08200_D_1_C321":
                        case "S08200_D_1_C322":
                        case "S08200_D_1_C323":
                        case "S08200_D_1_C331":
                        case "S08200_D_1_C332":
                        case "S08200_D_1_C341":
                            // Heading fields print only on a header's first page, the row that
                            // SetDBMain flags with 2.
                            if ((category & (int)NoteType.Output) == (int)NoteType.Output) {
                                break;
                            }
                            outrec_.IsPrint = false;
                            break;

                        case "S08200_D_1_C201":
                        case "S08200_D_1_C202":
                            // C201 and C202 print only on the page flagged 4 by SetDBMain.
                            if ((category & (int)NoteType.Printable) == (int)NoteType.Printable) {
                                break;
                            }
                            outrec_.IsPrint = false;
                            break;

                        case "S08200_D_1_C351":
                            // C351 prints only on the page flagged 8.
                            if ((category & 8) != 8) {
                                outrec_.IsPrint = false;
                            }
                            break;
                    }
                }
                catch { }
            }
        }

    }

	#endregion
}
