/*
 * Prepares the data and the field-level print decisions for a two-part form. The first selected
 * heir goes on the S01000 layout, and every further heir goes on the S01001 continuation layout,
 * two per page. The constructor turns row counts from KSOZK11 and S085A01 into two static flags.
 * SetSelectedItems picks the S010001 rows, pairs each one with the KSOZK11 row of the same C2, and
 * loads the pairs into the draw classes as parallel arrays. While printing, each draw class's
 * JyokenPrint runs once per output record, and a HANTEI record must come first for each heir: it
 * loads the current pair into static fields and fixes _PatternNum, which the later condition and
 * field cases read. Zero answers per-field checks from heir values, the flags and table counts,
 * and OnEditData rewrites text and visibility when IsTest is set.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    using S010001Row = DB.S010001Row;
    using KSOZK11Row = DB.KSOZK11Row;

    /// <summary>
    /// Print driver for the S01000 form. It adds the first-page draw class in its constructor and
    /// adds a DrawS01001 only when SetSelectedItems finds two or more heirs.
    /// </summary>
    class PrintS01000 : SozokuPrintClass
    {
        /// <summary>
        /// True when at least one KSOZK11 row has C39=0. Being static, it is shared by both nested
        /// draw classes and is overwritten each time a PrintS01000 is constructed, so the
        /// constructor must run before Zero or JyokenPrint read it.
        /// </summary>
        static bool isC39 = false;
        /// <summary>
        /// True when at least one S085A01 row has C23 equal to 1 or 2; Zero returns it unchanged
        /// for S01000_T_1_5_2.
        /// </summary>
        static bool isC49 = false;
        /// <summary>
        /// Current heir's S010001 row. The HANTEI record of whichever draw class is printing loads
        /// it, and the field cases that follow read it. It is null when recno_ is past the end of
        /// DataRows[0], and then those field cases are skipped.
        /// </summary>
        static S010001Row _S010001Row;
        /// <summary>
        /// Paired with _S010001Row. It is null when the heir has no matching KSOZK11 row, and
        /// then pattern 0 is used.
        /// </summary>
        static KSOZK11Row _KSOZK11Row;

        /// <summary>
        /// Registers the first-page draw class and sets DBID, then computes both static flags from
        /// the tables held by DataManager.T.
        /// </summary>
        public PrintS01000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // SetSelectedItems later reads drawClasses[0] as this first-page draw class and fills
            // its DataRows.
            drawClasses.Add(new DrawS01000("S01000", "SozokPrn29.dll", dm_));
            DBID = "S010001";


            object num;

            // COUNT over the filtered rows; the DBNull test guards the cast, so an absent result
            // reads as false. Example: three KSOZK11 rows with C39 values 1, 0, 1 give a count of
            // 1, so isC39 is true.
            num = DataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
            isC39 = !(num is DBNull) && (int)num != 0;

            num = DataManager.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C23=1 OR C23=2");
            isC49 = !(num is DBNull) && (int)num != 0;
        }

        /// <summary>
        /// Selects the heirs to print and splits them: the first row goes to the S01000 page and
        /// the rest to S01001 pages. Each draw class gets DataRows[0] with S010001 rows and
        /// DataRows[1] with the KSOZK11 row for the same index, so index i in both arrays describes
        /// one heir.
        /// </summary>
        public override void SetSelectedItems()
        {

            string s010001ColumnName;
            // With IsTP1_1_1 set, every row with nonzero C1 qualifies; otherwise a row also needs
            // a nonzero C101, C102 or C105. Example: C1=3 with C101, C102 and C105 all 0 is
            // selected only when IsTP1_1_1 is on.
            s010001ColumnName = ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_1 ? "C1<>0" : "C1<>0 AND (C101<>0 OR C102<>0 OR C105<>0)";
            // Sorting by VIEWIDX decides which heir counts as first and lands on the S01000 page.
            S010001Row[] s010001Rows = (S010001Row[])(DataManager.T as DB).S010001.Select(s010001ColumnName, "VIEWIDX");
            // Maps KSOZK11 rows by their C2, the value that also identifies the heir in
            // S010001.C2.
            Dictionary<int, KSOZK11Row> hashtable = new Dictionary<int, KSOZK11Row>();
            KSOZK11Row ksozkRow = null;

            hashtable.Clear();
            foreach (KSOZK11Row ksozk11_row in (DataManager.T as DB).KSOZK11.Rows)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so C2 must be unique
                // across KSOZK11 rows for selection to complete.
                hashtable.Add(ksozk11_row.C2, ksozk11_row);
            }
            //排出関数の引数にレコードオブジェクト配列準備
            {
                //table1
                SozokuDrawClass d1 = (SozokuDrawClass)drawClasses[0];
                // Two parallel arrays: [0] holds S010001 rows and [1] the matching KSOZK11 rows.
                d1.DataRows = new DataRow[2][];
                // Length is 0 when nothing was selected and 1 otherwise, so the first page holds
                // at most one heir.
                d1.DataRows[0] = new DataRow[Math.Min(s010001Rows.Length, 1)];
                d1.DataRows[1] = new DataRow[Math.Min(s010001Rows.Length, 1)];

                if (s010001Rows.Length > 0)
                {
                    d1.DataRows[0][0] = s010001Rows[0];
                    // The entry is null when the first heir has no KSOZK11 row, the same as for
                    // continuation heirs (see below).
                    hashtable.TryGetValue(s010001Rows[0].C2, out ksozkRow);
                    d1.DataRows[1][0] = ksozkRow;
                }

                // Set to 1 even when no heir was selected. The arrays are then empty, and the
                // HANTEI length checks leave both static rows null.
                d1.MaxPageNo = 1;

                // s01001
                if (s010001Rows.Length >= 2)
                {
                    // Continuation heirs are printed through a separate DrawS01001 created here,
                    // using the same DataManager as this print class.
                    SozokuDrawClass d2 = new DrawS01001("S01001", "SozokPrn29.dll", DataManager);
                    d2.DataRows = new DataRow[2][];
                    // Sized for every selected row except the first; with distinct C2 values the
                    // loop below skips exactly one row and fills every slot.
                    d2.DataRows[0] = new DataRow[s010001Rows.Length - 1];
                    d2.DataRows[1] = new DataRow[s010001Rows.Length - 1];

                    int index = 0;
                    foreach (S010001Row s010001Row in s010001Rows)
                    {
                        // Rows are excluded by comparing C2 with the first row's C2, not by
                        // position, so any row sharing the first heir's C2 is also left out.
                        if (s010001Row.C2 != s010001Rows[0].C2)
                        {
                            d2.DataRows[0][index] = s010001Row;
                            // A heir without a KSOZK11 row gets a null entry;
                            // DrawS01001.JyokenPrint then sets pattern 0 and skips the
                            // heir-specific field cases.
                            if (hashtable.TryGetValue(s010001Row.C2, out ksozkRow))
                            {
                                d2.DataRows[1][index] = ksozkRow;
                            }
                            else
                            {
                                d2.DataRows[1][index] = null;
                            }
                            index++;
                        }
                    }
                    // Added after DrawS01000, so the continuation class follows the first-page
                    // class in drawClasses.
                    drawClasses.Add(d2);
                    // Ceiling of (n - 1) / 2, with two continuation heirs per page. Example: 4
                    // selected rows leave 3 continuation heirs, and (3 + 2 - 1) / 2 = 2 pages; 2
                    // selected rows give (1 + 1) / 2 = 1 page.
                    d2.MaxPageNo = ((s010001Rows.Length - 1) + 2 - 1) / 2;
                }

            }
        }

        /// <summary>
        /// 特定の帳票印刷のみ変更させる
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList, List<int> valueList)
        {
            // Only a null or empty column list triggers the full selection. When any columns are
            // given, the method does nothing and DataRows are left as they are.
            if (columnNameList == null || columnNameList.Count == 0)
            {
                SetSelectedItems();
            }
        }

        /// <summary>
        /// S01000帳票クラス
        /// </summary>
        class DrawS01000 : SozokuDrawClass
        {
            /// <summary>
            /// Attaches three base-class events: JyokenPrint for conditional printing, Zero for the
            /// zero checks, and the shared PrintSozokuCommonCls.GetMyNumber_Sozok for
            /// onGetMynumber.
            /// </summary>
            public DrawS01000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {

                this.onJudgeJyoken += new judgeJyoken(JyokenPrint);        //判定条件付きプリント処理
                this.onJyokenZero += new JyokenZero(Zero);                  //ゼロ判定処理                
                this.onGetMynumber += new InvokeGetMynumber(PrintSozokuCommonCls.GetMyNumber_Sozok);
            }

            /// <summary>
            /// Decides visibility and text of one output record for heir recno_. The HANTEI record
            /// must be processed before the heir's other records, because it loads _S010001Row and
            /// _KSOZK11Row and sets _PatternNum, which the condition checks and field switches
            /// below read. The condition block runs first; the field switches then refine or
            /// override IsPrint.
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {

                int day = 0;

                if (outrec_.Jyoken.個別判定要素 == "HANTEI")
                {
                    // The HANTEI record itself is never printed; it only prepares state for the
                    // records that follow.
                    outrec_.IsPrint = false;
                    // Both statics are cleared first, so a recno_ past the arrays does not inherit
                    // the previous heir's rows.
                    _S010001Row = null;
                    _KSOZK11Row = null;

                    // Length checks guard recno_, since DataRows can be empty on the first page.
                    if (DataRows[0].Length > recno_)
                    {
                        _S010001Row = (S010001Row)DataRows[0][recno_];
                    }

                    if (DataRows[1].Length > recno_)
                    {
                        _KSOZK11Row = (KSOZK11Row)DataRows[1][recno_];
                    }

                    // No KSOZK11 row gives pattern 0, which matches none of PATTERN1, PATTERN2 or
                    // PATTERN3. Otherwise C1001=0 with C1011=0 gives 1, C1001=0 with C1011=1 gives
                    // 2, and any other pair, such as C1001=1 or C1011=2, gives 3.
                    if (_KSOZK11Row == null)
                    {
                        _PatternNum = 0;
                        return;
                    }
                    //被相続人が死亡(税理士無)　＋　＜咬下剤Ｑ＞税理士有の場合
                    if (_KSOZK11Row.C1001 == 0 && _KSOZK11Row.C1011 == 0)
                        _PatternNum = 1;
                    //被相続人が死亡(税理士有)　＋　＜咬下剤Ｑ＞税理士有の場合
                    else if (_KSOZK11Row.C1001 == 0 && _KSOZK11Row.C1011 == 1)
                        _PatternNum = 2;
                    //それ以外のパターン
                    else
                        _PatternNum = 3;

                }
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN1")
                {
                    // PATTERN1 records print only for pattern 1.
                    outrec_.IsPrint = _PatternNum == 1 ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN2")
                {
                    outrec_.IsPrint = _PatternNum == 2 ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN3")
                {
                    // PATTERN3 records print for both patterns 2 and 3; only patterns 0 and 1 hide
                    // them.
                    outrec_.IsPrint = (_PatternNum == 2 || _PatternNum == 3) ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "個人番号")
                {
                    // Requires pattern 1, which also guarantees _KSOZK11Row is non-null for the
                    // next check. Records with code ExHosei keep the pattern result alone; others
                    // also need a nonempty C1100 and a nonempty password from DataManager.CipherD.
                    outrec_.IsPrint = _PatternNum == 1 ? true : false;
                    if (outrec_.IsPrint && outrec_.Code != DrawCode.ExHosei)
                    {
                        outrec_.IsPrint = (_KSOZK11Row.C1100 != string.Empty && DataManager.CipherD.GetPassword() != string.Empty) ? true : false;
                    }
                }


                // This switch runs for every record, whatever its condition, and before the null
                // check below, so these fields are handled even for a heir without a KSOZK11 row.
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_HEISEI":
                        // Hides the field whenever X_SOZOKUDAYyy is 0, overriding any condition
                        // result.
                        if(dm_["X_SOZOKUDAYyy"].I == 0)
                            outrec_.IsPrint = false;
                        break;
                    //納税義務者または親権者（１回目）印判定
                    case "X_ZEIRISHIADR1":
                    case "X_ZEIRISHIADR2":
                    case "X_ZEIRISHIADR":
                    case "X_ZEIRISHINM":
                    case "X_ZEIRISHITYOKUSETUZYUNIN":
                    case "X_ZEIRISHIKATAGAKI":
                    case "X_ZEIRISHIJIMUSYONM":
                    case "X_ZEIRISHITELtel1":
                    case "X_ZEIRISHITELtel2":
                    case "X_ZEIRISHITELtel3":

                        // Replaces any IsPrint set by the condition block with IsPrintZeirishi,
                        // called with false and the pattern GetZeirishiPrintPattern(false)
                        // returns, so the condition block has no effect on these fields.
                        outrec_.IsPrint = PrintSozokuCommonCls.IsPrintZeirishi(outrec_, false, PrintSozokuCommonCls.GetZeirishiPrintPattern(false));

                        //電話番号2が無い場合は]の方は表示しないようにする
                        if(outrec_.IsPrint && outrec_.FieldName.ToString() == "X_ZEIRISHITELtel2")
                            if (!(DataManager["X_ZEIRISHITELtel2"].S != ""))
                                if (outrec_.Jyoken.実体なし)
                                    outrec_.IsPrint = false;

                        //納税義務者または親権者（１回目）住所表示
                        if (outrec_.IsPrint && outrec_.FieldName.ToString() == "X_ZEIRISHIADR")
                        {
                            // The combined field prints ADR1 directly followed by ADR2, with no
                            // separator.
                            outrec_.Text[0] = DataManager["X_ZEIRISHIADR1"].S + DataManager["X_ZEIRISHIADR2"].S;
                        }
                        break;

                    //２の３表題の税額が値がマイナスの場合には△を付けて表示
                    //だが「△」が出ないので一応調整★★
                    case "S01000_T_1_5_11":
                        // Moves a minus sign to the front of negative text. Example: "1,234-"
                        // gives IndexOf 5, Remove leaves "1,234", and the result is "-1,234". Only
                        // the first hyphen is moved, text without one is unchanged, and day here
                        // is only a character index.
                        if (outrec_.Text[0] != string.Empty && outrec_.IsMinus)
                        {
                            day = outrec_.Text[0].IndexOf("-");
                            if (day >= 0)
                            {
                                outrec_.Text[0] = outrec_.Text[0].Remove(day, 1);
                                outrec_.Text[0] = "-" + outrec_.Text[0];
                            }
                        }
                        break;
                }

                // The remaining fields need both rows of the current heir, so a heir with no
                // KSOZK11 row, or a recno_ past the arrays, stops here.
                if (_KSOZK11Row == null || _S010001Row == null)
                    return;

                switch (outrec_.FieldName.ToString())
                {

                    case "KSOZK1_D_2_C10":      //死亡日+0
                    case "KSOZK1_D_2_C11":      //死亡日+0
                    case "S01000_D_1_C3":       //死亡日+0
                        #region 
                        //生存配偶者を含む場合は[-]の[個人お知らせ]は表示しないようにする					
                        outrec_.IsPrint = outrec_.IsPrint ? _PatternNum == 3 ? ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2 : true : false;
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1012":    //遺言書も情報
                    case "KSOZK1_D_2_C1014":    //遺言有无
                        #region
                        // A visible record stays visible when its condition is 個人番号 or IsTP1_1_2
                        // is set; otherwise it is hidden.
                        outrec_.IsPrint = outrec_.IsPrint ? (outrec_.Jyoken.個別判定要素 == "個人番号" || ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2) : false;
                        #endregion
                        break;
                    case "KSOZK1_D_2_C16":
                        #region 
                        if (outrec_.IsPrint)
                        {
                            //様式4「(7)提出先」のフィールドの値がnullの場合は印刷しない
                            if (_KSOZK11Row.C16 != string.Empty || _KSOZK11Row.C17 != string.Empty)
                            {
                                // Joins C16 and C17 with a full-width dash, passing each through
                                // PattingMoji with widths 3 and 4 and false; this runs only when
                                // at least one part is nonempty.
                                outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C16, 3, false) + "－" + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C17, 4, false);
                            }
                            else
                                outrec_.IsPrint = false;
                            #endregion
                        }
                        break;
                    case "KSOZK1_D_2_C1015":
                        #region 
                        if (outrec_.IsPrint)
                        {
                            // The postal mark prints only when at least one part of the
                            // C1015/C1016 code is present, so the mark and the code field below
                            // appear or vanish together.
                            if (_KSOZK11Row.C1015 != string.Empty || _KSOZK11Row.C1016 != string.Empty)
                            {
                                outrec_.Text[0] = "〒";
                            }
                            else
                                outrec_.IsPrint = false;

                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1016":
                        #region 
                        if (outrec_.IsPrint)
                        {
                            //外国住所_郵便番号のフィールドの値がnullの場合は印刷しない
                            if (_KSOZK11Row.C1015 != string.Empty || _KSOZK11Row.C1016 != string.Empty)
                            {
                                if (_KSOZK11Row.C1015 != string.Empty || _KSOZK11Row.C1016 != string.Empty)

                                    outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C1015, 3, false) + "－" + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C1016, 4, false);
                            }
                            else
                                outrec_.IsPrint = false;
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1017":
                        #region
                        if (outrec_.IsPrint)
                        {
                            // C1017 and C1018 are printed back to back as one string.
                            outrec_.Text[0] = _KSOZK11Row.C1017 + _KSOZK11Row.C1018;
                        }
                        break;
                    #endregion
                    case "KSOZK1_D_2_C18":
                        #region 
                        // Text is replaced only for records under PATTERN1; under any other
                        // condition the field keeps the text it arrived with.
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            outrec_.Text[0] = _KSOZK11Row.C18 + _KSOZK11Row.C19;
                        }
                        #endregion
                        break;

                    case "KSOZK1_D_2_C20":
                        #region 
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            //リストのC008判定→A004(同時に3項目全て)					
                            if (_KSOZK11Row.C20 != string.Empty || _KSOZK11Row.C21 != string.Empty || _KSOZK11Row.C22 != string.Empty)
                            {
                                // Builds "（a - b - c）" from C20, C21 and C22 with PattingMoji
                                // widths 6, 4 and 4, passing true where the postal code passes
                                // false; this runs when any of the three is nonempty.
                                outrec_.Text[0] = "（" + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C20, 6, true) + " - "
                                    + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C21, 4, true) + " - "
                                    + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C22, 4, true) + "）";
                            }
                            else
                                outrec_.IsPrint = false;
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1006":    //死亡日
                        #region 
                        if (outrec_.Jyoken.個別判定要素 == "PATTERN1" && outrec_.IsPrint)
                        {
                            // When all three parts are zero, the date is hidden. A zero part
                            // prints as two spaces: C1006=5, C1007=0, C1008=12 gives "平成5年
                            // 月12日相続開始".
                            if (_KSOZK11Row.C1006 + _KSOZK11Row.C1007 + _KSOZK11Row.C1008 == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            else
                                outrec_.Text[0] = "平成"
                                + (_KSOZK11Row.C1006 == 0 ? "  " : _KSOZK11Row.C1006.ToString()) + "年"
                                + (_KSOZK11Row.C1007 == 0 ? "  " : _KSOZK11Row.C1007.ToString()) + "月"
                                + (_KSOZK11Row.C1008 == 0 ? "  " : _KSOZK11Row.C1008.ToString()) + "日相続開始";
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1013":	//個人番号被相続人
                        #region 
                        // Only records under the 個人番号 condition are touched. They keep the
                        // visibility that condition gave, and visible ones get their text set
                        // before the common routine adjusts IsPrint using this class's ID and
                        // RepeatCount.
                        if (outrec_.Jyoken.個別判定要素 == "個人番号")
                        {
                            if (outrec_.IsPrint)
                            {
                                outrec_.Text[0] = _KSOZK11Row.C1013 + " " + _KSOZK11Row.C1014+" 個人番号";
                                PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(this.ID, ref outrec_, base.RepeatCount);
                            }
                        }
                        #endregion
                        break;
                    case "S01000_D_1_C204":
                        #region
                        //「延納名義財産負担税額」＝０（財産なし）
                        if (_S010001Row.C204 == 0)
                        {
                            // 連帯納付義務者を記載しない 
                            if ((_S010001Row.C1 <= 0 || isC39))
                            {
                                // break leaves the switch, so AnbunWariai is skipped for the
                                // hidden record.
                                outrec_.IsPrint = false;
                                break;
                            }
                        }
                        // Reached when C204 is nonzero, or when it is 0 but C1 is positive and
                        // isC39 is false; AnbunWariai receives recno_, the KKIHON_T_1_1_2 value
                        // and C204.
                        PrintSozokuCommonCls.AnbunWariai(ref outrec_, dm_, recno_, dm_["KKIHON_T_1_1_2"].I, _S010001Row.C204);
                        #endregion
                        break;
                    case "S01000_D_1_C511":
                        #region
                        // Same minus-sign move as S01000_T_1_5_11, applied here to the heir's C511
                        // field.
                        if (outrec_.Text[0] != string.Empty && outrec_.IsMinus)
                        {
                            day = outrec_.Text[0].IndexOf("-");
                            if (day >= 0)
                            {
                                outrec_.Text[0] = outrec_.Text[0].Remove(day, 1);
                                outrec_.Text[0] = "-" + outrec_.Text[0];
                            }
                        }
                        break;
                        #endregion
                }

            }
            /// <summary>
            /// Answers the base class's zero check for one field of heir recno_. The answer comes
            /// from the heir's S010001 row, the static flags, or counts over KSOZK11 and S085A01.
            /// Fields not listed return false.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                object obj = null;               //クエリ結果格納Obj
                int c2 = 0;
                S010001Row b1 = null;

                //データ種類が２以外（パターン１）の場合 レコードオブジェクト配列を取得する
                // カレントレコードのDataRow型相続人データを取る

                if (fieldname_._データ種類 != DataKind.被相続人データ)
                {
                    // b1 is read only for fields whose data kind is not 被相続人データ; for that kind it
                    // stays null, so the cases that read b1 must be reached only with other
                    // fields.
                    b1 = (S010001Row)DataRows[0][recno_];
                }

                switch (fieldname_.ToString())
                {
                    case "S01000_T_1_2_5":
                        // S01000_T_1_2_5 is true when the count of C39=1 rows is at least the
                        // count of nonzero-C1 rows. Example: 3 rows with C1<>0, all 3 with C39=1,
                        // gives 3 >= 3, true; with 2 it is false. With no C1<>0 rows it is 0 >= 0,
                        // true.
                        obj = dm_.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C1<>0 ");
                        c2 = (int)(obj is System.DBNull ? 0 : obj);
                        obj = dm_.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C1<>0 AND C39=1");
                        if(!(obj is System.DBNull))
                        {
                            return (int)obj >= c2;
                        }
                        else
                            return false;
                    case "S01000_T_1_2_6":
                        // True when at least one nonzero-C1 row in KSOZK11 has C39=0.
                        obj = dm_.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C1<>0 AND C39=0");
                        return !(obj is System.DBNull) && 1 <= (int)obj ? true : false;
                    case "KSOZK1_D_2_C25":
                        // Passes the KSOZK11 entry at recno_, which is null for a heir without
                        // one, to IsValidKSOZKAgeData, which decides the result.
                        return PrintSozokuCommonCls.IsValidKSOZKAgeData((KSOZK11Row)DataRows[1][recno_], dm_);
                    case ("S01000_D_1_C104"):   //現物分割         
                        return b1.C1 > 0 ? true : false;

                    case "S01000_D_1_C401":     // XML個別支払期限・延納振替結果

                        return b1.C1 > 0;
                    case "S01000_D_1_C204":
                    case "S01000_D_1_C205":
                        // C204 and C205 need a positive C1 and isC39 false; C206 needs a positive
                        // C1 and isC39 true. For a positive C1, exactly one of the two groups is
                        // true.
                        return  b1.C1 > 0 ? !isC39 : false;
                    case "S01000_D_1_C206":
                        return  b1.C1 > 0 ? isC39 : false;

                    case "S01000_D_1_C511":
                        return b1.C1 > 0;
                    case "S01000_T_1_5_2":
                        return isC49;
                    case "S01000_D_1_C502":
                        // The filter is built by concatenating the heir's C2 into the expression.
                        // Example: C2=7 gives "C11=7 AND (C23=1 OR C23=2)", and the field is true
                        // when at least one such S085A01 row exists.
                        obj = dm_.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + b1.C2 + " AND (C23=1 OR C23=2)");
                        return (!(obj is System.DBNull) && 1 <= (int)obj) ? true : false;
                }
                return false;
            }

            /// <summary>
            /// With IsTest set, this hides records under 税理士パターン12, PATTERN1, PATTERN2 or 個人番号 and
            /// returns at once. Otherwise it fills a few fields with fixed placeholder text in
            /// place of real values. Without IsTest, nothing changes.
            /// </summary>
            public override void OnEditData(ref OutRecClass outrec_)
            {
                if (IsTest)
                {
                    if (outrec_.Jyoken.個別判定要素 == "税理士パターン12")
                    {
                        outrec_.IsPrint = false;
                        return;
                    }
                    else if (outrec_.Jyoken.個別判定要素 == "PATTERN1" || outrec_.Jyoken.個別判定要素 == "PATTERN2"
                        || outrec_.Jyoken.個別判定要素 == "個人番号")
                    {
                        outrec_.IsPrint = false;
                        return;
                    }

                    switch (outrec_.FieldName.ToString())
                    {
                        case "KKIHON_T_100_1_1":
                            outrec_.Text[0] = " 999999999999";
                            break;
                        case "KSOZK1_D_2_C16":
                            outrec_.Text[0] = "999-9999";
                            break;
                        case "KSOZK1_D_2_C17":
                            outrec_.Text[0] = "9999";
                            break;
                        case "KSOZK1_D_2_C20":
                            outrec_.Text[0] = "999999";
                            break;
                        case "KSOZK1_D_2_C21":
                        case "KSOZK1_D_2_C22":
                            outrec_.Text[0] = "9999";
                            break;
                        default:
                            break;
                    }
                }
            }

            /// <summary>
            /// Forwards to the common routine, adding this draw class's ID and the base
            /// RepeatCount.
            /// </summary>
            protected override void onMyNumberPrintIsPrintSetting(ref OutRecClass outrec_, string str_, int recno_)
            {

                PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(this.ID, ref outrec_, str_, recno_, base.RepeatCount);
            }
        }
        /// <summary>
        /// S01001帳票クラス
        /// </summary>
        class DrawS01001 : SozokuDrawClass
        {
            /// <summary>
            /// Same event wiring as DrawS01000, for the continuation heirs placed in DataRows by
            /// SetSelectedItems.
            /// </summary>
            public DrawS01001(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {

                this.onJudgeJyoken += new judgeJyoken(JyokenPrint);        //判定条件付きプリント処理
                this.onJyokenZero += new JyokenZero(Zero);                  //ゼロ判定処理                
                this.onGetMynumber += new InvokeGetMynumber(PrintSozokuCommonCls.GetMyNumber_Sozok);
            }

            /// <summary>
            /// Mirrors DrawS01000.JyokenPrint for continuation heirs, with recno_ indexing arrays
            /// built from the second selected row onward. It writes the same static _S010001Row and
            /// _KSOZK11Row, so HANTEI must again precede each heir's other records. 個人番号 also needs
            /// IsS01000_T_P_2_1, only PRINT_HEISEI is handled before the null check, and fewer
            /// fields follow it.
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {

                int day = 0;

                if (outrec_.Jyoken.個別判定要素 == "HANTEI")
                {
                    // The HANTEI record is not printed; it clears and reloads the shared rows for
                    // recno_.
                    outrec_.IsPrint = false;
                    _S010001Row = null;
                    _KSOZK11Row = null;

                    if (DataRows[0].Length > recno_)
                    {
                        _S010001Row = (S010001Row)DataRows[0][recno_];
                    }

                    if (DataRows[1].Length > recno_)
                    {
                        _KSOZK11Row = (KSOZK11Row)DataRows[1][recno_];
                    }

                    // No KSOZK11 row means pattern 0, hiding every PATTERN-conditioned record of
                    // this heir. Otherwise C1001=0 with C1011=0 gives 1, C1001=0 with C1011=1
                    // gives 2, and anything else gives 3.
                    if (_KSOZK11Row == null)
                    {
                        _PatternNum = 0;
                        return;
                    }
                    //被相続人が死亡(税理士無)　＋　＜咬下剤Ｑ＞税理士有の場合
                    if (_KSOZK11Row.C1001 == 0 && _KSOZK11Row.C1011 == 0)
                        _PatternNum = 1;
                    //被相続人が死亡(税理士有)　＋　＜咬下剤Ｑ＞税理士有の場合
                    else if (_KSOZK11Row.C1001 == 0 && _KSOZK11Row.C1011 == 1)
                        _PatternNum = 2;
                    //それ以外のパターン
                    else
                        _PatternNum = 3;

                }
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN1")
                {
                    outrec_.IsPrint = _PatternNum == 1 ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN2")
                {
                    outrec_.IsPrint = _PatternNum == 2 ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "PATTERN3")
                {
                    // Patterns 2 and 3 both print PATTERN3 records.
                    outrec_.IsPrint = (_PatternNum == 2 || _PatternNum == 3) ? true : false;
                }
                else if (outrec_.Jyoken.個別判定要素 == "個人番号")
                {
                    outrec_.IsPrint = _PatternNum == 1 ? true : false;
                    if (outrec_.IsPrint && outrec_.Code != DrawCode.ExHosei)
                    {
                        // Adds IsS01000_T_P_2_1 to the first page's test: a non-ExHosei record
                        // prints only when C1100 is nonempty, a password is set, and that setting
                        // is on.
                        outrec_.IsPrint = (_KSOZK11Row.C1100 != string.Empty && DataManager.CipherD.GetPassword() != string.Empty && ConfigManager.GetInstance().Setting.SozokSetting.IsS01000_T_P_2_1) ? true : false;
                    }
                }


                // Runs for every record before the null check, so heirs without a KSOZK11 row are
                // covered here too.
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_HEISEI":
                        if (dm_["X_SOZOKUDAYyy"].I == 0)
                            outrec_.IsPrint = false;
                        break;
                }

                // Every case after this needs both rows of the current heir.
                if (_KSOZK11Row == null || _S010001Row == null)
                    return;

                switch (outrec_.FieldName.ToString())
                {
                    // Hidden records stay hidden, pattern 3 defers to IsTP1_1_2, and other
                    // patterns print; unlike the first page, KSOZK1_D_2_C11 is not handled here.
                    case "KSOZK1_D_2_C10":
                    case "S01000_D_1_C3":
                        #region 
                        //生存配偶者を含む場合は[-]の[個人お知らせ]は表示しないようにする					
                        outrec_.IsPrint = outrec_.IsPrint ? _PatternNum == 3 ? ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2 : true : false;
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1012":    //遺言書も情報
                    case "KSOZK1_D_2_C1014":    //遺言有无
                        #region
                        // Same outcome as the first page's rule: a visible record stays visible
                        // for 個人番号, or else when IsTP1_1_2 is on.
                        outrec_.IsPrint = outrec_.IsPrint ? (outrec_.Jyoken.個別判定要素 == "個人番号" ? true : ConfigManager.GetInstance().Setting.SozokSetting.IsTP1_1_2) : false;
                        #endregion
                        break;
                    case "S01000_D_1_C204":
                        #region
                        S010001Row row = null;
                        // The row is read from DataRows by recno_ rather than from
                        // _S010001Row. Both refer to the same record after HANTEI.
                        row = (S010001Row)DataRows[0][recno_];
                        //「延納名義財産負担税額」＝０（財産なし）
                        if (row.C204 == 0)
                        {
                            // 連帯納付義務者を記載しない 
                            if ((row.C1 <= 0 || isC39))
                            {
                                // break exits the switch, so AnbunWariai is skipped.
                                outrec_.IsPrint = false;
                                break;
                            }
                        }
                        // Called when C204 is nonzero, or when it is 0 with a positive C1 and
                        // isC39 false.
                        PrintSozokuCommonCls.AnbunWariai(ref outrec_, dm_, recno_, dm_["KKIHON_T_1_1_2"].I, row.C204);
                        #endregion
                        break;

                    case "KSOZK1_D_2_C16":
                        #region 
                        if (outrec_.IsPrint)
                        {
                            //様式4「(7)提出先」のフィールドの値がnullの場合は印刷しない
                            if (_KSOZK11Row.C16 != string.Empty || _KSOZK11Row.C17 != string.Empty)
                            {
                                // Joins C16 and C17 with a full-width dash through PattingMoji
                                // widths 3 and 4; an empty pair hides the field instead.
                                outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C16, 3, false) + "－" + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C17, 4, false);
                            }
                            else
                                outrec_.IsPrint = false;
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1015":
                        #region 
                        if (outrec_.IsPrint)
                        {
                            // The mark prints only when the code field below it has at least one
                            // part.
                            if (_KSOZK11Row.C1015 != string.Empty || _KSOZK11Row.C1016 != string.Empty)
                            {
                                outrec_.Text[0] = "〒";
                            }
                            else
                                outrec_.IsPrint = false;

                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1016":
                        #region 
                        if (outrec_.IsPrint)
                        {
                            //外国住所_郵便番号のフィールドの値がnullの場合は印刷しない
                            if (_KSOZK11Row.C1015 != string.Empty || _KSOZK11Row.C1016 != string.Empty)
                            {
                                if (_KSOZK11Row.C1015 != string.Empty || _KSOZK11Row.C1016 != string.Empty)

                                    outrec_.Text[0] = PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C1015, 3, false) + "－" + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C1016, 4, false);
                            }
                            else
                                outrec_.IsPrint = false;
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1017":
                        #region
                        if (outrec_.IsPrint)
                        {
                            // C1017 and C1018 are printed back to back as one string.
                            outrec_.Text[0] = _KSOZK11Row.C1017 + _KSOZK11Row.C1018;
                        }
                        break;
                    #endregion
                    case "KSOZK1_D_2_C18":
                        #region 
                        // Text is replaced only under PATTERN1; other conditions keep the original
                        // text.
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            outrec_.Text[0] = _KSOZK11Row.C18 + _KSOZK11Row.C19;
                        }
                        #endregion
                        break;

                    case "KSOZK1_D_2_C20":
                        #region 
                        if (outrec_.IsPrint && outrec_.Jyoken.個別判定要素 == "PATTERN1")
                        {
                            //リストのC008判定→A004(同時に3項目全て)					
                            if (_KSOZK11Row.C20 != string.Empty || _KSOZK11Row.C21 != string.Empty || _KSOZK11Row.C22 != string.Empty)
                            {
                                // Builds "（a - b - c）" from C20, C21 and C22 with widths 6, 4 and
                                // 4 when any part is nonempty.
                                outrec_.Text[0] = "（" + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C20, 6, true) + " - "
                                    + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C21, 4, true) + " - "
                                    + PrintSozokuCommonCls.PattingMoji(_KSOZK11Row.C22, 4, true) + "）";
                            }
                            else
                                outrec_.IsPrint = false;
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1006":    //死亡日
                        #region 
                        if (outrec_.Jyoken.個別判定要素 == "PATTERN1" && outrec_.IsPrint)
                        {
                            // All three parts zero hides the date; any zero part prints as two
                            // spaces within the text.
                            if (_KSOZK11Row.C1006 + _KSOZK11Row.C1007 + _KSOZK11Row.C1008 == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            else
                                outrec_.Text[0] = "平成"
                                + (_KSOZK11Row.C1006 == 0 ? "  " : _KSOZK11Row.C1006.ToString()) + "年"
                                + (_KSOZK11Row.C1007 == 0 ? "  " : _KSOZK11Row.C1007.ToString()) + "月"
                                + (_KSOZK11Row.C1008 == 0 ? "  " : _KSOZK11Row.C1008.ToString()) + "日相続開始";
                        }
                        #endregion
                        break;
                    case "KSOZK1_D_2_C1013":	//個人番号被相続人
                        #region 
                        // Visible 個人番号 records get the C1013/C1014 text and are then passed to the
                        // common routine with this ID and RepeatCount.
                        if (outrec_.Jyoken.個別判定要素 == "個人番号")
                        {
                            if (outrec_.IsPrint)
                            {
                                outrec_.Text[0] = _KSOZK11Row.C1013 + " " + _KSOZK11Row.C1014 + " 個人番号";
                                PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(this.ID, ref outrec_, this.RepeatCount);
                            }
                            else
                                outrec_.IsPrint = false;
                        }
                        #endregion
                        break;
                    case "S01000_D_1_C511":
                        #region
                        // Moves the first hyphen of negative C511 text to the front, as on the
                        // first page.
                        if (outrec_.Text[0] != string.Empty && outrec_.IsMinus)
                        {
                            day = outrec_.Text[0].IndexOf("-");
                            if (day >= 0)
                            {
                                outrec_.Text[0] = outrec_.Text[0].Remove(day, 1);
                                outrec_.Text[0] = "-" + outrec_.Text[0];
                            }
                        }
                        break;
                        #endregion
                }

            }

            /// <summary>
            /// Zero checks for continuation pages. b1 is read from DataRows[0][recno_] for every
            /// field, whatever its data kind, so recno_ must be within that array. The table-wide
            /// cases S01000_T_1_2_5, S01000_T_1_2_6 and S01000_T_1_5_2 are absent here and return
            /// false.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                object obj = null;               //クエリ結果格納Obj
                S010001Row b1 = null;

                // カレントレコードのDataRow型相続人データを取る
                b1 = (S010001Row)DataRows[0][recno_];

                switch (fieldname_.ToString())
                {
                    case "KSOZK1_D_2_C25":
                        // Passes the KSOZK11 entry at recno_, null for a heir without one, to
                        // IsValidKSOZKAgeData.
                        return PrintSozokuCommonCls.IsValidKSOZKAgeData((KSOZK11Row)DataRows[1][recno_], dm_);
                    case ("S01000_D_1_C104"):   //現物分割
                        return b1.C1 > 0 ? true : false;

                    case "S01000_D_1_C401":     // XML個別支払期限・延納振替結果
                        return b1.C1 > 0;

                    case "S01000_D_1_C204":
                    case "S01000_D_1_C205":
                        // Needs a positive C1 with isC39 false; C206 below needs a positive C1
                        // with isC39 true.
                        return b1.C1 > 0 ? !isC39 : false;


                    case "S01000_D_1_C206":
                        return b1.C1 > 0 ? isC39 : false;

                    case "S01000_D_1_C511":
                        return b1.C1 > 0;

                    case "S01000_D_1_C502":

                        // Counts S085A01 rows whose C11 equals this heir's C2 and whose C23 is 1
                        // or 2, concatenating C2 into the filter.
                        obj = dm_.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + b1.C2 + " AND (C23=1 OR C23=2)");
                        return (!(obj is System.DBNull) && 1 <= (int)obj) ? true : false;
                }
                return false;
            }

            /// <summary>
            /// Edits for continuation pages when IsTest is set. Hidden condition records do not
            /// return here, so the switch below still sets their placeholder text; 税理士パターン12 and
            /// KKIHON_T_100_1_1 are not handled.
            /// </summary>
            public override void OnEditData(ref OutRecClass outrec_)
            {
                if (IsTest)
                {
                    if (outrec_.Jyoken.個別判定要素 == "PATTERN1" || outrec_.Jyoken.個別判定要素 == "PATTERN2"
                        || outrec_.Jyoken.個別判定要素 == "個人番号")
                    {
                        outrec_.IsPrint = false;
                    }

                    switch (outrec_.FieldName.ToString())
                    {
                        case "KSOZK1_D_2_C16":
                            outrec_.Text[0] = "999-9999";
                            break;
                        case "KSOZK1_D_2_C17":
                            outrec_.Text[0] = "9999";
                            break;
                        case "KSOZK1_D_2_C20":
                            outrec_.Text[0] = "999999";
                            break;
                        case "KSOZK1_D_2_C21":
                        case "KSOZK1_D_2_C22":
                            outrec_.Text[0] = "9999";
                            break;
                        default:
                            break;
                    }
                }
            }

            /// <summary>
            /// Forwards to the common routine with this draw class's ID and the base RepeatCount.
            /// </summary>
            protected override void onMyNumberPrintIsPrintSetting(ref OutRecClass outrec_, string str_, int recno_)
            {

                PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(this.ID, ref outrec_, str_, recno_, base.RepeatCount);
            }
        }
    }
}
