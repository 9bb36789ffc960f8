/*
 * Prints the second sheet of 第11表 from S11F301 rows. SetSelectedItems keeps the rows up to the
 * VIEWIDX returned by HanteiVIEWIDX and sets the page count from PageHantei at five records per
 * page. The draw class handles fixed-value fields only. Lines between records that repeat the
 * previous record's C14 and C15, or C28, or C31, are suppressed. A flag array carries that
 * decision from the "14" field to the "15" fields of the same record, so "14" must be handled
 * first.
 */
using System.Linq;
using System.Data;

using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続税の申告書の第11表２枚目のリストの印刷クラス
    /// </summary>
    class PrintS11F30 : SozokuPrintClass
    {
        #region 定数
        /// <summary>
        /// 相続税の申告書の第11表２枚目リスト明細の１ページあたりの行出力回数
        /// </summary>
        private const int PAGE_S11F301 = 5;
        #endregion

        /// <summary>
        /// 相続税の申告書の第11表２枚目のリストの印刷クラス
        /// </summary>
        /// <param name="id_"></param>
        /// <param name="dm_"></param>
        public PrintS11F30(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            drawClasses.Add(new DrawS11F30(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S11F301";
        }

        /// <summary>
        /// 全件を印刷対象とする処理
        /// </summary>
        public override void SetSelectedItems()
        {
            int LastViewIdx = 0;

            try
            {
                foreach (SozokuDrawClass dc in this.drawClasses)
                {
                    dc.DataRows = new DataRow[1][];
                    // HanteiVIEWIDX gives the upper VIEWIDX limit, and rows up to it are printed
                    // in VIEWIDX order.
                    LastViewIdx = this.HanteiVIEWIDX("S11F301", null);
                    dc.DataRows[0] = base.DataManager.T.Tables["S11F301"].
                                           Select("VIEWIDX<=" + LastViewIdx.ToString(), "VIEWIDX");

                    // PageHantei takes PAGE_S11F301 and the row count, and its result becomes the
                    // page count.
                    dc.SetMaxPageNo(PrintSozokuCommonCls.PageHantei(PAGE_S11F301, dc.DataRows[0].Length));
                }
            }
            catch { }
        }

        /// <summary>
        /// 相続税の申告書の第11表２枚目リスト印刷クラス
        /// </summary>
        private class DrawS11F30 : SozokuDrawClass
        {
            /// <summary>
            /// スリット罫線用変数
            /// true:スリット罫線を印刷しない false:スリット罫線を印刷する
            /// </summary>
            private bool[] _S11F301flg = new bool[3];
            
            /// <summary>
            /// 印刷：相続税の申告書の第11表２枚のリストの印刷クラスからなるインスタンスを初期化
            /// </summary>
            /// <param name="id_"></param>
            /// <param name="printdll_"></param>
            /// <param name="dm_"></param>
            public DrawS11F30(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // Exec_judgeJyoken is hooked to onJudgeJyoken and stores its line decisions in
                // _S11F301flg between calls.
                onJudgeJyoken += new DrawClass.judgeJyoken(Exec_judgeJyoken);
            }

            /// <summary>
            /// 相続人情報の表示を制御する
            /// </summary>
            /// <param name="outrec_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                int x;
                int y;
                int intPageNo;
                int i;
                int j;
                int k;

                try
                {
                    // Data fields pass unchanged; only fixed-value fields are selected by 要素３.
                    if (outrec_.FieldName._データ種類 == DataKind._固定値)
                    {//データ行以外
                        switch (outrec_.FieldName.要素３)
                        {
                            //スリット出力制御
                            case "14":
                                this._S11F301flg[0] = false;
                                if (recno_ != 0)
                                {
                                    i = recno_;
                                    // The divisor is 5 * y, where y is 1 on pages 1 and 2 and
                                    // CurPageNo - 1 after that. On page 1, record 5 gives 5 % 5 =
                                    // 0 and always prints its line. On page 3 the divisor is 10,
                                    // so record 15 gives 5 and can be suppressed.
                                    x = 5;
                                    if (CurPageNo <= 1)
                                        y = CurPageNo;
                                    else
                                        y = CurPageNo - 1;

                                    // The line is suppressed when the record is inside
                                    // DataRows[0], its C14 is not empty, and both C14 and C15
                                    // equal the previous record's.
                                    if (i % (x * y) != 0 && base.DataRows[0].Length > recno_ && (string)DataRows[0][recno_]["C14"] != string.Empty
                                                         && string.Compare((string)DataRows[0][recno_]["C14"], (string)DataRows[0][recno_ - 1]["C14"]) == 0
                                                         && string.Compare((string)DataRows[0][recno_]["C15"], (string)DataRows[0][recno_ - 1]["C15"]) == 0)
                                    {
                                        this._S11F301flg[0] = true;
                                    }
                                }
                                outrec_.IsPrint = !this._S11F301flg[0];
                                break;
                            case "15":
                                // Fields with 実体なし false follow the "14" decision, while those
                                // with 実体なし true print in the opposite case, so one of the two
                                // shows. They read the flag the "14" field set, which may be the
                                // previous record's value if "14" has not run yet.
                                if (!outrec_.Jyoken.実体なし)
                                {
                                    outrec_.IsPrint = !this._S11F301flg[0];
                                }
                                else
                                    outrec_.IsPrint = this._S11F301flg[0];
                                break;

                            //スリット出力制御(分割)
                            case "28":
                                this._S11F301flg[1] = false;
                                if (recno_ != 0)
                                {
                                    j = recno_;
                                    k = 5;
                                    if (CurPageNo > 1)
                                        intPageNo = CurPageNo - 1;
                                    else
                                        intPageNo = CurPageNo;

                                    // Same test as for C14, using C28 alone and its own flag slot.
                                    if (j % (k * intPageNo) != 0 && base.DataRows[0].Length > recno_ && (string)DataRows[0][recno_]["C28"] != string.Empty
                                                                 && string.Compare((string)DataRows[0][recno_]["C28"], (string)DataRows[0][recno_ - 1]["C28"]) == 0)
                                    {
                                        this._S11F301flg[1] = true;
                                    }
                                }
                                outrec_.IsPrint = !this._S11F301flg[1];
                                break;

                            //スリット出力制御(分割)
                            case "31":
                                this._S11F301flg[2] = false;
                                if (recno_ != 0)
                                {
                                    j = recno_;
                                    k = 5;
                                    if (CurPageNo > 1)
                                        intPageNo = CurPageNo - 1;
                                    else
                                        intPageNo = CurPageNo;

                                    // Same test again, using C31 alone and the third flag slot.
                                    if (j % (k * intPageNo) != 0 && base.DataRows[0].Length > recno_ && (string)DataRows[0][recno_]["C31"] != string.Empty
                                                                 && string.Compare((string)DataRows[0][recno_]["C31"], (string)DataRows[0][recno_ - 1]["C31"]) == 0)
                                    {
                                        this._S11F301flg[2] = true;
                                    }
                                }
                                outrec_.IsPrint = !this._S11F301flg[2];
                                break;

                            //110520 SozokuUtility.StringWariaiを実行
                            case "26":
                            case "27":
                            case "30":
                                // Fields 26, 27 and 30 are formatted by StringWariai with false,
                                // and outrec_ is passed by ref.
                                outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], false, ref outrec_);
                                break;
                        }
                    }
                }
                catch { }
            }
        }
    }
}
