/*
 * Builds the print data for a per-person form from table S082S01 and two detail tables, S082S02
 * and S082002, and decides which fields show on each page. SetSelectedItems first makes empty
 * copies of the three tables to use as row templates. MeisaiSetting then walks the selected
 * S082S01 rows in C10 order and, for each person, appends one block to each of three DataRows
 * slots of the draw class. Slot 0 holds one row per page, slot 1 the S082S02 lines at three per
 * page, and slot 2 the S082002 lines at seven per page. Every block spans the same page count, so
 * a page number lands on the same person in all three slots. SetDBMain marks page rows with bit
 * flags in C1, and the nested draw class reads those flags back in its condition handlers to show
 * or hide fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 遺産分割協議書
    /// </summary>
    class PrintS082S0 : Hand.Fendevio.Sozok29.Print.SozokuPrintClass
    {
        /// <summary>
        /// 1枚目-6枚目は1ページあたり7行
        /// 7枚目のみ     ページあたり3行
        /// </summary>
        private const int PAGE_S082002 = 7;	//相続財産目録１ページあたりの印刷行数
        /// <summary>
        /// In MeisaiSetting the value 3 sizes slot 1 (the S082S02 list) and the value 7 sizes slot
        /// 2 (the S082002 list), so each person's block takes pages × 3 and pages × 7 entries.
        /// </summary>
        private const int PAGE_S082S02 = 3;	//相続財産目録１ページあたりの印刷行数
		/// <summary>
		/// S082S01
		/// </summary>
		private DataTable _DataTableS082S01;
        /// <summary>
        /// S082S02
        /// </summary>
        private DataTable _DataTableS082S02;
        /// <summary>
        /// S082002
        /// </summary>
        private DataTable _DataTableS082002;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="id_">ユーザID</param>
		/// <param name="dm_">データベースマネージャ</param>
		public PrintS082S0(string id_, Hand.Fendevio.Lambda.DataManager dm_)
			: base(id_, dm_)
		{
            // Registers the nested draw class; MeisaiSetting fills the DataRows of every class in
            // drawClasses.
            this.drawClasses.Add(new DrawS082S0(id_, "SozokPrn29.dll", dm_));
		}

		/// <summary>
		/// 印刷用データベース作成
		/// </summary>
		protected override void MakeDataTable()
		{
			// A missing table makes the indexer throw; the empty catch swallows it, and the
			// template fields from the failing table onward stay as they were.
			try
			{
                // Copy followed by Rows.Clear leaves an empty table with the same columns.
                // SetDBMain and SetDBMeisai call NewRow on these copies for page rows and blank
                // padding, so this must run before MeisaiSetting.
                this._DataTableS082S01 = this.DataManager.T.Tables["S082S01"].Copy();
				this._DataTableS082S01.Rows.Clear();
                this._DataTableS082002 = this.DataManager.T.Tables["S082002"].Copy();
                this._DataTableS082002.Rows.Clear();
                this._DataTableS082S02 = this.DataManager.T.Tables["S082S02"].Copy();
                this._DataTableS082S02.Rows.Clear();
            }
			catch
			{
			}
		}

		/// <summary>
		/// 印刷用データベースセット
		/// </summary>
        /// <param name="columnName_">カラム名</param>
        /// <param name="value_">値</param>
        public override void SetSelectedItems(string columnName_, int value_)
		{
			// The filter is the plain concatenation, so "C1=" with 3 becomes "C1=3"; it goes
			// unchanged to DataTable.Select on S082S01.
			this.MakeDataTable();
			this.MeisaiSetting(columnName_ + value_.ToString());
		}

		/// <summary>
		/// 印刷用データベースセット
		/// </summary>
        public override void SetSelectedItems()
		{
			// An empty filter makes DataTable.Select return every S082S01 row, so every person is
			// printed.
			this.MakeDataTable();
			this.MeisaiSetting(string.Empty);
		}

        /// <summary>
        /// データをセット
        /// </summary>
        /// <param name="Where_"></param>
		private void MeisaiSetting(string Where_)
		{
			// sumBigger totals the pages of all persons and becomes the page count; the three page
			// variables are recomputed for each person.
			int pageS082002 = 1;
			int pageS082S02 = 1;
			int pageBigger = 1;
			int sumBigger = 0;
            DB.S082S01Row S082S01Row = null;
            DataRow[] rows082S02 = null;	//遺産目録２
            DataRow[] rows082002 = null;	//遺産目録１
            DataRow[] rowsS082002 = null;	//遺産目録１
            // Any exception leaves DataRows and the page count as far as they had been built.
            try
			{
				foreach (Hand.Fendevio.Sozok29.Print.SozokuDrawClass dc_ in this.drawClasses)
				{
                    // Person rows are sorted by C10, and that order becomes the page order of the
                    // output.
                    rows082S02 = this.DataManager.T.Tables["S082S01"].Select(Where_, "C10");
                    // Slot 0 holds one S082S01 row per page, slot 1 the S082S02 lines and slot 2
                    // the S082002 lines; each starts null, so the first SetDB call for a slot
                    // allocates it.
                    dc_.DataRows = new DataRow[3][];

                    for (int i = 0; i < rows082S02.Length; i++)
                    {
                        // C1 of the typed row is the key that joins both detail tables to this
                        // person.
                        S082S01Row = rows082S02[i] as DB.S082S01Row;
                        //最大ページを得るために
                        rows082002 = this.DataManager.T.Tables["S082S02"].Select("C1=" + S082S01Row.C1, "C20");
                        // Only S082002 lines with nonzero C102 are listed, ordered by C5.
                        rowsS082002 = this.DataManager.T.Tables["S082002"].Select("C1=" + S082S01Row.C1 + " AND C102<>0", "C5");
                        // The fallback picks the C5=1 line, which may itself be absent and leave
                        // the list empty.
                        if (rowsS082002.Length == 0)
                        {
                            //０行のとき１件目の備考を表示する
                            rowsS082002 = this.DataManager.T.Tables["S082002"].Select("C1=" + S082S01Row.C1 + " AND C5=1");
                        }
                        //1人ごとのページ数を見る
                        pageS082002 = PrintSozokuCommonCls.PageHantei(PAGE_S082S02, rows082002.Length);
                        // Despite the names, pageS082002 holds the page count of the S082S02 list
                        // at three rows per page, and pageS082S02 that of the S082002 list at
                        // seven. SetDBMain receives them in that order as MaxPage1_ and MaxPage2_.
                        pageS082S02 = PrintSozokuCommonCls.PageHantei(PAGE_S082002, rowsS082002.Length);
                        // pageBigger, taken from SozokuUtility.Biggest over the two counts, is the
                        // page span of this person's block in all three slots.
                        pageBigger = SozokuUtility.Biggest(new int[] { pageS082002, pageS082S02 });
                        // Slot 1 grows by pageBigger × 3 entries and slot 2 by pageBigger × 7; for
                        // example, pageBigger 2 adds 6 and 14. This keeps each person's entries
                        // page-aligned with slot 0.
                        this.SetDBMeisai(rows082002, dc_, pageBigger, 1, PAGE_S082S02);
                        this.SetDBMeisai(rowsS082002, dc_, pageBigger, 2, PAGE_S082002);
                        // SetDBMain writes only slot 0, so its place after the two detail calls
                        // does not change the result.
                        this.SetDBMain(S082S01Row, dc_, 0, pageBigger, pageS082002, pageS082S02);
                        // Adds this person's span to the running total that becomes the document's
                        // page count.
                        sumBigger += pageBigger;
                    }
                    // With no selected persons no SetDB call ran, so the slots are replaced by
                    // empty arrays; this keeps them non-null for the Length checks in the
                    // condition handlers.
                    if (dc_.DataRows[0] == null) { dc_.DataRows[0] = new DataRow[0]; }
                    if (dc_.DataRows[1] == null) { dc_.DataRows[1] = new DataRow[0]; }
                    if (dc_.DataRows[2] == null) { dc_.DataRows[2] = new DataRow[0]; }

                    // A total of zero still yields one page.
                    dc_.SetMaxPageNo((sumBigger == 0) ? 1 : sumBigger);
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// データベースセットメイン
        /// </summary>
        /// <param name="S082S01Row_">遺産目録S01のデータ行</param>
        /// <param name="dc_">SozokuDrawClass</param>
        /// <param name="DBID_">DataRow[配列の場所]</param>
        /// <param name="MaxPage_">最大ページ数</param>
        /// <param name="MaxPage1_">遺産目録のページ</param>
        /// <param name="MaxPage2_">遺産目録のページ</param>
        private void SetDBMain(DB.S082S01Row S082S01Row_, Hand.Fendevio.Sozok29.Print.SozokuDrawClass dc_, int DBID_, int MaxPage_, int MaxPage1_, int MaxPage2_)
        {
            int basePoint = 0;
            try
            {
                // The slot is either created with MaxPage_ rows or grown by MaxPage_ rows, and
                // basePoint marks where this person's first page row sits.
                if (dc_.DataRows[DBID_] == null)
                {
                    dc_.DataRows[DBID_] = new DataRow[MaxPage_];
                }
                else
                {
                    basePoint = dc_.DataRows[DBID_].Length;
                    // The receiver is evaluated before the argument, so the old array is copied
                    // into the new, longer one that the assignment stores in the slot. For
                    // example, length 3 and MaxPage_ 2 give a length-5 array with basePoint 3.
                    dc_.DataRows[DBID_].CopyTo(dc_.DataRows[DBID_] = new DataRow[dc_.DataRows[DBID_].Length + MaxPage_], 0);
                }

                // Each new page row is a fresh S082S01-shaped row carrying only the person's C12,
                // so later pages keep that value.
                for (int i = basePoint; i < dc_.DataRows[DBID_].Length; i++)
                {
                    dc_.DataRows[DBID_][i] = this._DataTableS082S01.NewRow();
                    dc_.DataRows[DBID_][i]["C12"] = S082S01Row_.C12;
                }
                // The first page row gets a full copy of the person's values, which rewrites C12
                // with the same source value.
                dc_.DataRows[DBID_][basePoint].ItemArray = (object[])S082S01Row_.ItemArray.Clone();
                // C1 is reset to 0 and reused as a flag set. Bit 1 (value 2) marks the person's
                // first page and is read by both condition handlers of the draw class.
                dc_.DataRows[DBID_][basePoint]["C1"] = 0;
                //遺産目録S02 C1 bit2 = 1
                dc_.DataRows[DBID_][basePoint]["C1"] = (int)dc_.DataRows[DBID_][basePoint]["C1"] | (1 << 1);

                // basePoint + MaxPage1_ − 1 is the last page of the S082S02 list; for example,
                // basePoint 5 and MaxPage1_ 2 give row 6. That row gets bit 2 (value 4) plus the
                // four values those fields print.
                dc_.DataRows[DBID_][basePoint + (MaxPage1_ - 1)]["C1"] = (int)dc_.DataRows[DBID_][basePoint + (MaxPage1_ - 1)]["C1"] | (1 << 2);
                dc_.DataRows[DBID_][basePoint + (MaxPage1_ - 1)]["C1101"] = S082S01Row_.C1101;
                dc_.DataRows[DBID_][basePoint + (MaxPage1_ - 1)]["C1351"] = S082S01Row_.C1351;
                dc_.DataRows[DBID_][basePoint + (MaxPage1_ - 1)]["C351"] = S082S01Row_.C351;
                dc_.DataRows[DBID_][basePoint + (MaxPage1_ - 1)]["C2351"] = S082S01Row_.C2351;
                // The same is done for the S082002 list with bit 3 (value 8). When both lists fit
                // on one page, all flags land on the first row and C1 becomes 2 | 4 | 8 = 14.
                dc_.DataRows[DBID_][basePoint + (MaxPage2_ - 1)]["C1"] = (int)dc_.DataRows[DBID_][basePoint + (MaxPage2_ - 1)]["C1"] | (1 << 3);
                dc_.DataRows[DBID_][basePoint + (MaxPage2_ - 1)]["C1101"] = S082S01Row_.C1101;
                dc_.DataRows[DBID_][basePoint + (MaxPage2_ - 1)]["C201"] = S082S01Row_.C201;
                dc_.DataRows[DBID_][basePoint + (MaxPage2_ - 1)]["C202"] = S082S01Row_.C202;
            }
            catch
            {
            }
        }

        /// <summary>
        /// データベースセットメイン
        /// </summary>
        /// <param name="TargetRow_"></param>
        /// <param name="dc_"></param>
        /// <param name="MaxPage_"></param>
        /// <param name="DBID_"></param>
        /// <param name="PageMeisai_"></param>
        private void SetDBMeisai(DataRow[] TargetRow_, Hand.Fendevio.Sozok29.Print.SozokuDrawClass dc_, int MaxPage_, int DBID_, int PageMeisai_)
        {
            int basePoint = 0;
            try
            {
                // Allocation mirrors SetDBMain but counts entries, MaxPage_ × PageMeisai_ per
                // person, using the same copy-into-grown-array step.
                if (dc_.DataRows[DBID_] == null)
                {
                    dc_.DataRows[DBID_] = new DataRow[MaxPage_ * PageMeisai_];
                }
                else
                {
                    basePoint = dc_.DataRows[DBID_].Length;
                    dc_.DataRows[DBID_].CopyTo(dc_.DataRows[DBID_] = new DataRow[dc_.DataRows[DBID_].Length + MaxPage_ * PageMeisai_], 0);
                }

                for (int i = basePoint; i < dc_.DataRows[DBID_].Length; i++)
                {
                    //遺産目録と相続財産目録で別のデータテーブルから出力するのでここで正しく分ける
                    dc_.DataRows[DBID_][i] = (DBID_ == 1) ? this._DataTableS082S02.NewRow() : this._DataTableS082002.NewRow();
                    // The ItemArray of a second fresh row is copied in, so each padding row holds
                    // the template's column defaults and remains a row of the matching table.
                    dc_.DataRows[DBID_][i].ItemArray = (DBID_ == 1) ? (object[])this._DataTableS082S02.NewRow().ItemArray.Clone() : (object[])this._DataTableS082002.NewRow().ItemArray.Clone();

                }
                // Source rows fill the block from basePoint until the block is full or the source
                // runs out. For example, a block of 6 with 4 source rows keeps entries 4 and 5 as
                // blank padding, and source rows beyond 6 are not placed.
                for (int i = 0; i < MaxPage_ * PageMeisai_; i++)
                {
                    if (TargetRow_.Length <= i)
                    {
                        break;
                    }
                    // The source DataRow itself is stored, not a copy.
                    dc_.DataRows[DBID_][basePoint] = TargetRow_[i];
                    basePoint++;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 「SetDataManager」をフック
        /// </summary>
        private class DrawS082S0 : Hand.Fendevio.Sozok29.Print.SozokuDrawClass
        {
            /// <summary>
            /// Hooks both condition events; each handler reads the C1 flags from the slot 0 row of
            /// the current page.
            /// </summary>
            public DrawS082S0(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJyokenZero += new Hand.Fendevio.Lambda.Print.DrawClass.JyokenZero(this.Exec_JyokenZero);
                this.onJudgeJyoken +=new Hand.Fendevio.Lambda.Print.DrawClass.judgeJyoken(Exec_judgeJyoken);
            }

            /// <summary>
            /// SetDataManager
            /// </summary>
            /// <param name="outrec_"></param>
            /// <param name="recno_"></param>
            public override void OnDataManager(ref OutRecClass outrec_, int recno_)
            {
                // When FieldName.要素１ is "1", the base receives CurPageNo − 1 instead of recno_, so
                // that field is tied to the current page's position; other fields keep recno_.
                base.OnDataManager(ref outrec_, outrec_.FieldName.要素１ == "1" ? base.CurPageNo - 1 : recno_);
            }

            /// <summary>
            /// テキスト出力条件処理引数付き
            /// テキストにJyokenZeroを使えます。
            /// </summary>
            /// <param name="fieldname_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            /// <returns></returns>
            public bool Exec_JyokenZero(FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    // byte.Parse covers the flag values 2, 4 and 8 that SetDBMain combines. If it
                    // fails, or a decimal cast below meets DBNull, control falls to the catch and
                    // the method returns false.
                    byte S082S01RowC1 = byte.Parse(this.DataRows[0][this.CurPageNo - 1]["C1"].ToString());
                    // Only the listed field names are decided here; any other name returns false.
                    switch (fieldname_.ToString())
                    {
                        // These return true only on a page row with bit 1 and a nonzero C1101; for
                        // example, C1 6 with C1101 0 gives false.
                        case "S082S0_D_1_C1102":
                        case "S082S0_D_1_C1104":
                        case "S082S0_D_1_C2104":
                        case "S082S0_D_1_C1111":
                        case "S082S0_D_1_C1112":
                        case "S082S0_D_1_C1121":
                        case "S082S0_D_1_C1131":
                        case "S082S0_D_1_C1132":
                        case "S082S0_D_1_C2101":
                        case "S082S0_D_1_C2102":
                        case "S082S0_D_1_C2111":
                        case "S082S0_D_1_C2112":
                        case "S082S0_D_1_C2121":
                        case "S082S0_D_1_C2131":
                        case "S082S0_D_1_C2132":
                        case "S082S0_D_1_C1301":
                        case "S082S0_D_1_C1311":
                        case "S082S0_D_1_C1313":
                        case "S082S0_D_1_C1321":
                        case "S082S0_D_1_C1323":
                        case "S082S0_D_1_C1331":
                        case "S082S0_D_1_C1332":
                        case "S082S0_D_1_C1341":
                        case "S082S0_D_1_C2301":
                        case "S082S0_D_1_C2311":
                        case "S082S0_D_1_C2313":
                        case "S082S0_D_1_C2321":
                        case "S082S0_D_1_C2323":
                        case "S082S0_D_1_C2331":
                        case "S082S0_D_1_C2332":
                        case "S082S0_D_1_C2341":
                            //遺産目録２
                            return ((S082S01RowC1 & (1 << 1)) == 1 << 1) && ((decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0);
                        // For these, bit 1 alone decides.
                        case "S082S0_D_1_C101":
                        case "S082S0_D_1_C102":
                        case "S082S0_D_1_C104":
                        case "S082S0_D_1_C111":
                        case "S082S0_D_1_C112":
                        case "S082S0_D_1_C121":
                        case "S082S0_D_1_C131":
                        case "S082S0_D_1_C132":
                        case "S082S0_D_1_C301":
                        case "S082S0_D_1_C311":
                        case "S082S0_D_1_C313":
                        case "S082S0_D_1_C321":
                        case "S082S0_D_1_C323":
                        case "S082S0_D_1_C331":
                        case "S082S0_D_1_C332":
                        case "S082S0_D_1_C341":
                            //遺産目録２
                            return (S082S01RowC1 & (1 << 1)) == 1 << 1;
                        // Each of these four checks, besides bit 1, its paired amount instead of
                        // C1101: C2103 needs C1103, C2122 needs C1122, and so on.
                        case "S082S0_D_1_C2103":
                            //遺産目録２
                            return ((S082S01RowC1 & (1 << 1)) == 1 << 1) && ((decimal)this.DataRows[0][this.CurPageNo - 1]["C1103"] != 0);
                        case "S082S0_D_1_C2122":
                            //遺産目録２
                            return ((S082S01RowC1 & (1 << 1)) == 1 << 1) && ((decimal)this.DataRows[0][this.CurPageNo - 1]["C1122"] != 0);
                        case "S082S0_D_1_C2312":
                            //遺産目録２
                            return ((S082S01RowC1 & (1 << 1)) == 1 << 1) && ((decimal)this.DataRows[0][this.CurPageNo - 1]["C1312"] != 0);
                        case "S082S0_D_1_C2322":
                            //遺産目録２
                            return ((S082S01RowC1 & (1 << 1)) == 1 << 1) && ((decimal)this.DataRows[0][this.CurPageNo - 1]["C1322"] != 0);
                        // Reads repeat row recno_ of slot 1, the S082S02 list; a recno_ at or past
                        // the end returns false without indexing.
                        case "S082S0_D_2_C2101":
                            //遺産目録１
                            return this.DataRows[1].Length > recno_ && (decimal)this.DataRows[1][recno_]["C1101"] != 0;
                        // These need bit 2, the last page of the S082S02 list, plus a nonzero
                        // C1101 that SetDBMain copied there.
                        case "S082S0_D_1_C1351":
                        case "S082S0_D_1_C2351":
                            //財産目録２
                            return ((S082S01RowC1 & (1 << 2)) == 1 << 2) && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0;
                        // C351 needs only bit 2.
                        case "S082S0_D_1_C351":
                            //財産目録２
                            return (S082S01RowC1 & (1 << 2)) == 1 << 2;
                        // These show only where bit 3 is set, the last page of the S082002 list,
                        // where SetDBMain copied C201 and C202.
                        case "S082S0_D_1_C201":
                        case "S082S0_D_1_C202":
                            //財産目録２
                            return (S082S01RowC1 & (1 << 3)) == 1 << 3;
                    }
                }
                catch { }
                // Reached for unlisted fields and after any exception.
                return false;
            }

            /// <summary>
            /// This handler only ever clears IsPrint. A field it does not list, or an exception,
            /// leaves outrec_ as it came.
            /// </summary>
            private void Exec_judgeJyoken(ref OutRecClass outrec_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    byte S082S01RowC1 = byte.Parse(this.DataRows[0][this.CurPageNo - 1]["C1"].ToString());
                    switch (outrec_.FieldName.ToString())
                    {
                        // Only when Jyoken.実体なし is set: a slot 2 line is hidden if C111 × C112 is
                        // zero (for example 5 × 0), and any recno_ past the end of slot 2 is
                        // hidden too.
                        case "S082S0_D_2_C111":
                            if (outrec_.Jyoken.実体なし)
                            {
                                if (base.DataRows[2].Length > recno_)
                                {
                                    if ((decimal)base.DataRows[2][recno_]["C111"] * (decimal)base.DataRows[2][recno_]["C112"] == 0)
                                    {
                                        outrec_.IsPrint = false;
                                    }
                                }
                                else
                                {
                                    outrec_.IsPrint = false;
                                }
                            }
                            break;
                        // All of these are hidden unless the page row has bit 1, which SetDBMain
                        // sets only on a person's first page row.
                        case "S082S0_D_1_C1101":
                        case "S082S0_D_1_C1102":
                        case "S082S0_D_1_C1111":
                        case "S082S0_D_1_C1112":
                        case "S082S0_D_1_C1121":
                        case "S082S0_D_1_C1122":
                        case "S082S0_D_1_C1131":
                        case "S082S0_D_1_C1132":
                        case "S082S0_D_1_C1301":
                        case "S082S0_D_1_C1311":
                        case "S082S0_D_1_C1312":
                        case "S082S0_D_1_C1313":
                        case "S082S0_D_1_C1321":
                        case "S082S0_D_1_C1322":
                        case "S082S0_D_1_C1323":
                        case "S082S0_D_1_C1331":
                        case "S082S0_D_1_C1332":
                        case "S082S0_D_1_C1341":
                        case "S082S0_D_1_C101":
                        case "S082S0_D_1_C102":
                        case "S082S0_D_1_C111":
                        case "S082S0_D_1_C112":
                        case "S082S0_D_1_C121":
                        case "S082S0_D_1_C122":
                        case "S082S0_D_1_C131":
                        case "S082S0_D_1_C132":
                        case "S082S0_D_1_C301":
                        case "S082S0_D_1_C311":
                        case "S082S0_D_1_C312":
                        case "S082S0_D_1_C313":
                        case "S082S0_D_1_C321":
                        case "S082S0_D_1_C322":
                        case "S082S0_D_1_C323":
                        case "S082S0_D_1_C331":
                        case "S082S0_D_1_C332":
                        case "S082S0_D_1_C341":
                        case "S082S0_D_1_C2101":
                        case "S082S0_D_1_C2102":
                        case "S082S0_D_1_C2111":
                        case "S082S0_D_1_C2112":
                        case "S082S0_D_1_C2121":
                        case "S082S0_D_1_C2122":
                        case "S082S0_D_1_C2131":
                        case "S082S0_D_1_C2132":
                        case "S082S0_D_1_C2301":
                        case "S082S0_D_1_C2311":
                        case "S082S0_D_1_C2312":
                        case "S082S0_D_1_C2313":
                        case "S082S0_D_1_C2321":
                        case "S082S0_D_1_C2322":
                        case "S082S0_D_1_C2323":
                        case "S082S0_D_1_C2331":
                        case "S082S0_D_1_C2332":
                        case "S082S0_D_1_C2341":
                        case "S082S0_D_1_C1103":
                        case "S082S0_D_1_C103":
                        case "S082S0_D_1_C2103":
                        case "S082S0_D_1_C1104":
                        case "S082S0_D_1_C104":
                        case "S082S0_D_1_C2104":
                            //遺産目録２
                            if ((S082S01RowC1 & (1 << 1)) != 1 << 1)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        // Hidden unless bit 2 marks the last page of the S082S02 list.
                        case "S082S0_D_1_C1351":
                        case "S082S0_D_1_C351":
                        case "S082S0_D_1_C2351":
                            //財産目録２
                            if ((S082S01RowC1 & (1 << 2)) != 1 << 2)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        // Hidden unless bit 3 marks the last page of the S082002 list.
                        case "S082S0_D_1_C201":
                        case "S082S0_D_1_C202":
                            //財産目録２
                            if ((S082S01RowC1 & (1 << 3)) != 1 << 3)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                    }
                }
                catch { }
            }
        }
    }
}
