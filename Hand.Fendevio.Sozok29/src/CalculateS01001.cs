/*
 * Works out the S01001 sheet one person row at a time, and the totals. The method taken depends on
 * whether X_SHINKOKUKUBUN is 確定. The first-filing path fills S010001 rows and writes the totals
 * into the S01000_T_* fields of D. The revision path fills S010S01 rows and a total row, adding
 * prior figures (C1xxx) and current-minus-prior differences (C2xxx). Both paths find each row's
 * share C204 and amount C205, then derive the adjustment C311, the acquired amount C401,
 * deductions, C511, C701 and C702. In ratio-split mode, each row's ratio is truncated and a shared
 * remainder tracks what truncation lost. A second pass sorts the ratios with ListComparer and
 * rounds some up until the remainder is used. Values flagged 3 in the saved list
 * CalculateS01000.ListS010001 or on the row are never overwritten. _AnbunFormat is set in
 * Calculate and read while the ratio list is built, so Calculate is the required entry point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// S01001 公債・社債等の明細書
    /// </summary>
    public class CalculateS01001 : ICalculate
    {
        #region 変数

        /// <summary>
        /// 按分割合フォーマット
        /// </summary>
        private string _AnbunFormat;

        #endregion

        #region プロパティ

        /// <summary>
        /// 処理対象の帳票ID
        /// </summary>
        public string FormName
        {
            get
            {
                return "S01001";
            }
        }

        #endregion

        #region Publicメソッド

        /// <summary>
        /// 各計算式を呼出、計算を行う
        /// </summary>
        /// <param name="D">データマネージャ</param>
        /// <param name="eventArgs_">イベント変数</param>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            //按分割合フォーマット
            _AnbunFormat = SozokCommonCls.AnbunWariaiStringFormat(D);

            // _AnbunFormat is assigned before either branch runs because CalcAnbunWariai and
            // CalcAnbunUwagakiSyusei both format the finer ratio with it. Reaching those methods
            // any other way would use whatever format the field held from an earlier call, or
            // none.
            try
            {
                //申告区分
                if (D["X_SHINKOKUKUBUN"].S == "確定")
                {
                    //確定申告時の処理を実行
                    Calculate_Kakutei(D);
                }
                else
                {
                    //修正申告時の処理を実行
                    Calculate_Syusei(D);
                }
            }
            catch (Exception ex)
            {
                // Any exception from either branch reaches the caller. Row columns and D fields
                // written before the failure keep their new values, because nothing is rolled
                // back.
                throw ex;
            }

        }
        #endregion

        #region Privateメソッド

        /// <summary>
        /// 確定申告時の計算
        /// </summary>
        /// <param name="D">データマネージャ</param>
        private void Calculate_Kakutei(DataManager D)
        {
            //変数初期化
            Object objFusen = null;
            DataRow[] dRows = null;
            // One entry is appended for each row that takes the ratio-split path. The list is only
            // consumed after the loop by Anbun_Kakutei, and only when CNT is 0 and KKIHON_T_1_1_5
            // is 0. With another mode value the entries are built but never read.
            List<SozokCommonCls.AnbunLst> AnbunList = new List<SozokCommonCls.AnbunLst>();

            //プロパティ用レコード
            DB.KSOZK11Row drKSOZK11Row = null;
            // These hold the related rows for the current person code C2 and are reassigned on
            // every pass. Any of them may be null. The KSOZK11 row decides whether the pass runs
            // at all, and every other use below substitutes 0 for a missing row.
            DB.S010001Row drS010001Row = null;
            DB.S030001Row drS030001Row = null;
            DB.S040001Row drS040001Row = null;
            DB.S083001Row drS083001Row = null;
            DB.S085001Row drS085001Row = null;

            // Holds the saved entry for the current code. Its A_C204 and A_C205 flags, and the
            // C204 and C205 values beside them, take priority over what this method computes.
            CalculateS01000.StrS010001 Rtn = new CalculateS01000.StrS010001();

            // Set once before the loop from the saved list. It changes how C205 is derived in
            // direct mode, and it decides whether S01000_T_1_2_4 shows the real sum of ratios or a
            // fixed 1.
            Boolean HikakuFlg_ = false;

            //レコード数
            Int32 CNT = 0;

            // One running total per output column. Each is added after the row's own column is
            // written, so the totals include entered values rather than the values computed for
            // those rows.
            Decimal dC204_sum = 0;
            Decimal dC205_sum = 0;
            Decimal dC206_sum = 0;
            Decimal dC211_sum = 0;
            Decimal dC301_sum = 0;
            Decimal dC302_sum = 0;
            Decimal dC303_sum = 0;
            Decimal dC304_sum = 0;
            Decimal dC305_sum = 0;
            Decimal dC306_sum = 0;
            Decimal dC311_sum = 0;
            Decimal dC401_sum = 0;
            Decimal dC501_sum = 0;
            Decimal dC502_sum = 0;
            Decimal dC511_sum = 0;
            Decimal dC601_sum = 0;
            Decimal dC602_sum = 0;
            Decimal dC603_sum = 0;
            Decimal dC604_sum = 0;
            Decimal dC701_sum = 0;
            Decimal dC702_sum = 0;

            // Starts at 1, the whole. Each truncated ratio is subtracted from it, so whatever is
            // left is the rounding shortfall still to be handed out. For example, three truncated
            // ratios of 0.33 leave 0.01.
            Decimal dAmari = 1;

            // The computed ratio and amount are kept here until the entered-value check decides
            // whether the row receives them or the saved values instead.
            Decimal dC204 = 0;
            Decimal dC205 = 0;

            try
            {
                // These header fields are copied from S02000 before the loop, because every heir's
                // amount below is worked out from S01000_T_1_2_3. The second value is scaled by
                // 10000.
                D["S01000_T_1_2_1"].I = D["S02000_T_1_2_3"].I;
                D["S01000_T_1_2_2"].C = D["S02000_T_1_2_4"].C * 10000;
                D["S01000_T_1_2_3"].C = D["S02000_T_2_1_1"].C;

                //KSOZK11の件数が0件か(比較なしで分割)
                objFusen = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
                // Compute returns DBNull when nothing matches, so that case is treated as a count
                // of 0.
                CNT = objFusen is DBNull ? 0 : (Int32)objFusen;

                //按分割合の欄外記載あるか
                HikakuFlg_ = UwagakiC204();

                // Rows whose C1 is 0 are excluded, so they receive no values here and add nothing
                // to any total. The remaining rows are visited in ascending C1 order.
                foreach (DataRow dr in D.T.Tables["S010001"].Select("C1<>0", "C1"))
                {
                    // This row's C2 is the key for every lookup that follows: in KSOZK11, in the
                    // S03, S04 and S08 tables, and in the filter strings passed to IsCompute.
                    drS010001Row = dr as DB.S010001Row;

                    //マスタ用個別設定
                    drKSOZK11Row = CalculateCommon.IsKSOZK11Row(D, drS010001Row.C2);
                    // Both S083001 and S085001 are fetched, but each deduction below reads only
                    // one of them. The choice is made by the KSOZK11 row's F11 flag.
                    drS030001Row = CalculateCommon.IsS030001Row(D, drS010001Row.C2);
                    drS040001Row = CalculateCommon.IsS040001Row(D, drS010001Row.C2);
                    drS083001Row = CalculateCommon.IsS083001Row(D, drS010001Row.C2);
                    drS085001Row = CalculateCommon.IsS085001Row(D, drS010001Row.C2);

                    // Rows with no matching KSOZK11 row are skipped completely and add nothing to
                    // the totals.
                    if (drKSOZK11Row != null)
                    {
                        // When no saved entry matches, this returns a zeroed entry. Its A_C204 and
                        // A_C205 are then not 3, so the computed or zero values are used.
                        Rtn = SearchS010001(drKSOZK11Row.C2);

                        //按分割合が0件の場合
                        if (CNT != 0)
                        {
                            // A flag of 3 marks a value entered by the user. That value is always
                            // kept in place of the computed one.
                            if (Rtn.A_C204 != 3)
                            {
                                // When any KSOZK11 row has C39 equal to 0, nothing is apportioned.
                                // A row that is not entered gets ratio 0 and amount 0 with flag 4,
                                // and its C401 is then built from C206 and C211 alone.
                                drS010001Row.A_C204 = 4;
                                drS010001Row.C204 = 0;
                            }
                            else
                            {
                                // The row's current C204 is replaced by the C204 of the saved
                                // entry, so the saved list, not the row, is the source of an
                                // entered ratio on this path.
                                drS010001Row.A_C204 = 3;
                                drS010001Row.C204 = Rtn.C204;
                            }

                            // C205 is judged on its own flag, so an entered amount can sit beside
                            // a zeroed or computed ratio, and the other way round.
                            if (Rtn.A_C205 != 3)
                            {
                                drS010001Row.A_C205 = 4;
                                drS010001Row.C205 = 0;
                            }
                            else
                            {
                                drS010001Row.A_C205 = 3;
                                drS010001Row.C205 = Rtn.C205;
                            }
                        }
                        else
                        {
                            //按分割合が0件以外の場合
                            //按分割合
                            if (D["KKIHON_T_1_1_5"].I == 1)
                            {
                                // A total of 0 gives a ratio of 0, which avoids dividing by zero.
                                if (D["S01000_T_1_1_6"].C == 0)
                                {
                                    dC204 = 0;
                                }
                                else
                                {
                                    // Direct mode uses a fixed digit argument of -10 instead of
                                    // KKIHON_T_1_1_2. No remainder is tracked and Anbun_Kakutei is
                                    // not called, so in this mode the ratios are not adjusted to
                                    // add up to exactly 1.
                                    dC204 = Utility.RoundDown(drS010001Row.C106 / D["S01000_T_1_1_6"].C, -10);
                                }
                                
                            }
                            else
                            {
                                // Any mode other than 1 goes through CalcAnbunWariai. It returns
                                // the ratio truncated to KKIHON_T_1_1_2 digits, appends a list
                                // entry and lowers dAmari. When the mode is 0, the ratio written
                                // here is provisional, because Anbun_Kakutei rewrites C204 and the
                                // columns that depend on it after the loop.
                                dC204 = CalcAnbunWariai(ref AnbunList, ref dAmari, D, drKSOZK11Row, drS010001Row);
                            }
                            
                            // A saved flag of 3 discards dC204, but the call above has still added
                            // a list entry and lowered dAmari for this row.
                            if (Rtn.A_C204 != 3)
                            {
                                drS010001Row.A_C204 = 4;
                                drS010001Row.C204 = dC204;
                            }
                            else
                            {
                                drS010001Row.A_C204 = 3;
                                drS010001Row.C204 = Rtn.C204;
                            }

                            //按分金額
                            if (D["KKIHON_T_1_1_5"].I == 1 && HikakuFlg_ == false)
                            {
                                // In direct mode with no entered ratio anywhere, the amount is
                                // taken straight from the shares: S01000_T_1_2_3 × C106 ÷
                                // S01000_T_1_1_6, truncated once. Example: 1000 × 1 ÷ 3 truncates
                                // to 333. A zero total gives 0 before any division.
                                if (D["S01000_T_1_1_6"].C == 0)
                                {
                                    dC205 = 0;
                                }
                                else
                                {
                                    dC205 = Utility.RoundDown(D["S01000_T_1_2_3"].C * drS010001Row.C106 / D["S01000_T_1_1_6"].C, 0);
                                }
                                
                            }
                            else
                            {
                                // Otherwise the amount follows the row's C204 as it was just set,
                                // so an entered ratio also drives the amount. Example: base 1000
                                // and ratio 0.33 give 330. In ratio-split mode 0, this value is
                                // later replaced by Anbun_Kakutei.
                                dC205 = Utility.RoundDown(D["S01000_T_1_2_3"].C * drS010001Row.C204, 0);
                            }

                            if (Rtn.A_C205 != 3)
                            {
                                drS010001Row.A_C205 = 4;
                                drS010001Row.C205 = dC205;
                            }
                            else
                            {
                                drS010001Row.A_C205 = 3;
                                drS010001Row.C205 = Rtn.C205;
                            }
                        }

                        // The missing-source rule is the same for every column from here on: a
                        // related row that does not exist adds 0.
                        drS010001Row.C206 = drS030001Row == null ? 0 : drS030001Row.C207;
                        drS010001Row.C211 = drS040001Row == null ? 0 : drS040001Row.C15;

                        
                        

                        //------------------------------
                        //債権利息
                        drS010001Row.C301 = SozokCommonCls.IsCompute(D, "S040002", "SUM(C51)", "C11=" + drS010001Row.C2.ToString());
                        //--------------End---------------

                        //------------------------------
                        //特権利息
                        decimal dC302 = drKSOZK11Row.C27 == 0 ? D["S05000_T_1_5_1"].C + D["S05000_T_2_5_1"].C : 0;
                        // Every row whose KSOZK11 C27 is 0 receives the full sum of the two S05000
                        // values, not a share of it. S01000_T_1_3_2 therefore adds that sum once
                        // for each such row.
                        drS010001Row.C302 = dC302;
                        //--------------End---------------

                        //------------------------------
                        //区分所有権利息
                        decimal dC303 = 
                            IsS060001Sum(D, drS010001Row.C2) + SozokCommonCls.IsCompute(D, "S060002", "SUM(C102)", "C11=" + drS010001Row.C2.ToString());

                        // IsS060001Sum adds C101 − C103 for each S060001 row, and IsCompute adds
                        // the C102 sum from S060002. Both filter on C11 equal to this row's C2.
                        drS010001Row.C303 = dC303;
                        //--------------End---------------

                        //------------------------------
                        //特定同族会社株式
                        decimal dC304 = IsS060003Sum(D, drS010001Row.C2) + 
                            IsS060004Sum(D, drS010001Row.C2)  + SozokCommonCls.IsCompute(D, "S060005", "SUM(C102)", "C11=" + drS010001Row.C2.ToString());
                        // Three sources, each filtered on C11 equal to C2. S060003 and S060004
                        // give C101 − C103 per row, and S060005 gives its C102 sum.
                        drS010001Row.C304 = dC304;
                        //--------------End---------------

                        //------------------------------
                        //法定相続分
                        //SUM(S07000 C15)
                        decimal dC305 =
                            SozokCommonCls.IsCompute(D, "S070001", "SUM(C15)", "C11=" + drS010001Row.C2.ToString()) +
                            SozokCommonCls.IsCompute(D, "S070002", "SUM(C15)", "C11=" + drS010001Row.C2.ToString());

                        drS010001Row.C305 = dC305;
                        //--------------End---------------

                        //------------------------------
                        //民法907②
                        decimal dC306 = SozokCommonCls.IsCompute(D, "S080001", "SUM(C26)", "C11=" + drS010001Row.C2.ToString());
                        drS010001Row.C306 = dC306;
                        //--------------End---------------

                        //------------------------------
                        //調整額
                        decimal dC311 = drS010001Row.C301 + dC302 + dC303 + dC304 + dC305 + dC306;

                        // C311 is the total of the six adjustments. It is the only amount
                        // subtracted when C401 is formed from C205, C206 and C211.
                        drS010001Row.C311 = dC311;
                        //--------------End---------------

                        //------------------------------
                        //取得額
                        decimal dC401 = Utility.NegativeToZero(drS010001Row.C205 + drS010001Row.C206 + drS010001Row.C211 - dC311);

                        // The floor means adjustments can never push the acquired amount below 0.
                        // Example: 500 + 0 + 0 − 700 gives 0, not −200.
                        drS010001Row.C401 = dC401;
                        //--------------End---------------

                        //------------------------------
                        //課税価格算入価額
                        decimal dC501 = Utility.RoundDown(SozokCommonCls.IsCompute(D,
                            "S112002", "SUM(C12)", "C2=" + drS010001Row.C2.ToString()), 2);

                        // Unlike the other IsCompute calls, this one filters S112002 on C2 rather
                        // than C11. The sum is truncated with digit argument 2, the same setting
                        // as the deductions below.
                        drS010001Row.C501 = dC501;
                        //--------------End---------------

                        //------------------------------
                        //有価証券特別控除
                        decimal dC502 = 0;
                        // The special deduction applies only when the acquired amount is larger
                        // than C501. F11 decides whether it is taken from S083001 or from S085001.
                        if (dC401 <= dC501)
                        {
                            dC502 = 0;
                        }
                        else if (drKSOZK11Row.F11)
                        {
                            dC502 = drS083001Row == null ? 0 : drS083001Row.C342 + drS083001Row.C343;
                        }
                        else
                        {
                            dC502 = drS085001Row == null ? 0 : drS085001Row.C361 + drS085001Row.C362;
                        }

                        drS010001Row.C502 = dC502;
                        //--------------End---------------

                        //------------------------------
                        //差引取得額
                        decimal dC511 = 0;
                        // Above C501, the result is truncated and floored at 0. At or below C501,
                        // the raw difference is kept and may be negative, and C702 below depends
                        // on that sign.
                        if (dC401 > dC501)
                        {
                            // Example: C401 1000, C501 300 and C502 200 give 500. With C502 900,
                            // the difference of −200 is floored to 0.
                            dC511 = Utility.NegativeToZero(Utility.RoundDown(dC401 - dC501 - dC502, 2));
                        }
                        else
                        {
                            // Example: C401 300 and C501 500 give −200. That sign makes C701 0 and
                            // lets C702 be filled below.
                            dC511 = dC401 - dC501;
                        }

                        drS010001Row.C511 = dC511;
                        //--------------End---------------

                        //------------------------------
                        //相続債務
                        decimal dC601 = 0;

                        // The same F11 choice of source is used for debts, funeral costs, losses
                        // and the decedent's debts.
                        if (drKSOZK11Row.F11)
                        {
                            dC601 = drS083001Row == null ? 0 : drS083001Row.C301;
                        }
                        else
                        {
                            // Outside F11, the inheritance debt comes from the C301 of the S080002
                            // row for this code, and a missing row gives 0.
                            dC601 = CalculateCommon.IsS080002Row(D, drS010001Row.C2) == null ?
                                0 : CalculateCommon.IsS080002Row(D, drS010001Row.C2).C301;
                        }

                        //小数第３位以下切り捨て
                        dC601 = Utility.RoundDown(dC601, 2);
                        drS010001Row.C601 = dC601;
                        //--------------End---------------

                        //------------------------------
                        //葬式費用
                        decimal dC602 = 0;

                        if (drKSOZK11Row.F11)
                        {
                            dC602 = drS083001Row == null ? 0 : drS083001Row.C321;
                        }
                        else
                        {
                            // Outside F11, funeral costs come from S082001's C351 instead of
                            // S083001's C321.
                            dC602 = CalculateCommon.IsS082001Row(D, drS010001Row.C2) == null ?
                                0 : CalculateCommon.IsS082001Row(D, drS010001Row.C2).C351;
                        }

                        //小数第３位以下切り捨て
                        dC602 = Utility.RoundDown(dC602, 2);

                        drS010001Row.C602 = dC602;
                        //--------------End---------------

                        //------------------------------
                        //純損失の金額
                        decimal dC603 = 0;

                        if (drKSOZK11Row.F11)
                        {
                            dC603 = drS083001Row == null ? 0 : drS083001Row.C331;
                        }
                        else
                        {
                            // Outside F11, a loss is counted only for the heir whose code matches
                            // S08400_T_1_1_11.
                            dC603 = D["S08400_T_1_1_11"].I == drS010001Row.C2 ?
                                D["S08400_T_1_1_341"].C : 0;
                        }

                        //小数第３位以下切り捨て
                        dC603 = Utility.RoundDown(dC603, 2);
                        drS010001Row.C603 = dC603;
                        //--------------End---------------

                        //------------------------------
                        //被相続人の債務
                        decimal dC604 = 0;

                        if (drKSOZK11Row.F11)
                        {
                            // The decedent's debt is C341 of S083001 under F11, otherwise C351 of
                            // S085001. S085001 is also where C502 is taken from outside F11.
                            dC604 = drS083001Row == null ? 0 :
                                drS083001Row.C341;
                        }
                        else
                        {
                            dC604 = drS085001Row == null ? 0 :
                                drS085001Row.C351;
                        }

                        //小数第３位以下切り捨て
                        dC604 = Utility.RoundDown(dC604, 2);
                        drS010001Row.C604 = dC604;
                        //--------------End---------------

                        //------------------------------
                        //計
                        decimal dC701 = Utility.NegativeToZero(dC511 - dC601 - dC602 - dC603 - dC604);
                        // Example: C511 1000 and deductions 200, 100, 0 and 50 give 650. A
                        // negative C511 always yields 0 here.
                        drS010001Row.C701 = dC701;

                        //備考
                        //純損失の金額の対象額
                        decimal dC702 = 0;
                        // Set only when C511 is negative: the shortfall's absolute value minus
                        // S112002 C13, floored at 0.
                        if (dC511 < 0)
                        {
                            // Example: C511 −200 with an S112002 C13 of 50 gives 150, and with a
                            // C13 of 300 it gives 0. A missing S112002 row counts as 0.
                            dC702 = Utility.NegativeToZero(System.Math.Abs(dC511) -
                                (CalculateCommon.IsS112002Row(D, drS010001Row.C2) == null ? 0 : CalculateCommon.IsS112002Row(D, drS010001Row.C2).C13));
                        }

                        drS010001Row.C702 = dC702;
                        //--------------End---------------

                        //総計--------------------

                        //按分割合
                        dC204_sum += drS010001Row.C204;

                        //按分金額
                        dC205_sum += drS010001Row.C205;

                        //みなし相続財産
                        dC206_sum += drS010001Row.C206;

                        //債権利息_決算期以降
                        dC211_sum += drS010001Row.C211;

                        //債権利息
                        dC301_sum += drS010001Row.C301;

                        //特権利息
                        dC302_sum += drS010001Row.C302;

                        //区分所有権利息
                        dC303_sum += drS010001Row.C303;

                        //特定同族会社株式
                        dC304_sum += drS010001Row.C304;

                        //法定相続
                        dC305_sum += drS010001Row.C305;

                        //民法９０７②
                        dC306_sum += drS010001Row.C306;

                        //調整額
                        dC311_sum += drS010001Row.C311;

                        //取得額
                        dC401_sum += drS010001Row.C401;

                        //課税価格算入価額
                        dC501_sum += drS010001Row.C501;

                        //有価証券特別控除
                        dC502_sum += drS010001Row.C502;

                        //差引取得額
                        dC511_sum += drS010001Row.C511;

                        //相続債務
                        dC601_sum += drS010001Row.C601;

                        //葬式費用
                        dC602_sum += drS010001Row.C602;

                        //純損失の金額の対象額
                        dC603_sum += drS010001Row.C603;

                        //被相続人の債務
                        dC604_sum += drS010001Row.C604;

                        //計
                        dC701_sum += drS010001Row.C701;

                        //備考
                        dC702_sum += drS010001Row.C702;
                    }

                }

                // Remainder placement happens only when the ratio is computed by ratio split
                // (KKIHON_T_1_1_5 is 0) and no C39=0 rows exist. The ratio-dependent sums are
                // cleared first, because Anbun_Kakutei adds every row again after the rows are
                // changed.
                if (CNT == 0)
                {
                    if (D["KKIHON_T_1_1_5"].I == 0)
                    {
                        // The sums of C206, C211, C301 to C311, C501 and C601 to C604 are kept,
                        // because Anbun_Kakutei does not touch those columns. Only the seven
                        // totals it recomputes start again from 0.
                        dC204_sum = 0;
                        dC205_sum = 0;
                        dC401_sum = 0;
                        dC511_sum = 0;
                        dC701_sum = 0;
                        dC702_sum = 0;
                        dC502_sum = 0;
                        // dAmari is passed by value, so the remainder Anbun_Kakutei uses up is not
                        // seen here. AnbunList is the same list object and is sorted in place.
                        Anbun_Kakutei(D
                            , AnbunList
                            , dAmari
                            , ref dC204_sum
                            , ref dC205_sum
                            , ref dC401_sum
                            , ref dC511_sum
                            , ref dC701_sum
                            , ref dC702_sum
                            , ref dC502_sum
                            );
                    }
                }

                
                //按分割合
                D["S01000_T_1_2_4"].C = (D["KKIHON_T_1_1_5"].I == 0 || HikakuFlg_ || CNT > 0 ? dC204_sum : 1);

                //按分金額
                D["S01000_T_1_2_5"].C = dC205_sum;

                //みなし相続財産
                D["S01000_T_1_2_6"].C = dC206_sum;

                //債権利息_決算期以降
                D["S01000_T_1_2_11"].C = dC211_sum;

                //債権利息
                D["S01000_T_1_3_1"].C = dC301_sum;

                //特権利息
                D["S01000_T_1_3_2"].C = dC302_sum;

                //区分所有権利息
                D["S01000_T_1_3_3"].C = dC303_sum;

                //特定同族会社株式
                D["S01000_T_1_3_4"].C = dC304_sum;

                //法定相続
                D["S01000_T_1_3_5"].C = dC305_sum;

                //民法９０７②
                D["S01000_T_1_3_6"].C = dC306_sum;

                //調整額
                D["S01000_T_1_3_11"].C = dC311_sum;

                //取得額
                D["S01000_T_1_4_1"].C = dC401_sum;

                //課税価格算入価額
                D["S01000_T_1_5_1"].C = dC501_sum;

                //有価証券特別控除
                D["S01000_T_1_5_2"].C = dC502_sum;

                //差引取得額
                D["S01000_T_1_5_11"].C = dC511_sum;

                //相続債務
                D["S01000_T_1_6_1"].C = dC601_sum;

                //葬式費用
                D["S01000_T_1_6_2"].C = dC602_sum;

                //純損失の金額の対象額
                D["S01000_T_1_6_3"].C = dC603_sum;

                //被相続人の債務
                D["S01000_T_1_6_4"].C = dC604_sum;

                //計
                D["S01000_T_1_7_1"].C = dC701_sum;

                //備考
                D["S01000_T_1_7_2"].C = dC702_sum;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 按分計算・按分割合
        /// </summary>
        /// <param name="D">データマネージャ</param>
        /// <param name="KSOZK11Row_">一覧表</param>
        /// <param name="S010001Row_">一覧表</param>
        /// <returns>按分値</returns>
        private Decimal CalcAnbunWariai(ref List<SozokCommonCls.AnbunLst> AnbunList_,ref Decimal Amari_, DataManager D
            , DB.KSOZK11Row KSOZK11Row_, DB.S010001Row S010001Row_)
        {
            // Builds the list entry for the current row: the truncated ratio, a finer ratio with
            // one extra digit, and a single digit read from the finer ratio. It then lowers the
            // shared remainder and returns the truncated ratio.
            SozokCommonCls.AnbunLst StrAnbun = default(SozokCommonCls.AnbunLst);

            StrAnbun.KSOZK11Row_ = KSOZK11Row_;
            // No_ and Code_ are taken from the KSOZK11 row, not from the S010001 row.
            // Anbun_Kakutei uses Code_ to find the S010001 row again after sorting.
            StrAnbun.No_ = KSOZK11Row_.C1;
            StrAnbun.Code_ = KSOZK11Row_.C2;

            // A zero share or a zero total gives 0 for both the ratio and the finer ratio, which
            // avoids dividing by zero.
            if (Sozok29.SozokuUtility.IsZeroHantei(S010001Row_.C106, D["S01000_T_1_1_6"].C))
            {
                //割合(-①)
                StrAnbun.AnbunWariai = Utility.RoundDown(0, D["KKIHON_T_1_1_2"].I * -1);

                //端数調整用
                StrAnbun.AnbunWariai1 = Utility.RoundDown(0, (D["KKIHON_T_1_1_2"].I + 1) * -1);
            }
            else
            {
                //割合(-①)
                StrAnbun.AnbunWariai = Utility.RoundDown(S010001Row_.C106 / D["S01000_T_1_1_6"].C, D["KKIHON_T_1_1_2"].I * -1);

                //端数調整用
                StrAnbun.AnbunWariai1 = Utility.RoundDown(S010001Row_.C106 / D["S01000_T_1_1_6"].C, (D["KKIHON_T_1_1_2"].I + 1) * -1);
            }

            //有効数字を判断するため
            //割合フォーマットに合わせて文字列にする
            StrAnbun.YukoSuMinus1 = Convert.ToInt32(
                Utility.Round(
                    StrAnbun.AnbunWariai1 * (decimal)Math.Pow(10, D["KKIHON_T_1_1_2"].I + 1), 0)
                .ToString(_AnbunFormat).Substring(D["KKIHON_T_1_1_2"].I, 1));

            // The remainder is reduced by the truncated ratio, not the finer one, so it measures
            // exactly what truncation lost.
            Amari_ = Amari_ - StrAnbun.AnbunWariai;

            // The entry is stored before returning, so the caller's list gains one entry for every
            // row that reaches this path, including rows whose ratio is 0.
            AnbunList_.Add(StrAnbun);

            return StrAnbun.AnbunWariai;
        }

        /// <summary>
        /// 按分計算・按分割合
        /// </summary>
        /// <param name="D">データマネージャ</param>
        /// <param name="AList_">一覧表</param>
        /// <param name="Amari_">按分の剰余</param>
        /// <param name="C204SUM_">総計_合計</param>
        /// <param name="C205SUM_">総計_金額</param>
        private void Anbun_Kakutei(DataManager D, List<SozokCommonCls.AnbunLst> AList_, Decimal Amari_
              , ref Decimal C204SUM_
              , ref Decimal C205SUM_, ref Decimal C401SUM_, ref Decimal C511SUM_, ref Decimal C701SUM_
              , ref Decimal C702SUM_, ref Decimal C502SUM_)
        {
            // ListComparer fixes the order in which the remainder is handed out: entries earlier
            // in the sorted list are rounded up first, and later ones keep their truncated ratio.
            ListComparer Comp = new ListComparer();

            DB.S010001Row drS010001Row = null;

            DB.S083001Row drS083001Row = null;
            DB.S085001Row drS085001Row = null;

            Decimal dTmpWari = 0;

            try
            {
                //按分割合のソート
                AList_.Sort(Comp);
            
                // Each pass rewrites only C204, C205, C401, C502, C511, C701 and C702. C206, C211,
                // C311, C501 and C601 to C604 are reused exactly as the main loop left them.
                for (Int32 Cnt = 0; Cnt < AList_.Count; Cnt++)
                {
                    drS010001Row = CalculateCommon.IsS010001Row(D, AList_[Cnt].Code_);

                    // S083001 and S085001 are looked up again because C502 has to be chosen anew
                    // once C401 changes.
                    drS083001Row = CalculateCommon.IsS083001Row(D, AList_[Cnt].Code_);
                    drS085001Row = CalculateCommon.IsS085001Row(D, AList_[Cnt].Code_);

                    // Example with two digits: three equal shares give 0.33 each and a remainder
                    // of 0.01. The first heir's 0.333 is rounded up to 0.34 and the remainder
                    // falls to 0, so the others keep 0.33 and the total is 1.00.
                    if (Amari_ != 0)
                    {
                        // The finer ratio is rounded up to the normal number of digits. Example at
                        // two digits: 0.333 becomes 0.34, one step above the truncated 0.33. A
                        // finer value that is already exact, such as 0.250, stays 0.25 and uses
                        // none of the remainder.
                        dTmpWari = Utility.RoundUp(AList_[Cnt].AnbunWariai1, D["KKIHON_T_1_1_2"].I * -1);
                        if (drS010001Row.A_C204 != 3)
                        {
                            drS010001Row.C204 = dTmpWari;
                        }

                        // The remainder is reduced even when the row's ratio is an entered value
                        // and so is not overwritten.
                        Amari_ -= dTmpWari - AList_[Cnt].AnbunWariai;

                        // C205 is rebuilt from the row's C204 as it now stands, so an entered
                        // ratio still sets the amount unless the amount is entered as well.
                        if (drS010001Row.A_C205 != 3)
                        {
                            drS010001Row.C205 = Utility.RoundDown(D["S01000_T_1_2_3"].C * drS010001Row.C204, 0);
                        }
                    }
                    else
                    {
                        //按分割合のセット
                        dTmpWari = AList_[Cnt].AnbunWariai;

                        if (drS010001Row.A_C204 != 3)
                        {
                            drS010001Row.C204 = dTmpWari;
                        }

                        if (drS010001Row.A_C205 != 3)
                        {
                            drS010001Row.C205 = Utility.RoundDown(D["S01000_T_1_2_3"].C * drS010001Row.C204, 0);
                        }
                    }

                    //取得額の再計算
                    drS010001Row.C401 = Utility.NegativeToZero(
                        drS010001Row.C205
                        + drS010001Row.C206
                        + drS010001Row.C211
                        - drS010001Row.C311
                        );

                    // C502 is chosen again because it depends on C401, which may have moved with
                    // the new C205. F11 comes from the KSOZK11 row stored in the list entry.
                    if (drS010001Row.C401 <= drS010001Row.C501)
                    {
                        drS010001Row.C502 = 0;
                    }
                    else if (AList_[Cnt].KSOZK11Row_.F11)
                    {
                        drS010001Row.C502 = drS083001Row == null ? 0 : drS083001Row.C342 + drS083001Row.C343;
                    }
                    else
                    {
                        drS010001Row.C502 = drS085001Row == null ? 0 : drS085001Row.C361 + drS085001Row.C362;
                    } 

                    // This is the same rule as in the main loop: above C501 the result is
                    // truncated and floored at 0; at or below C501 the raw difference is kept and
                    // may be negative.
                    drS010001Row.C511 = drS010001Row.C401 > drS010001Row.C501 ? Utility.NegativeToZero(
                           Utility.RoundDown(drS010001Row.C401 - drS010001Row.C501 - drS010001Row.C502, 2))
                           : drS010001Row.C401 - drS010001Row.C501;

                    //------------------------------
                    //差引取得額
                    drS010001Row.C701 = Utility.NegativeToZero(
                          drS010001Row.C511 - drS010001Row.C601 - drS010001Row.C602 - drS010001Row.C603 - drS010001Row.C604);
                    //--------------End---------------

                    //------------------------------
                    //備考
                    //純損失の金額の対象額
                    drS010001Row.C702 = drS010001Row.C511 < 0 ? Utility.NegativeToZero(
                        Math.Abs(drS010001Row.C511) - (CalculateCommon.IsS112002Row(D, drS010001Row.C2) == null ?
                            0 : CalculateCommon.IsS112002Row(D, drS010001Row.C2).C13)) : 0;
                    //--------------End---------------

                    //--------------------------------------------

                    //総計------------------------
                    C204SUM_ += drS010001Row.C204;
                    // Together with C204 just above, these totals start from the zeros the caller
                    // set, so they end up covering exactly the rows reached through the list.
                    C205SUM_ += drS010001Row.C205;
                    C401SUM_ += drS010001Row.C401;
                    C502SUM_ += drS010001Row.C502;
                    C511SUM_ += drS010001Row.C511;
                    C701SUM_ += drS010001Row.C701;
                    C702SUM_ += drS010001Row.C702;
                }

            }
            catch
            {
                //例外時は処理スルー
            }
        }

        //------------------------------
        //債務処理
        /// <summary>
        /// 債務のサマリ結果を取得する
        /// </summary>
        /// <param name="C2_">コード</param>
        /// <returns>債務</returns>
        private Decimal IsS060001Sum(DataManager D, Int32 C2_)
        {
            // Adds C101 − C103 over every S060001 row whose C11 equals the code. No matching rows
            // gives 0.
            Decimal dData = 0;
            DataRow[] Rows = null;
            try
            {
                // The integer code is joined into the filter string, so DataTable.Select compares
                // C11 numerically.
                Rows = D.T.Tables["S060001"].Select("C11=" + C2_.ToString());
                for (Int32 Cnt = 0; Cnt < Rows.Length; Cnt++)
                {
                    // A DBNull in C101 or C103 makes the decimal cast throw. The empty catch then
                    // ends the loop, and dData keeps what was added from the earlier rows.
                    dData += (Decimal)Rows[Cnt]["C101"] - (Decimal)Rows[Cnt]["C103"];
                }
            }
            catch
            {
            }

            return dData;
        }

        /// <summary>
        /// Adds C101 − C103 over every S060003 row for this heir.
        /// </summary>
        private Decimal IsS060003Sum(DataManager D, Int32 C2_)
        {
            Decimal dData = 0;
            DataRow[] Rows = null;
            try
            {
                // Same pattern as IsS060001Sum, applied to S060003 and filtered on C11.
                Rows = D.T.Tables["S060003"].Select("C11=" + C2_.ToString());
                for (Int32 Cnt = 0; Cnt < Rows.Length; Cnt++)
                {
                    dData += (Decimal)Rows[Cnt]["C101"] - (Decimal)Rows[Cnt]["C103"];
                }
            }
            catch
            {
            }

            return dData;
        }

        /// <summary>
        /// Adds C101 − C103 over every S060004 row for this heir.
        /// </summary>
        private Decimal IsS060004Sum(DataManager D, Int32 C2_)
        {
            Decimal dData = 0;
            DataRow[] Rows = null;
            try
            {
                // Same pattern again, on S060004. The two results are added together into C304.
                Rows = D.T.Tables["S060004"].Select("C11=" + C2_.ToString());
                for (Int32 Cnt = 0; Cnt < Rows.Length; Cnt++)
                {
                    dData += (Decimal)Rows[Cnt]["C101"] - (Decimal)Rows[Cnt]["C103"];
                }
            }
            catch
            {
            }

            return dData;
        }

        //--------------End---------------


        /// <summary>
        /// 修正申告時の計算
        /// </summary>
        /// <param name="D">データマネージャ</param>
        private void Calculate_Syusei(DataManager D)
        {
            //変数初期化
            Object objFusen = null;
            DataRow[] dRows = null;
            DB.KSOZK11Row drKSOZK11Row = null;

            DB.S010S01Row drS010S01Row = null;
            // The total row comes from IsS010S01Row called without a code. It supplies C106 and
            // C1201 to C1203 before the loop and receives every total at the end.
            DB.S010S01Row drTotalS010S01Row = null;

            DB.S030S01Row drS030S01Row = null;
            DB.S080S01Row drS080S01Row = null;

            DB.S082S01Row drS082S01Row = null;
            DB.S083S01Row drS083S01Row = null;
            DB.S085S01Row drS085S01Row = null;
            DB.S112002Row drS112002Row = null;

            // On this path the list is filled by CalcAnbunUwagakiSyusei before the main loop, not
            // row by row inside it as on the first-filing path.
            List<SozokCommonCls.AnbunLst> AnbunList = new List<SozokCommonCls.AnbunLst>();



            Boolean IsKSOZK11_C39 = false;

            // As on the first-filing path, this starts at 1 and falls by each truncated ratio.
            // Anbun_Syusei1 receives the result by value.
            Decimal dAmari = 1;

            //合計 各列
            Decimal dC204Sum = 0;
            // C204, C205, C401, C502, C511, C701 and C702 are not added in the main loop. Their
            // sums are produced by Anbun_Syusei1 through its ref arguments.
            Decimal dC205Sum = 0;
            Decimal dC206Sum = 0;
            Decimal dC211Sum = 0;
            Decimal dC301Sum = 0;
            Decimal dC302Sum = 0;
            Decimal dC303Sum = 0;
            Decimal dC304Sum = 0;
            Decimal dC305Sum = 0;
            Decimal dC306Sum = 0;
            Decimal dC311Sum = 0;
            Decimal dC401Sum = 0;
            Decimal dC501Sum = 0;
            Decimal dC502Sum = 0;
            Decimal dC511Sum = 0;
            Decimal dC601Sum = 0;
            Decimal dC602Sum = 0;
            Decimal dC603Sum = 0;
            Decimal dC604Sum = 0;
            Decimal dC701Sum = 0;
            Decimal dC702Sum = 0;

            // Sums of the prior figures. C1104 and C1106 are read after the loop recomputes them
            // on each row.
            Decimal dC1101Sum = 0;
            Decimal dC1102Sum = 0;
            Decimal dC1103Sum = 0;
            Decimal dC1104Sum = 0;
            Decimal dC1105Sum = 0;
            Decimal dC1106Sum = 0;

            // Prior figures for the property, adjustment and deduction columns. C1201 to C1204
            // have no sum, because the total row already holds those values.
            Decimal dC1205Sum = 0;
            Decimal dC1206Sum = 0;
            Decimal dC1211Sum = 0;
            Decimal dC1301Sum = 0;
            Decimal dC1302Sum = 0;
            Decimal dC1303Sum = 0;
            Decimal dC1304Sum = 0;
            Decimal dC1305Sum = 0;
            Decimal dC1306Sum = 0;
            Decimal dC1311Sum = 0;
            Decimal dC1401Sum = 0;
            Decimal dC1501Sum = 0;
            Decimal dC1502Sum = 0;
            Decimal dC1511Sum = 0;
            Decimal dC1601Sum = 0;
            Decimal dC1602Sum = 0;
            Decimal dC1603Sum = 0;
            Decimal dC1604Sum = 0;
            Decimal dC1701Sum = 0;
            Decimal dC1702Sum = 0;

            // C2702 is the only difference column totalled from the heir rows. The total row's
            // other difference columns are worked out from its own totals.
            Decimal dC2702Sum = 0;

            try
            {
                //KSOZK11の件数が0件か(比較なしで分割)
                objFusen = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)"
                    , "C39=0");
                // True when at least one KSOZK11 row has C39 equal to 0. Then every ratio and
                // amount that is not entered becomes 0.
                IsKSOZK11_C39 = objFusen is DBNull ? false : (Int32)objFusen == 0 ? false : true;

                // The total row holds the overall C106 used as the divisor, and the prior figures
                // that get copied into every heir row.
                drTotalS010S01Row = CalculateCommon.IsS010S01Row(D);

                // This filtered array, in C1 order, is passed to CalcAnbunUwagakiSyusei, used by
                // the main loop and passed to Anbun_Syusei1, so all three work on the same set of
                // rows.
                dRows = D.T.Tables["S010S01"].Select("C1<>0", "C1");
                Boolean blnC204_Uwagaki = false;

                // This must run before the loop: it finds entered ratios and builds the
                // truncated-ratio list, using the total row's C106 as it is before the loop.
                blnC204_Uwagaki = CalcAnbunUwagakiSyusei(D, dRows, drTotalS010S01Row.C106, ref AnbunList, ref dAmari);

                foreach (DataRow dr in dRows)
                {
                    drS010S01Row = dr as DB.S010S01Row; 
                    
                    drKSOZK11Row = CalculateCommon.IsKSOZK11Row(D, drS010S01Row.C2);

                    // A row with no KSOZK11 match receives none of the values set in this loop and
                    // adds nothing to the sums gathered here.
                    if (drKSOZK11Row == null)
                    {
                        continue;
                    }

                    drS030S01Row = CalculateCommon.IsS030S01Row(D, drS010S01Row.C2);
                    drS080S01Row = CalculateCommon.IsS080S01Row(D, drS010S01Row.C2);
                    

                    drS082S01Row = CalculateCommon.IsS082S01Row(D, drS010S01Row.C2);
                    drS083S01Row = CalculateCommon.IsS083S01Row(D, drS010S01Row.C2);
                    drS085S01Row = CalculateCommon.IsS085S01Row(D, drS010S01Row.C2);
                    // S112002 is fetched once and read for C501. The first-filing path instead
                    // sums C12 through IsCompute.
                    drS112002Row = CalculateCommon.IsS112002Row(D, drS010S01Row.C2);

                    //S02000_TYPE3(T1)の自動セット
                    drS010S01Row.C201 = D["S02000_T_1_2_3"].I;
                    // Every heir row gets the same three S02000 header values, with the second
                    // multiplied by 10000. Anbun_Syusei1 multiplies C203 by the ratio to get the
                    // amount.
                    drS010S01Row.C202 = D["S02000_T_1_2_4"].C * 10000;
                    drS010S01Row.C203 = D["S02000_T_2_1_1"].C;

                    drS010S01Row.C206 = drS030S01Row == null ? 0 : drS030S01Row.C207;

                    //------------------------------
                    drS010S01Row.C211 = CalculateCommon.IsS040001Row(D, drS010S01Row.C2) == null ?
                        0 : CalculateCommon.IsS040001Row(D, drS010S01Row.C2).C15;
                    //--------------End---------------

                    //------------------------------
                    drS010S01Row.C301 = SozokCommonCls.IsCompute(D, "S040002", "SUM(C51)", "C11=" + drS010S01Row.C2.ToString());

                    //特権利息
                    drS010S01Row.C302 = drKSOZK11Row.C27 == 0 ? D["S05000_T_1_5_1"].C + D["S05000_T_2_5_1"].C : 0;

                    //区分所有権利息
                    drS010S01Row.C303 = IsS060001Sum(D, drS010S01Row.C2)
                        + SozokCommonCls.IsCompute(D, "S060002", "SUM(C102)", "C11=" + drS010S01Row.C2.ToString());

                    //特定同族会社株式
                    drS010S01Row.C304 = IsS060003Sum(D, drS010S01Row.C2)
                        + IsS060004Sum(D, drS010S01Row.C2)
                        + SozokCommonCls.IsCompute(D, "S060005", "SUM(C102)", "C11=" + drS010S01Row.C2.ToString());

                    //法定相続
                    drS010S01Row.C305 = SozokCommonCls.IsCompute(D, "S070001", "SUM(C15)", "C11=" + drS010S01Row.C2.ToString())
                        + SozokCommonCls.IsCompute(D, "S070002", "SUM(C15)", "C11=" + drS010S01Row.C2.ToString());

                    //民法９０７②
                    drS010S01Row.C306 = SozokCommonCls.IsCompute(D, "S080001", "SUM(C26)", "C11=" + drS010S01Row.C2.ToString());
                    //--------------End---------------

                    //------------------------------
                    //調整額
                    drS010S01Row.C311 = drS010S01Row.C301 + drS010S01Row.C302
                        + drS010S01Row.C303 + drS010S01Row.C304 + drS010S01Row.C305 + drS010S01Row.C306;
                    //--------------End---------------

                    //小数第３位以下を切り捨て
                    drS010S01Row.C501 = drS112002Row == null ? 0 : Utility.RoundDown(drS112002Row.C12, 2);

                    //------------------------------
                    //負担債務
                    if (drKSOZK11Row.F11)
                    {
                        //Type1
                        //特定物　無条件
                        drS010S01Row.C601 = drS083S01Row == null ? 0 : drS083S01Row.C301;
                        drS010S01Row.C602 = drS083S01Row == null ? 0 : drS083S01Row.C321;
                        drS010S01Row.C603 = drS083S01Row == null ? 0 : drS083S01Row.C331;
                        drS010S01Row.C604 = drS083S01Row == null ? 0 : drS083S01Row.C341;
                        
                    }
                    else
                    {
                        //Type2
                        //相続税
                        drS010S01Row.C601 = drS080S01Row == null ? 0 : drS080S01Row.C301;
                        //葬式
                        drS010S01Row.C602 = drS082S01Row == null ? 0 : drS082S01Row.C351;
                        //純損失
                        drS010S01Row.C603 = D["S084S0_T_1_1_11"].I == drS010S01Row.C2 ?
                            D["S084S0_T_1_1_341"].C : 0;
                        //債務
                        drS010S01Row.C604 = drS085S01Row == null ? 0 : drS085S01Row.C351;
                    }

                    //小数第３位以下切り捨て
                    drS010S01Row.C601 = Utility.RoundDown(drS010S01Row.C601, 2);
                    drS010S01Row.C602 = Utility.RoundDown(drS010S01Row.C602, 2);
                    drS010S01Row.C603 = Utility.RoundDown(drS010S01Row.C603, 2);
                    drS010S01Row.C604 = Utility.RoundDown(drS010S01Row.C604, 2);
                    //--------------End---------------

                    drS010S01Row.A_C1101 = 2;
                    // Prior columns on heir rows are flagged 2, and the total row later flags the
                    // same columns 1. C1201 to C1203 are the reverse: 1 on heir rows, 2 on the
                    // total row.
                    drS010S01Row.A_C1102 = 2;
                    drS010S01Row.A_C1103 = 2;
                    // C1104 is C1101 + C1102 − C1103, floored at 0, and C1106 is C1104 + C1105,
                    // truncated with digit argument 3. Example: 100 + 20 − 150 gives C1104 0.
                    drS010S01Row.C1104 = Utility.NegativeToZero(drS010S01Row.C1101 + drS010S01Row.C1102 - drS010S01Row.C1103);
                    drS010S01Row.A_C1105 = 2;
                    drS010S01Row.C1106 = Utility.RoundDown(drS010S01Row.C1104 + drS010S01Row.C1105, 3);

                    drS010S01Row.A_C1201 = 1;
                    // C1201 to C1203 are not kept per heir. Each heir takes the total row's value.
                    drS010S01Row.C1201 = drTotalS010S01Row.C1201;
                    drS010S01Row.A_C1202 = 1;
                    drS010S01Row.C1202 = drTotalS010S01Row.C1202;
                    drS010S01Row.A_C1203 = 1;
                    drS010S01Row.C1203 = drTotalS010S01Row.C1203;
                    drS010S01Row.A_C1205 = 2;
                    drS010S01Row.A_C1206 = 2;
                    drS010S01Row.A_C1211 = 2;

                    drS010S01Row.A_C1301 = 2;
                    drS010S01Row.A_C1302 = 2;
                    drS010S01Row.A_C1303 = 2;
                    drS010S01Row.A_C1304 = 2;
                    drS010S01Row.A_C1305 = 2;
                    drS010S01Row.A_C1306 = 2;
                    // C1311 is the prior counterpart of C311: the sum of the six prior adjustments
                    // C1301 to C1306.
                    drS010S01Row.C1311 = drS010S01Row.C1301 + drS010S01Row.C1302
                        + drS010S01Row.C1303 + drS010S01Row.C1304 + drS010S01Row.C1305 + drS010S01Row.C1306;

                    // Mirrors C401 on the prior figures: C1205 + C1206 + C1211 − C1311, floored at
                    // 0. Example: 500 + 0 + 0 − 700 gives 0.
                    drS010S01Row.C1401 = Utility.NegativeToZero(drS010S01Row.C1205 + drS010S01Row.C1206 + drS010S01Row.C1211 - drS010S01Row.C1311);

                    drS010S01Row.A_C1501 = 2;
                    drS010S01Row.A_C1502 = 2;
                    // Same split as C511. Above C1501, the difference minus C1502 is truncated and
                    // floored. Otherwise C1401 − C1501 is kept raw and may be negative.
                    drS010S01Row.C1511 = drS010S01Row.C1401 > drS010S01Row.C1501 ? Utility.NegativeToZero(Utility.RoundDown(drS010S01Row.C1401 - drS010S01Row.C1501 - drS010S01Row.C1502, 2))
                        : drS010S01Row.C1401 - drS010S01Row.C1501;

                    drS010S01Row.A_C1601 = 2;
                    drS010S01Row.A_C1602 = 2;
                    drS010S01Row.A_C1603 = 2;
                    drS010S01Row.A_C1604 = 2;
                    // C1701 mirrors C701 on the prior figures and is floored at 0. C1702 is not
                    // computed and keeps whatever value the row already holds.
                    drS010S01Row.C1701 = Utility.NegativeToZero(drS010S01Row.C1511 - drS010S01Row.C1601 - drS010S01Row.C1602 - drS010S01Row.C1603 - drS010S01Row.C1604);
                    drS010S01Row.A_C1702 = 2;

                    // The C2xxx columns are the current figure minus the prior figure. The
                    // ratio-dependent ones are set later, in Anbun_Syusei1.
                    drS010S01Row.C2101 = drS010S01Row.C101 - drS010S01Row.C1101;
                    drS010S01Row.C2102 = drS010S01Row.C102 - drS010S01Row.C1102;
                    drS010S01Row.C2103 = drS010S01Row.C103 - drS010S01Row.C1103;
                    drS010S01Row.C2104 = drS010S01Row.C104 - drS010S01Row.C1104;
                    drS010S01Row.C2105 = drS010S01Row.C105 - drS010S01Row.C1105;
                    drS010S01Row.C2106 = drS010S01Row.C106 - drS010S01Row.C1106;
                    drS010S01Row.C2201 = drS010S01Row.C201 - drS010S01Row.C1201;
                    drS010S01Row.C2202 = drS010S01Row.C202 - drS010S01Row.C1202;
                    drS010S01Row.C2203 = drS010S01Row.C203 - drS010S01Row.C1203;
                    drS010S01Row.C2206 = drS010S01Row.C206 - drS010S01Row.C1206;
                    drS010S01Row.C2211 = drS010S01Row.C211 - drS010S01Row.C1211;
                    drS010S01Row.C2301 = drS010S01Row.C301 - drS010S01Row.C1301;
                    drS010S01Row.C2302 = drS010S01Row.C302 - drS010S01Row.C1302;
                    drS010S01Row.C2303 = drS010S01Row.C303 - drS010S01Row.C1303;
                    drS010S01Row.C2304 = drS010S01Row.C304 - drS010S01Row.C1304;
                    drS010S01Row.C2305 = drS010S01Row.C305 - drS010S01Row.C1305;
                    drS010S01Row.C2306 = drS010S01Row.C306 - drS010S01Row.C1306;
                    drS010S01Row.C2311 = drS010S01Row.C311 - drS010S01Row.C1311;

                    //------------------------------
                    //課税価格に算入される価額
                    drS010S01Row.C2501 = drS010S01Row.C501 - drS010S01Row.C1501;
                    //--------------End---------------

                    //------------------------------
                    //課税価格に算入した現金額
                    drS010S01Row.C2601 = drS010S01Row.C601 - drS010S01Row.C1601;
                    //--------------End---------------

                    //------------------------------
                    //葬式等の費用
                    drS010S01Row.C2602 = drS010S01Row.C602 - drS010S01Row.C1602;
                    //--------------End---------------

                    //------------------------------
                    //純損失の金額
                    drS010S01Row.C2603 = drS010S01Row.C603 - drS010S01Row.C1603;
                    //--------------End---------------

                    //------------------------------
                    //小計
                    drS010S01Row.C2604 = drS010S01Row.C604 - drS010S01Row.C1604;
                    //--------------End---------------

                    //合計
                    dC206Sum += drS010S01Row.C206;
                    dC211Sum += drS010S01Row.C211;
                    dC301Sum += drS010S01Row.C301;
                    dC302Sum += drS010S01Row.C302;
                    dC303Sum += drS010S01Row.C303;
                    dC304Sum += drS010S01Row.C304;
                    dC305Sum += drS010S01Row.C305;
                    dC306Sum += drS010S01Row.C306;
                    dC311Sum += drS010S01Row.C311;
                    dC501Sum += drS010S01Row.C501;
                    dC601Sum += drS010S01Row.C601;
                    dC602Sum += drS010S01Row.C602;
                    dC603Sum += drS010S01Row.C603;
                    dC604Sum += drS010S01Row.C604;

                    // These sums are taken after C1104, C1106, C1311, C1401, C1511 and C1701 were
                    // recomputed on the row, so the totals match the heir rows as they are now.
                    dC1101Sum += drS010S01Row.C1101;
                    dC1102Sum += drS010S01Row.C1102;
                    dC1103Sum += drS010S01Row.C1103;
                    dC1104Sum += drS010S01Row.C1104;
                    dC1105Sum += drS010S01Row.C1105;
                    dC1106Sum += drS010S01Row.C1106;

                    dC1205Sum += drS010S01Row.C1205;
                    dC1206Sum += drS010S01Row.C1206;
                    dC1211Sum += drS010S01Row.C1211;
                    dC1301Sum += drS010S01Row.C1301;
                    dC1302Sum += drS010S01Row.C1302;
                    dC1303Sum += drS010S01Row.C1303;
                    dC1304Sum += drS010S01Row.C1304;
                    dC1305Sum += drS010S01Row.C1305;
                    dC1306Sum += drS010S01Row.C1306;
                    dC1311Sum += drS010S01Row.C1311;
                    dC1401Sum += drS010S01Row.C1401;
                    dC1501Sum += drS010S01Row.C1501;
                    dC1502Sum += drS010S01Row.C1502;
                    dC1511Sum += drS010S01Row.C1511;
                    dC1601Sum += drS010S01Row.C1601;
                    dC1602Sum += drS010S01Row.C1602;
                    dC1603Sum += drS010S01Row.C1603;
                    dC1604Sum += drS010S01Row.C1604;
                    dC1701Sum += drS010S01Row.C1701;
                    dC1702Sum += drS010S01Row.C1702;
                }

                // Called only after every heir row has C206, C211, C311, C501 and C601 to C604 in
                // place, because it rebuilds C401 to C702 from them. It also receives the total
                // row's C106 as the divisor for direct mode.
                Anbun_Syusei1(D, AnbunList, dRows, blnC204_Uwagaki, IsKSOZK11_C39, dAmari, drTotalS010S01Row.C106,
                    ref dC204Sum, ref dC205Sum, ref dC401Sum, ref dC511Sum, ref dC701Sum, ref dC702Sum, ref dC2702Sum, ref dC502Sum);

                //合計
                drTotalS010S01Row.A_C204 = 1;
                drTotalS010S01Row.A_C205 = 1;

                drTotalS010S01Row.A_C1101 = 1;
                drTotalS010S01Row.A_C1102 = 1;
                drTotalS010S01Row.A_C1103 = 1;
                drTotalS010S01Row.A_C1105 = 1;

                drTotalS010S01Row.A_C1201 = 2;
                drTotalS010S01Row.A_C1202 = 2;
                drTotalS010S01Row.A_C1203 = 2;
                drTotalS010S01Row.A_C1204 = 2;
                drTotalS010S01Row.A_C1205 = 1;
                drTotalS010S01Row.A_C1206 = 1;
                drTotalS010S01Row.A_C1211 = 1;

                drTotalS010S01Row.A_C1301 = 1;
                drTotalS010S01Row.A_C1302 = 1;
                drTotalS010S01Row.A_C1303 = 1;
                drTotalS010S01Row.A_C1304 = 1;
                drTotalS010S01Row.A_C1305 = 1;
                drTotalS010S01Row.A_C1306 = 1;

                drTotalS010S01Row.A_C1501 = 1;
                drTotalS010S01Row.A_C1502 = 1;

                drTotalS010S01Row.A_C1601 = 1;
                drTotalS010S01Row.A_C1602 = 1;
                drTotalS010S01Row.A_C1603 = 1;
                drTotalS010S01Row.A_C1604 = 1;
                drTotalS010S01Row.A_C1702 = 1;

                
                // The total row gets the same S02000 header values as each heir row, so the
                // differences C2201 to C2203 are taken against these.
                drTotalS010S01Row.C201 = D["S02000_T_1_2_3"].I;
                drTotalS010S01Row.C202 = D["S02000_T_1_2_4"].C * 10000;
                drTotalS010S01Row.C203 = D["S02000_T_2_1_1"].C;
                // The ratio total is shown as 1 only when a direct ratio is used, no C39=0 rows
                // exist and no ratio was entered.
                drTotalS010S01Row.C204 = D["KKIHON_T_1_1_5"].I == 0 || IsKSOZK11_C39 || blnC204_Uwagaki ? dC204Sum : 1;
                drTotalS010S01Row.C205 = dC205Sum;

                drTotalS010S01Row.C206 = dC206Sum;
                drTotalS010S01Row.C211 = dC211Sum;
                drTotalS010S01Row.C301 = dC301Sum;
                drTotalS010S01Row.C302 = dC302Sum;
                drTotalS010S01Row.C303 = dC303Sum;
                drTotalS010S01Row.C304 = dC304Sum;
                drTotalS010S01Row.C305 = dC305Sum;
                drTotalS010S01Row.C306 = dC306Sum;
                drTotalS010S01Row.C311 = dC311Sum;
                drTotalS010S01Row.C401 = dC401Sum;
                drTotalS010S01Row.C501 = dC501Sum;
                drTotalS010S01Row.C502 = dC502Sum;
                drTotalS010S01Row.C511 = dC511Sum;
                drTotalS010S01Row.C601 = dC601Sum;
                drTotalS010S01Row.C602 = dC602Sum;
                drTotalS010S01Row.C603 = dC603Sum;
                drTotalS010S01Row.C604 = dC604Sum;
                drTotalS010S01Row.C701 = dC701Sum;
                drTotalS010S01Row.C702 = dC702Sum;
                drTotalS010S01Row.C1101 = dC1101Sum;
                drTotalS010S01Row.C1102 = dC1102Sum;
                drTotalS010S01Row.C1103 = dC1103Sum;
                drTotalS010S01Row.C1104 = dC1104Sum;
                drTotalS010S01Row.C1105 = dC1105Sum;
                drTotalS010S01Row.C1106 = dC1106Sum;
                drTotalS010S01Row.C1205 = dC1205Sum;
                drTotalS010S01Row.C1206 = dC1206Sum;
                drTotalS010S01Row.C1211 = dC1211Sum;
                drTotalS010S01Row.C1301 = dC1301Sum;
                drTotalS010S01Row.C1302 = dC1302Sum;
                drTotalS010S01Row.C1303 = dC1303Sum;
                drTotalS010S01Row.C1304 = dC1304Sum;
                drTotalS010S01Row.C1305 = dC1305Sum;
                drTotalS010S01Row.C1306 = dC1306Sum;
                drTotalS010S01Row.C1311 = dC1311Sum;
                drTotalS010S01Row.C1401 = dC1401Sum;
                drTotalS010S01Row.C1501 = dC1501Sum;
                drTotalS010S01Row.C1502 = dC1502Sum;
                drTotalS010S01Row.C1511 = dC1511Sum;
                drTotalS010S01Row.C1601 = dC1601Sum;
                drTotalS010S01Row.C1602 = dC1602Sum;
                drTotalS010S01Row.C1603 = dC1603Sum;
                drTotalS010S01Row.C1604 = dC1604Sum;
                drTotalS010S01Row.C1701 = dC1701Sum;
                drTotalS010S01Row.C1702 = dC1702Sum;

                // Most difference columns on the total row are worked out from its own current and
                // prior totals rather than summed from the heirs' differences.
                drTotalS010S01Row.C2101 = drTotalS010S01Row.C101 - drTotalS010S01Row.C1101;
                drTotalS010S01Row.C2102 = drTotalS010S01Row.C102 - drTotalS010S01Row.C1102;
                drTotalS010S01Row.C2103 = drTotalS010S01Row.C103 - drTotalS010S01Row.C1103;
                drTotalS010S01Row.C2104 = drTotalS010S01Row.C104 - drTotalS010S01Row.C1104;
                drTotalS010S01Row.C2105 = drTotalS010S01Row.C105 - drTotalS010S01Row.C1105;
                drTotalS010S01Row.C2106 = drTotalS010S01Row.C106 - drTotalS010S01Row.C1106;

                //------------------------------
                //財産の取得額
                drTotalS010S01Row.C2201 = drTotalS010S01Row.C201 - drTotalS010S01Row.C1201;
                drTotalS010S01Row.C2202 = drTotalS010S01Row.C202 - drTotalS010S01Row.C1202;
                drTotalS010S01Row.C2203 = drTotalS010S01Row.C203 - drTotalS010S01Row.C1203;
                drTotalS010S01Row.C2204 = drTotalS010S01Row.C204 - drTotalS010S01Row.C1204;
                //--------------End---------------

                //------------------------------
                //特定財産の価額
                drTotalS010S01Row.C2205 = drTotalS010S01Row.C205 - drTotalS010S01Row.C1205;
                //--------------End---------------

                //------------------------------
                    //その他の財産の価額
                drTotalS010S01Row.C2206 = drTotalS010S01Row.C206 - drTotalS010S01Row.C1206;
                //--------------End---------------
                    //------------------------------
                    //手当金等の価額
                drTotalS010S01Row.C2211 = drTotalS010S01Row.C211 - drTotalS010S01Row.C1211;
                //--------------End---------------

                //------------------------------
                //利息現価
                drTotalS010S01Row.C2301 = drTotalS010S01Row.C301 - drTotalS010S01Row.C1301;
                drTotalS010S01Row.C2302 = drTotalS010S01Row.C302 - drTotalS010S01Row.C1302;
                drTotalS010S01Row.C2303 = drTotalS010S01Row.C303 - drTotalS010S01Row.C1303;
                drTotalS010S01Row.C2304 = drTotalS010S01Row.C304 - drTotalS010S01Row.C1304;
                drTotalS010S01Row.C2305 = drTotalS010S01Row.C305 - drTotalS010S01Row.C1305;
                drTotalS010S01Row.C2306 = drTotalS010S01Row.C306 - drTotalS010S01Row.C1306;
                drTotalS010S01Row.C2311 = drTotalS010S01Row.C311 - drTotalS010S01Row.C1311;
                //--------------End---------------

                //------------------------------
                //債務控除前の金額
                drTotalS010S01Row.C2401 = drTotalS010S01Row.C401 - drTotalS010S01Row.C1401;
                //--------------End---------------
                //------------------------------
                //課税価格に算入される価額
                drTotalS010S01Row.C2501 = drTotalS010S01Row.C501 - drTotalS010S01Row.C1501;
                //--------------End---------------
                //------------------------------
                //有価証券の特別控除額
                drTotalS010S01Row.C2502 = dC502Sum - drTotalS010S01Row.C1502;
                //--------------End---------------

                //------------------------------
                //差引金額
                drTotalS010S01Row.C2511 = drTotalS010S01Row.C511 - drTotalS010S01Row.C1511;
                //--------------End---------------
                //------------------------------
                //課税価格に算入した現金額
                drTotalS010S01Row.C2601 = drTotalS010S01Row.C601 - drTotalS010S01Row.C1601;
                //--------------End---------------

                //------------------------------
                //葬式等の費用
                drTotalS010S01Row.C2602 = drTotalS010S01Row.C602 - drTotalS010S01Row.C1602;
                //--------------End---------------
                //------------------------------
                //純損失の金額
                drTotalS010S01Row.C2603 = drTotalS010S01Row.C603 - drTotalS010S01Row.C1603;
                //--------------End---------------
                //------------------------------
                //小計
                drTotalS010S01Row.C2604 = drTotalS010S01Row.C604 - drTotalS010S01Row.C1604;
                //--------------End---------------

                //------------------------------
                //課税価格に算入した現金額
                drTotalS010S01Row.C2701 = drTotalS010S01Row.C701 - drTotalS010S01Row.C1701;
                //--------------End---------------
                drTotalS010S01Row.C2702 = dC2702Sum;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 按分割合が欄外記載になっているかを取得
        /// </summary>
        /// <param name="D">データマネージャ</param>
        /// <param name="TargetRows_">対象レコード配列</param>
        /// <param name="C106_">全合計</param>
        /// <param name="LstAnbun_">按分一覧</param>
        /// <param name="Amari_">ひかれ算の剰余</param>
        /// <returns>欄外記載有無</returns>
        private Boolean CalcAnbunUwagakiSyusei(DataManager D, DataRow[] TargetRows_, Decimal C106_, 
            ref List<SozokCommonCls.AnbunLst> LstAnbun_, ref Decimal Amari_)
        {
            // Reports whether any row in the array carries an entered ratio (flag 3). In mode 0
            // only, it also builds one list entry per row and lowers the shared remainder.
            Boolean Uwagaki = false;

            SozokCommonCls.AnbunLst StrAnbun = default(SozokCommonCls.AnbunLst);

            DB.S010S01Row drS010S01Row = null;
            DB.KSOZK11Row drKSOZK11Row = null;
            

            try
            {
                // Every row in the array is visited, including rows with no KSOZK11 match. Their
                // entries carry a null KSOZK11Row_.
                for (Int32 Cnt = 0; Cnt < TargetRows_.Length; Cnt++)
                {
                    drS010S01Row = TargetRows_[Cnt] as DB.S010S01Row;
                    drKSOZK11Row = CalculateCommon.IsKSOZK11Row(D, drS010S01Row.C2);

                    // The entered flag is read from the S010S01 row itself, whereas the
                    // first-filing path reads it from CalculateS01000.ListS010001.
                    if (!Uwagaki && drS010S01Row.A_C204 == 3)
                    {
                        Uwagaki = true;
                    }

                // With any other mode, the list stays empty and Amari_ stays 1, and Anbun_Syusei1
                // takes its array branch instead of the list.
                if (D["KKIHON_T_1_1_5"].I == 0)
                    {
                        // AnbunLst is a value type, since its fields are set on a default value.
                        // Resetting it for each row keeps fields from carrying over, and Add
                        // stores a copy.
                        StrAnbun = default(SozokCommonCls.AnbunLst);
                        StrAnbun.KSOZK11Row_ = drKSOZK11Row;
                        // No_ and Code_ come from the S010S01 row here. Anbun_Syusei1 finds the
                        // row again by Code_ and skips entries whose No_ is 0.
                        StrAnbun.No_ = drS010S01Row.C1;
                        StrAnbun.Code_ = drS010S01Row.C2;

                        // The product is 0 when either the row's share or the total is 0, and both
                        // cases give a ratio of 0.
                        if (drS010S01Row.C106 * C106_ == 0)
                        {
                            StrAnbun.AnbunWariai = Utility.RoundDown(0, D["KKIHON_T_1_1_2"].I * -1);

                            StrAnbun.AnbunWariai1 = Utility.RoundDown(0, (D["KKIHON_T_1_1_2"].I + 1) * -1);
                        }
                        else
                        {
                            // Example at two digits: a C106 of 1 out of a total of 3 gives 0.33
                            // here and 0.333 as the finer ratio, and Amari_ falls by 0.33.
                            StrAnbun.AnbunWariai = Utility.RoundDown(drS010S01Row.C106 / C106_, D["KKIHON_T_1_1_2"].I * -1);

                            StrAnbun.AnbunWariai1 = Utility.RoundDown(drS010S01Row.C106 / C106_, (D["KKIHON_T_1_1_2"].I + 1) * -1);
                        }

                        // The finer ratio is scaled by 10 to the power KKIHON_T_1_1_2 + 1 and
                        // rounded to a whole number. It is formatted with _AnbunFormat, and the
                        // one character at index KKIHON_T_1_1_2 is stored as a number.
                        StrAnbun.YukoSuMinus1 = Convert.ToInt32(
                            Utility.Round(StrAnbun.AnbunWariai1 * (decimal)Math.Pow(10, D["KKIHON_T_1_1_2"].I + 1), 0)
                            .ToString(_AnbunFormat).Substring(D["KKIHON_T_1_1_2"].I, 1));

                        Amari_ = Amari_ - StrAnbun.AnbunWariai;

                        LstAnbun_.Add(StrAnbun);
                    }
                }
            }
            catch
            {
            }

            // An exception stops the scan. The flag, the list and Amari_ then reflect only the
            // rows handled before it.
            return Uwagaki;
            
        }

        /// <summary>
        /// 修正申告時の按分割合の再計算
        /// </summary>
        /// <param name="D">データマネージャ</param>
        /// <param name="AList_">按分割合リスト</param>
        /// <param name="TargetRows_">対象レコード配列</param>
        /// <param name="C204Uwagaki_">按分割合の欄外記載有無</param>
        /// <param name="IsC39_">共有者数が0かどうか</param>
        /// <param name="Amari_">按分計算の剰余</param>
        /// <param name="C106SUM_">全合計</param>
        /// <param name="C204SUM_">按分割合の合計</param>
        /// <param name="C205SUM_">按分金額の合計</param>
        /// <param name="C401SUM_">取得額の合計</param>
        /// <param name="C511SUM_">差引取得額の合計</param>
        /// <param name="C701SUM_">差引所得税の合計</param>
        /// <param name="C702SUM_">納付すべき金額の合計</param>
        /// <param name="C2702SUM_">源泉徴収の還付金額の合計</param>
        /// <param name="C502SUM_">_採鉱権者_特別控除額の合計</param>
        private void Anbun_Syusei1(DataManager D, List<SozokCommonCls.AnbunLst> AList_, DataRow[] TargetRows_, Boolean C204Uwagaki_
            , Boolean IsC39_, Decimal Amari_, Decimal C106SUM_
            , ref Decimal C204SUM_, ref Decimal C205SUM_, ref Decimal C401SUM_, ref Decimal C511SUM_, ref Decimal C701SUM_
            , ref Decimal C702SUM_, ref Decimal C2702SUM_, ref Decimal C502SUM_)
        {
            // Mode 0 walks the sorted list and hands out the remainder. Any other mode walks
            // TargetRows_ in C1 order with a direct ratio. Both branches then rebuild C401 through
            // C2702 on each row and add to the caller's totals.
            ListComparer Comp = new ListComparer();

            DB.KSOZK11Row drKSOZK11Row = null;

            DB.S010S01Row drS010S01Row = null;
            DB.S112002Row drS112002Row = null;

            DB.S083S01Row drS083S01Row = null;
            DB.S085S01Row drS085S01Row = null;

            Decimal dTmpWari = 0;
            Decimal dTmpKingaku = 0;
            try
            {

                if (D["KKIHON_T_1_1_5"].I == 0)
                {
                    //按分割合のソート
                    AList_.Sort(Comp);

                    for (Int32 Cnt = 0; Cnt < AList_.Count; Cnt++)
                    {
                        // List entries whose number is 0 are skipped and add nothing to the sums.
                        if (AList_[Cnt].No_ != 0)
                        {

                            // The row is found again by the entry's Code_, and its related rows
                            // are then fetched by that row's C2.
                            drS010S01Row = CalculateCommon.IsS010S01Row(D, AList_[Cnt].Code_);

                            drS112002Row = CalculateCommon.IsS112002Row(D, drS010S01Row.C2);

                            drS083S01Row = CalculateCommon.IsS083S01Row(D, drS010S01Row.C2);
                            drS085S01Row = CalculateCommon.IsS085S01Row(D, drS010S01Row.C2);

                            // When C39=0 rows exist, every value that is not entered is set to 0
                            // instead of being computed.
                            if (IsC39_)
                            {
                                dTmpWari = 0;
                                dTmpKingaku = 0;
                            }
                            else
                            {
                                //按分割合のセット
                                if (Amari_ != 0)
                                {
                                    // The remainder is handed out in sorted order, as in
                                    // Anbun_Kakutei. The rounded-up ratio is worked out even for a
                                    // row whose ratio is entered, and the remainder still falls by
                                    // the difference.
                                    dTmpWari = Utility.RoundUp(AList_[Cnt].AnbunWariai1, D["KKIHON_T_1_1_2"].I * -1);

                                    //余りを消化
                                    Amari_ -= dTmpWari - AList_[Cnt].AnbunWariai;
                                }
                                else
                                {
                                    dTmpWari = AList_[Cnt].AnbunWariai;
                                }

                                // An entered ratio, where the flag is 3, drives the amount even
                                // though the computed ratio is thrown away.
                                dTmpKingaku = Utility.RoundDown(
                                    drS010S01Row.C203 * (drS010S01Row.A_C204 != 3 ? 
                                        dTmpWari : drS010S01Row.C204), 0);
                            }

                            // Only columns that are not entered are overwritten. When IsC39_ is
                            // set, a non-entered ratio or amount becomes 0.
                            if (drS010S01Row.A_C204 != 3)
                            {
                                drS010S01Row.C204 = dTmpWari;
                            }
                            if (drS010S01Row.A_C205 != 3)
                            {
                                drS010S01Row.C205 = dTmpKingaku;
                            }

                            //------------------------------

                            //取得額の再計算
                            drS010S01Row.C401 = Utility.NegativeToZero(
                                drS010S01Row.C205
                                + drS010S01Row.C206
                                + drS010S01Row.C211
                                - drS010S01Row.C311
                                );

                            if (drS010S01Row.C401 <= drS010S01Row.C501)
                            {
                                drS010S01Row.C502 = 0;
                            }
                            else if (AList_[Cnt].KSOZK11Row_.F11)
                            {
                                drS010S01Row.C502 = drS083S01Row == null ? 0 : drS083S01Row.C342 + drS083S01Row.C343;
                            }
                            else
                            {
                                drS010S01Row.C502 = drS085S01Row == null ? 0 : drS085S01Row.C361 + drS085S01Row.C362;
                            }

                            drS010S01Row.C511 = drS010S01Row.C401 > drS010S01Row.C501 ? Utility.NegativeToZero(
                                Utility.RoundDown(drS010S01Row.C401 - drS010S01Row.C501 - drS010S01Row.C502, 2))
                                : drS010S01Row.C401 - drS010S01Row.C501;

                            //------------------------------
                            //差引取得額
                            drS010S01Row.C701 = Utility.NegativeToZero(
                                drS010S01Row.C511 - drS010S01Row.C601 - drS010S01Row.C602 - drS010S01Row.C603 - drS010S01Row.C604);
                            //--------------End---------------

                            //------------------------------
                            //備考
                            //純損失の金額の対象額
                            drS010S01Row.C702 = drS010S01Row.C511 < 0 ? Utility.NegativeToZero(
                                Math.Abs(drS010S01Row.C511) - (drS112002Row == null ? 0 : drS112002Row.C13)) : 0;
                            //--------------End---------------

                            //------------------------------
                            //財産の取得額
                            drS010S01Row.C2204 = drS010S01Row.C204 - drS010S01Row.C1204;
                            //--------------End---------------
                            //------------------------------
                            //特定財産の価額
                            drS010S01Row.C2205 = drS010S01Row.C205 - drS010S01Row.C1205;
                            //--------------End---------------

                            //------------------------------
                            //債務控除前の金額
                            drS010S01Row.C2401 = drS010S01Row.C401 - drS010S01Row.C1401;
                            //--------------End---------------

                            //------------------------------
                            //有価証券の特別控除額
                            drS010S01Row.C2502 = drS010S01Row.C502 - drS010S01Row.C1502;
                            //--------------End---------------

                            //------------------------------
                            //差引金額
                            drS010S01Row.C2511 = drS010S01Row.C511 - drS010S01Row.C1511;
                            //--------------End---------------

                            //------------------------------
                            //課税価格に算入した現金額
                            drS010S01Row.C2701 = drS010S01Row.C701 - drS010S01Row.C1701;
                            //--------------End---------------
                            drS010S01Row.C2702 = drS010S01Row.C1702 >= drS010S01Row.C702 ? 
                                Utility.RoundDown(drS010S01Row.C1702 - drS010S01Row.C702, 2) : 
                                drS010S01Row.C1702 - drS010S01Row.C702;

                            // These totals include C2702, set just above as prior C1702 minus
                            // current C702: truncated when not negative, kept raw when negative.
                            // Example: 300 − 100 gives 200, and 100 − 300 gives −200.
                            C204SUM_ += drS010S01Row.C204;
                            C205SUM_ += drS010S01Row.C205;
                            C401SUM_ += drS010S01Row.C401;
                            C502SUM_ += drS010S01Row.C502;
                            C511SUM_ += drS010S01Row.C511;
                            C701SUM_ += drS010S01Row.C701;
                            C702SUM_ += drS010S01Row.C702;
                            C2702SUM_ += drS010S01Row.C2702;
                        }
                    }
                }
                else
                {
                    // Every row of the array is visited in C1 order here, including rows skipped
                    // by the main loop. The ratio list is not used.
                    for (Int32 Cnt = 0; Cnt < TargetRows_.Length; Cnt++)
                    {
                        drS010S01Row = TargetRows_[Cnt] as DB.S010S01Row;
                        drKSOZK11Row = CalculateCommon.IsKSOZK11Row(D, drS010S01Row.C2);
                        drS112002Row = CalculateCommon.IsS112002Row(D, drS010S01Row.C2);
                        drS083S01Row = CalculateCommon.IsS083S01Row(D, drS010S01Row.C2);
                        drS085S01Row = CalculateCommon.IsS085S01Row(D, drS010S01Row.C2);

                        if (IsC39_)
                        {
                            dTmpWari = 0;
                            dTmpKingaku = 0;
                        }
                        else
                        {
                            // Both a zero total and a zero share give a ratio of 0, which avoids
                            // dividing by zero.
                            dTmpWari = C106SUM_ == 0 ? 0 : drS010S01Row.C106 == 0 ? 0 : Utility.RoundDown(drS010S01Row.C106 / C106SUM_, -10);
                            // With no entered ratio, the amount is worked out from the shares
                            // directly rather than from the truncated ratio, so that truncation is
                            // not compounded.
                            if (!C204Uwagaki_)
                            {

                                // Example: C203 1000 and a C106 of 1 out of 3 give 333 directly.
                                // No remainder step applies in this branch.
                                dTmpKingaku = C106SUM_ == 0 ? 0 : Utility.RoundDown((drS010S01Row.C203 * drS010S01Row.C106 / C106SUM_), 0);
                            }
                            else
                            {
                                // Once any ratio is entered, rows that are not entered use their
                                // truncated dTmpWari, while entered rows use their own C204.
                                dTmpKingaku = Utility.RoundDown(
                                    drS010S01Row.C203 * (drS010S01Row.A_C204 != 3 ? 
                                        dTmpWari : drS010S01Row.C204), 0);
                            }
                        }

                        if (drS010S01Row.A_C204 != 3)
                        {
                            drS010S01Row.C204 = dTmpWari;
                        }
                        if (drS010S01Row.A_C205 != 3)
                        {
                            drS010S01Row.C205 = dTmpKingaku;
                        }

                        //取得額の再計算
                        drS010S01Row.C401 = Utility.NegativeToZero(
                            drS010S01Row.C205
                            + drS010S01Row.C206
                            + drS010S01Row.C211
                            - drS010S01Row.C311
                            );

                        if (drS010S01Row.C401 <= drS010S01Row.C501)
                        {
                            drS010S01Row.C502 = 0;
                        }
                        else if (drKSOZK11Row.F11)
                        {
                            drS010S01Row.C502 = drS083S01Row == null ? 0 : drS083S01Row.C342 + drS083S01Row.C343;
                        }
                        else
                        {
                            drS010S01Row.C502 = drS085S01Row == null ? 0 : drS085S01Row.C361 + drS085S01Row.C362;
                        }

                        drS010S01Row.C511 = drS010S01Row.C401 > drS010S01Row.C501 ? Utility.NegativeToZero(
                            Utility.RoundDown(drS010S01Row.C401 - drS010S01Row.C501 - drS010S01Row.C502, 2))
                            : drS010S01Row.C401 - drS010S01Row.C501;

                        //------------------------------
                        //差引取得額

                        drS010S01Row.C701 = Utility.NegativeToZero(
                            drS010S01Row.C511 - drS010S01Row.C601 - drS010S01Row.C602 - drS010S01Row.C603 - drS010S01Row.C604);
                        //--------------End---------------

                        //------------------------------
                        //備考
                        //純損失の金額の対象額
                        drS010S01Row.C702 = drS010S01Row.C511 < 0 ? Utility.NegativeToZero(
                            Math.Abs(drS010S01Row.C511) - (drS112002Row == null ? 0 : drS112002Row.C13)) : 0;
                        //--------------End---------------

                        //------------------------------
                        //財産の取得額
                        drS010S01Row.C2204 = drS010S01Row.C204 - drS010S01Row.C1204;
                        //--------------End---------------
                        //------------------------------
                        //特定財産の価額
                        drS010S01Row.C2205 = drS010S01Row.C205 - drS010S01Row.C1205;
                        //--------------End---------------

                        //------------------------------
                        //債務控除前の金額
                        drS010S01Row.C2401 = drS010S01Row.C401 - drS010S01Row.C1401;
                        //--------------End---------------

                        //------------------------------
                        //有価証券の特別控除額
                        drS010S01Row.C2502 = drS010S01Row.C502 - drS010S01Row.C1502;
                        //--------------End---------------

                        //------------------------------
                        //差引金額
                        drS010S01Row.C2511 = drS010S01Row.C511 - drS010S01Row.C1511;
                        //--------------End---------------

                        //------------------------------
                        //課税価格に算入した現金額
                        drS010S01Row.C2701 = drS010S01Row.C701 - drS010S01Row.C1701;
                        //--------------End---------------
                        drS010S01Row.C2702 = drS010S01Row.C1702 >= drS010S01Row.C702 ? Utility.RoundDown(drS010S01Row.C1702 - drS010S01Row.C702, 2) : drS010S01Row.C1702 - drS010S01Row.C702;

                        // The caller's totals start at 0, so after this loop they hold the sums
                        // over every row in the array.
                        C204SUM_ += drS010S01Row.C204;
                        C205SUM_ += drS010S01Row.C205;
                        C401SUM_ += drS010S01Row.C401;
                        C502SUM_ += drS010S01Row.C502;
                        C511SUM_ += drS010S01Row.C511;
                        C701SUM_ += drS010S01Row.C701;
                        C702SUM_ += drS010S01Row.C702;
                        C2702SUM_ += drS010S01Row.C2702;
                    }
                }
            }
            catch
            {
                //例外時は処理スルー
            }
        }

        /// <summary>
        /// 保持している按分情報からコードに一致するものを取得する
        /// </summary>
        /// <param name="C2_">コード</param>
        /// <returns>按分情報</returns>
        private CalculateS01000.StrS010001 SearchS010001(Int32 C2_)
        {
            CalculateS01000.StrS010001 Result = default(CalculateS01000.StrS010001);
            Result.C1 = 0;
            Result.C2 = 0;
            Result.C204 = 0;
            Result.C205 = 0;

            // If the list is null, the foreach throws and the empty catch returns the zeroed
            // default entry, whose flags are not 3.
            try
            {
                // The list is scanned in order and the first entry whose C2 matches is returned. A
                // later entry with the same code is never reached.
                foreach (CalculateS01000.StrS010001 Item in CalculateS01000.ListS010001)
                {
                    if (Item.C2 == C2_)
                    {
                        Result = Item;
                        break;
                    }
                }
            }
            catch
            {
            }

            return Result;
        }

        /// <summary>
        /// 按分割合の欄外記載があるかを取得する
        /// </summary>
        /// <returns>欄外記載有無</returns>
        private Boolean UwagakiC204()
        {
            // A null list counts as having no entered ratio. Otherwise, the first entry with
            // A_C204 equal to 3 ends the scan with true.
            if (CalculateS01000.ListS010001 != null)
            {
                foreach (CalculateS01000.StrS010001 Item in CalculateS01000.ListS010001)
                {
                    if (Item.A_C204 == 3)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
