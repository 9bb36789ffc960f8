/*
 * Works out per-share values for unlisted shares. Company size in HHZ0121 sets the L ratio and the
 * discount rate. HHZ0401 builds the company's three comparison elements and the
 * comparable-industry price. HHZ0501 gives net assets per share. HHZ0201 uses the HHZ0401 elements
 * and HHZ0501 totals to classify the company. That class (HHZ0201.C800) decides whether HHZ0301
 * (general) or HHZ0601 (specific) carries the value. The size row must therefore be computed
 * before HHZ0401, and HHZ0401 and HHZ0501 before HHZ0201, HHZ0301, HHZ0601, HHZ0701 and HHZ0801.
 * Haitokangen writes its results into HHZ0301Row, and HHZ0601 reuses those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hand.Fendevio.Lambda;
using DB = Hand.Fendevio.Sozok29.DB;
using Utl = Hand.Fendevio.Lambda.Utility;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 取引相場のない株式 (出資) の評価明細書 (平成29年1月1日以降用) の第1表の2～第8表の計算。
    /// </summary>
    public partial class CalculateHHZ000
    {
        #region 定数

        /// <summary>会社規模 (HHZ0121.C401)。添字は規模の段階 (0 小会社 … 4 大会社)</summary>
        private static readonly string[] _Kibo = { "小会社", "中会社（0.60）", "中会社（0.75）", "中会社（0.90）", "大会社" };

        /// <summary>総資産価額 (帳簿価額) の段階の下限 (業種区分 1 卸売業、2 小売・サービス業、3 その他。中会社0.60、0.75、0.90、大会社)</summary>
        private static readonly decimal[][] _SisanBand =
        {
            new decimal[] { 70000000M, 200000000M, 400000000M, 2000000000M },
            new decimal[] { 40000000M, 250000000M, 500000000M, 1500000000M },
            new decimal[] { 50000000M, 250000000M, 500000000M, 1500000000M },
        };

        /// <summary>取引金額の段階の下限 (並びは _SisanBand と同じ)</summary>
        private static readonly decimal[][] _TorihikiBand =
        {
            new decimal[] { 200000000M, 350000000M, 700000000M, 3000000000M },
            new decimal[] { 60000000M, 250000000M, 500000000M, 2000000000M },
            new decimal[] { 80000000M, 200000000M, 400000000M, 1500000000M },
        };

        /// <summary>評価差額に対する法人税額等に相当する割合</summary>
        private const decimal 法人税等割合 = 0.37M;

        #endregion

        #region 第1表の1 (株主の名前の選択肢)

        /// <summary>
        /// 相続人等の名前 (KSOZK11.C11) の一覧。株主 (HHZ0102.C11) の名前の選択肢です。
        /// </summary>
        private readonly List<string> _SozokuNameList = new List<string>();

        /// <summary>
        /// Rebuilds the shareholder name choices from KSOZK11, skipping rows whose C1 is 0 and
        /// ordering the rest by C1 ascending.
        /// </summary>
        private void MakeListSozokuName(DataManager D)
        {
            // Clearing first keeps repeated calls from piling up duplicate names.
            _SozokuNameList.Clear();
            foreach (System.Data.DataRow row in D.T.Tables["KSOZK11"].Select("C1<>0", "C1"))
            {
                _SozokuNameList.Add(Convert.ToString(row["C11"]));
            }
        }

        #endregion

        #region 第1表の2 会社規模

        /// <summary>
        /// 会社規模の判定: 従業員数 70人以上は大会社。ほかは (総資産価額と従業員数の小さい方) と (取引金額) の大きい方の区分。
        /// </summary>
        private void RowCalculate_HHZ0121Row(DataManager D, DB.HHZ0121Row _HHZ0121Row)
        {
            // Any industry code outside 1 to 3 falls back to row 2 (その他); for example, C101 = 0
            // gives index 2.
            int kubun_ = _HHZ0121Row.C101 >= 1 && _HHZ0121Row.C101 <= 3 ? _HHZ0121Row.C101 - 1 : 2;
            // Employees give at most stage 4, 2, 1 or 0, never 3; for example, 30 employees gives
            // 2, which caps the asset stage at 中会社（0.75）.
            int jyugyoin_ = _HHZ0121Row.C102 > 35 ? 4 : _HHZ0121Row.C102 > 20 ? 2 : _HHZ0121Row.C102 > 5 ? 1 : 0;
            // With kubun 0 and assets of 450,000,000, Dankai passes 70M, 200M and 400M and returns
            // 3; min(3, 2) gives 2.
            int sisan_ = Math.Min(Dankai(_HHZ0121Row.C103, _SisanBand[kubun_]), jyugyoin_);
            // 70 or more employees forces 大会社; otherwise the larger of the two stages wins, e.g.
            // turnover 800,000,000 in kubun 0 gives 3, and max(2, 3) = 3 → 中会社（0.90）.
            int dankai_ = _HHZ0121Row.C102 >= 70 ? 4 : Math.Max(sisan_, Dankai(_HHZ0121Row.C104, _TorihikiBand[kubun_]));
            _HHZ0121Row.C401 = _Kibo[dankai_];
        }

        /// <summary>
        /// Counts how many ascending thresholds the value reaches, so the result runs from 0 to
        /// band_.Length; a value equal to a threshold counts as reaching it.
        /// </summary>
        private static int Dankai(decimal value_, decimal[] band_)
        {
            int dankai_ = 0;
            while (dankai_ < band_.Length && value_ >= band_[dankai_]) dankai_++;
            return dankai_;
        }

        /// <summary>
        /// Lの割合 (大会社 1、小会社 0)
        /// </summary>
        private static decimal Lwariai(DB.HHZ0121Row _HHZ0121Row)
        {
            // Matches the exact labels from _Kibo; 小会社 and any other text fall through to 0.
            switch (_HHZ0121Row.C401)
            {
                case "大会社": return 1M;
                case "中会社（0.90）": return 0.90M;
                case "中会社（0.75）": return 0.75M;
                case "中会社（0.60）": return 0.60M;
            }
            return 0M;
        }

        #endregion

        #region 第2表 特定の評価会社の判定

        /// <summary>
        /// 比準要素数１・株式保有特定会社・開業後３年未満 (比準要素数０)・開業前又は休業中・清算中の判定 (C800)。
        /// C410・C610・C620 は利用者の入力 (2 が該当)。
        /// </summary>
        private void RowCalculate_HHZ0201Row(DataManager D, DB.HHZ0101Row _HHZ0101Row, DB.HHZ0121Row _HHZ0121Row
            , DB.HHZ0201Row _HHZ0201Row, DB.HHZ0401Row _HHZ0401Row, DB.HHZ0501Row _HHZ0501Row, int Case_)
        {
            //(1) 比準要素数１の会社 (直前期末・直前々期末の Ⓑ Ⓒ Ⓓ)
            _HHZ0201Row.C101 = _HHZ0401Row.C511; _HHZ0201Row.C102 = _HHZ0401Row.C512; _HHZ0201Row.C103 = _HHZ0401Row.C513;
            _HHZ0201Row.C111 = _HHZ0401Row.C521; _HHZ0201Row.C112 = _HHZ0401Row.C522; _HHZ0201Row.C113 = _HHZ0401Row.C523;
            // C202 and C203 count how many of the three elements are zero in each period, from 0
            // to 3.
            _HHZ0201Row.C202 = (_HHZ0201Row.C101 == 0 ? 1 : 0) + (_HHZ0201Row.C102 == 0 ? 1 : 0) + (_HHZ0201Row.C103 == 0 ? 1 : 0);
            _HHZ0201Row.C203 = (_HHZ0201Row.C111 == 0 ? 1 : 0) + (_HHZ0201Row.C112 == 0 ? 1 : 0) + (_HHZ0201Row.C113 == 0 ? 1 : 0);
            // For example, C101 = 0, C102 = 0 and C103 = 5 give C202 = 2, and with C203 = 3 the
            // company is one-element (2).
            _HHZ0201Row.C220 = _HHZ0201Row.C202 == 2 && _HHZ0201Row.C203 >= 2 ? 2 : 1;

            //(2) 株式保有特定会社 (株式等の価額 ÷ 総資産価額、相続税評価額)
            _HHZ0201Row.C302 = _HHZ0501Row.C102;
            _HHZ0201Row.C303 = _HHZ0501Row.C312;
            // A zero total asset value gives 0 rather than dividing by zero; with shares of 60
            // against assets of 100 the ratio is 60, which is 50 or more.
            _HHZ0201Row.C301 = _HHZ0201Row.C302 == 0 ? 0 : Utl.RoundDown(_HHZ0201Row.C303 / _HHZ0201Row.C302 * 100, -1);
            _HHZ0201Row.C1219 = _HHZ0201Row.C301 >= 50 ? "該当" : "非該当";

            //(4) 比準要素数０の会社 (直前期末の Ⓑ Ⓒ Ⓓ)
            _HHZ0201Row.C501 = _HHZ0201Row.C101; _HHZ0201Row.C502 = _HHZ0201Row.C102; _HHZ0201Row.C503 = _HHZ0201Row.C103;
            // All three elements zero at the prior period-end marks the zero-element case.
            _HHZ0201Row.C710 = _HHZ0201Row.C202 == 3 ? 2 : 1;

            // The checks run in priority order, so a company in liquidation with a 60% share ratio
            // is still classed as 清算中の会社.
            if (_HHZ0201Row.C620 == 2) { _HHZ0201Row.C800 = "清算中の会社"; }
            else if (_HHZ0201Row.C610 == 2) { _HHZ0201Row.C800 = "開業前又は休業中の会社"; }
            else if (_HHZ0201Row.C410 == 2 || _HHZ0201Row.C710 == 2) { _HHZ0201Row.C800 = "開業後３年未満の会社"; }
            else if (_HHZ0201Row.C301 >= 50) { _HHZ0201Row.C800 = "株式保有特定会社"; }
            else if (_HHZ0201Row.C220 == 2) { _HHZ0201Row.C800 = "比準要素数１の会社"; }
            else { _HHZ0201Row.C800 = "一般の評価会社"; }
        }

        #endregion

        #region 第4表 類似業種比準価額

        /// <summary>
        /// 類似業種比準価額 (C700): A × ((Ⓑ/B + Ⓒ/C + Ⓓ/D) ÷ 3) × 斟酌率 (50円当たり) × (1株当たりの資本金等の額 ÷ 50円)。
        /// A・B・C・D は業種目 (C110) の RuijiH29.csv の行、株価 A は課税時期の月・前月・前々月・前年平均・以前2年間平均の最も低いもの。
        /// </summary>
        private void RowCalculate_HHZ0401Row(DataManager D, DB.HHZ0101Row _HHZ0101Row, DB.HHZ0121Row _HHZ0121Row
            , DB.HHZ0201Row _HHZ0201Row, DB.HHZ0401Row _HHZ0401Row, DB.HHZ0501Row _HHZ0501Row, int Case_)
        {
            // Issued shares minus C103; when the difference is zero, C501 is set to 0.
            decimal kabusu_ = _HHZ0401Row.C102 - _HHZ0401Row.C103;
            _HHZ0401Row.C501 = kabusu_ == 0 ? 0 : _HHZ0401Row.C101 / kabusu_;
            // C502 is the divisor used for every element below; when it is zero, every element
            // becomes 0.
            _HHZ0401Row.C502 = Utl.RoundDown(_HHZ0401Row.C101 / 50M, 0);
            decimal s50_ = _HHZ0401Row.C502;

            //直前期末 (直前期と直前々期) と直前々期末 (直前々期と直前々々期)
            _HHZ0401Row.C511 = s50_ == 0 ? 0 : Utl.RoundDown((_HHZ0401Row.C201 + _HHZ0401Row.C202) / 2 / s50_, -1);
            // Profit element: the lesser of C301 and the two-year average, floored at 0; C301 =
            // 100 and C302 = 40 give min(100, 70) = 70, and with C502 = 10 the result is 7.
            _HHZ0401Row.C512 = s50_ == 0 ? 0 : Math.Max(0, Utl.RoundDown(Math.Min(_HHZ0401Row.C301, (_HHZ0401Row.C301 + _HHZ0401Row.C302) / 2) / s50_, 0));
            // Net-asset element: C101 plus C401 per C502 unit, never negative.
            _HHZ0401Row.C513 = s50_ == 0 ? 0 : Math.Max(0, Utl.RoundDown((_HHZ0401Row.C101 + _HHZ0401Row.C401) / s50_, 0));
            // These three lines repeat the same rules one period earlier, using C202/C203,
            // C302/C303 and C402.
            _HHZ0401Row.C521 = s50_ == 0 ? 0 : Utl.RoundDown((_HHZ0401Row.C202 + _HHZ0401Row.C203) / 2 / s50_, -1);
            _HHZ0401Row.C522 = s50_ == 0 ? 0 : Math.Max(0, Utl.RoundDown(Math.Min(_HHZ0401Row.C302, (_HHZ0401Row.C302 + _HHZ0401Row.C303) / 2) / s50_, 0));
            _HHZ0401Row.C523 = s50_ == 0 ? 0 : Math.Max(0, Utl.RoundDown((_HHZ0401Row.C101 + _HHZ0401Row.C402) / s50_, 0));

            string[] ruiji_ = SozokCommonCls.GetRuijiFields(_HHZ0401Row.C110);
            // All four industry figures are reset so that a missing industry row leaves zeros
            // instead of stale values.
            _HHZ0401Row.C601 = _HHZ0401Row.C602 = _HHZ0401Row.C603 = _HHZ0401Row.C604 = 0;
            if (ruiji_ != null)
            {
                int mm_ = D["X_SOZOKUDAYmm"].I;
                // Fields 5 and 6 are always candidates, so the list is never empty when Min runs.
                List<decimal> kabuka_ = new List<decimal> { Ruiji(ruiji_, 5), Ruiji(ruiji_, 6) };
                // Months mm-2 to mm map to fields 6+m; months below 1 are skipped, so January adds
                // only field 7, while May adds fields 9, 10 and 11.
                for (int m = mm_ - 2; m <= mm_; m++)
                {
                    if (m >= 1 && m <= 12) kabuka_.Add(Ruiji(ruiji_, 6 + m));
                }
                _HHZ0401Row.C601 = kabuka_.Min();
                _HHZ0401Row.C602 = Ruiji(ruiji_, 2);
                _HHZ0401Row.C603 = Ruiji(ruiji_, 3);
                _HHZ0401Row.C604 = Ruiji(ruiji_, 4);
            }
            // An industry figure of zero adds 0 for that element, but the sum is still divided by
            // three.
            decimal hijyun_ = Hiritsu(_HHZ0401Row.C511, _HHZ0401Row.C602) + Hiritsu(_HHZ0401Row.C512, _HHZ0401Row.C603) + Hiritsu(_HHZ0401Row.C513, _HHZ0401Row.C604);
            _HHZ0401Row.C610 = Utl.RoundDown(hijyun_ / 3, -2);
            // Depends on C401 set by RowCalculate_HHZ0121Row; every 中会社 label, or any unexpected
            // text, gets 0.6.
            decimal sinsyaku_ = _HHZ0121Row.C401 == "大会社" ? 0.7M : _HHZ0121Row.C401 == "小会社" ? 0.5M : 0.6M;
            _HHZ0401Row.C620 = Utl.RoundDown(_HHZ0401Row.C601 * _HHZ0401Row.C610 * sinsyaku_, -1);
            // For example, C620 = 300 and C501 = 500 give 300 × 500 / 50 = 3000.
            _HHZ0401Row.C700 = Utl.RoundDown(_HHZ0401Row.C620 * _HHZ0401Row.C501 / 50M, 0);
        }

        /// <summary>
        /// Returns 0 for an index past the end or text that decimal.TryParse in the current culture
        /// rejects.
        /// </summary>
        private static decimal Ruiji(string[] fields_, int index_)
        {
            decimal value_;
            return index_ < fields_.Length && decimal.TryParse(fields_[index_], out value_) ? value_ : 0;
        }

        private static decimal Hiritsu(decimal kaisya_, decimal gyosyu_)
        {
            // A zero industry figure gives 0 instead of dividing by zero.
            return gyosyu_ == 0 ? 0 : Utl.RoundDown(kaisya_ / gyosyu_, -2);
        }

        #endregion

        #region 第5表 純資産価額

        /// <summary>
        /// 1株当たりの純資産価額 (C507): (相続税評価額の純資産 − 評価差額 × 37%) ÷ 発行済株式数。
        /// 資産は ① (イ 相続税評価額 C102、ロ 帳簿価額 C103)、負債は ② (C302・C303)、株式等は ③ (C312・C313)。
        /// 同族株主グループの議決権割合 (HHZ0101.C105) が 50% 以下なら 80% (C508、F1)。
        /// </summary>
        private void RowCalculate_HHZ0501Row(DataManager D, DB.HHZ0101Row _HHZ0101Row, DB.HHZ0121Row _HHZ0121Row
            , DB.HHZ0201Row _HHZ0201Row, DB.HHZ0301Row _HHZ0301Row, DB.HHZ0401Row _HHZ0401Row, DB.HHZ0501Row _HHZ0501Row, int Case_)
        {
            _HHZ0501Row.C501 = _HHZ0501Row.C102 - _HHZ0501Row.C302;
            _HHZ0501Row.C502 = _HHZ0501Row.C103 - _HHZ0501Row.C303;
            // The valuation gain is floored at 0, so book values above valuation values deduct no
            // tax.
            _HHZ0501Row.C503 = Math.Max(0, _HHZ0501Row.C501 - _HHZ0501Row.C502);
            // For example, C501 = 1000 and C502 = 600 give C503 = 400, C504 = 148 and C505 = 852.
            _HHZ0501Row.C504 = Utl.RoundDown(_HHZ0501Row.C503 * 法人税等割合, 0);
            _HHZ0501Row.C505 = _HHZ0501Row.C501 - _HHZ0501Row.C504;
            // Share count comes from HHZ0401 (C102 − C103), the same divisor used there for C501.
            _HHZ0501Row.C506 = _HHZ0401Row.C102 - _HHZ0401Row.C103;
            _HHZ0501Row.C507 = _HHZ0501Row.C506 == 0 ? 0 : Math.Max(0, Utl.RoundDown(_HHZ0501Row.C505 / _HHZ0501Row.C506, 0));
            // A voting share of exactly 50 still sets F1.
            _HHZ0501Row.F1 = _HHZ0101Row.C105 <= 50;
            // For example, C507 = 1000 with F1 set gives 800; without F1, C508 stays 0.
            _HHZ0501Row.C508 = _HHZ0501Row.F1 ? Utl.RoundDown(_HHZ0501Row.C507 * 0.8M, 0) : 0;
        }

        #endregion

        #region 第3表 一般の評価会社

        /// <summary>
        /// 一般の評価会社の1株当たりの価額 (C800): 会社規模ごとの原則的評価方式 (C310)、配当還元方式 (第1表の1の C210・C310 が 0) なら C660。
        /// 株式に関する権利 (C810～C840) の入力はなく 0 です。
        /// </summary>
        private void RowCalculate_HHZ0301Row(DataManager D, DB.HHZ0101Row _HHZ0101Row, DB.HHZ0121Row _HHZ0121Row
            , DB.HHZ0201Row _HHZ0201Row, DB.HHZ0301Row _HHZ0301Row, DB.HHZ0401Row _HHZ0401Row, DB.HHZ0501Row _HHZ0501Row)
        {
            // Only a general company gets values; for any other class every input below is 0.
            bool ippan_ = _HHZ0201Row.C800 == "一般の評価会社";
            decimal ruiji_ = ippan_ ? _HHZ0401Row.C700 : 0;
            _HHZ0301Row.C302 = ruiji_;
            _HHZ0301Row.C602 = ippan_ ? _HHZ0501Row.C507 : 0;
            _HHZ0301Row.C102 = ippan_ ? _HHZ0501Row.C508 : 0;
            // jyun_ is the 80% figure when F1 is set, otherwise the full per-share net assets.
            decimal jyun_ = _HHZ0501Row.F1 ? _HHZ0301Row.C102 : _HHZ0301Row.C602;
            decimal l_ = Lwariai(_HHZ0121Row);

            // Every branch field is reset so that only the chosen size branch holds values.
            _HHZ0301Row.C210 = _HHZ0301Row.C211 = _HHZ0301Row.C213 = _HHZ0301Row.C220 = 0;
            _HHZ0301Row.C221 = _HHZ0301Row.C222 = _HHZ0301Row.C223 = _HHZ0301Row.C230 = 0;
            if (l_ == 1)
            {
                // A large company compares the comparable-industry price with C602 and keeps the
                // lower.
                _HHZ0301Row.C210 = Math.Min(ruiji_, _HHZ0301Row.C602);
                _HHZ0301Row.C310 = _HHZ0301Row.C210;
            }
            else if (l_ > 0)
            {
                // Medium company: with L = 0.75, ruiji_ = 1000 and jyun_ = 1200, the result is 750
                // + 300 = 1050.
                _HHZ0301Row.C211 = Math.Min(ruiji_, jyun_) * l_;
                _HHZ0301Row.C213 = jyun_ * (1 - l_);
                _HHZ0301Row.C220 = Utl.RoundDown(_HHZ0301Row.C211 + _HHZ0301Row.C213, 0);
                _HHZ0301Row.C310 = _HHZ0301Row.C220;
            }
            else
            {
                _HHZ0301Row.C221 = jyun_;
                _HHZ0301Row.C222 = ruiji_ * 0.5M;
                _HHZ0301Row.C223 = jyun_ * 0.5M;
                // Small company: with ruiji_ = 1000 and jyun_ = 1200 the blend is 1100, and it is
                // never above jyun_.
                _HHZ0301Row.C230 = Math.Min(jyun_, Utl.RoundDown(_HHZ0301Row.C222 + _HHZ0301Row.C223, 0));
                _HHZ0301Row.C310 = _HHZ0301Row.C230;
            }
            // Runs even for non-general companies; then C310 is 0, so a non-negative C521 gives a
            // C660 of 0.
            Haitokangen(_HHZ0101Row, _HHZ0301Row, _HHZ0401Row, _HHZ0301Row.C310);

            // A non-general company gives 0; if either HHZ0101 C210 or C310 is zero, the
            // dividend-based C660 replaces C310.
            _HHZ0301Row.C800 = !ippan_ ? 0 : (_HHZ0101Row.C210 == 0 || _HHZ0101Row.C310 == 0) ? _HHZ0301Row.C660 : _HHZ0301Row.C310;
            _HHZ0301Row.C810 = _HHZ0301Row.C820 = _HHZ0301Row.C830 = _HHZ0301Row.C840 = 0;
        }

        /// <summary>
        /// 配当還元価額 (第3表の2): 50円当たりの年配当金額 (2年の平均、2円50銭未満は2円50銭) ÷ 10% × (1株当たりの資本金等の額 ÷ 50円)、
        /// 原則的評価方式の価額 gensoku_ を超えるときは gensoku_ (C660)。第1表の1の C210・C310 がどちらも 0 でなければ 0。
        /// </summary>
        private static void Haitokangen(DB.HHZ0101Row _HHZ0101Row, DB.HHZ0301Row _HHZ0301Row, DB.HHZ0401Row _HHZ0401Row, decimal gensoku_)
        {
            // The fields are zeroed first so an early return leaves no earlier results.
            _HHZ0301Row.C501 = _HHZ0301Row.C503 = _HHZ0301Row.C521 = _HHZ0301Row.C523 = _HHZ0301Row.C541 = _HHZ0301Row.C660 = 0;
            if (_HHZ0101Row.C210 != 0 && _HHZ0101Row.C310 != 0) return;
            _HHZ0301Row.C501 = (_HHZ0401Row.C201 + _HHZ0401Row.C202) / 2;
            // The result is at least 2.5; a zero C502 also gives 2.5.
            _HHZ0301Row.C503 = Math.Max(2.5M, _HHZ0401Row.C502 == 0 ? 0 : Utl.RoundDown(_HHZ0301Row.C501 / _HHZ0401Row.C502, -1));
            // For example, C503 = 5 and C501 = 50 give 5 / 0.1 × 50 / 50 = 50.
            _HHZ0301Row.C521 = Utl.RoundDown(_HHZ0301Row.C503 / 0.1M * _HHZ0401Row.C501 / 50M, 0);
            _HHZ0301Row.C523 = gensoku_;
            // Capped by the principle value; 50 against a cap of 40 gives 40.
            _HHZ0301Row.C541 = Math.Min(_HHZ0301Row.C521, _HHZ0301Row.C523);
            _HHZ0301Row.C660 = _HHZ0301Row.C541;
        }

        #endregion

        #region 第6表～第8表 特定の評価会社

        /// <summary>
        /// 特定の評価会社の1株当たりの価額 (C800)。純資産価額 (C110、80% は開業前又は休業中を除く) を基に、
        /// 比準要素数１は 類似業種比準価額 × 0.25 + 純資産価額 × 0.75 (低い方)、株式保有特定会社は S1 + S2 (第7表・第8表、低い方。2回目)。
        /// 清算中の会社は利用者が入れた清算分配見込額の現在価値 (C101)。配当還元方式なら C500。
        /// </summary>
        private void RowCalculate_HHZ0601Row(DataManager D, DB.HHZ0101Row _HHZ0101Row, DB.HHZ0121Row _HHZ0121Row
            , DB.HHZ0201Row _HHZ0201Row, DB.HHZ0301Row _HHZ0301Row, DB.HHZ0401Row _HHZ0401Row, DB.HHZ0501Row _HHZ0501Row
            , DB.HHZ0601Row _HHZ0601Row, DB.HHZ0701Row _HHZ0701Row, DB.HHZ0801Row _HHZ0801Row, int Case_)
        {
            string kaisya_ = _HHZ0201Row.C800;
            bool tokutei_ = kaisya_ != "一般の評価会社";
            // The pre-opening or dormant class uses the full C507 even when F1 would otherwise
            // choose the 80% figure.
            _HHZ0601Row.C110 = !tokutei_ ? 0 : _HHZ0501Row.F1 && kaisya_ != "開業前又は休業中の会社" ? _HHZ0501Row.C508 : _HHZ0501Row.C507;
            _HHZ0601Row.C120 = kaisya_ == "比準要素数１の会社" ? _HHZ0401Row.C700 : 0;
            // For example, C120 = 800 and C110 = 1200 give 200 + 900 = 1100.
            _HHZ0601Row.C130 = _HHZ0601Row.C120 == 0 ? 0 : Utl.RoundDown(_HHZ0601Row.C120 * 0.25M + _HHZ0601Row.C110 * 0.75M, 0);
            // S1 + S2 is used only when Case_ is 2 and both rows are supplied, so
            // RowCalculate_HHZ0701Row and RowCalculate_HHZ0801Row must have run by then.
            _HHZ0601Row.C140 = Case_ == 2 && kaisya_ == "株式保有特定会社" && _HHZ0701Row != null && _HHZ0801Row != null ? _HHZ0701Row.C100 + _HHZ0801Row.C100 : 0;

            // Zero alternatives are ignored, so the lowest non-zero candidate wins; C110 = 1200
            // and C130 = 1100 give 1100.
            decimal gensoku_ = _HHZ0601Row.C110;
            if (_HHZ0601Row.C130 != 0) gensoku_ = Math.Min(gensoku_, _HHZ0601Row.C130);
            if (_HHZ0601Row.C140 != 0) gensoku_ = Math.Min(gensoku_, _HHZ0601Row.C140);
            // Liquidation replaces every alternative with the C101 entered by the user.
            if (kaisya_ == "清算中の会社") gensoku_ = _HHZ0601Row.C101;
            _HHZ0601Row.C300 = tokutei_ ? gensoku_ : 0;

            _HHZ0601Row.C500 = 0;
            if (tokutei_ && kaisya_ != "清算中の会社" && kaisya_ != "開業前又は休業中の会社" && (_HHZ0101Row.C210 == 0 || _HHZ0101Row.C310 == 0))
            {
                // This overwrites the HHZ0301Row dividend fields, now capped by C300 instead of
                // the general-company value.
                Haitokangen(_HHZ0101Row, _HHZ0301Row, _HHZ0401Row, _HHZ0601Row.C300);
                _HHZ0601Row.C500 = _HHZ0301Row.C660;
            }
            // Because C500 is capped at C300, a non-zero dividend value never exceeds the
            // principle value.
            _HHZ0601Row.C800 = _HHZ0601Row.C500 != 0 ? _HHZ0601Row.C500 : _HHZ0601Row.C300;
            _HHZ0601Row.C810 = _HHZ0601Row.C820 = _HHZ0601Row.C830 = _HHZ0601Row.C840 = 0;
        }

        /// <summary>
        /// 第7表 S1 (C100): 株式等とその評価差額を除いた純資産価額 ÷ 発行済株式数。類似業種比準価額の修正 (ⓑⓒⓓ) は入力がなく含みません。
        /// </summary>
        private void RowCalculate_HHZ0701Row(DataManager D, DB.HHZ0101Row _HHZ0101Row, DB.HHZ0121Row _HHZ0121Row
            , DB.HHZ0201Row _HHZ0201Row, DB.HHZ0301Row _HHZ0301Row, DB.HHZ0401Row _HHZ0401Row, DB.HHZ0501Row _HHZ0501Row
            , DB.HHZ0601Row _HHZ0601Row, DB.HHZ0701Row _HHZ0701Row)
        {
            // Subtracts the shares and liabilities from the inheritance-tax values, leaving the
            // other net assets.
            decimal sozoku_ = _HHZ0501Row.C102 - _HHZ0501Row.C312 - _HHZ0501Row.C302;
            decimal bokka_ = _HHZ0501Row.C103 - _HHZ0501Row.C313 - _HHZ0501Row.C303;
            decimal jyun_ = sozoku_ - Utl.RoundDown(Math.Max(0, sozoku_ - bokka_) * 法人税等割合, 0);
            // C506 comes from RowCalculate_HHZ0501Row, so that method must run first; zero shares
            // or a negative result give 0.
            _HHZ0701Row.C100 = _HHZ0501Row.C506 == 0 ? 0 : Math.Max(0, Utl.RoundDown(jyun_ / _HHZ0501Row.C506, 0));
        }

        /// <summary>
        /// 第8表 S2 (C100): (株式等の相続税評価額 − その評価差額 × 37%) ÷ 発行済株式数。
        /// </summary>
        private void RowCalculate_HHZ0801Row(DataManager D, DB.HHZ0101Row _HHZ0101Row, DB.HHZ0121Row _HHZ0121Row
            , DB.HHZ0201Row _HHZ0201Row, DB.HHZ0301Row _HHZ0301Row, DB.HHZ0401Row _HHZ0401Row, DB.HHZ0501Row _HHZ0501Row
            , DB.HHZ0601Row _HHZ0601Row, DB.HHZ0701Row _HHZ0701Row, DB.HHZ0801Row _HHZ0801Row)
        {
            // For example, C312 = 1000 and C313 = 400 give a difference of 600, tax of 222 and
            // 778.
            decimal jyun_ = _HHZ0501Row.C312 - Utl.RoundDown(Math.Max(0, _HHZ0501Row.C312 - _HHZ0501Row.C313) * 法人税等割合, 0);
            // Zero shares give 0, as in S1.
            _HHZ0801Row.C100 = _HHZ0501Row.C506 == 0 ? 0 : Utl.RoundDown(jyun_ / _HHZ0501Row.C506, 0);
        }

        #endregion
    }
}
