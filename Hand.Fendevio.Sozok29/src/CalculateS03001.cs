/*
 * Recomputes form S03001's per-heir ratios (案分割合) and statutory shares in the S030001 rows. For
 * any filing type other than 確定 it also recomputes the S030S01 correction rows, their parent total
 * row and the S080S01 rows. Calculate_Kakutei and Calculate_Syusei1 each make a first pass over
 * rows ordered by C1, then pass the rows and a list of truncated ratios to Anbun_Kakutei or
 * Anbun_Syusei1, which settle the final ratios and accumulate the sums written back to DataManager
 * fields or the parent row. When KKIHON_T_1_1_5 is 0, ratios are truncated to KKIHON_T_1_1_2
 * digits and the shortfall from 1 is given back one unit at a time in ListComparer order; when it
 * is 1, ratios come straight from C106 over the total. Values flagged 3 (hand-entered) are kept,
 * read from the static CalculateS03000.ListS030001 cache or from the row itself.
 */
using Hand.Fendevio.Lambda;
using MyNumberAPI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// S03001用自動計算イベント処理クラスです。
    /// </summary>
    public class CalculateS03001 : ICalculate
    {
        /// <summary>
        /// Format string from SozokCommonCls.AnbunWariaiStringFormat, refreshed on every Calculate
        /// call; the digit extraction for YukoSuMinus1 depends on it, so the ratio code must only
        /// run after Calculate has set it.
        /// </summary>
        private string _AnbunFormat = string.Empty;
        // フォーム名
        public string FormName
        {
            get { return "S03001"; }
        }

        /// <summary>
        /// For 確定 only the S030001 pass runs; any other value of X_SHINKOKUKUBUN runs that pass and
        /// then the S030S01 correction pass. Exceptions are rethrown to the caller.
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            // Set before either pass because both build ratio entries that are formatted with it.
            _AnbunFormat = SozokCommonCls.AnbunWariaiStringFormat(D);
            try
            {
                if (D["X_SHINKOKUKUBUN"].S == "確定")
                {
                    Calculate_Kakutei(D);
                }
                else
                {
                    Calculate_Kakutei(D);
                    Calculate_Syusei1(D);
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        /// Works in two stages: this loop sets each row's C202, C203, C205, C206 and C207 and
        /// collects truncated ratios, then Anbun_Kakutei finalises ratios and sums, which go to
        /// S03000_T_1_2_2 through S03000_T_1_2_7.
        /// </summary>
        private void Calculate_Kakutei(DataManager D)
        {
            DB.S030001Row dataRow_ = null;
            CalculateS03000.StrS030001 dataRow2_ = new CalculateS03000.StrS030001();

            List<SozokCommonCls.AnbunLst> AList = new List<SozokCommonCls.AnbunLst>();

            bool C202Uwagaki_ = false;
            
            // Anbun starts at 1 and CalcAnbunWariai subtracts each truncated ratio, leaving the
            // remainder that Anbun_Kakutei hands back; three heirs at 1/3 with 3 digits leave 1 -
            // 3 × 0.333 = 0.001.
            decimal Anbun = 1;
            decimal AnbunSum = 0;
            decimal C203SUM = 0;
            decimal C206SUM = 0;
            decimal C207SUM = 0;
            decimal C205SUM = 0;
            decimal C202SUM = 0;
            decimal C203_ = 0;

            try
            {
                D["S03000_T_1_2_1"].C = D["S02000_T_2_1_2"].C;// 期限後分確定

                D["S03000_T_2_1_1"].C = D["S02000_T_2_1_1"].C;// 相続財産合計
                D["S03000_T_2_1_2"].C = D["S02000_T_2_1_2"].C;// 法定相続人取得財産
                // The difference of the two totals copied above; C206 later spreads it over the
                // rows in proportion to C205.
                D["S03000_T_1_2_4"].C = D["S03000_T_2_1_1"].C - D["S03000_T_2_1_2"].C;// 特別受益額 確定

                // メンバーグリッド　C202 処理の前に書くこと
                C202Uwagaki_ = UwagakiC202();
                                                                        
                // Rows with C1 = 0 are left out and the rest are processed in C1 order.
                DataRow[] rows = D.T.Tables["S030001"].Select("C1<>0", "C1");
                for (int index = 0; index < rows.Length; index++)
                {
                    //主統計　案分割合
                    dataRow_ = rows[index] as DB.S030001Row;

                    // When no cache entry matches C2, SearchS030001 returns a new instance with
                    // C202 and C203 at 0.
                    dataRow2_ = SearchS030001(dataRow_.C2);    // 手入力値は修正版をとる(元データ)

                    // 案分割合（法定）/相続分（法定）
                    if (D["KKIHON_T_1_1_5"].I == 1)
                    {
                        // The ratio is C106 over S03000_T_1_1_6, rounded down with
                        // Utility.RoundDown at -10, or 0 when the total is 0; no remainder
                        // handling follows in this mode.
                        AnbunSum = D["S03000_T_1_1_6"].C == 0 ? 0 : Utility.RoundDown(dataRow_.C106 / D["S03000_T_1_1_6"].C, -10);// 採用時は強制表示桁数を他に合わせて10桁に変更
                    }
                    else
                    {
                        // CalcAnbunWariai always returns 0, so C202 and C203 are set to 0 here
                        // unless hand-entered; for KKIHON_T_1_1_5 = 0 Anbun_Kakutei assigns the
                        // ratios from AList.
                        AnbunSum = CalcAnbunWariai(ref AList, ref Anbun, D, dataRow_);
                    }

                    // 案分割合（法定）
                    if (dataRow2_.A_C202 != 3) //　手入力されてない時
                    {
                        // The flag written here is what Anbun_Kakutei checks before overwriting
                        // C202, so this loop must run first.
                        dataRow_.A_C202 = 4;
                        dataRow_.C202 = AnbunSum;
                    }
                    else
                    {
                        dataRow_.A_C202 = 3;
                        dataRow_.C202 = dataRow2_.C202;// 手入力値取る
                    }
                    // 相続分（法定）
                    if (D["KKIHON_T_1_1_5"].I == 1 && !C202Uwagaki_)
                    {
                        // With no hand-entered ratio in the cache, the share multiplies before
                        // dividing and so avoids the truncation of C202: T_1_2_1 = 1,000,000 and
                        // C106/T_1_1_6 = 1/3 gives 333,333. A single hand-entered ratio for any
                        // heir switches every row to the C202-based formula.
                        C203_ = D["S03000_T_1_1_6"].C == 0 ? 0 : Utility.RoundDown((D["S03000_T_1_2_1"].C * dataRow_.C106) / D["S03000_T_1_1_6"].C, 0);
                    }
                    else
                    {
                        C203_ = Utility.RoundDown(D["S03000_T_1_2_1"].C * dataRow_.C202, 0);
                    }
                    // 主統計 相続分　法定　手入力
                    dataRow_.A_C203 = dataRow2_.A_C203;
                    // A share flagged 3 in the cache is kept; otherwise the computed C203_ is used
                    // and flagged 4.
                    if (dataRow2_.A_C203 != 3)
                    {
                        dataRow_.A_C203 = 4;
                        dataRow_.C203 = C203_;
                    }
                    else
                    {
                        dataRow_.A_C203 = 3;
                        dataRow_.C203 = dataRow2_.C203;
                    }

                    // C205 is the matching S120001 row's C23, or 0 when there is none; the sum of
                    // these becomes the C206 divisor.
                    dataRow_.C205 = CalculateCommon.IsS120001Row(D, dataRow_.C2) != null ? CalculateCommon.IsS120001Row(D, dataRow_.C2).C23 : 0;
                    // This divides by the S03000_T_1_2_5 held before this run; the field is
                    // refreshed from C205SUM after the loop and Anbun_Kakutei computes C206 again.
                    dataRow_.C206 = SozokuUtility.IsZeroHantei(dataRow_.C205, D["S03000_T_1_2_5"].C) == true ? 0 : Utility.RoundDown(D["S03000_T_1_2_4"].C * dataRow_.C205 / D["S03000_T_1_2_5"].C, 0);
                    dataRow_.C207 = dataRow_.C203 + dataRow_.C206;

                    C205SUM += dataRow_.C205;
                }
                // Must be stored before Anbun_Kakutei, whose KKIHON_T_1_1_5 = 0 branch reads it as
                // the C206 divisor.
                D["S03000_T_1_2_5"].C = C205SUM;

                Anbun_Kakutei(D, AList, rows, Anbun, ref C202SUM, ref C203SUM, ref C206SUM, ref C207SUM, C205SUM);

                // The total ratio is the sum of C202 when ratios are truncated and rebalanced or
                // any ratio is hand-entered; otherwise it is stated as exactly 1.
                D["S03000_T_1_2_2"].C = ((D["KKIHON_T_1_1_5"].I == 0 || C202Uwagaki_) ? C202SUM : 1);
                D["S03000_T_1_2_3"].C = C203SUM;
                D["S03000_T_1_2_6"].C = C206SUM;
                D["S03000_T_1_2_7"].C = C207SUM;
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        /// Adds one AnbunLst entry for the row with the ratio C106 / S03000_T_1_1_6 truncated to
        /// KKIHON_T_1_1_2 digits (AnbunWariai) and to one more digit (AnbunWariai1), and subtracts
        /// AnbunWariai from the running remainder Amari_. A zero C106 or zero total gives 0 ratios.
        /// Any exception skips the row without touching Amari_ or the list, because both updates
        /// come after every computation. The return value is always 0.
        /// </summary>
        decimal CalcAnbunWariai(ref List<SozokCommonCls.AnbunLst> AnbunList_, ref Decimal Amari_, DataManager D, DB.S030001Row S030001Row_)
        {
            try
            {
                var add = new SozokCommonCls.AnbunLst();

                // C1		内部管理No
                // C2		相続人コード
                // C106 対象者の特別受益分を含んだ相続財産額
                add.No_ = S030001Row_.C1;
                add.Code_ = S030001Row_.C2;
                
                if (SozokuUtility.IsZeroHantei(S030001Row_.C106, D["S03000_T_1_1_6"].C) == true)
                {
                    add.AnbunWariai = Utility.RoundDown(0M, D["KKIHON_T_1_1_2"].I * -1);// 案分割合(有効桁数.を抑制するので切捨て）
                    add.AnbunWariai1 = Utility.RoundDown(0M, (D["KKIHON_T_1_1_2"].I + 1) * -1);// 案分割合(+α桁で戻し調整額算出に使用)
                }
                else
                {
                    add.AnbunWariai = Utility.RoundDown(S030001Row_.C106 / D["S03000_T_1_1_6"].C, D["KKIHON_T_1_1_2"].I * -1);// 案分割合(有効桁数.を抑制するので切捨て）
                    add.AnbunWariai1 = Utility.RoundDown(S030001Row_.C106 / D["S03000_T_1_1_6"].C, (D["KKIHON_T_1_1_2"].I + 1) * -1);// 案分割合(+α桁で戻し調整額算出に使用)
                }
                // YukoSuMinus1 is the extra digit: AnbunWariai1 is scaled by 10^(digits+1),
                // formatted, and the character at index digits is taken; with 3 digits and ratio
                // 1/3, 0.3333 becomes 3333, and with the format giving "3333", index 3 yields 3.
                add.YukoSuMinus1 = Convert.ToInt32(Utility.Round(add.AnbunWariai1 * (decimal)Math.Pow(10, D["KKIHON_T_1_1_2"].I + 1), 0).ToString(_AnbunFormat).Substring(D["KKIHON_T_1_1_2"].I, 1));

                Amari_ -= add.AnbunWariai;

                AnbunList_.Add(add);
            }
            catch
            {
                //　未設定は当然このルートになる
            }
            return 0M;
        }

        /// <summary>
        /// For KKIHON_T_1_1_5 = 0, sorts the entries with ListComparer and walks them, rounding an
        /// entry's ratio up at the kept precision while the remainder is non-zero and subtracting
        /// the amount added. With 1/3 each at 3 digits, the first entry gets 0.334 and the
        /// remainder drops from 0.001 to 0, so the others keep 0.333. Otherwise only C206 and C207
        /// are refreshed. Both branches accumulate the C202, C203, C206 and C207 sums through the
        /// ref parameters.
        /// </summary>
        void Anbun_Kakutei(DataManager D, List<SozokCommonCls.AnbunLst> AList_, DataRow[] rows_, decimal Amari_, ref decimal C202SUM_, ref decimal C203SUM_, ref  decimal C206SUM_, ref decimal C207SUM_, decimal C205SUM_)
        {

            ListComparer lc = new ListComparer();

            DB.S030001Row dataRow_ = null;
            CalculateS03000.StrS030001 dataRow2_ = new CalculateS03000.StrS030001();

            decimal C202_ = 0;

            try
            {
                if (D["KKIHON_T_1_1_5"].I == 0)
                {
                    AList_.Sort(lc);

                    for (int i = 0; i < AList_.Count; i++)
                    {
                        // Rows are found by heir code C2, so the order here follows the sorted
                        // list, not C1.
                        dataRow_ = CalculateCommon.IsS030001Row(D, AList_[i].Code_);

                        dataRow2_ = SearchS030001(dataRow_.C2);

                        if (Amari_ != 0)
                        {
                            // 小数点以下の数値を前項目に分散
                            C202_ = Utility.RoundUp(AList_[i].AnbunWariai1, D["KKIHON_T_1_1_2"].I * -1);// 案分割合(+α桁で戻し調整額算出に使用)
                            // A hand-entered ratio (flag 3, set on the row by the first loop) is
                            // kept, yet the remainder is still reduced by the round-up amount, so
                            // that entry uses up its part of the correction.
                            if (dataRow_.A_C202 != 3) dataRow_.C202 = C202_;
                            Amari_ -= (C202_ - AList_[i].AnbunWariai);
                        }
                        else
                        {
                            C202_ = AList_[i].AnbunWariai;
                            if (dataRow_.A_C202 != 3) dataRow_.C202 = C202_;
                        }
                        // 相続分（法定）
                        if (dataRow2_.A_C203 != 3)
                        {
                            dataRow_.A_C203 = 4;
                            // The share follows the final C202 here, replacing the 0 the first
                            // loop gave it.
                            dataRow_.C203 = Utility.RoundDown(D["S03000_T_1_2_1"].C * dataRow_.C202, 0);
                        }
                        else
                        {
                            dataRow_.A_C203 = 3;
                            dataRow_.C203 = dataRow2_.C203;
                        }
                        // Now divides by the refreshed S03000_T_1_2_5, this run's C205 total.
                        dataRow_.C206 = SozokuUtility.IsZeroHantei(dataRow_.C205, D["S03000_T_1_2_5"].C) == true ? 0 : Utility.RoundDown(D["S03000_T_1_2_4"].C * dataRow_.C205 / D["S03000_T_1_2_5"].C, 0);
                        dataRow_.C207 = dataRow_.C203 + dataRow_.C206;

                        C202SUM_ += dataRow_.C202;
                        C203SUM_ += dataRow_.C203;
                        C206SUM_ += dataRow_.C206;
                        C207SUM_ += dataRow_.C207;
                    }
                }
                else
                {
                    for (int i = 0; i < rows_.Length; i++)
                    {
                        dataRow_ = rows_[i] as DB.S030001Row;
                        // Ratios and shares from the first loop are kept; only C206 is redone with
                        // this run's C205 total.
                        dataRow_.C206 = SozokuUtility.IsZeroHantei(dataRow_.C205, C205SUM_) == true ? 0 : Utility.RoundDown(D["S03000_T_1_2_4"].C * dataRow_.C205 / C205SUM_, 0);
                        dataRow_.C207 = dataRow_.C203 + dataRow_.C206;
                        C202SUM_ += dataRow_.C202;
                        C203SUM_ += dataRow_.C203;
                        C206SUM_ += dataRow_.C206;
                        C207SUM_ += dataRow_.C207;
                    }
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        /// Recomputes the S030S01 rows with C1 ≠ 0, then the parent row from
        /// CalculateCommon.IsS030S01Row(D), then every S080S01 row. The first loop only detects
        /// hand-entered ratios and, for KKIHON_T_1_1_5 = 0, builds the truncated ratio list. The
        /// second fills the copied totals, the C11xx and C12xx columns, most C2xxx differences and
        /// the sums. Anbun_Syusei1 then sets ratios, shares and the remaining differences, and the
        /// parent and S080S01 rows read those results, so this order must hold.
        /// </summary>
        void Calculate_Syusei1(DataManager D)
        {
            DataRow[] TargetRows = null;
            DB.S010S01Row dataRowS010S01 = null;
            DB.S030S01Row dataRow_ = null;
            DB.S030S01Row OyadataRow_ = null;
            DB.S040001Row dataRowS040001 = null;
            DB.S080S01Row dataRow2_ = null;

            List<SozokCommonCls.AnbunLst> AList = new List<SozokCommonCls.AnbunLst>();
            SozokCommonCls.AnbunLst add;

            bool C202Uwagaki_ = false;
            // Serves as the remainder, like Anbun in Calculate_Kakutei.
            decimal C106Amari = 1;
            decimal AnbunSum = 0;
            decimal C203SUM = 0;
            decimal C206SUM = 0;
            #region 1次相続10バージョン合計
            decimal SUMC205 = 0;
            decimal SUMC1101 = 0;
            decimal SUMC1102 = 0;
            decimal SUMC1103 = 0;
            decimal SUMC1104 = 0;
            decimal SUMC1105 = 0;
            decimal SUMC1106 = 0;
            decimal SUMC1202 = 0;
            decimal SUMC1203 = 0;
            decimal SUMC1204 = 0;
            decimal SUMC1205 = 0;
            decimal SUMC1206 = 0;
            #endregion
            // Used only in the S080S01 loop, where they hold S040001.C15 and S030S01.C207 for each
            // row; the starting values are overwritten before use.
            decimal SUMC106 = 1;
            decimal SUMC202 = 0;

            try
            {
                OyadataRow_ = CalculateCommon.IsS030S01Row(D);
                TargetRows = D.T.Tables["S030S01"].Select("C1<>0", "C1");
                for (int index = 0; index < TargetRows.Length; index++)
                {
                    //主統計　案分割合
                    dataRow_ = TargetRows[index] as DB.S030S01Row;

                    // Unlike Calculate_Kakutei, the hand-entered check reads the rows' own A_C202,
                    // not the cache.
                    if (!C202Uwagaki_ && dataRow_.A_C202 == 3) C202Uwagaki_ = true;

                    if (D["KKIHON_T_1_1_5"].I == 0)
                    {
                        add = new SozokCommonCls.AnbunLst();
                        // C1		内部管理No
                        // C2		相続人コード
                        // C106 対象者の特別受益分を含んだ相続財産額
                        add.No_ = dataRow_.C1;
                        add.Code_ = dataRow_.C2;
                        // Builds the same entry as CalcAnbunWariai, but a zero product replaces
                        // IsZeroHantei and any exception is rethrown instead of skipping the row.
                        if (dataRow_.C106 * D["S03000_T_1_1_6"].C == 0)
                        {
                            add.AnbunWariai = Utility.RoundDown(0M, D["KKIHON_T_1_1_2"].I * -1);// 案分割合(有効桁数.を抑制するので切捨て）
                            add.AnbunWariai1 = Utility.RoundDown(0M, (D["KKIHON_T_1_1_2"].I + 1) * -1);// 案分割合(+α桁で戻し調整額算出に使用)
                        }
                        else
                        {
                            add.AnbunWariai = Utility.RoundDown(dataRow_.C106 / D["S03000_T_1_1_6"].C, D["KKIHON_T_1_1_2"].I * -1);// 案分割合(有効桁数.を抑制するので切捨て）
                            add.AnbunWariai1 = Utility.RoundDown(dataRow_.C106 / D["S03000_T_1_1_6"].C, (D["KKIHON_T_1_1_2"].I + 1) * -1);// 案分割合(+α桁で戻し調整額算出に使用)
                        }
                        add.YukoSuMinus1 = Convert.ToInt32(Utility.Round(add.AnbunWariai1 * (decimal)Math.Pow(10, D["KKIHON_T_1_1_2"].I + 1), 0).ToString(_AnbunFormat).Substring(D["KKIHON_T_1_1_2"].I, 1));

                        C106Amari -= add.AnbunWariai;

                        AList.Add(add);
                    }
                }
                for (int index = 0; index < TargetRows.Length; index++)
                {
                    //主統計　案分割合
                    dataRow_ = TargetRows[index] as DB.S030S01Row;

                    dataRow_.C201 = D["S02000_T_2_1_2"].C;

                    // The difference of the two S02000 totals; Anbun_Syusei1 spreads it over the
                    // rows by C205.
                    dataRow_.C204 = D["S02000_T_2_1_1"].C - D["S02000_T_2_1_2"].C;
                    dataRow_.C205 = CalculateCommon.IsS120001Row(D, dataRow_.C2) != null ? CalculateCommon.IsS120001Row(D, dataRow_.C2).C23 : 0;

                    dataRow_.A_C1101 = 2;
                    dataRow_.A_C1102 = 2;
                    dataRow_.A_C1103 = 2;
                    // NegativeToZero floors the result at 0: 100 + 50 - 200 gives 0.
                    dataRow_.C1104 = Utility.NegativeToZero(dataRow_.C1101 + dataRow_.C1102 - dataRow_.C1103);
                    dataRow_.A_C1105 = 2;
                    dataRow_.C1106 = Utility.RoundDown(dataRow_.C1104 + dataRow_.C1105, 3);
                    dataRow_.A_C1201 = 1;
                    // C1201 and C1204 are copied from the parent row, or 0 when there is none.
                    dataRow_.C1201 = OyadataRow_ == null ? 0 : OyadataRow_.C1201;// 転記
                    dataRow_.A_C1202 = 2;
                    dataRow_.A_C1203 = 2;
                    dataRow_.A_C1204 = 1;
                    dataRow_.C1204 = OyadataRow_ == null ? 0 : OyadataRow_.C1204;// 転記
                    dataRow_.A_C1205 = 2;
                    dataRow_.A_C1206 = 2;
                    dataRow_.C1207 = dataRow_.C1203 + dataRow_.C1206;

                    // 明細差額計算
                    dataRow_.C2101 = dataRow_.C101 - dataRow_.C1101;
                    // C2202, C2203, C2206 and C2207 are left to Anbun_Syusei1 because C202, C203,
                    // C206 and C207 are not final yet.
                    dataRow_.C2102 = dataRow_.C102 - dataRow_.C1102;
                    dataRow_.C2103 = dataRow_.C103 - dataRow_.C1103;
                    dataRow_.C2104 = dataRow_.C104 - dataRow_.C1104;
                    dataRow_.C2105 = dataRow_.C105 - dataRow_.C1105;
                    dataRow_.C2106 = dataRow_.C106 - dataRow_.C1106;
                    dataRow_.C2201 = dataRow_.C201 - dataRow_.C1201;
                    dataRow_.C2204 = dataRow_.C204 - dataRow_.C1204;
                    dataRow_.C2205 = dataRow_.C205 - dataRow_.C1205;

                    // SUMC205 becomes the C206 divisor in Anbun_Syusei1, so this loop must finish
                    // before that call.
                    SUMC205 += dataRow_.C205;
                    #region 1次相続10バージョン 
                    SUMC1101 += dataRow_.C1101;
                    SUMC1102 += dataRow_.C1102;
                    SUMC1103 += dataRow_.C1103;
                    SUMC1104 += dataRow_.C1104;
                    SUMC1105 += dataRow_.C1105;
                    SUMC1106 += dataRow_.C1106;
                    SUMC1202 += dataRow_.C1202;
                    SUMC1203 += dataRow_.C1203;
                    SUMC1204 += dataRow_.C1204;
                    SUMC1205 += dataRow_.C1205;
                    SUMC1206 += dataRow_.C1206;
                    #endregion
                }

                // The parent's C106 is the divisor for KKIHON_T_1_1_5 = 1 ratios; without a parent
                // row it is 0, which makes those ratios 0.
                Anbun_Syusei1(D, TargetRows, AList, C202Uwagaki_, C106Amari, OyadataRow_ == null ? 0 : OyadataRow_.C106, ref AnbunSum, ref C203SUM, SUMC205, ref C206SUM);

                // The parent row receives the sums over the child rows and its own C2xxx
                // differences, with its flags set to fixed values.
                if (OyadataRow_ != null)
                {
                    OyadataRow_.A_C202 = 1;
                    OyadataRow_.A_C203 = 1;

                    #region 1次相続10
                    OyadataRow_.A_C1101 = 1;
                    OyadataRow_.A_C1102 = 1;
                    OyadataRow_.A_C1103 = 1;
                    OyadataRow_.A_C1105 = 1;
                    #endregion

                    OyadataRow_.A_C1201 = 2;
                    OyadataRow_.A_C1202 = 2;
                    OyadataRow_.A_C1203 = 1;
                    OyadataRow_.A_C1204 = 2;
                    OyadataRow_.A_C1205 = 1;
                    OyadataRow_.A_C1206 = 1;

                    // Same rule as S03000_T_1_2_2: the C202 sum when rebalanced or hand-entered,
                    // otherwise 1.
                    OyadataRow_.C202 = ((D["KKIHON_T_1_1_5"].I == 0 || C202Uwagaki_) ? AnbunSum : 1);
                    OyadataRow_.C203 = C203SUM;
                    OyadataRow_.C205 = SUMC205;
                    OyadataRow_.C206 = C206SUM;

                    #region 1次相続10
                    OyadataRow_.C1101 = SUMC1101;
                    OyadataRow_.C1102 = SUMC1102;
                    OyadataRow_.C1103 = SUMC1103;
                    OyadataRow_.C1104 = SUMC1104;
                    OyadataRow_.C1105 = SUMC1105;
                    OyadataRow_.C1106 = SUMC1106;
                    #endregion

                    OyadataRow_.C1203 = SUMC1203;
                    OyadataRow_.C1205 = SUMC1205;
                    OyadataRow_.C1206 = SUMC1206;

                    OyadataRow_.C201 = D["S02000_T_2_1_2"].C;
                    OyadataRow_.C204 = D["S02000_T_2_1_1"].C - D["S02000_T_2_1_2"].C;

                    OyadataRow_.C207 = OyadataRow_.C203 + OyadataRow_.C206;
                    OyadataRow_.C1207 = OyadataRow_.C1203 + OyadataRow_.C1206;

                    // 明細差額計算
                    OyadataRow_.C2101 = OyadataRow_.C101 - OyadataRow_.C1101;
                    OyadataRow_.C2102 = OyadataRow_.C102 - OyadataRow_.C1102;
                    OyadataRow_.C2103 = OyadataRow_.C103 - OyadataRow_.C1103;
                    OyadataRow_.C2104 = OyadataRow_.C104 - OyadataRow_.C1104;
                    OyadataRow_.C2105 = OyadataRow_.C105 - OyadataRow_.C1105;
                    OyadataRow_.C2106 = OyadataRow_.C106 - OyadataRow_.C1106;
                    OyadataRow_.C2201 = OyadataRow_.C201 - OyadataRow_.C1201;
                    OyadataRow_.C2202 = OyadataRow_.C202 - OyadataRow_.C1202;
                    OyadataRow_.C2203 = OyadataRow_.C203 - OyadataRow_.C1203;
                    OyadataRow_.C2204 = OyadataRow_.C204 - OyadataRow_.C1204;
                    OyadataRow_.C2205 = OyadataRow_.C205 - OyadataRow_.C1205;
                    OyadataRow_.C2206 = OyadataRow_.C206 - OyadataRow_.C1206;
                    OyadataRow_.C2207 = OyadataRow_.C207 - OyadataRow_.C1207;
                }
                // An empty filter selects all S080S01 rows, ordered by C1.
                TargetRows = D.T.Tables["S080S01"].Select(string.Empty, "C1");
                for (int index = 0; index < TargetRows.Length; index++)
                {
                    dataRow2_ = TargetRows[index] as DB.S080S01Row;

                    dataRowS010S01 = CalculateCommon.IsS010S01Row(D, dataRow2_.C2);
                    dataRow_ = CalculateCommon.IsS030S01Row(D, dataRow2_.C2);
                    dataRowS040001 = CalculateCommon.IsS040001Row(D, dataRow2_.C2);
                    // Each S080S01 row is matched to S010S01, S030S01 and S040001 rows by heir
                    // code C2; a missing row contributes 0.
                    SUMC106 = dataRowS040001 != null ? dataRowS040001.C15 : 0;
                    SUMC202 = dataRow_ != null ? dataRow_.C207 : 0;

                    dataRow2_.C101 = dataRow_ != null ? dataRow_.C206 : 0;
                    // C102 and C203 split S040001.C15 in the proportions C206 and C203 bear to
                    // C207 (= C203 + C206): C15 = 900, C206 = 200, C203 = 400 and C207 = 600 give
                    // C102 = 300 and C203 = 600. A C207 of 0 yields 0.
                    dataRow2_.C102 = Utility.RoundDown(SUMC202 == 0 ? 0 : SUMC106 * dataRow2_.C101 / SUMC202, 0);
                    dataRow2_.C201 = dataRowS010S01 != null ? dataRowS010S01.C311 + dataRowS010S01.C501 : 0;
                    dataRow2_.C202 = dataRow_ != null ? dataRow_.C203 : 0;
                    dataRow2_.C203 = Utility.RoundDown(SUMC202 == 0 ? 0 : SUMC106 * dataRow2_.C202 / SUMC202, 0);
                    dataRow2_.C204 = Utility.NegativeToZero(dataRow2_.C201 - dataRow2_.C202 - dataRow2_.C203);
                    if (dataRow2_.A_C301 != 3)
                    {
                        // Unless hand-entered, C301 is C101 + C102 - C204 floored at 0 and capped
                        // at C1301, then rounded down at precision 2.
                        dataRow2_.C301 = Utility.RoundDown(Utility.NegativeToZero(dataRow2_.C101 + dataRow2_.C102 - dataRow2_.C204) > dataRow2_.C1301 ? dataRow2_.C1301 : Utility.NegativeToZero(dataRow2_.C101 + dataRow2_.C102 - dataRow2_.C204), 2);
                    }
                    // The C2xxx columns are current values minus the corresponding C1xxx values.
                    dataRow2_.C1204 = Utility.NegativeToZero(dataRow2_.C1201 - dataRow2_.C1202 - dataRow2_.C1203);
                    dataRow2_.C2101 = dataRow2_.C101 - dataRow2_.C1101;
                    dataRow2_.C2102 = dataRow2_.C102 - dataRow2_.C1102;
                    dataRow2_.C2201 = dataRow2_.C201 - dataRow2_.C1201;
                    dataRow2_.C2202 = dataRow2_.C202 - dataRow2_.C1202;
                    dataRow2_.C2203 = dataRow2_.C203 - dataRow2_.C1203;
                    dataRow2_.C2204 = dataRow2_.C204 - dataRow2_.C1204;
                    dataRow2_.C2301 = dataRow2_.C301 - dataRow2_.C1301;
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        private void Calculate_S080S01(DataManager D)
        {
        }

        /// <summary>
        /// Applies the rebalancing of Anbun_Kakutei to S030S01 rows, but the hand-entered checks
        /// read the rows' own flags, C203 uses the row's C201, and C206 spreads the row's C204 by
        /// C205 over SUMC205_. It also finishes the C2202, C2203, C2206 and C2207 differences. Any
        /// exception ends the pass silently, leaving the sums as accumulated so far.
        /// </summary>
        void Anbun_Syusei1(DataManager D, DataRow[] TargetRows_, List<SozokCommonCls.AnbunLst> AList_, bool C202Uwagaki_, decimal Amari_, decimal SUMC106_, ref decimal SUMC202_, ref decimal SUMC203_, decimal SUMC205_, ref  decimal SUMC206_)
        {
            ListComparer lc = new ListComparer();

            DB.S030S01Row dataRow_ = null;

            decimal C202_ = 0;

            try
            {
                if (D["KKIHON_T_1_1_5"].I == 0)
                {
                    // 案分割合合計が1になるように
                    AList_.Sort(lc);

                    for (int index = 0; index < AList_.Count; index++)
                    {
                        //主統計　案分割合
                        dataRow_ = CalculateCommon.IsS030S01Row(D, AList_[index].Code_);

                        // 案分割合（法定）/相続分（法定）
                        if (Amari_ != 0)
                        {
                            C202_ = Utility.RoundUp(AList_[index].AnbunWariai1, D["KKIHON_T_1_1_2"].I * -1);// 案分割合(+α桁で戻し調整額算出に使用)
                            Amari_ -= (C202_ - AList_[index].AnbunWariai);
                        }
                        else
                        {
                            C202_ = AList_[index].AnbunWariai;
                        }

                        // BeginEdit/EndEdit group the C202 and C203 writes into one DataRow edit,
                        // so row change events and constraint checks happen once at EndEdit.
                        dataRow_.BeginEdit();
                        // A hand-entered C202 stays, but its round-up has already been taken from
                        // the remainder above.
                        if (dataRow_.A_C202 != 3) dataRow_.C202 = C202_;
                        // 相続分（法定）
                        if (dataRow_.A_C203 != 3)
                        {
                            dataRow_.C203 = Utility.RoundDown(dataRow_.C201 * dataRow_.C202, 0);
                        }
                        dataRow_.EndEdit();
                        // A SUMC205_ of 0 gives 0.
                        dataRow_.C206 = SUMC205_ == 0 ? 0 : Utility.RoundDown(dataRow_.C204 * dataRow_.C205 / SUMC205_, 0);
                        dataRow_.C207 = dataRow_.C203 + dataRow_.C206;

                        // 明細差額計算
                        dataRow_.C2202 = dataRow_.C202 - dataRow_.C1202;
                        dataRow_.C2203 = dataRow_.C203 - dataRow_.C1203;
                        dataRow_.C2206 = dataRow_.C206 - dataRow_.C1206;
                        dataRow_.C2207 = dataRow_.C207 - dataRow_.C1207;

                        SUMC202_ += dataRow_.C202;
                        SUMC203_ += dataRow_.C203;
                        SUMC206_ += dataRow_.C206;
                    }
                }
                else
                {
                    for (int index = 0; index < TargetRows_.Length; index++)
                    {
                        //主統計　案分割合
                        dataRow_ = TargetRows_[index] as DB.S030S01Row;

                        // 案分割合（法定）/相続分（法定）
                        if (dataRow_.A_C202 != 3) dataRow_.C202 = SUMC106_ == 0 ? 0 : Utility.RoundDown(dataRow_.C106 / SUMC106_, -10);
                        // Without a hand-entered ratio, the share is C201 × C106 / SUMC106_
                        // truncated once; with one, it follows the truncated C202.
                        var S03000_T_1_2_3 = SUMC106_ == 0 ? 0 : Utility.RoundDown(dataRow_.C201 * dataRow_.C106 / SUMC106_, 0);
                        var S030S01C203 = Utility.RoundDown(dataRow_.C201 * dataRow_.C202, 0);

                        // 相続分（法定）
                        if (dataRow_.A_C203 != 3)
                        {
                            dataRow_.C203 = !C202Uwagaki_ ? S03000_T_1_2_3 : S030S01C203;
                        }
                        dataRow_.C206 = SUMC205_ == 0 ? 0 : Utility.RoundDown(dataRow_.C204 * dataRow_.C205 / SUMC205_, 0);
                        dataRow_.C207 = dataRow_.C203 + dataRow_.C206;

                        // 明細差額計算
                        dataRow_.C2202 = dataRow_.C202 - dataRow_.C1202;
                        dataRow_.C2203 = dataRow_.C203 - dataRow_.C1203;
                        dataRow_.C2206 = dataRow_.C206 - dataRow_.C1206;
                        dataRow_.C2207 = dataRow_.C207 - dataRow_.C1207;

                        SUMC202_ += dataRow_.C202;
                        SUMC203_ += dataRow_.C203;
                        SUMC206_ += dataRow_.C206;
                    }
                }
            }
            catch
            {
                //　未設定は当然このルートになる
            }
        }

        /// <summary>
        /// Searches CalculateS03000.ListS030001 in order for the first entry whose C2 matches. When
        /// none matches, or the list cannot be enumerated and the exception is swallowed, a new
        /// instance with C1, C2, C202 and C203 at 0 is returned.
        /// </summary>
        private CalculateS03000.StrS030001 SearchS030001(int C2_)
        {
            var S030001_ = new CalculateS03000.StrS030001();
            S030001_.C1 = 0;
            S030001_.C2 = 0;
            S030001_.C202 = 0;
            S030001_.C203 = 0;

            try
            {
                foreach (CalculateS03000.StrS030001 item in CalculateS03000.ListS030001)
                {
                    if (item.C2 == C2_)
                    {
                        S030001_ = item;
                        break;
                    }
                }
            }catch 
            {
                // 何もしない
            }

            return S030001_;
        }

        /// <summary>
        /// True when any cached entry has A_C202 = 3; a null cache gives false. One such entry
        /// switches every row's share in Calculate_Kakutei to the C202-based formula and the total
        /// ratio to the C202 sum.
        /// </summary>
        private bool UwagakiC202()
        {
            if (CalculateS03000.ListS030001 != null)
            {
                foreach (CalculateS03000.StrS030001 item in CalculateS03000.ListS030001)
                {
                    if (item.A_C202 == 3) return true;
                }
            }

            return false;
        }
    }
}
