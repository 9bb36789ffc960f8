/*
 * Builds page-aligned row arrays for one draw object from tables S085001, S085002 and S085003, and
 * uses per-page flags to decide which fields print. For each S085001 row, MeisaiSetting finds its
 * S085002 and S085003 rows and takes the larger of the two page counts. It then appends padded
 * detail rows to slots 1 and 2, and one header row per page to slot 0. The header rows carry bit
 * flags in C1 that mark the first page (0x02) and the last page of each detail section (0x04 and
 * 0x08). The draw handlers read those flags from the slot-0 row at CurPageNo - 1 to show or hide
 * fields, so slot 0 must hold exactly one row per page in page order.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda.Print;


namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 調書印刷クラス
    /// S08500.rpt用
    /// </summary>
    internal class PrintS08500 : SozokuPrintClass
    {
        /// <summary>
        /// Rows per page of S085002 data in slot 1.
        /// </summary>
        private const int PAGE_S085002 = 5;
        /// <summary>
        /// Rows per page of S085003 data in slot 2.
        /// </summary>
        private const int PAGE_S085003 = 3;

        /// <summary>
        /// Empty copies of the source tables, keeping their columns but no rows. They serve only as
        /// factories for blank padding and header rows.
        /// </summary>
        private DataTable _DataTableS085001;
        private DataTable _DataTableS085002;
        private DataTable _DataTableS085003;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id_">帳票ID</param>
        /// <param name="dm_">データマネージャ</param>
        public PrintS08500(string id_, Hand.Fendevio.Lambda.DataManager dm_)
            : base(id_, dm_)
        {
            drawClasses.Add(new DrawClassS08500(id_, "SozokPrn29.dll", dm_));
        }

        /// <summary>
        /// 印刷対象となるデータテーブルを作成します
        /// </summary>
        protected override void MakeDataTable()
        {
            // If any source table is missing, the exception is swallowed. Any field not yet
            // assigned stays null, and the later NewRow calls on it fail inside their own catch.
            try
            {
                _DataTableS085001 = this.DataManager.T.Tables["S085001"].Copy();
                _DataTableS085001.Rows.Clear();

                _DataTableS085002 = this.DataManager.T.Tables["S085002"].Copy();
                _DataTableS085002.Rows.Clear();

                _DataTableS085003 = this.DataManager.T.Tables["S085003"].Copy();
                _DataTableS085003.Rows.Clear();
            }
            catch { }
        }

        /// <summary>
        /// 印刷対象となるデータテーブルを整形します
        /// </summary>
        public override void SetSelectedItems(string columnName_, int value_)
        {
            // The filter is the plain concatenation of the two arguments, so the caller must put
            // the operator in columnName_. For example, "C1=" and 5 give "C1=5".
            MakeDataTable();
            MeisaiSetting(columnName_ + value_.ToString());
        }

        /// <summary>
        /// 印刷対象となるデータテーブルを整形します
        /// </summary>
        public override void SetSelectedItems()
        {
            // An empty filter makes Select return every S085001 row.
            MakeDataTable();
            MeisaiSetting(string.Empty);
        }

        /// <summary>
        /// 印刷するための編集を行います
        /// </summary>
        /// <param name="Where_">取得条件</param>
        private void MeisaiSetting(string Where_)
        {
            // Page counts for the current S085001 row. They are recomputed for each row.
            int iDVMax = 1;
            int iBKMax = 1;
            int iPageMax = 1;
            // Running total of pages over all S085001 rows. It becomes the page count for the draw
            // object.
            int j = 0;
            DB.S085001Row S085001Row = null;
            DataRow[] dr085001 = null;
            DataRow[] dr085002 = null;
            DataRow[] dr085003 = null;

            try
            {
                int intloop = 0;

                foreach (SozokuDrawClass dc in drawClasses)
                {
                    // One pass per S085001 row in C10 order. The rows of each person are appended
                    // after those of the previous one in every slot.
                    dr085001 = this.DataManager.T.Tables["S085001"].Select(Where_, "C10");
                    // Slot 0 holds header/footer rows (one per page), slot 1 holds S085002 detail
                    // rows, and slot 2 holds S085003 detail rows.
                    dc.DataRows = new DataRow[3][];

                    for (intloop = 0; intloop < dr085001.Length; intloop++)
                    {
                        S085001Row = dr085001[intloop] as DB.S085001Row;

                        //遺産分割前・
                        dr085002 = this.DataManager.T.Tables["S085002"].Select("C1=" + S085001Row.C1.ToString() + " AND C102<>0", "C5");
                        // When no matching row has C102 nonzero, the fallback takes the matching
                        // rows with C5=1, without a sort order.
                        if (dr085002.Length == 0)
                            dr085002 = this.DataManager.T.Tables["S085002"].Select("C1=" + S085001Row.C1.ToString() + " AND C5=1");

                        // Rows of S085003 for the same C1, ordered by C20.
                        dr085003 = this.DataManager.T.Tables["S085003"].Select("C1=" + S085001Row.C1.ToString(), "C20");

                        iDVMax = PrintSozokuCommonCls.PageHantei(PAGE_S085002, dr085002.Length);
                        iBKMax = PrintSozokuCommonCls.PageHantei(PAGE_S085003, dr085003.Length);
                        // Both detail sections share the page range of this person. For example,
                        // if PageHantei gives 3 pages for slot 1 and 1 page for slot 2, the person
                        // gets 3 pages, and slot 2 is padded to 3 × 3 rows.
                        iPageMax = SozokuUtility.Biggest(iDVMax, iBKMax);

                        //遺産分割前の設定
                        SetDBMeisai(dr085002, dc, iPageMax, 1, PAGE_S085002);
                        //個別事業の設定
                        SetDBMeisai(dr085003, dc, iPageMax, 2, PAGE_S085003);
                        //ヘッダとフッタの設定
                        SetDBMain(S085001Row, dc, 0, iPageMax, iDVMax, iBKMax);

                        // The next person's pages start after this one's.
                        j = j + iPageMax;
                    }

                    //空白ページ対策
                    if (dc.DataRows[0] == null) dc.DataRows[0] = new DataRow[0];
                    // Without S085001 rows the slots were never filled. Empty arrays stop the
                    // length checks in the handlers from meeting null.
                    if (dc.DataRows[1] == null) dc.DataRows[1] = new DataRow[0];
                    if (dc.DataRows[2] == null) dc.DataRows[2] = new DataRow[0];

                    // With no pages counted, 1 is used, so one blank page is still produced.
                    dc.SetMaxPageNo(j == 0 ? 1 : j);
                }
            }
            catch { }
        }


        /// <summary>
        /// ヘッダとフッタ用のデータを設定します
        /// </summary>
        /// <param name="S085001Row_">S085001</param>
        /// <param name="dc_">描画クラス</param>
        /// <param name="DBID_">データベースID</param>
        /// <param name="MaxPage_">最大ページ数</param>
        /// <param name="MaxPage1_">遺産分割前の利用ページ</param>
        /// <param name="MaxPage2_">個別事業の利用ページ</param>
        private void SetDBMain(DB.S085001Row S085001Row_, SozokuDrawClass dc_, int DBID_, int MaxPage_, int MaxPage1_, int MaxPage2_)
        {
            // Appends MaxPage_ rows to the slot, so slot 0 grows by exactly one row per page. This
            // is what makes CurPageNo - 1 index the current page in the handlers. Each new row is
            // blank except for C12, and the first new row is then overwritten with the full header
            // data.
            int iStart = 0;
            try
            {
                if (dc_.DataRows[DBID_] == null)
                    dc_.DataRows[DBID_] = new DataRow[MaxPage_];
                else
                {
                    // Index of this person's first page within the slot.
                    iStart = dc_.DataRows[DBID_].Length;

                    DataRow[] dr = new DataRow[dc_.DataRows[DBID_].Length + MaxPage_];
                    dc_.DataRows[DBID_].CopyTo(dr, 0);
                    dc_.DataRows[DBID_] = dr;
                }

                for (int intloop = iStart; intloop < dc_.DataRows[DBID_].Length; intloop++)
                {
                    // NewRow only creates a row with the copy's columns. The row is not added to
                    // any table.
                    dc_.DataRows[DBID_][intloop] = _DataTableS085001.NewRow();
                    //氏名ページの描画に関係するフィールドだけ取得
                    dc_.DataRows[DBID_][intloop]["C12"] = S085001Row_.C12;
                }

                //ヘッダフッタフィールドコピー
                dc_.DataRows[DBID_][iStart].ItemArray = (object[])S085001Row_.ItemArray.Clone();

                //遺産分割時の前時点を描画させるフラグをセットします
                dc_.DataRows[DBID_][iStart]["C1"] = 0;
                // C1 first receives the copied value and is then cleared, so only the flags set
                // here remain. The first page gets 0x02.
                dc_.DataRows[DBID_][iStart]["C1"] = (int)dc_.DataRows[DBID_][iStart]["C1"] | 0x02;
                // The last page of the S085002 section gets 0x04 and the values the 0x04 fields
                // need. For example, iStart=4 and MaxPage1_=2 mark row 5. With MaxPage1_=1 the
                // same row as the first page is marked, giving C1=0x06.
                dc_.DataRows[DBID_][iStart + (MaxPage1_ - 1)]["C1"] = (int)dc_.DataRows[DBID_][iStart + (MaxPage1_ - 1)]["C1"] | 0x04;
                dc_.DataRows[DBID_][iStart + (MaxPage1_ - 1)]["C101"] = S085001Row_.C101;
                dc_.DataRows[DBID_][iStart + (MaxPage1_ - 1)]["C201"] = S085001Row_.C201;

                //事業内容を描画させるフラグをセットします
                dc_.DataRows[DBID_][iStart + (MaxPage2_ - 1)]["C1"] = (int)dc_.DataRows[DBID_][iStart + (MaxPage2_ - 1)]["C1"] | 0x08;
                // The row flagged 0x08, the last page of the S085003 section, also receives C101
                // and the four fields that print only on that page.
                dc_.DataRows[DBID_][iStart + (MaxPage2_ - 1)]["C101"] = S085001Row_.C101;
                dc_.DataRows[DBID_][iStart + (MaxPage2_ - 1)]["C350"] = S085001Row_.C350;
                dc_.DataRows[DBID_][iStart + (MaxPage2_ - 1)]["C351"] = S085001Row_.C351;
                dc_.DataRows[DBID_][iStart + (MaxPage2_ - 1)]["C361"] = S085001Row_.C361;
                dc_.DataRows[DBID_][iStart + (MaxPage2_ - 1)]["C362"] = S085001Row_.C362;
            }
            catch { }
        }

        /// <summary>
        /// 明細データを設定します
        /// </summary>
        /// <param name="TargetRow_">受渡し済みビュー</param>
        /// <param name="dc_">描画クラス</param>
        /// <param name="MaxPage_">最大ページ数</param>
        /// <param name="DBID_">データベースID</param>
        /// <param name="PageMeisai_">指定ページが扱える明細の件数</param>
        private void SetDBMeisai(DataRow[] TargetRow_, SozokuDrawClass dc_, int MaxPage_, int DBID_, int PageMeisai_)
        {
            // Appends MaxPage_ × PageMeisai_ positions and fills them all with blank rows. It then
            // overwrites them from the start with the given rows until they run out. For example,
            // 7 rows with MaxPage_=2 and PageMeisai_=5 make 10 positions: 7 real and 3 blank. The
            // handlers rely on this fixed count per page when they index by recno_.
            int iStart = 0;
            try
            {
                if (dc_.DataRows[DBID_] == null)
                    dc_.DataRows[DBID_] = new DataRow[MaxPage_ * PageMeisai_];
                else
                {
                    iStart = dc_.DataRows[DBID_].Length;
                    DataRow[] dr = new DataRow[dc_.DataRows[DBID_].Length + MaxPage_ * PageMeisai_];
                    dc_.DataRows[DBID_].CopyTo(dr, 0);
                    dc_.DataRows[DBID_] = dr;
                }

                for (int intloop = iStart; intloop < dc_.DataRows[DBID_].Length; intloop++)
                {
                    // Blank rows are made from the empty copy that matches the slot: S085002 for
                    // slot 1 and S085003 for slot 2.
                    dc_.DataRows[DBID_][intloop] = DBID_ == 1 ? _DataTableS085002.NewRow() : _DataTableS085003.NewRow();
                    dc_.DataRows[DBID_][intloop].ItemArray = DBID_ == 1 ? (object[])_DataTableS085002.NewRow().ItemArray.Clone() : (object[])_DataTableS085003.NewRow().ItemArray.Clone();
                }

                for (int intloop = 0; intloop < MaxPage_ * PageMeisai_; intloop++)
                {
                    // Stops once the given rows are used up. Rows beyond the capacity are never
                    // reached because the loop ends at the capacity.
                    if (TargetRow_.Length <= intloop)
                        break;

                    //データの設定
                    dc_.DataRows[DBID_][iStart] = TargetRow_[intloop];

                    // Moves to the next position of this person's block.
                    iStart++;
                }
            }
            catch { }
        }

        /// <summary>
        /// 調書印刷クラス内の描画クラス
        /// </summary>
        private class DrawClassS08500 : SozokuDrawClass
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="id_">帳票のID</param>
            /// <param name="printdll_">帳票印刷を行うdll</param>
            /// <param name="dm_">データマネージャ</param>
            public DrawClassS08500(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                //通常の jyokenzero を削除し、共通ジェネリックのjyokenzeroを使用するようにイベントハンドラ登録を行います
                this.onJyokenZero += new DrawClass.JyokenZero(Exec_JyokenZero);
                this.onJudgeJyoken += new DrawClass.judgeJyoken(Exec_judgeJyoken);
            }

            /// <summary>
            /// Fields whose 要素１ is "1" read the header row of the current page (CurPageNo - 1).
            /// Other fields read the data row given by recno_.
            /// </summary>
            public override void OnDataManager(ref OutRecClass outrec_, int recno_)
            {
                //分割フラグ時は、行方向には現在ページ数ー１のデータ行を参照し列方向はin点数
                if (outrec_.FieldName.要素１ == "1")
                    base.OnDataManager(ref outrec_, this.CurPageNo - 1);
                else
                    //事業内容時は１データ行なので親クラスそのままに、行方向にはrecnoを使用
                    base.OnDataManager(ref outrec_, recno_);
            }

            /// <summary>
            /// 汎用ジェネリックの jyokenzero の代わりにこちらが実行されます
            /// </summary>
            public bool Exec_JyokenZero(FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    // Flags of the current page from its slot-0 row. For example, C1=6 means 0x02
                    // and 0x04 are both set. A C1 that does not parse as a byte throws, and the
                    // catch returns false.
                    Byte cBKType = Byte.Parse(this.DataRows[0][this.CurPageNo - 1]["C1"].ToString());

                    switch (fieldname_.ToString())
                    {
                        case "S08500_D_1_C102":
                        case "S08500_D_1_C104":
                        case "S08500_D_1_C111":
                        case "S08500_D_1_C121":
                        case "S08500_D_1_C131":
                        case "S08500_D_1_C301":
                        case "S08500_D_1_C311":
                        case "S08500_D_1_C313":
                        case "S08500_D_1_C331":
                        case "S08500_D_1_C332":
                        case "S08500_D_1_C341":
                            // These fields are tested against C101 only on the first page (0x02).
                            // On other pages they fall to false.
                            if ((cBKType & 0x02) == 0x02)
                                return ((decimal)this.DataRows[0][this.CurPageNo - 1]["C101"] != 0);
                            break;

                        // Tested only on the page flagged 0x04, the last page of the S085002
                        // section.
                        case "S08500_D_1_C201":
                            if ((cBKType & 0x04) == 0x04)
                                return ((decimal)this.DataRows[0][this.CurPageNo - 1]["C101"] != 0);
                            break;

                        // Tested only on the page flagged 0x08, the last page of the S085003
                        // section.
                        case "S08500_D_1_C350":
                            if ((cBKType & 0x08) == 0x08)
                                return ((decimal)this.DataRows[0][this.CurPageNo - 1]["C101"] != 0);
                            break;
                        default:
                            break;
                    }
                }
                catch { }

                // Unflagged pages, unlisted fields and failures give false.
                return false;
            }

            private void Exec_judgeJyoken(ref OutRecClass outrec_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    // Same page flags as in the zero-check. A parse failure skips every rule below
                    // and leaves IsPrint unchanged.
                    Byte cBKType = Byte.Parse(this.DataRows[0][this.CurPageNo - 1]["C1"].ToString());

                    switch (outrec_.FieldName.ToString())
                    {
                        case "S08500_D_2_C111":
                            //遺産分割の前・・
                            if (outrec_.Jyoken.実体なし)
                            {
                                // A row beyond slot 1, or a padding or data row where either C111
                                // or C112 is zero, is hidden. For example, C111=3 with C112=0
                                // gives a product of 0. Otherwise IsPrint is left as it was.
                                if (this.DataRows[1].Length > recno_)
                                {
                                    if ((decimal)this.DataRows[1][recno_]["C111"] * (decimal)this.DataRows[1][recno_]["C112"] == 0)
                                        outrec_.IsPrint = false;
                                }
                                else
                                    outrec_.IsPrint = false;
                            }
                            break;

                        case "PRINT_HANTEI":
                        case "S08500_D_1_C23":
                        case "S08500_D_1_C24":
                        case "S08500_D_1_C101":
                        case "S08500_D_1_C102":
                        case "S08500_D_1_C103":
                        case "S08500_D_1_C104":
                        case "S08500_D_1_C111":
                        case "S08500_D_1_C121":
                        case "S08500_D_1_C122":
                        case "S08500_D_1_C131":
                        case "S08500_D_1_C301":
                        case "S08500_D_1_C311":
                        case "S08500_D_1_C312":
                        case "S08500_D_1_C313":
                        case "S08500_D_1_C331":
                        case "S08500_D_1_C332":
                        case "S08500_D_1_C341":
                            // Header and first-page fields are hidden on every page without 0x02,
                            // so they appear once per person.
                            if ((cBKType & 0x02) != 0x02)
                                outrec_.IsPrint = false;
                            break;

                        case "S08500_D_1_C201":
                            // Shown only on the last page of the S085002 section.
                            if ((cBKType & 0x04) != 0x04)
                                outrec_.IsPrint = false;
                            break;

                        case "S08500_D_1_C350":
                        case "S08500_D_1_C351":
                        case "S08500_D_1_C361":
                        case "S08500_D_1_C362":
                            // Shown only on the last page of the S085003 section, where SetDBMain
                            // copied these values.
                            if ((cBKType & 0x08) != 0x08)
                                outrec_.IsPrint = false;
                            break;

                        default:
                            break;
                    }
                }
                catch { }
            }
        }
    }
}
