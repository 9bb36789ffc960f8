/*
 * Builds the print jobs for two amended-return forms and their attachment. The data come from the
 * DataManager's tables. PrintKSA020 collects the KZYUZO1 serials flagged C92=1. For each selected
 * serial in that list, SetSelectedItems creates one DrawKSA020 per KSA0201 row. That object holds
 * the row plus its matching KSA0202 rows, sorted and trimmed, and a page count at three rows per
 * page. PrintKSA030 does the same for KZYUZO1 rows whose C31 is '修正', at one KSA0302 row per page,
 * and may add a DrawKSA031 after each one. The draw classes hook base-class events that are raised
 * per field to rewrite text, hide fields, or decide whether a zero amount is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DB = Hand.Fendevio.Sozok29.DB;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 修正申告書（KSA020　相続税の申告書B表）
    /// </summary>
    class PrintKSA020 : SozokuPrintClass
    {
        /// <summary> ページ内に含める修正相続人の行数 </summary>
        public static int ROWNUM_PERPAGE = 3;
        /// <summary> PrintKSA020において、KSA0202の行をトリム（空行削除）する際に利用する除外対象フィールド名一覧 </summary>
        public static string[] KSA0202_EXCLUSION_COLS = new string[] {
            "C2"    // 連番
            ,"C3"   // 個別人の連番
            ,"C5"   // 個別人の順番
        };

        /// <summary>
        /// PrintKSA020において利用するKZYUZO1の連番リスト（修正あり）
        /// </summary>
        List<int> KZYUZO1_OK_C2_List = new List<int>();
        /// <summary>
        /// Orders KSA0202 rows by ascending C5 using subtraction: for C5 values 2 and 5 it returns
        /// -3, so the row with 2 comes first.
        /// </summary>
        static Comparison<DB.KSA0202Row> comp_KSA0202C5 = delegate(DB.KSA0202Row ksa0202_1, DB.KSA0202Row ksa0202_2)
        { return ksa0202_1.C5 - ksa0202_2.C5; };

        /// <summary>
        /// PrintKSA020クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="id_">DrawClass ID</param>
        /// <param name="dm_">DataManager</param>
        public PrintKSA020(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // Filled once, when the object is built, so rows flagged after construction are not
            // picked up by SetSelectedItems.
            foreach (DB.KZYUZO1Row row in DataManager.T.Tables["KZYUZO1"].Select("C92=1"))    //修正あり画面経由作成フラグ=1
            {
                // Only membership is tested later through IndexOf, so a serial that appears twice
                // has no extra effect.
                KZYUZO1_OK_C2_List.Add(row.C2);
            }
        }

        /// <summary>
        /// 印刷対象の選択リストを設定します。
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // columnNameList_ and valueList_ are paired by index, and each name is joined directly
            // to its value to form a DataTable filter, so the name must carry its operator, e.g.
            // "C2=" with 15 gives "C2=15".
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                // A selected value is skipped silently unless it is one of the KZYUZO1 serials
                // collected in the constructor, whatever column it is paired with.
                if (KZYUZO1_OK_C2_List.IndexOf(valueList_[i]) >= 0)
                {
                    // Heir rows come back ordered by C1 and then C4, and that order decides the
                    // order of the draw objects added below.
                    DB.KSA0201Row[] rows1 = (DB.KSA0201Row[])DataManager.T.Tables["KSA0201"].Select(columnNameList_[i] + valueList_[i].ToString(), "C1, C4");
                    // Left unsorted here; the rows are split per heir and sorted inside the loop.
                    DB.KSA0202Row[] rows2 = (DB.KSA0202Row[])DataManager.T.Tables["KSA0202"].Select(columnNameList_[i] + valueList_[i].ToString());

                    // Each heir row gets its own draw object, so one selected serial can produce
                    // several forms.
                    for (int j = 0; j < rows1.Length; j++)
                    {
                        //修正後情報でKSA020_D_1へ出力
                        DB.KSA0201Row row1 = rows1[j];

                        // drawClasses.Add returns the new index, and rno is used to reach the
                        // object just added; DataRows[0] then holds the single heir row and
                        // DataRows[1] holds that heir's KSA0202 rows.
                        int rno = drawClasses.Add(new DrawKSA020("KSA020", "SozokPrn29.dll", DataManager));
                        ((DrawKSA020)drawClasses[rno]).DataRows = new DataRow[2][];

                        //相続人
                        ((DrawKSA020)drawClasses[rno]).DataRows[0] = new DataRow[1];
                        ((DrawKSA020)drawClasses[rno]).DataRows[0][0] = rows1[j];
                        //修正相続人, 修正前情報
                        List<DB.KSA0202Row> rows3 = new List<DB.KSA0202Row>();
                        // Rows belong to this heir when their C3 equals the heir row's C3; rows
                        // for other heirs under the same selection are left out.
                        foreach (DB.KSA0202Row tmpRow in rows2)
                        {
                            if (tmpRow.C3 == row1.C3)
                            {
                                // An heir with no matching rows ends up with an empty DataRows[1],
                                // and the page count below then falls back to one page.
                                rows3.Add(tmpRow);
                            }
                        }
                        // Sorting by C5 fixes the print order before trimming. The page count is a
                        // ceiling division of the row count returned by TrimEmptyRow by
                        // ROWNUM_PERPAGE: with 7 rows, (7+2)/3 = 3 pages; with 0 rows the form
                        // still gets 1 page.
                        rows3.Sort(comp_KSA0202C5);

                        ((DrawKSA020)drawClasses[rno]).DataRows[1] = new DataRow[rows3.Count];
                        ((DrawKSA020)drawClasses[rno]).DataRows[1] = rows3.ToArray();

                        //印字行数算出・行数足りないページはTrimして算出する
                        int betsuwariRowCnt = PrintSozokuCommonCls.TrimEmptyRow(ref ((DrawKSA020)drawClasses[rno]).DataRows[1], DataManager.T.Tables["KSA0202"], KSA0202_EXCLUSION_COLS);

                        //最大頁数（行数足りないページにより、If文）
                        ((DrawKSA020)drawClasses[rno]).MaxPageNo = (betsuwariRowCnt > 0) ? (betsuwariRowCnt + (ROWNUM_PERPAGE - 1)) / (ROWNUM_PERPAGE) : 1;
                    }
                }
            }
        }

        /// <summary>
        /// 可変フォームを持たないシステムで、印刷帳票単体のプレビューを作成する場合に使用
        /// </summary>
        public DrawClass CreateEmptyDrawClass()
        {
            // Returns element 0, so the object just added is the one returned only when the list
            // was empty beforehand.
            drawClasses.Add(new DrawKSA020("KSA020", "SozokPrn29.dll", DataManager));
            return (DrawClass)drawClasses[0];
        }

        // binding招く（他所で利用するかどうかわからないが一応競合させません）
        private class DrawKSA020 : SozokuDrawClass
        {
            /// <summary>
            /// DrawKSA020 クラスのインスタンスを初期化します
            /// </summary>
            /// <param name="id_">呼出しID</param>
            /// <param name="printdll_">使用帳票DLL名</param>
            /// <param name="dm_">MHLDataManager</param>
            public DrawKSA020(string id_, string printdll_, Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // 印刷条件判定
                onJudgeJyoken += new DrawClass.judgeJyoken(JyokenPrint);
                // 0円印刷判定
                onJyokenZero += new JyokenZero(Zero);
            }

            /// 印刷条件有り時の項目印字前処理を定義
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                // Fields that are not listed here pass through unchanged.
                switch (outrec_.FieldName.ToString())
                {
                    // Only record 0 exists in DataRows[0]. For it, the first KZYUZO1 row with the
                    // heir's C2 is read, so such a row must exist. A C31 of "修正" prints "（修正）",
                    // and anything else prints an empty string.
                    case "PRINT_SYUSEI":
                        // 相続人は1レコードとなる
                        if (this.DataRows[0].Length > recno_)
                        {
                            //修正前の(修正)判定用
                            string oldflg = ((DB.KZYUZO1Row[])this.DataManager.T.Tables["KZYUZO1"].Select("C2=" + ((DB.KSA0201Row)this.DataRows[0][recno_]).C2.ToString()))[0].C31;

                            outrec_.Text[0] = ((oldflg == "修正") ? "（修正）" : string.Empty);
                        }
                        else
                        {
                            // Record numbers past the single heir row always print an empty
                            // string.
                            outrec_.Text[0] = "";
                        }
                        break;

                    //以下、続柄名称
                    case "KSA020_D_1_C20":  //続柄

                        // 名称置換
                        outrec_.Text[0] = PrintSozokuCommonCls.Convert_ZokugaraNum(outrec_.Text[0], outrec_.FieldName.ToString());

                        break;

                    // The era text is turned into a number by Utility.GengoNo, and any result of 0
                    // or less prints blank.
                    case "KSA020_D_1_C15": // 生年月日(元号)

                        int tmpGengo = Utility.GengoNo(outrec_.Text[0]);
                        outrec_.Text[0] = tmpGengo > 0 ? tmpGengo.ToString() : "";

                        break;

                    // The year, month and day share one rule. Text that does not parse as an
                    // integer is hidden, and so is a value of 0 (for example "00"), while "5"
                    // prints as it is.
                    case "KSA020_D_1_C16":   // 生年月日(年)
                    case "KSA020_D_1_C17":   // 生年月日(月)
                    case "KSA020_D_1_C18":   // 生年月日(日)

                        int tmpInt = 0;

                        if (!int.TryParse(outrec_.Text[0], out tmpInt))
                        {
                            outrec_.IsPrint = false;    //空欄
                        }
                        else if (tmpInt == 0)
                        {
                            outrec_.IsPrint = false;    //空欄
                        }

                        break;

                    // A printed, non-empty value is wrapped in half-width parentheses, so "1,000"
                    // becomes "(1,000)".
                    case "KSA020_D_2_C118":   // 修正前、修正欄は（）囲みのみ
                        if (outrec_.IsPrint && (outrec_.Text[0] != string.Empty))
                        {
                            outrec_.Text[0] = "(" + outrec_.Text[0] + ")";
                        }
                        break;
                    // These three fields are passed through SozokuUtility.StringWariai only when
                    // they are printed and non-empty, so blanks are never reformatted.
                    case "KSA020_D_2_C119":
                    case "KSA020_D_2_C121":
                    case "KSA020_D_2_C123":
                        if (outrec_.IsPrint && (outrec_.Text[0] != string.Empty))
                        {
                            outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], false, ref outrec_);
                        }
                        break;
                }
            }

            /// 0円表示の項目名リストを定義
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                // A return of true marks the field for zero display, and every field that is not
                // listed returns false.
                switch (fieldname_.ToString())
                {
                    // recno_ indexes the C5-sorted KSA0202 rows in DataRows[1], so the zero is
                    // shown for a row only when that row's C110 is non-empty.
                    case "KSA020_D_2_C128"://各人の納付すべき税額(357)
                        //MakeDrawClassing時の並びによる
                        return (string)this.DataRows[1][recno_]["C110"] != string.Empty; //修正前

                    // All six fields share the following checks; only C101 skips the first one,
                    // which tests the heir's own C101.
                    case "KSA020_D_1_C101"://各人の算出税額(348)
                    case "KSA020_D_1_C201"://相続時精算課税分の贈与税額控除(349)
                    case "KSA020_D_1_C202"://早見表で求めた税額
                    case "KSA020_D_1_C203"://税額加算金額
                    case "KSA020_D_1_C204"://納付税額
                    case "KSA020_D_1_C304"://各人の還付税額(357)
                        // For example, when the heir's C101 is 1,200 the fields C201 through C304
                        // show their zeros, while C101 itself goes on to the checks below.
                        if (fieldname_.ToString() != "KSA020_D_1_C101" && (decimal)this.DataRows[0][0]["C101"] != 0)
                        {
                            return true;
                        }
                        // Only the first KSA0202 row of this heir is checked, and the Length
                        // guards keep an empty DataRows[1] from being indexed.
                        if(this.DataRows.Length >= 2 && this.DataRows[1].Length > 0 && (string)this.DataRows[1][0]["C110"] != string.Empty)
                        {
                            // KSA0111のC190のチェック
                            DataRow[] KSA0111Row = dm_.T.Tables["KSA0111"].Select("C2=" + this.DataRows[0][0]["C2"].ToString());

                            // KSA0111 is looked up by the heir's C2, and only its first match is
                            // used. For example, if C110 is non-empty and C190 is 300, the zero is
                            // shown; if no KSA0111 row matches, it is not.
                            if (KSA0111Row.Length > 0)
                            {
                                if ((decimal)KSA0111Row[0]["C190"] != 0)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;//修正前

                    default:
                        return false;
                }
            }

            /// <summary>
            /// テスト印刷時の帳票項目の編集を行います
            /// </summary>
            /// <param name="outrec_">Outputファイル情報</param>
            public override void OnEditData(ref OutRecClass outrec_)
            {
                // イメージがテストモードの場合
                if (this.IsTest)
                {
                    // The branch runs only in test mode. It fills fixed placeholder text, or hides
                    // fields, so the layout can be checked without real data.
                    switch (outrec_.FieldName.ToString())
                    {
                        // 修正しますか
                        case "PRINT_SYUSEI":
                            outrec_.IsPrint = false;
                            break;
                        // 修正後（右）
                        case "KSA020_D_2_C119":
                        case "KSA020_D_2_C121":
                        case "KSA020_D_2_C122":
                            outrec_.Text[0] = "999,999,999";
                            break;
                        // 修正後（右）
                        case "KSA020_D_2_C123":
                            outrec_.Text[0] = "999,999";
                            break;
                        // 修正後（左）
                        case "KSA020_D_1_C6":
                            {
                                // C6 is hidden only when its condition element equals "一番下".
                                if (outrec_.Jyoken.個別判定要素 == "一番下")
                                {
                                    outrec_.IsPrint = false;
                                }
                            }
                            break;
                        case "KSA020_D_1_C10":
                            // The field box moves 0.7 to the left and widens by 1.5 while keeping
                            // its Y position. The height is set to 0, and fifteen box characters
                            // fill the field.
                            outrec_.Range = new System.Drawing.RectangleF(outrec_.Range.Location.X - 0.7F, outrec_.Range.Location.Y, outrec_.Range.Width + 1.5F, 0);
                            outrec_.Text[0] = "□□□□□□□□□□□□□□□";
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 修正申告書（KSA030　「修正申告書付表（１）」）
    /// </summary>
    class PrintKSA030 : SozokuPrintClass
    {
        /// <summary> ページ内に含める被相続人の行数 </summary>
        public static int ROWNUM_PERPAGE = 1;

        /// <summary>
        /// 行リストのソート処理定義（C4の順番でソート）
        /// </summary>
        static Comparison<DB.KSA0302Row> comp_KSA0302C4 = delegate(DB.KSA0302Row ksa0302_1, DB.KSA0302Row ksa0302_2)
        { return ksa0302_1.C4 - ksa0302_2.C4; };

        /// <summary>
        /// PrintKSA030において利用するKZYUZO1の連番リスト
        /// </summary>
        List<int> KZYUZO1_OK_C2_List = new List<int>();

        /// <summary>
        /// PrintKSA030クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="id_">DrawClass ID</param>
        /// <param name="dm_">DataManager</param>
        public PrintKSA030(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // The filter differs from PrintKSA020: serials are taken from KZYUZO1 rows whose C31
            // is '修正', not from rows with C92=1.
            foreach (DB.KZYUZO1Row row in DataManager.T.Tables["KZYUZO1"].Select("C31='修正'"))    //修正区分
            {
                KZYUZO1_OK_C2_List.Add(row.C2);
            }
        }

        /// <summary>
        /// 印刷対象の選択リストの設定
        /// </summary>
        /// <param name="columnNameList_">対象のカラム</param>
        /// <param name="valueList_">対象の値</param>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // Pairs column names with values by index, in the same way as PrintKSA020, and skips
            // any value that is not in the serial list.
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                if (KZYUZO1_OK_C2_List.IndexOf(valueList_[i]) >= 0)
                {
                    // Decedent rows are ordered by C1, and KSA0302 rows are fetched unsorted for
                    // matching below.
                    DB.KSA0301Row[] rows1 = (DB.KSA0301Row[])DataManager.T.Tables["KSA0301"].Select(columnNameList_[i] + valueList_[i].ToString(),"C1");
                    DB.KSA0302Row[] rows2 = (DB.KSA0302Row[])DataManager.T.Tables["KSA0302"].Select(columnNameList_[i] + valueList_[i].ToString());

                    // For each decedent row, one KSA030 object is added and may be followed
                    // directly by its KSA031 attachment, so each attachment prints right after its
                    // own form.
                    for (int j = 0; j < rows1.Length; j++)
                    {
                        DB.KSA0301Row row1 = rows1[j];
                        int rno = drawClasses.Add(new DrawKSA030("KSA030", "SozokPrn29.dll", DataManager));
                        ((DrawKSA030)drawClasses[rno]).DataRows = new DataRow[2][];

                        //被相続人
                        ((DrawKSA030)drawClasses[rno]).DataRows[0] = new DataRow[1];
                        ((DrawKSA030)drawClasses[rno]).DataRows[0][0] = rows1[j];

                        //修正相続人, 修正前情報
                        List<DB.KSA0302Row> rows3 = new List<DB.KSA0302Row>();
                        foreach (DB.KSA0302Row tmpRow in rows2)
                        {
                            // Rows are matched on C2, unlike KSA020, which matches on C3.
                            if (tmpRow.C2 == row1.C2)
                            {
                                rows3.Add(tmpRow);
                            }
                        }
                        // Rows are sorted by C4. With one row per page the page count equals the
                        // row count, e.g. 4 rows give 4 pages, and an empty list still gives 1
                        // page.
                        rows3.Sort(comp_KSA0302C4);

                        ((DrawKSA030)drawClasses[rno]).DataRows[1] = new DataRow[rows3.Count];
                        ((DrawKSA030)drawClasses[rno]).DataRows[1] = rows3.ToArray();

                        //最大頁数
                        ((DrawKSA030)drawClasses[rno]).MaxPageNo = (rows3.Count > 0) ? (rows3.Count + (ROWNUM_PERPAGE - 1)) / (ROWNUM_PERPAGE) : 1;

                        //付表1の印刷
                        if (PrintBy != PrintByFormType.白紙印刷) //被相続人ごとに連動して印刷
                        {
                            // Outside blank-paper printing, the attachment always prints with each decedent's
                            // form.
                            rno = drawClasses.Add(new DrawKSA031("KSA031", "SozokPrn29.dll", DataManager));
                            ((DrawKSA031)drawClasses[rno]).DataRows = new DataRow[1][];
                            ((DrawKSA031)drawClasses[rno]).DataRows[0] = new DataRow[1];
                            ((DrawKSA031)drawClasses[rno]).DataRows[0][0] = row1;
                        }
                        else //付表１に値がある場合のみ出力
                        {
                            // In blank-paper printing, the attachment is added only when at least one of
                            // these attachment fields is non-empty or non-zero.
                            if (row1.C1104 != string.Empty ||
                                row1.C1190 != 0 || row1.C1204 != string.Empty || row1.C1290 != 0 || row1.C1302 != 0 ||
                                row1.C1303 != 0 || row1.C1311 != 0 || row1.C1401 != 0 || row1.C1402 != 0 || row1.C1490 != 0 ||
                                row1.C1501 != 0 || row1.C1502 != 0)
                            {
                                // The attachment receives the same decedent row as the KSA030
                                // object, as its only record.
                                rno = drawClasses.Add(new DrawKSA031("KSA031", "SozokPrn29.dll", DataManager));
                                ((DrawKSA031)drawClasses[rno]).DataRows = new DataRow[1][];
                                ((DrawKSA031)drawClasses[rno]).DataRows[0] = new DataRow[1];
                                ((DrawKSA031)drawClasses[rno]).DataRows[0][0] = row1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 修正申告書（KSA030　「修正申告書付表（１）」）
        /// </summary>
        private class DrawKSA030 : SozokuDrawClass
        {
            /// <summary>
            /// 0円判定用の集計結果
            /// </summary>
            private bool KSA010_D_2_C110_Exists_ByC2 = false; // ByC2 ← C2ベース（当ページでは集計用、元データとなる、被相続人Dataの連番のみ利用するので）
            /// <summary>
            /// Set by HanteiSet when at least one KSA0202 row under the decedent's C2 has a
            /// non-empty C110; it stays false until then.
            /// </summary>
            private bool KSA020_D_2_C110_Exists_ByC2 = false; // ByC2 ← C2ベース（当ページでは集計用、元データとなる、被相続人Dataの連番のみ利用するので）
            /// <summary>
            /// Keyed by KTOKUT1 C2, the individual's serial that KSA0202 holds in C3. Zero looks it
            /// up per KSA0302 row.
            /// </summary>
            private Dictionary<int, bool> Dic_KSA020_D_2_C110_KOBETU = new Dictionary<int, bool>(); // 個別人の連番ごとの集計結果


            /// <summary>
            /// DrawKSA030 クラスのインスタンスを初期化します。
            /// </summary>
            /// <param name="id_">呼出しID</param>
            /// <param name="printdll_">使用帳票DLL名</param>
            /// <param name="dm_">MHLDataManager</param>
            public DrawKSA030(string id_, string printdll_, Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // 印刷条件判定
                onJudgeJyoken += new DrawClass.judgeJyoken(JyokenPrint);
                // 0円判定
                onJyokenZero += new JyokenZero(Zero);
                // 行番号取得
                onDataRowNo += new DataRowNo(GetDataRowNo);
            }
            /// 印刷条件有り時の項目印字前処理を定義
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                // Any exception raised while handling a field is swallowed, and outrec_ keeps
                // whatever values it had at that point.
                try
                {
                    switch (outrec_.FieldName.ToString())
                    {
                        case "PRINT_JYOKEN":
                            // The zero-display flags are computed only when PRINT_JYOKEN is
                            // handled for record 0. Until then, Zero sees false flags and an empty
                            // dictionary.
                            if (recno_ == 0)
                            {
                                // 0円判定用の集計
                                HanteiSet((int)this.DataRows[0][0]["C2"]); //被相続人は1レコードのdata
                            }
                            break;
                        case "KSA030_D_1_C17":
                            // The text is taken directly from the decedent row's C17, not from the
                            // field's own data.
                            outrec_.Text[0] = ((DB.KSA0301Row)this.DataRows[0][0]).C17;
                            break;
                    }
                }
                catch
                {
                }
            }

            /// チェック項目
            private void HanteiSet(int C2_)
            {
                //申告書付表印刷時に使われる共通変数の値を0円対象判定用に保持

                object obj = null;
                DataRow[] rows = null;
                try
                {
                    // 被相続人の連番ベースでの集計
                    obj = DataManager.T.Tables["KSA0102"].Compute("COUNT(VIEWIDX)", "C2=" + C2_.ToString() + " AND C110<>''");
                    // COUNT is returned as an int, and DBNull counts as none. For example, a count
                    // of 3 sets the flag to true, and a count of 0 sets it to false.
                    KSA010_D_2_C110_Exists_ByC2 = ((obj is System.DBNull) ? 0 : (((int)obj > 0) ? 1 : 0)) == 1;

                    obj = DataManager.T.Tables["KSA0202"].Compute("COUNT(VIEWIDX)", "C2=" + C2_.ToString() + " AND C110<>''");
                    KSA020_D_2_C110_Exists_ByC2 = ((obj is System.DBNull) ? 0 : (((int)obj > 0) ? 1 : 0)) == 1;

                    // These are the individuals in KTOKUT1 that belong to this decedent (C3 equals
                    // C2) and have a non-empty C11, ordered by C4.
                    rows = DataManager.T.Tables["KTOKUT1"].Select("C3=" + C2_.ToString() + " AND C11<>''", "C4");
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // KTOKUT1のC2とKSA0202のC3がキー。
                        obj = DataManager.T.Tables["KSA0202"].Compute("COUNT(VIEWIDX)", "C2=" + rows[i]["C3"].ToString() + " AND C3=" + rows[i]["C2"].ToString() + " AND C110<>''");
                        // Dictionary.Add throws on a repeated key. The catch below then ends the
                        // loop, so later individuals get no entry and are read as false by Zero.
                        Dic_KSA020_D_2_C110_KOBETU.Add((int)rows[i]["C2"], ((obj is System.DBNull) ? 0 : (((int)obj > 0) ? 1 : 0)) == 1);
                    }
                }
                catch
                {
                }
            }

            /// 0円表示の項目名リストを定義
            private bool Zero(Hand.Fendevio.Lambda.Print.FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                // This cast is outside the try block, so DataRows[0][0] must hold a KSA0301Row
                // before any field is judged.
                DB.KSA0301Row ksa0301_row = (DB.KSA0301Row)this.DataRows[0][0]; //付表は被相続人は1レコード。また、空でもrow返しているので[0]で決め打ちます
                try
                {
                    switch (fieldname_.ToString())
                    {
                        // For every field except C101, a non-zero C101 or C111 on the decedent row
                        // shows the zero at once. Otherwise the zero needs rows in KSA0102 with
                        // C110 set and a non-zero C1190. For example, if C101 and C111 are 0, the
                        // flag is set and C1190 is 500, the zero is shown.
                        case "KSA030_D_1_C101":
                        case "KSA030_D_1_C107":
                        case "KSA030_D_1_C109":
                        case "KSA030_D_1_C112":
                            if (fieldname_.ToString() != "KSA030_D_1_C101")
                            {
                                if (ksa0301_row.C101 != 0 || ksa0301_row.C111 != 0)
                                {
                                    return true;
                                }
                            }
                            if (KSA010_D_2_C110_Exists_ByC2 && ksa0301_row.C1190 != 0)
                            {
                                return true;
                            }

                            return false;

                        // C202 also shows its zero when C201 is non-zero. Both fields otherwise
                        // depend on the KSA0202 flag together with C1190.
                        case "KSA030_D_1_C201": // その他税額（-○-）
                        case "KSA030_D_1_C202": // 納付税額（-43-）
                            if (fieldname_.ToString() == "KSA030_D_1_C202" && ksa0301_row.C201 != 0)
                            {
                                return true;
                            }
                            if (KSA020_D_2_C110_Exists_ByC2 && ksa0301_row.C1190 != 0)
                            {
                                return true;
                            }

                            return false;

                        // The zero is shown when C1190 is non-zero and either of the two flags is
                        // set.
                        case "KSA030_D_1_C301": //修正前
                            if (ksa0301_row.C1190 != 0)
                            {
                                if (KSA010_D_2_C110_Exists_ByC2 || KSA020_D_2_C110_Exists_ByC2)
                                {
                                    return true;
                                }
                            }

                            return false;

                        // These fields are judged per KSA0302 row (recno_). Except for C101, a
                        // non-zero C101 on that row shows the zero. Otherwise the row's
                        // individual, found by C3, must be flagged in the dictionary and C1190
                        // must be non-zero.
                        case "KSA030_D_2_C101": //個別人
                        case "KSA030_D_2_C201": //個別人
                        case "KSA030_D_2_C202": //個別人
                        case "KSA030_D_2_C203": //個別人
                        case "KSA030_D_2_C204": //個別人
                        case "KSA030_D_2_C304": //個別人
                            if (fieldname_.ToString() != "KSA030_D_2_C101" && ((DB.KSA0302Row)this.DataRows[1][recno_]).C101 != 0)
                            {
                                return true;
                            }
                            else
                            {
                                //修正申告前
                                if (Dic_KSA020_D_2_C110_KOBETU.ContainsKey((int)this.DataRows[1][recno_]["C3"]) && Dic_KSA020_D_2_C110_KOBETU[(int)this.DataRows[1][recno_]["C3"]])
                                {
                                    if (ksa0301_row.C1190 != 0)
                                    {
                                        return true;
                                    }
                                }
                            }

                            return false;
                    }
                }
                catch
                {
                }
                // This is reached for unlisted fields and after any exception, so both cases leave
                // the zero hidden.
                return false;
            }
        }

        /// <summary>
        /// 修正申告書（付表1）
        /// </summary>
        private class DrawKSA031 : SozokuDrawClass
        {
            /// <summary>
            /// DrawKSA031 クラスのインスタンスを初期化します。
            /// </summary>
            /// <param name="id_">呼出しID</param>
            /// <param name="printdll_">使用帳票DLL名</param>
            /// <param name="dm_">SozokuDataManager</param>
            public DrawKSA031(string id_, string printdll_, Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // 0円判定
                onJyokenZero += new JyokenZero(Zero);
            }

            /// <summary>
            /// 0円表示の項目名リストを定義
            /// </summary>
            private bool Zero(Hand.Fendevio.Lambda.Print.FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                switch (fieldname_.ToString())
                {
                    // The zero is shown when the first KSA0111 row for the decedent's C2 has C41
                    // equal to 1. C41 is parsed from its string form, and if no row matches, the
                    // result falls through to false.
                    case "KSA030_D_1_C1302":
                        DataRow[] KSA0111Row = dm_.T.Tables["KSA0111"].Select("C2=" + this.DataRows[0][0]["C2"].ToString());

                        if (KSA0111Row.Length > 0)
                        {
                            if (int.Parse(KSA0111Row[0]["C41"].ToString()) == 1)   //修正前準拠
                            {
                                return true;
                            }
                        }
                        break;

                    // C1311 shows its zero only when C1302 on the decedent row is non-zero.
                    case "KSA030_D_1_C1311":
                        return (decimal)this.DataRows[0][0]["C1302"] != 0;

                    // C1401 and C1501 follow C1190, while C1402 and C1502 follow C1290.
                    case "KSA030_D_1_C1401":
                    case "KSA030_D_1_C1501":
                        return (decimal)this.DataRows[0][0]["C1190"] != 0; //修正相続税額

                    case "KSA030_D_1_C1402":
                    case "KSA030_D_1_C1502":
                        return (decimal)this.DataRows[0][0]["C1290"] != 0; //修正控除税額控除後の相続税額

                    // For example, with C1190 at 100 and both C1401 and C1402 at 0, the zero in
                    // C1490 is shown. If either of those two is non-zero, it stays hidden.
                    case "KSA030_D_1_C1490":
                        if ((decimal)this.DataRows[0][0]["C1190"] != 0 &&
                            (decimal)this.DataRows[0][0]["C1401"] == 0 && (decimal)this.DataRows[0][0]["C1402"] == 0) //修正相続税額が0円以外で、C1401・C1402がともに0円の場合に表示
                        {
                            return true;
                        }
                        break;
                }
                return false;
            }
        }
    }
}
