/*
 * Prepares and prints a report that pairs S010F11 header rows with their S010F12 detail rows, four
 * details to a page. For a normal print, SetSelectedItems picks headers whose C9 is in the account
 * list that MakeJyoken builds from KSOZK11. Set_S010F11 then appends each header's details into
 * two parallel arrays: one header per page, and details padded to whole pages. Extra pages get
 * blank header copies that carry only the _PrintFieldNames fields. The preview overload instead
 * selects rows by a C8 value and leaves them unpadded. The static IsPreview flag tells the nested
 * DrawS010F1 whether to read header fields by page or by record number, and its handlers hide or
 * reformat fields from row contents and a configuration flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    internal class PrintClassS010F1 : SozokuPrintClass
    {
        #region フィールド
        #region int
        /// <summary>
        /// 一ページの行数
        /// </summary>
        private int ROWNUM_PERPAGE = 4;
        #endregion

        #region DataTable
        #region 保留表示
        /// <summary>負担金 S001F11用データテーブル</summary>
        private DataTable _DataTableS010F11 = null;
        /// <summary>負担金 S001F12用データテーブル</summary>
        private DataTable _DataTableS010F12 = null;
        #endregion
        #endregion

        #region string[]
        /// <summary>
        /// 2ページ目以降にも引き継いで印刷する項目名
        /// </summary>
        private string[] _PrintFieldNames = new string[] { "C18", "C19", "C10", "C11", "C201", "C202", "C301" };
        #endregion
        #endregion

        /// <summary>
        /// Static, so it is shared by every instance of this class and by the nested drawing class;
        /// SetSelectedItems() clears it and the preview overload sets it, so it reflects whichever
        /// of them ran last.
        /// </summary>
        public static bool IsPreview = false;

        #region Constructors
        /// <summary>
        /// 一般保険情報（明細表）を取り扱います。
        /// </summary>
        /// <param name="id_">出力するフローシートのIDを指定。
        /// 例えば、印刷処理コードは"CX9100F"，印刷プログラムは"CX9100Fcls"の場合
        /// "CX9100F"と指定。</param>
        /// <param name="dm_">印刷するデータが格納されているDataManager</param>
        public PrintClassS010F1(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // 印刷するクラスを一つのみ追加（一般保険情報(明細表)）
            drawClasses.Add(new DrawS010F1(id_, "SozokPrn29.dll", dm_));
        }
        #endregion

        #region MakeDataTable
        /// <summary>
        /// Copies the column layout of S010F11 and S010F12 without their rows; the empty copies
        /// serve only as factories for blank rows in Set_S010F11. If a table is missing, the
        /// exception is swallowed and the field keeps its earlier value (null on first use), so
        /// later NewRow calls on it throw inside their own catch blocks.
        /// </summary>
        protected override void MakeDataTable()
        {
            try
            {
                _DataTableS010F11 = base.DataManager.T.Tables["S010F11"].Copy();
                // Clearing the rows of the copy leaves the source table in the DataManager
                // untouched.
                _DataTableS010F11.Rows.Clear();
                _DataTableS010F12 = base.DataManager.T.Tables["S010F12"].Copy();
                _DataTableS010F12.Rows.Clear();
            }
            catch { }
        }
        #endregion

        #region SetSelectedItems
        /// <summary>
        /// 一般保険情報(明細表)の印刷にて使用するデータを取得し
        /// 印刷クラスにセットします。
        /// </summary>
        public override void SetSelectedItems()
        {
            int iAll_Pages = 0;
            string jyoken_ = string.Empty;
            DataRow[] arrS010F11Row = null;
            DataRow[] arrS010F12Row = null;
            // Index 0 will hold one S010F11 row per page and index 1 the S010F12 rows,
            // ROWNUM_PERPAGE per page, in the same page order.
            DataRow[][] datas_ = null;

            try
            {
                //プレビューか否か。
                IsPreview = false;

                //DataTableの作成
                MakeDataTable();

                //SQL文の作成。
                jyoken_ = MakeJyoken();
                //S010F11テーブルを参照してデータを抽出する
                if (jyoken_ == string.Empty)
                {
                    // An empty filter would make Select return every row, so when no account
                    // qualifies, no header rows are taken at all.
                    arrS010F11Row = new DataRow[] { };
                }
                else
                {
                    // Keeps headers whose C9 is in the account list, ordered by C8; this order
                    // fixes the page order of the output.
                    arrS010F11Row = base.DataManager.T.Tables["S010F11"].Select(jyoken_, "C8"); //条件文を作成。
                }
                // Each header's details are matched on its C1 value, ordered by C2, and have empty
                // rows normalized before they are paged.
                for (int i = 0; i < arrS010F11Row.Length; i++)
                {
                    //S010F12テーブルを参照してデータを抽出する
                    arrS010F12Row = base.DataManager.T.Tables["S010F12"].Select(
                        "C1=" + arrS010F11Row[i]["C1"].ToString(),
                        "C2");

                    //空白行の正規化
                    PrintSozokuCommonCls.TrimEmptyRow(ref arrS010F12Row, base.DataManager.T.Tables["S010F12"],
                        new string[] { "C1", "C2", "C8", "C9", "C100" });

                    // Appends this header's pages to datas_, which is created on the first call
                    // and grown on each later one.
                    Set_S010F11(arrS010F11Row[i], arrS010F12Row, ref datas_);
                }

                //印刷クラスにデータベースを増設する
                //もしデータが一件もない場合はエラーが発生するので、対応
                if (arrS010F11Row.Length == 0)
                {
                    // With no headers Set_S010F11 never ran and datas_ is still null; two empty
                    // arrays give a detail count of 0 below.
                    datas_ = new DataRow[2][];
                    datas_[0] = new DataRow[0];
                    datas_[1] = new DataRow[0];
                }
                ((SozokuDrawClass)drawClasses[0]).DataRows = datas_;

                // The count comes from detail rows, which Set_S010F11 pads to whole pages: headers
                // with 5 and 0 details give 8 + 4 = 12 rows, passed to PageHantei with 4 per page.
                iAll_Pages = ((SozokuDrawClass)drawClasses[0]).DataRows[1].Length;
                //(スプレッドカウント：1ページ目)
                ((SozokuDrawClass)drawClasses[0]).MaxPageNo
                        = PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, iAll_Pages);
            }
            catch { }
        }
        #endregion

        #region MakeJyoken
        /// <summary>
        /// KSOZK11を参照して口座を作成する。
        /// </summary>
        /// <returns>項目保存がかかっている口座コードの条件文を返す。</returns>
        private string MakeJyoken()
        {
            // Stays empty when no KSOZK11 row qualifies or the lookup throws, which
            // SetSelectedItems treats as nothing to print.
            string str = string.Empty;
            DataRow[] arrKsozkRow;

            try
            {
                //項目管理口座情報から印刷フラグ(KSOZK11.C1001=0かつKSOZK11.C1011=1)
                //がかかっているデータを抽出する
                arrKsozkRow = base.DataManager.T.Tables["KSOZK11"].Select(
                    "C1001=0 AND C1011=1",
                    "C1");

                //条件文を作成する
                for (int i = 0; i < arrKsozkRow.Length; i++)
                {
                    // The first C2 value opens the IN list and later ones are appended with
                    // commas, unquoted; C2 values 3 and 7 give "C9 IN(3,7)".
                    if (i == 0)
                    {
                        str = "C9 IN(" + arrKsozkRow[i]["C2"];
                    }
                    else
                    {
                        str += "," + arrKsozkRow[i]["C2"];
                    }
                }
                // The list is closed only when it was opened, so no accounts give an empty string
                // rather than a bare ")".
                if (str != string.Empty)
                {
                    str += ")";
                }
            }
            catch { }

            return str;
        }
        #endregion

        #region Set_S010F11
        /// <summary>
        /// 印刷クラスにセットするデータベースを作成する
        /// </summary>
        /// <param name="S010F11row_">一般保険情報(S010F11テーブル)</param>
        /// <param name="meisai_">明細情報(S010F12テーブル)</param>
        /// <param name="datas_">データ</param>
        private void Set_S010F11(DataRow S010F11row_, DataRow[] meisai_, ref DataRow[][] datas_)
        {
            // a and b are the next free slots in datas_[0] and datas_[1]; they stay 0 for the
            // first header and are set to the current array lengths for later ones.
            int a = 0;    //1番目カウンタ
            int b = 0;    //2番目カウンタ
            int loopCnt = 0;    //ループ回数

            try
            {
                // First header of a run: create the pair of arrays that later calls extend.
                if (datas_ == null)
                {
                    datas_ = new DataRow[2][];
                }

                // A header without details still gets one page: four blank detail rows are made
                // from the empty S010F12 copy.
                if (meisai_.Length == 0)
                {
                    meisai_ = new DataRow[ROWNUM_PERPAGE];
                    for (int i = 0; i < ROWNUM_PERPAGE; i++)
                    {
                        meisai_[i] = _DataTableS010F12.NewRow();
                        // Each blank row is detached from any table and holds the column defaults
                        // of a fresh NewRow.
                        meisai_[i].ItemArray =
                            (object[])_DataTableS010F12.NewRow().ItemArray.Clone();
                    }
                }

                //表示する行数 (作成したデータのレコード数)
                loopCnt = (meisai_.Length % this.ROWNUM_PERPAGE != 0) ?
                          meisai_.Length + this.ROWNUM_PERPAGE
                                         - meisai_.Length % this.ROWNUM_PERPAGE
                        : meisai_.Length;

                // loopCnt above rounds the detail count up to a multiple of ROWNUM_PERPAGE: 5
                // details give 5 + 4 - 1 = 8, so two header slots and eight detail slots; 4
                // details give 4 and one slot.
                if (datas_[0] == null)
                {
                    datas_[0] = new DataRow[loopCnt / this.ROWNUM_PERPAGE];
                    datas_[1] = new DataRow[loopCnt];
                }
                else
                {
                    a = datas_[0].Length;
                    b = datas_[1].Length;
                    // The receiver is read before the argument stores a larger array in the same
                    // slot, so the old contents land at the front of the new array and the new
                    // slots begin at a and b.
                    datas_[0].CopyTo(datas_[0] = new DataRow[datas_[0].Length + (loopCnt / this.ROWNUM_PERPAGE)], 0);
                    datas_[1].CopyTo(datas_[1] = new DataRow[datas_[1].Length + loopCnt], 0);
                }

                //S010F11の設定
                for (int i = 0; i < loopCnt / this.ROWNUM_PERPAGE; i++)
                {
                    if (i == 0)
                    {
                        // The first page of a header uses the header row itself.
                        datas_[0][a] = S010F11row_;
                    }
                    else
                    {
                        // Pages after the first get a blank header copy that carries only the
                        // fields in _PrintFieldNames, so those fields repeat on each following
                        // page and other header fields stay empty.
                        datas_[0][a] = _DataTableS010F11.NewRow();
                        datas_[0][a].ItemArray =
                            (object[])_DataTableS010F11.NewRow().ItemArray.Clone();

                        foreach (string s in _PrintFieldNames)
                        {
                            // Copies only the listed fields from the original header, so C201 and
                            // C202, which Zero tests, stay available on continuation pages.
                            datas_[0][a][s] = S010F11row_[s];
                        }
                    }

                    // One header slot per page keeps datas_[0] in step with the pages of
                    // datas_[1].
                    a++;
                }

                //S010F12の設定
                for (int i = 0; i < loopCnt; i++)
                {
                    //空行の可能性考慮
                    if (meisai_.Length <= i)
                    {
                        // Slots past the real details are filled with blank rows to complete the
                        // last page.
                        datas_[1][b] = _DataTableS010F12.NewRow();
                        datas_[1][b].ItemArray =
                            (object[])_DataTableS010F12.NewRow().ItemArray.Clone();
                    }
                    else
                    {
                        // Real detail rows are stored as they are, in C2 order.
                        datas_[1][b] = meisai_[i];
                    }

                    b++;
                }
            }
            catch { }
        }
        #endregion

        #region SetSelectedItems( string columnName_, int value_ )
        /// <summary>
        /// 一般保険情報(明細表)の印刷にて使用するデータを取得し
        /// 印刷クラスにセットします。
        /// </summary>
        /// <param name="columnName_">取得条件になるカラム名
        /// 例）S010F12テーブルの場合、"SEQ"
        /// 　　S010F11テーブルの場合、"SEQ"</param>
        /// <param name="value_">条件になる値</param>
        public override void SetSelectedItems(string columnName_, int value_)
        {
            int iAll_Pages = 0;

            try
            {
                // Preview selects headers and details by C8 equal to value_, and the details are
                // not padded to whole pages, so DrawS010F1 uses plain record numbers.
                IsPreview = true;

                ((SozokuDrawClass)DrawClasses[0]).DataRows = new DataRow[2][];

                ((SozokuDrawClass)DrawClasses[0]).DataRows[0]
                    = DataManager.T.Tables["S010F11"].Select(
                        "C8=" + value_.ToString(),
                        string.Empty);
                ((SozokuDrawClass)DrawClasses[0]).DataRows[1]
                    = DataManager.T.Tables["S010F12"].Select(
                        "C8=" + value_.ToString(),
                        "C2");

                //空白行の正規化
                PrintSozokuCommonCls.TrimEmptyRow(ref ((SozokuDrawClass)DrawClasses[0]).DataRows[1], base.DataManager.T.Tables["S010F12"],
                    new string[] { "C1", "C2", "C8", "C9", "C100" });

                // The page count comes from the trimmed detail rows only.
                iAll_Pages = ((SozokuDrawClass)DrawClasses[0]).DataRows[1].Length;
                //(スプレッドカウント：1ページ目)
                ((SozokuDrawClass)DrawClasses[0]).MaxPageNo
                        = PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, iAll_Pages);

            }
            catch { }
        }
        #endregion

        #region DrawS010F1
        /// <summary>
        /// Drawing class for this report; its handlers read the rows the outer class stores in
        /// DataRows together with the shared IsPreview flag.
        /// </summary>
        private class DrawS010F1 : SozokuDrawClass
        {
            #region Constructors
            public DrawS010F1(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // Zero handles zero checks, JyokenPrint handles conditional printing, and the
                // common helper answers the number lookup.
                onJyokenZero += new JyokenZero(Zero);

                onJudgeJyoken += new judgeJyoken(JyokenPrint);

                onGetMynumber += new InvokeGetMynumber(PrintSozokuCommonCls.GetMyNumber_Sozok);
            }
            #endregion

            #region OnDataManager
            /// <summary>
            /// 印字データをセットする。
            /// </summary>
            /// <param name="outrec_">印刷ファイル 1要素の情報</param>
            /// <param name="recno_">印刷するレコード番号</param>
            public override void OnDataManager(ref OutRecClass outrec_, int recno_)
            {
                //プレビューの場合は、OnDataManagerの処理を行う。
                if (IsPreview)
                {
                    // Preview rows are not paged per header, so the record number passes through
                    // unchanged.
                    base.OnDataManager(ref outrec_, recno_);
                    return;
                }

                //頁制御のため、
                //レコード数（レコード番号）ではなく、元データの1ページ目から参照するようにする。
                //この方法は印刷帳が1ページ目で終わっている場合のみ使用可
                if (outrec_.FieldName.要素１ == "1")
                {
                    // Header fields (要素１ "1") read datas_[0], which has one row per page, so the
                    // zero-based page index replaces the record number: page 3 reads header slot
                    // 2.
                    base.OnDataManager(ref outrec_, base.CurPageNo - 1);
                }
                //それ以外の場合は、そのままのレコード番号を使用する。
                else
                {
                    // Detail fields keep the record number, which indexes the padded detail array.
                    base.OnDataManager(ref outrec_, recno_);
                }
            }
            #endregion

            #region Zero
            /// <summary>
            /// 値が０の場合は、印刷しない。
            /// </summary>
            /// <param name="fieldname_">FieldName</param>
            /// <param name="dm_">Datamanager</param>
            /// <param name="recno_">行数</param>
            /// <returns>０以外の場合は、true</returns>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                int pageindex;

                try
                {
                    #region 印刷するレコード番号
                    //プレビューの場合は、印刷するレコード番号は１で固定。
                    if (IsPreview)
                    {
                        // Preview always reads the first selected header row.
                        pageindex = 0;
                    }
                    //印刷の場合は、頁制御のため旧印刷機能と自ページを同じにする
                    //頁制御のため、
                    //レコード数（レコード番号）ではなく、元データの1ページ目から参照するようにする。
                    else
                    {
                        // Print reads the header slot of the current page, matching OnDataManager.
                        pageindex = base.CurPageNo - 1;
                    }
                    #endregion

                    // Only detail fields 304 and 305 are checked; they print when the current
                    // page's header has a non-zero C201 or C202 respectively.
                    if (fieldname_.要素１ == "2")
                    {
                        switch (fieldname_.要素３)
                        {
                            case "304":
                                if ((decimal)base.DataRows[0][pageindex]["C201"] != 0)

                                    return true;
                                break;
                            case "305":
                                if ((decimal)base.DataRows[0][pageindex]["C202"] != 0)

                                    return true;
                                break;
                        }
                    }

                }
                catch { }

                // Every other field, and any exception such as a missing row or a value that
                // cannot be cast to decimal, yields false.
                return false;
            }
            #endregion

            #region JyokenPrint
            /// <summary>
            /// 条件付印刷を設定する
            /// </summary>
            /// <param name="outrec_">印刷ファイル 1要素の情報</param>
            /// <param name="dm_">DataManagerのインスタンス</param>
            /// <param name="recno_">レコード番号</param>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                try
                {
                    string str;
                    //印刷データが存在しない場合は、印刷しない
                    switch (outrec_.FieldName.要素１)
                    {
                        case "1":
                            // For these header fields, printing is hidden when there is no header
                            // row for the current page or that row's C1 is 0; C1 is not among the
                            // fields carried to continuation headers.
                            if (outrec_.FieldName.要素３ == "106"
                                || outrec_.FieldName.要素３ == "107"
                                || outrec_.FieldName.要素３ == "108"
                                || outrec_.FieldName.要素３ == "201"
                                || outrec_.FieldName.要素３ == "202"
                                || outrec_.FieldName.要素３ == "211"
                                || outrec_.FieldName.要素３ == "221")
                            {
                                if (DataRows[0].Length < CurPageNo)
                                {
                                    outrec_.IsPrint = false;
                                }
                                else if ((int)DataRows[0][CurPageNo - 1]["C1"] == 0)
                                {
                                    outrec_.IsPrint = false;
                                }
                            }
                            break;
                        case "2":
                            //明細が入力されていないと印字しない
                            if (!IsEnableInputData(DataRows[1][recno_]))
                            {
                                // A detail row with no entered data hides the field; the cases
                                // below may still set Text but never turn printing back on.
                                outrec_.IsPrint = false;
                            }

                            switch (outrec_.FieldName.要素３)
                            {
                                //個人登録番号
                                case "103":
                                    // Joins C103 and C104 with a hyphen when either is set,
                                    // padding an empty C103 to three spaces: "" and "12" give "
                                    // -12".
                                    if (DataRows[1][recno_]["C103"].ToString() != string.Empty
                                        || (string)DataRows[1][recno_]["C104"] != string.Empty)
                                    {
                                        outrec_.Text[0] =
                                            ((string)DataRows[1][recno_]["C103"] == string.Empty ? "   " : (string)DataRows[1][recno_]["C103"])
                                            + "-"
                                            + (string)DataRows[1][recno_]["C104"];
                                    }
                                    break;

                                //医療保険の記号番号
                                case "117":
                                    if (DataRows[1][recno_]["C117"].ToString() != string.Empty
                                        || (string)DataRows[1][recno_]["C118"] != string.Empty
                                        || (string)DataRows[1][recno_]["C119"] != string.Empty)
                                    {
                                        // Builds C117-C118-C119, padding an empty C117 to six
                                        // spaces and an empty C118 to four so the hyphens keep
                                        // their positions.
                                        outrec_.Text[0] =
                                            ((string)DataRows[1][recno_]["C117"] == string.Empty ? "      " : (string)DataRows[1][recno_]["C117"])
                                            + "-"
                                            + ((string)DataRows[1][recno_]["C118"] == string.Empty ? "    " : (string)DataRows[1][recno_]["C118"])
                                            + "-"
                                            + (string)DataRows[1][recno_]["C119"];
                                    }
                                    break;
                                // When the configuration flag IsTP1_F_1 is off, these fields are
                                // hidden for rows whose C102 is 0.
                                case "107":
                                case "108":
                                    //マスキング対象項目は、設定により、印刷しないように制御する
                                    if (!Lambda.ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_F_1
                                            && (byte)DataRows[1][recno_]["C102"] == 0)
                                    {
                                        outrec_.IsPrint = false;
                                    }
                                    break;
                                case "102":
                                    //　予約1は1バイトで、印刷が出来ない。
                                    //　予約をセットしても印刷がズレるので、最後に印刷するときに、サイズを調整する。
                                    if (!Lambda.ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_F_1
                                            && (byte)DataRows[1][recno_]["C102"] == 0)
                                    {
                                        outrec_.IsPrint = false;
                                    }
                                    // The width is recalculated only while the field still prints;
                                    // the layout height is kept.
                                    if (outrec_.IsPrint)
                                    {
                                        str = (string)DataRows[1][recno_]["C108"];
                                        // An empty C108 gives the default width 25.5; otherwise
                                        // the width is half the font size per Shift_JIS byte plus
                                        // 1.4, e.g. 3 bytes at size 10 give 3 * 10 / 2 + 1.4 =
                                        // 16.4.
                                        outrec_.Size = new SizeF(
                                                            str == string.Empty ?
                                                                25.5f : //初期値
                                                            //1バイトの文字は印刷出来ない為、
                                                            //前と後ろに1文字余分にとる。
                                                            //前は、GyouPitchの関係で(-0.2)値が増えるのも考慮する
                                                            (this.GetByteLength(str) * outrec_.Font.Size / 2.0f) + 1.4f,
                                                            //設定値から高さを変更しない
                                                            outrec_.Size.Height);
                                    }
                                    break;
                            }
                            break;
                    }
                }
                catch { }
            }
            #endregion

            #region GetByteLength
            /// <summary>
            /// 文字列のバイト数を返す。
            /// </summary>
            /// <param name="_str">文字列</param>
            /// <returns>文字列のバイト数を返す。</returns>
            private int GetByteLength(string _str)
            {
                // Falls back to the character count if the Shift_JIS encoding cannot be obtained
                // or counting throws.
                int ret = _str.Length;
                try
                {
                    ret = Encoding.GetEncoding("Shift_JIS").GetByteCount(_str);
                }
                catch
                {
                }
                return ret;
            }
            #endregion

            #region IsEnableInputData
            /// <summary>
            /// 明細データに入力値があるかを返します
            /// </summary>
            /// <param name="ActiveRow_">明細行</param>
            /// <returns>true:値が入力されている, false:入力されていない</returns>
            private bool IsEnableInputData(DataRow ActiveRow_)
            {
                bool ret = false;
                DB.S010F12Row row_ = null;

                try
                {
                    // Only rows of the typed S010F12Row class are inspected; any other row, or an
                    // exception while reading its properties, counts as not entered.
                    if (ActiveRow_ is DB.S010F12Row)
                    {
                        row_ = ActiveRow_ as DB.S010F12Row;
                    }
                    if (row_ != null)
                    {
                        // A row counts as entered if any listed text column is non-empty or any
                        // listed numeric column is non-zero.
                        if (row_.C101 != 0
                                || row_.C102 != 0
                                || row_.C103 != string.Empty
                                || row_.C104 != string.Empty
                                || row_.C105 != string.Empty
                                || row_.C106 != string.Empty
                                || row_.C107 != string.Empty
                                || row_.C108 != string.Empty
                                || row_.C109 != string.Empty
                                || row_.C110 != string.Empty
                                || row_.C111 != string.Empty
                                || row_.C112 != string.Empty
                                || row_.C113 != string.Empty
                                || row_.C114 != 0
                                || row_.C115 != 0
                                || row_.C116 != 0
                                || row_.C117 != string.Empty
                                || row_.C118 != string.Empty
                                || row_.C119 != string.Empty
                                || row_.C201 != string.Empty
                                || row_.C202 != 0
                                || row_.C203 != 0
                                || row_.C301 != 0
                                || row_.C302 != 0
                                || row_.C303 != 0
                                || row_.C304 != 0
                                || row_.C305 != 0
                              )
                        {
                            ret = true;
                        }
                    }
                }
                catch { }

                return ret;
            }
            #endregion

            #region onMyNumberPrintIsPrintSetting
            /// <summary>
            /// マイナンバー印刷設定を行う
            /// </summary>
            /// <param name="outrec_">印刷ファイル 1要素の情報</param>
            /// <param name="str_">マイナンバー文字列</param>
            /// <param name="recno_">読込んでいるレコード番号</param>
            protected override void onMyNumberPrintIsPrintSetting(ref OutRecClass outrec_, string str_, int recno_)
            {
                // Delegates to the shared helper, passing this report's ID and the base class
                // repeat count.
                PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(
                    base.ID,
                    ref outrec_, str_, recno_, base.RepeatCount);
            }
            #endregion
        } //class DrawS010F1
        #endregion
    } //class PrintClassS010F1
} //namespace Hand.Fendevio.Sozok29
