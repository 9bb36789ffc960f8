/*
 * Prepares the S010S0 form and its continuation S010S1 for printing, using rows from the S010S01
 * and KSOZK11 tables. The outer class's constructor records two flags that hold for the whole
 * table. SetSelectedItems then splits the selected S010S01 rows: the first form's draw class gets
 * them, and when there are at least two candidate rows a second draw class gets the remaining
 * ones. Each draw class hooks three callbacks: JyokenPrint decides whether and what each output
 * field prints, Zero answers the zero-value check, and a shared helper fetches the personal
 * number. Both draw classes read the outer class's static row fields, which the HANTEI record
 * fills before the record's other fields are judged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using DB = Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// The static fields below are shared by both nested draw classes, so at any time they hold
    /// only the row pair loaded by whichever HANTEI record was handled last.
    /// </summary>
    class PrintS010S0 : SozokuPrintClass
    {
        /// <summary>
        /// True when at least one KSOZK11 row has C39 equal to 0; both Zero methods use it to
        /// choose between the 205 group and the 206 group of item numbers.
        /// </summary>
        private static bool isC39;
        /// <summary>
        /// True when at least one S085A01 row has C23 of 1 or 2, whatever its C11; DrawS010S0.Zero
        /// answers the 502 group from it on record 0 instead of counting per row.
        /// </summary>
        private static bool isC49;
        /// <summary>
        /// Current S010S01 row, set by the HANTEI branch of either JyokenPrint and read by the
        /// later field cases; it is null when recno_ is past the end of DataRows[0].
        /// </summary>
        static DB.S010S01Row _S010S01Row;
        /// <summary>
        /// Matching KSOZK11 row for the same record; a null value here makes HANTEI choose pattern
        /// 0.
        /// </summary>
        static DB.KSOZK11Row _KSOZK11Row;
        /// <summary>
        /// Registers the first-page draw class and computes both flags at construction; the flags
        /// are static, so a later instance overwrites the values that earlier instances see.
        /// </summary>
        public PrintS010S0(string id_, Lambda.DataManager dm_)
            : base(id_,dm_)
        {
            drawClasses.Add(new DrawS010S0("S010S0", "SozokPrn29.dll", dm_));
            DBID = "S010S01";
            // COUNT over a filter comes back as a boxed int, so the DBNull test guards the cast
            // before the comparison with 0.
            object count = base.DataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
            isC39 = !(count is System.DBNull) && (int)count != 0;
            count = base.DataManager.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C23=1 OR C23=2");
            isC49 = !(count is System.DBNull) && (int)count != 0;

        }
        #region SetSelectedItems
        /// <summary>
        /// The column and value lists are ignored, and selection always follows the fixed filters
        /// of the parameterless overload.
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList, List<int> valueList)
        {
            SetSelectedItems();
        }
        /// <summary>
        /// Builds the DataRows arrays for both draw classes, paired by position: index 0 holds
        /// S010S01 rows and index 1 the KSOZK11 row with the same C2.
        /// </summary>
        public override void SetSelectedItems()
        {
            // Unless IsTP1_1_1 is set, both selections also drop rows whose C101, C102, C105,
            // C1101, C1102 and C1105 are all 0.
            string key1 =  ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_1 ? "C2>0" : "C2>0 AND (C101<>0 OR C102<>0 OR C105<>0 OR C1101<>0 OR C1102<>0 OR C1105<>0)";//被相続人の人数分ループ(前・母を除く)
            string key2 = ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_1 ? "C2>1" : "C2>1 AND (C101<>0 OR C102<>0 OR C105<>0 OR C1101<>0 OR C1102<>0 OR C1105<>0)";//先頭行を除く1行目以降(後・母を含む)
            // Both selections are sorted by C1. key2 uses the same filter as key1 except that it
            // also excludes C2 equal to 1, so every row in s010S011 is also in s010S010.
            DB.S010S01Row[] s010S010 = (DB.S010S01Row[])(base.DataManager.T as DB).S010S01.Select(key1, "C1");
            DB.S010S01Row[] s010S011 = (DB.S010S01Row[])(base.DataManager.T as DB).S010S01.Select(key2, "C1");//先頭行を除く1行目以降(後・母を含む)
            // KSOZK11 rows keyed by C2. Add throws when two KSOZK11 rows share a C2, so C2 must be
            // unique in that table.
            Dictionary<int, DB.KSOZK11Row> dictionary = new Dictionary<int, DB.KSOZK11Row>();
            DB.KSOZK11Row s010S1Row2 = null;
            dictionary.Clear();
            // Every KSOZK11 row goes into the dictionary, not only those whose C2 was selected
            // above.
            foreach (DB.KSOZK11Row row in (base.DataManager.T as DB).KSOZK11.Rows)
                dictionary.Add(row.C2, row);

            DrawS010S0 p1 = (DrawS010S0)drawClasses[0];
            // Slot 0 receives every key1 row, but slot 1 receives at most one KSOZK11 row, so on
            // the first form only record 0 can have a KSOZK11 row.
            p1.DataRows = new System.Data.DataRow[2][];
            p1.DataRows[0] = s010S010;
            if (s010S011.Length > 0)
            {
                p1.DataRows[1] = new System.Data.DataRow[1];
                // The indexer throws KeyNotFoundException when the first key2 row has no KSOZK11
                // row with the same C2; the continuation rows use TryGetValue instead.
                p1.DataRows[1][0] = dictionary[s010S011[0].C2];
            }
            else
                p1.DataRows[1] = s010S011;
            // The first form is always one page; with zero or one key2 row no continuation form is
            // added.
            p1.MaxPageNo = 1;
            if (s010S011.Length < 2)
                return;

            // Continuation form for the key2 rows after the first; its two arrays are filled in
            // step, so index i pairs an S010S01 row with its KSOZK11 row.
            DrawS010S1 drawS010S1 = new DrawS010S1("S010S1", "SozokPrn29.dll", DataManager);
            drawS010S1.DataRows = new System.Data.DataRow[2][];
            // Sized for all key2 rows except the first. If other rows share the first row's C2,
            // they are skipped too, and the trailing slots stay null.
            drawS010S1.DataRows[0] = new System.Data.DataRow[s010S011.Length - 1];
            drawS010S1.DataRows[1] = new System.Data.DataRow[s010S011.Length - 1];
            int index = 0;
            foreach (DB.S010S01Row s010S01Row in s010S011)
            {
                // Rows are skipped by C2 value, not by position, so every row whose C2 equals the
                // first row's C2 is excluded.
                if (s010S01Row.C2 != s010S011[0].C2)
                {
                    drawS010S1.DataRows[0][index] = s010S01Row;
                    // A missing KSOZK11 row leaves null in the slot, which DrawS010S1's HANTEI
                    // turns into pattern 0.
                    if (dictionary.TryGetValue(s010S01Row.C2, out s010S1Row2))
                        drawS010S1.DataRows[1][index] = s010S1Row2;
                    else
                        drawS010S1.DataRows[1][index] = null;
                    ++index;
                }
            }
            drawClasses.Add(drawS010S1);
            // Integer division of the key2 count by 2: for example, 5 key2 rows give 4
            // continuation rows and MaxPageNo 2, while 2 rows give 1 continuation row and
            // MaxPageNo 1.
            drawS010S1.MaxPageNo = s010S011.Length / 2;
        }
        #endregion
        /// <summary>
        /// S010S0印刷クラス
        /// </summary>
        private class DrawS010S0 : SozokuDrawClass
        {
            /// <summary>
            /// Hooks the field judgement, the zero check and the personal-number lookup into the
            /// base draw class's events.
            /// </summary>
            public DrawS010S0(string id_, string printdll_, Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
                this.onJyokenZero += new JyokenZero(Zero);
                this.onGetMynumber += new InvokeGetMynumber(PrintSozokuCommonCls.GetMyNumber_Sozok);
            }
            /// <summary>
            /// Called for each output field of each record. The HANTEI field stores the record's
            /// rows and pattern, the PATTERN and 個人番号 fields read that pattern, and the field-name
            /// switches below adjust visibility and text.
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, Lambda.DataManager dm_, int recno_)
            {
                #region 対象行の抽出
                // HANTEI itself never prints. It loads the record's rows into the shared statics
                // and sets _PatternNum. Pattern 0 means no KSOZK11 row. Pattern 1 means C1001
                // and C1011 are both 0. Pattern 2 means C1001 is 0 and C1011 is 1. Pattern 3
                // covers everything else.
                if (outrec_.Jyoken.個別判定要素 == "HANTEI")
                {
                    // HANTEI is a control record and is itself hidden. Both static rows are reset
                    // first, so no row from a previous record survives when an array is shorter
                    // than recno_.
                    outrec_.IsPrint = false;
                    PrintS010S0._S010S01Row = null;
                    PrintS010S0._KSOZK11Row = null;
                    // DataRows[1] has at most one entry for this form, so a KSOZK11 row is loaded
                    // only for record 0.
                    if (DataRows[0].Length > recno_)
                    {
                        PrintS010S0._S010S01Row = (DB.S010S01Row)DataRows[0][recno_];
                    }
                    if (DataRows[1].Length > recno_)
                    {
                        PrintS010S0._KSOZK11Row = (DB.KSOZK11Row)DataRows[1][recno_];
                    }
                    //何も取れなかった場合はそのまま抜ける
                    if (PrintS010S0._KSOZK11Row == null)
                    {
                        // With _PatternNum at 0, every PATTERN and 個人番号 field of this record is
                        // hidden.
                        _PatternNum= 0;
                        return;
                    }
                    //年金、死亡保険金、死亡退職金すべてなし
                    else if (PrintS010S0._KSOZK11Row.C1001== 0 && PrintS010S0._KSOZK11Row.C1011== 0)
                    {
                        _PatternNum = 1;
                    }
                    //年金、死亡保険金、死亡退職金すべてなし以外で、相続税の申告要否判定パターン　３または４
                    else if (PrintS010S0._KSOZK11Row.C1001 == 0 && PrintS010S0._KSOZK11Row.C1011== 1)
                    {
                        _PatternNum = 2;

                    }
                    //相続税の申告要否判定パターン　１または２
                    else
                    {
                        _PatternNum = 3;
                    }
                }
                // 判定文書（パターン１）
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN1")
                {
                    // Each PATTERN block prints only for its own pattern number, so the value
                    // stored by HANTEI for the same record decides which text appears.
                    outrec_.IsPrint = _PatternNum == 1 ? true : false;
                }
                // 判定文書（パターン２）
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN2")
                {
                    outrec_.IsPrint = _PatternNum == 2 ? true : false;
                }
                // 判定文書（パターン３４）
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN3")
                {
                    // PATTERN3 prints for both pattern 2 and pattern 3; for example, C1001=0 with
                    // C1011=1 shows both the PATTERN2 and the PATTERN3 blocks.
                    outrec_.IsPrint = (_PatternNum == 2 || _PatternNum == 3) ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "個人番号")
                {
                    // Personal-number printing requires pattern 1. Unless the field is masked, it
                    // also needs a nonempty C1100 and a nonempty password from CipherD.
                    outrec_.IsPrint = (_PatternNum == 1 ? true : false);
                    //マスクされてる場合は個人番号取得
                    if (outrec_.IsPrint && outrec_.Code != DrawCode.Mask)
                        outrec_.IsPrint = (PrintS010S0._KSOZK11Row.C1100 != String.Empty && base.DataManager.CipherD.GetPassword() != String.Empty) ? true : false;
                }
                #endregion

                #region 自動処理
                // 作成日和暦出力
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_HEISEI":
                        // When X_SOZOKUDAYyy is 0 the era field is hidden, so no era label appears
                        // without a year.
                        if (dm_["X_SOZOKUDAYyy"].I == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        break;
                }
                #endregion

                // 被相続人が死亡している場合の税理士項目の印字有無の判定を行います。

                if (outrec_.Jyoken.個別判定要素 == "税理士パターン12" || outrec_.Jyoken.個別判定要素 == "税理士パターン34")
                {
                    // Both tax accountant groups share one decision from the common helper, which
                    // is called with false and with the pattern it computes for false.
                    outrec_.IsPrint = PrintSozokuCommonCls.IsPrintZeirishi(outrec_, false, PrintSozokuCommonCls.GetZeirishiPrintPattern(false));
                    // The second telephone field is hidden when its value is empty and the field
                    // is marked 実体なし.
                    if (outrec_.IsPrint && outrec_.FieldName.ToString() == "X_ZEIRISHITELtel2" && base.DataManager["X_ZEIRISHITELtel2"].S == string.Empty && outrec_.Jyoken.実体なし)
                    {
                        outrec_.IsPrint = false;
                    }
                    else if (outrec_.IsPrint && outrec_.FieldName.ToString() == "X_ZEIRISHIADR")
                    {
                        // The address field prints the two address halves joined with no
                        // separator.
                        outrec_.Text[0] = base.DataManager["X_ZEIRISHIADR1"].S + base.DataManager["X_ZEIRISHIADR2"].S;
                    }
                }

                //対応するデータがない場合				
                if ((_KSOZK11Row == null || _S010S01Row == null) && recno_ > 0
                    )
                {
                    // Only records after 0 stop here when a row is missing; record 0 goes on to
                    // the cases below even when its static rows are null.
                    return;
                }

                #region マイナンバー印刷判定
                string s = outrec_.FieldName.ToString();
                switch (s)
                {
                    case "KSOZK1_D_2_C10":               //被相続人氏名
                    case "KSOZK1_D_2_C11":               //被相続人氏名
                        // Names print for every pattern except 3; under pattern 3 they print only
                        // when IsTP1_1_2 is set. A field that is already hidden stays hidden.
                        outrec_.IsPrint = outrec_.IsPrint && ((_PatternNum != 3) ? true : ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2);
                        break;
                    case "KSOZK1_D_2_C1012":             //個人番号
                    case "KSOZK1_D_2_C1014":             //個人番号
                        // Personal-number fields print under the 個人番号 condition; under any other
                        // condition they print only when IsTP1_1_2 is set.
                        outrec_.IsPrint = outrec_.IsPrint && ((outrec_.Jyoken.個別判定要素 == "個人番号") ? true : ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2);
                        break;
                }
                #endregion

                Decimal num = new Decimal(0);
                switch (outrec_.FieldName.ToString())
                {
                    case "S010S0_D_1_C204":
                    case "S010S0_D_1_C1204":
                    case "S010S0_D_1_C2204":
                        #region 案分割合
                        //1行も取れなかった場合
                        if (recno_ == 0)
                        {
                            // Record 0 never shows the allocation ratio.
                            outrec_.IsPrint = false;
                        }
                        //案分の値が0で、相続割合があった場合
                        else if (outrec_.Text[0] == String.Empty)
                        {
                            // An empty text means there is no allocation value to format, so the
                            // field is hidden.
                            outrec_.IsPrint = false;
                        }
                        else
                        {
                            num = new Decimal(0);
                            DB.S010S01Row row = null;
                            //該当の被相続人の行を探しておく。
                            row = (DB.S010S01Row)this.DataRows[0][recno_];
                            // Picks the column that matches the field name from
                            // DataRows[0][recno_], not from the static row. AnbunWariai then
                            // receives that value together with KKIHON_T_1_1_2 and fills outrec_.
                            switch (outrec_.FieldName.ToString())
                            {
                                case "S010S0_D_1_C204":
                                    num = row.C204;
                                    break;
                                case "S010S0_D_1_C1204":
                                    num = row.C1204;
                                    break;
                                case "S010S0_D_1_C2204":
                                    num = row.C2204;
                                    break;
                            }
                            //案分合計を求める
                            PrintSozokuCommonCls.AnbunWariai(ref outrec_, dm_, recno_, dm_["KKIHON_T_1_1_2"].I, num);
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C16":
                        if (outrec_.IsPrint)
                        {
                            // Prints C16 and C17 joined by a full-width dash, each passed through
                            // PattingMoji with 3 and 4; the field is hidden when both are empty.
                            if (PrintS010S0._KSOZK11Row.C16 != String.Empty
                                || PrintS010S0._KSOZK11Row.C17 != String.Empty)
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C16, 3, false) + "－"
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C17, 4, false);
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1015":
                        if (outrec_.IsPrint)
                        {
                            if (PrintS010S0._KSOZK11Row.C1015 != String.Empty
                                || PrintS010S0._KSOZK11Row.C1016 != String.Empty)
                            {
                                // Only the 〒 mark prints here and the digits come from the C1016
                                // case. Both cases use the same emptiness test, so they appear or
                                // vanish together.
                                outrec_.Text[0] = "〒";
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1016":
                        if (outrec_.IsPrint)
                        {
                            if (PrintS010S0._KSOZK11Row.C1015 != String.Empty
                                || PrintS010S0._KSOZK11Row.C1016 != String.Empty)
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C1015, 3, false) + "－"
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C1016, 4, false);
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1017":
                        if (outrec_.IsPrint)
                        {
                            // The two columns are concatenated with no separator.
                            outrec_.Text[0] = PrintS010S0._KSOZK11Row.C1017 + PrintS010S0._KSOZK11Row.C1018;
                        }
                        break;
                    case "KSOZK1_D_2_C18":
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            // The text is filled only for the PATTERN1 block; in other blocks the
                            // field keeps its default text.
                            outrec_.Text[0] = PrintS010S0._KSOZK11Row.C18 + PrintS010S0._KSOZK11Row.C19;
                        }
                        break;
                    case "KSOZK1_D_2_C20":
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            if (PrintS010S0._KSOZK11Row.C20 != String.Empty
                                || PrintS010S0._KSOZK11Row.C21 != String.Empty
                                || PrintS010S0._KSOZK11Row.C22 != String.Empty)
                            {
                                // Three parts, each passed through PattingMoji with 6, 4 and 4 and
                                // true, separated by " - " and wrapped in full-width parentheses;
                                // the field is hidden when all three are empty.
                                outrec_.Text[0] = "（"
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C20, 6, true) + " - "
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C21, 4, true) + " - "
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C22, 4, true)
                                                + "）";
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }                            
                        }
                        break;
                    case "KSOZK1_D_2_C1006":
                        if (outrec_.Jyoken.個別判定要素 == "PATTERN1" && outrec_.IsPrint)
                        {
                            // With no negative part, the sum is 0 only when all three parts are 0.
                            // A partial date prints two spaces for each zero part: for example, 0,
                            // 4, 1 gives 平成  年4月1日相続開始.
                            if ((PrintS010S0._KSOZK11Row.C1006 + PrintS010S0._KSOZK11Row.C1007 + PrintS010S0._KSOZK11Row.C1008) == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            else
                            {
                                outrec_.Text[0] = "平成"
                                                + (PrintS010S0._KSOZK11Row.C1006 == 0 ? "  " : PrintS010S0._KSOZK11Row.C1006.ToString()) + "年"
                                                + (PrintS010S0._KSOZK11Row.C1007 == 0 ? "  " : PrintS010S0._KSOZK11Row.C1007.ToString()) +"月"
                                                + (PrintS010S0._KSOZK11Row.C1008 == 0 ? "  " : PrintS010S0._KSOZK11Row.C1008.ToString()) + "日相続開始";
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1013":
                        if (outrec_.Jyoken.個別判定要素 == "個人番号" && outrec_.IsPrint)
                        {
                            // Builds the label from C1013 and C1014, then lets the common helper
                            // apply the personal-number print setting for this ID and RepeatCount.
                            outrec_.Text[0] = PrintS010S0._KSOZK11Row.C1013 + " " + PrintS010S0._KSOZK11Row.C1014 + " 個人番号";
                            PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(base.ID, ref outrec_, base.RepeatCount);
                        }
                        break;

                }
            }

            /// <summary>
            /// Zero check for numeric fields. The item number comes from 要素３, and the result
            /// depends on which group it falls in and on the record index. A 要素３ that is not an
            /// integer, or a number in no group, gives false.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, Lambda.DataManager dm_, int recno_)
            {
                Object tmpobj = null;


                // The age field bypasses the number groups and reads the KSOZK11 row straight from
                // DataRows[1], which for this form has an entry only at record 0.
                if (fieldname_.ToString() == "KSOZK1_D_2_C25")
                {
                    //20歳以上か判定する
                    return PrintSozokuCommonCls.IsValidKSOZKAgeData((DB.KSOZK11Row)base.DataRows[1][recno_], dm_);
                }

                // XML仕様書番号取得を行う
                int num = 0;
                if (!int.TryParse(fieldname_.要素３, out num))
                {
                    return false;
                }
                List<int> intList1 = new List<int>();
                List<int> intList2 = new List<int>();
                List<int> intList3 = new List<int>();
                List<int> intList4 = new List<int>();
                List<int> intList5 = new List<int>();
                List<int> intList6 = new List<int>();
                List<int> intList7 = new List<int>();
                List<int> intList8 = new List<int>();
                List<int> intList9 = new List<int>();
                List<int> intList10 = new List<int>();

                // Record 0 uses the 205/206 pair without a C1 test, a wider set of column checks
                // and the table-wide isC49; later records use the C1-based groups below.
                if (recno_ == 0)
                {
                    intList1.AddRange(new int[] {
            205,
            1205,
            2205
          });
                    intList2.AddRange(new int[] {
            206,
            1206,
            2206
          });
                    // Numbers here read the column named C followed by (number - 1000) in four
                    // digits, and the field passes when that column is nonzero: 2101 reads C1101,
                    // and 2604 reads C1604.
                    intList9.AddRange(new int[] {
            2101,
            2102,
            2103,
            2104,
            2105,
            2106,
            2201,
            2202,
            2203,
            2211,
            2301,
            2302,
            2303,
            2304,
            2305,
            2306,
            2311,
            2401,
            2501,
            2511,
            2601,
            2602,
            2603,
            2701,
            2702,
            2604
          });
                    // On record 0 these three numbers follow isC49 alone.
                    intList10.AddRange(new int[] {
            1502,
            502,
            2502
          });
                }
                else
                {
                    // On later records these numbers pass whenever the row's C1 is above 0.
                    intList3.AddRange(new int[] {
            104,
            1104,
            2104,
            106,
            1106,
            2106,
            401,
            1401,
            2401,
            511,
            1511,
            2511
          });
                    // The same C1 test, combined with isC39 being false; the 204 and 205 groups
                    // are treated together.
                    intList4.AddRange(new int[] {
            204,
            1204,
            2204,
            205,
            1205,
            2205
          });
                    // The same C1 test, combined with isC39 being true.
                    intList5.AddRange(new int[] {
            206,
            1206,
            2206
          });
                    // Besides C1 above 0, 1701 needs C1511 of at least 0, 701 needs C511 of at
                    // least 0, and 2701 needs either of the two.
                    intList6.AddRange(new int[] {
            1701
          });
                    intList7.AddRange(new int[] {
            701
          });
                    intList8.AddRange(new int[] {
            2701
          });
                    // Fewer column checks than on record 0. 2104, 2106, 2401 and 2511 fall to the
                    // C1 group instead, 2701 has its own group, and 2201 to 2203 are in no group,
                    // so they return false.
                    intList9.AddRange(new int[] {
            2101,
            2102,
            2103,
            2105,
            2211,
            2301,
            2302,
            2303,
            2304,
            2305,
            2306,
            2311,
            2501,
            2601,
            2602,
            2603,
            2702,
            2604
          });
                    // On later records these numbers count S085A01 rows whose C11 equals this
                    // row's C2 and whose C23 is 1 or 2; one or more such rows passes.
                    intList10.AddRange(new int[] {
            1502,
            502,
            2502
          });
                }
                // The row is read before any group test, so DataRows[0] must have an entry for
                // recno_ even for the 205/206 groups.
                DB.S010S01Row s010S01Row = (DB.S010S01Row)base.DataRows[0][recno_];
                // Groups are tested in order, and the first group that contains the number decides
                // the result.
                if (intList1.IndexOf(num) >= 0)
                {
                    return !PrintS010S0.isC39;
                }
                if (intList2.IndexOf(num) >= 0)
                {
                    return PrintS010S0.isC39;
                }
                // Example for a later record with C1 = 3 and C511 = -1: number 701 fails its group
                // because C511 is negative, while 104 passes on C1 alone.
                return (intList3.IndexOf(num) >= 0) ? (s010S01Row.C1 > new decimal(0))
                    : (intList4.IndexOf(num) >= 0) ? (!PrintS010S0.isC39 && s010S01Row.C1 > new Decimal(0))
                    : (intList5.IndexOf(num) >= 0) ? (PrintS010S0.isC39 && s010S01Row.C1 > new Decimal(0))
                    : (intList6.IndexOf(num) >= 0) ? (s010S01Row.C1 > new Decimal(0) && s010S01Row.C1511 >= new Decimal(0))
                    : (intList7.IndexOf(num) >= 0) ? (s010S01Row.C1 > new Decimal(0) && s010S01Row.C511 >= new Decimal(0))
                    : (intList8.IndexOf(num) >= 0) ? (s010S01Row.C1 > new Decimal(0) && (s010S01Row.C1511 >= new Decimal(0) || s010S01Row.C511 >= new Decimal(0)))
                    : (intList9.IndexOf(num) >= 0) ? (Convert.ToDecimal(s010S01Row["C" + (num - 1000).ToString("0000")]) != new Decimal(0))
                    : (intList10.IndexOf(num) >= 0 && (recno_ == 0 ? PrintS010S0.isC49 : (!((tmpobj = dm_.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + s010S01Row.C2.ToString() + " AND (C23=1 OR C23=2)")) is System.DBNull) && (int)tmpobj >= 1)));
            }
            /// <summary>
            /// マイナンバー印刷有無の設定を行います。
            /// 基本的に委譲を行います。
            /// </summary>
            /// <param name="outrec_">対象項目のOutRec項目</param>
            protected override void onMyNumberPrintIsPrintSetting(ref OutRecClass outrec_, string str_, int recno_)
            {
                // Delegates with this form's ID and RepeatCount.
                PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(base.ID, ref outrec_, str_, recno_, RepeatCount);
            }

        }
        /// <summary>
        /// S010S1描画クラス
        /// </summary>
        private class DrawS010S1 : SozokuDrawClass
        {
            /// <summary>
            /// Hooks the same three callbacks as the first form's draw class.
            /// </summary>
            public DrawS010S1(string id_, string printdll_ , Lambda.DataManager dm_)
                : base(id_, printdll_,dm_)
            {
                this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
                this.onJyokenZero += new JyokenZero(Zero);
                this.onGetMynumber += new InvokeGetMynumber(PrintSozokuCommonCls.GetMyNumber_Sozok);
            }
            /// <summary>
            /// Mirrors the first form's JyokenPrint for continuation rows, with three differences:
            /// there are no tax accountant fields, the missing-row exit applies on every record,
            /// and the kana name replaces C11 in the name check.
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, Lambda.DataManager dm_, int recno_)
            {
                #region 対象行の抽出
                if (outrec_.Jyoken.個別判定要素 == "HANTEI")
                {
                    outrec_.IsPrint = false;
                    PrintS010S0._S010S01Row = null;
                    PrintS010S0._KSOZK11Row = null;
                    // Both arrays have the same length here, so any record index in range loads
                    // its S010S01 slot, while the KSOZK11 slot may hold null.
                    if (DataRows[0].Length > recno_)
                    {
                        PrintS010S0._S010S01Row = (DB.S010S01Row)DataRows[0][recno_];
                    }
                    if (DataRows[1].Length > recno_)
                    {
                        PrintS010S0._KSOZK11Row = (DB.KSOZK11Row)DataRows[1][recno_];
                    }
                    //何も取れなかった場合はそのまま抜ける
                    if (PrintS010S0._KSOZK11Row == null)
                    {
                        // A null KSOZK11 slot, from a missing KSOZK11 row or an unfilled trailing
                        // slot, ends here with pattern 0.
                        _PatternNum= 0;
                        return;
                    }
                    //年金、死亡保険金、死亡退職金すべてなし
                    else if (PrintS010S0._KSOZK11Row.C1001== 0 && PrintS010S0._KSOZK11Row.C1011== 0)
                    {
                        _PatternNum= 1;
                    }
                    //年金、死亡保険金、死亡退職金すべてなし以外で、相続税の申告要否判定パターン　３または４
                    else if (PrintS010S0._KSOZK11Row.C1001 == 0 && PrintS010S0._KSOZK11Row.C1011== 1)
                    {
                        _PatternNum= 2;

                    }
                    //相続税の申告要否判定パターン　１または２
                    else
                    {
                        _PatternNum= 3;
                    }
                }
                // 判定文書（パターン１）
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN1")
                {
                    // Pattern selection works as on the first form, so each continuation record
                    // chooses its own block.
                    outrec_.IsPrint = _PatternNum == 1 ? true : false;
                }
                // 判定文書（パターン２）
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN2")
                {
                    outrec_.IsPrint = _PatternNum == 2 ? true : false;
                }
                // 判定文書（パターン３４）
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN3")
                {
                    outrec_.IsPrint = (_PatternNum == 2 || _PatternNum == 3) ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "個人番号")
                {
                    outrec_.IsPrint = (_PatternNum == 1 ? true : false);
                    //マスクされてる場合は個人番号取得
                    if (outrec_.IsPrint && outrec_.Code != DrawCode.Mask)
                        outrec_.IsPrint = (PrintS010S0._KSOZK11Row.C1100 != String.Empty && base.DataManager.CipherD.GetPassword() != String.Empty) ? true : false;
                }
                #endregion

                #region 自動処理
                // 作成日和暦出力
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_HEISEI":
                        // The era field is hidden when X_SOZOKUDAYyy is 0, as on the first form.
                        if (dm_["X_SOZOKUDAYyy"].I == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        break;
                }
                #endregion

                //対応するデータがない場合
                if (PrintS010S0._KSOZK11Row == null || PrintS010S0._S010S01Row == null)
                {
                    // Unlike the first form, every record stops here when either static row is
                    // null, so the field cases below never read a null row.
                    return;
                }

                #region マイナンバー印刷判定
                string s = outrec_.FieldName.ToString();
                switch (s)
                {
                    // マイナンバー制御ここから
                    case "KSOZK1_D_2_C10":               //被相続人氏名
                    // The kana name follows the same pattern 3 rule as the kanji name.
                    case "S010S0_D_1_C3":                //被相続人氏名（カナ）
                        outrec_.IsPrint = outrec_.IsPrint && ((_PatternNum != 3) ? true : ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2);
                        break;
                    case "KSOZK1_D_2_C1012":             //個人番号
                    case "KSOZK1_D_2_C1014":             //個人番号
                        outrec_.IsPrint = outrec_.IsPrint && ((outrec_.Jyoken.個別判定要素 == "個人番号") ? true : ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2);
                        break;
                    // マイナンバー制御ここまで
                }
                #endregion

                Decimal num = new Decimal(0);
                switch (outrec_.FieldName.ToString())
                {
                    case "S010S0_D_1_C204":
                    case "S010S0_D_1_C1204":
                    case "S010S0_D_1_C2204":
                        #region 案分割合
                        // There is no record-0 exclusion here, because every record of this form
                        // is a continuation row.
                        if (outrec_.Text[0] == String.Empty)
                        {
                            outrec_.IsPrint = false;
                        }
                        else
                        {
                            num = new Decimal(0);
                            switch (outrec_.FieldName.ToString())
                            {
                                case "S010S0_D_1_C204":
                                    // The value is read from the static row loaded by HANTEI
                                    // rather than from DataRows[0]; both are the same row when
                                    // HANTEI ran for this record.
                                    num = PrintS010S0._S010S01Row.C204;
                                    break;
                                case "S010S0_D_1_C1204":
                                    num = PrintS010S0._S010S01Row.C1204;
                                    break;
                                case "S010S0_D_1_C2204":
                                    num = PrintS010S0._S010S01Row.C2204;
                                    break;
                            }
                            //案分合計を求める
                            PrintSozokuCommonCls.AnbunWariai(ref outrec_, dm_, recno_, dm_["KKIHON_T_1_1_2"].I, num);
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C16":
                        if (outrec_.IsPrint)
                        {
                            if (PrintS010S0._KSOZK11Row.C16 != String.Empty
                                || PrintS010S0._KSOZK11Row.C17 != String.Empty)
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C16, 3, false) + "－"
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C17, 4, false);
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1015":
                        if (outrec_.IsPrint)
                        {
                            if (PrintS010S0._KSOZK11Row.C1015 != String.Empty
                                || PrintS010S0._KSOZK11Row.C1016 != String.Empty)
                            {
                                outrec_.Text[0] = "〒";
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1016":
                        if (outrec_.IsPrint)
                        {
                            if (PrintS010S0._KSOZK11Row.C1015 != String.Empty
                                || PrintS010S0._KSOZK11Row.C1016 != String.Empty)
                            {
                                // Formatted the same way as the first form's C1016 case.
                                outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C1015, 3, false) + "－"
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C1016, 4, false);
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1017":
                        if (outrec_.IsPrint)
                        {
                            outrec_.Text[0] = PrintS010S0._KSOZK11Row.C1017 + PrintS010S0._KSOZK11Row.C1018;
                        }
                        break;
                    case "KSOZK1_D_2_C18":
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            outrec_.Text[0] = PrintS010S0._KSOZK11Row.C18 + PrintS010S0._KSOZK11Row.C19;
                        }
                        break;
                    case "KSOZK1_D_2_C20":
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            if (PrintS010S0._KSOZK11Row.C20 != String.Empty
                                || PrintS010S0._KSOZK11Row.C21 != String.Empty
                                || PrintS010S0._KSOZK11Row.C22 != String.Empty)
                            {
                                outrec_.Text[0] = "（"
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C20, 6, true) + " - "
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C21, 4, true) + " - "
                                                + PrintSozokuCommonCls.PattingMoji(PrintS010S0._KSOZK11Row.C22, 4, true)
                                                + "）";
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }                            
                        }
                        break;
                    case "KSOZK1_D_2_C1006":
                        if (outrec_.Jyoken.個別判定要素 == "PATTERN1" && outrec_.IsPrint)
                        {
                            if ((PrintS010S0._KSOZK11Row.C1006 + PrintS010S0._KSOZK11Row.C1007 + PrintS010S0._KSOZK11Row.C1008) == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            else
                            {
                                // Builds the same date text as the first form, for example 平成
                                // followed by two spaces when the year part is 0.
                                outrec_.Text[0] = "平成"
                                                + (PrintS010S0._KSOZK11Row.C1006 == 0 ? "  " : PrintS010S0._KSOZK11Row.C1006.ToString()) + "年"
                                                + (PrintS010S0._KSOZK11Row.C1007 == 0 ? "  " : PrintS010S0._KSOZK11Row.C1007.ToString()) + "月"
                                                + (PrintS010S0._KSOZK11Row.C1008 == 0 ? "  " : PrintS010S0._KSOZK11Row.C1008.ToString()) + "日相続開始";
                            }
                        }
                        break;
                    case "KSOZK1_D_2_C1013":
                        if (outrec_.Jyoken.個別判定要素 == "個人番号" && outrec_.IsPrint)
                        {
                            // Builds the same personal-number label and applies the same setting
                            // as the first form.
                            outrec_.Text[0] = PrintS010S0._KSOZK11Row.C1013 + " " + PrintS010S0._KSOZK11Row.C1014 + " 個人番号";
                            PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(base.ID, ref outrec_, base.RepeatCount);
                        }
                        break;

                }


            }

            /// <summary>
            /// The same zero check as the first form's later-record branch, applied to every
            /// record. The first form's record-0 rules, which skip the C1 test and use isC49, are
            /// not used here.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, Lambda.DataManager dm_, int recno_)
            {
                // For continuation records DataRows[1][recno_] may be null, and it is passed to
                // the age helper as it is.
                if (fieldname_.ToString() == "KSOZK1_D_2_C25")
                {
                    //20歳以上か判定する
                    return PrintSozokuCommonCls.IsValidKSOZKAgeData((DB.KSOZK11Row)base.DataRows[1][recno_], dm_);
                }

                Object tmpobj = null;
                // XML仕様書番号取得を行う
                int num = 0;
                if (!int.TryParse(fieldname_.要素３, out num))
                {
                    return false;
                }
                List<int> intList1 = new List<int>();
                List<int> intList2 = new List<int>();
                List<int> intList3 = new List<int>();
                List<int> intList4 = new List<int>();
                List<int> intList5 = new List<int>();
                List<int> intList6 = new List<int>();
                List<int> intList7 = new List<int>();
                List<int> intList8 = new List<int>();
                // Groups 1 to 8 match groups 3 to 10 of the first form's later-record branch, in
                // the same order.
                intList1.AddRange(new int[] {
            104,
            1104,
            2104,
            106,
            1106,
            2106,
            401,
            1401,
            2401,
            511,
            1511,
            2511
          });
                intList2.AddRange(new int[] {
            204,
            1204,
            2204,
            205,
            1205,
            2205
          });
                intList3.AddRange(new int[] {
            206,
            1206,
            2206
          });
                intList4.AddRange(new int[] {
            1701
          });
                intList5.AddRange(new int[] {
            701
          });
                intList6.AddRange(new int[] {
            2701
          });
                intList7.AddRange(new int[] {
            2101,
            2102,
            2103,
            2105,
            2211,
            2301,
            2302,
            2303,
            2304,
            2305,
            2306,
            2311,
            2501,
            2601,
            2602,
            2603,
            2702,
            2604
          });
                intList8.AddRange(new int[] {
            1502,
            502,
            2502
          });
                DB.S010S01Row s010S01Row = (DB.S010S01Row)base.DataRows[0][recno_];
                // Evaluated left to right, first match wins: for example, 2302 reads column C1302
                // and passes when it is nonzero, and 1502 counts S085A01 rows whose C11 equals
                // this row's C2 and whose C23 is 1 or 2.
                return intList1.IndexOf(num) >= 0 ? s010S01Row.C1 > new Decimal(0) : (intList2.IndexOf(num) >= 0 ? (!PrintS010S0.isC39 && s010S01Row.C1 > new Decimal(0)) : (intList3.IndexOf(num) >= 0 ? (PrintS010S0.isC39 && s010S01Row.C1 > new Decimal(0)) : (intList4.IndexOf(num) >= 0 ? (s010S01Row.C1 > new Decimal(0) && s010S01Row.C1511 >= new Decimal(0)) : (intList5.IndexOf(num) >= 0 ? (s010S01Row.C1 > new Decimal(0) && s010S01Row.C511 >= new Decimal(0)) : (intList6.IndexOf(num) >= 0 ? (s010S01Row.C1 > new Decimal(0) && (s010S01Row.C1511 >= new Decimal(0) || s010S01Row.C511 >= new Decimal(0))) : (intList7.IndexOf(num) >= 0 ? (Convert.ToDecimal(s010S01Row["C" + (num - 1000).ToString("0000")]) != new Decimal(0)) : (intList8.IndexOf(num) >= 0 && !((tmpobj = dm_.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + s010S01Row.C2.ToString() + " AND (C23=1 OR C23=2)")) is System.DBNull) && (int)tmpobj >= 1)))))));
            }
            /// <summary>
            /// マイナンバー印刷有無の設定を行います。
            /// 基本的に委譲を行います。
            /// </summary>
            /// <param name="outrec_">対象項目のOutRec項目</param>
            protected override void onMyNumberPrintIsPrintSetting(ref OutRecClass outrec_, string str_, int recno_)
            {
                // Delegates with this continuation form's ID and RepeatCount.
                PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(base.ID, ref outrec_, str_, recno_, RepeatCount);
            }
        }
    }
}
