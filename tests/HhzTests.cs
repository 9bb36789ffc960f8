/*
 * Builds one company (C1 = 1) per test on a fresh return. NewCompany adds a row to HTOTIK1, opens
 * and closes Table_HHZ000, then Enter writes the holders and figures through Set and the HHZ050
 * item keys. The tests read results back with Get. Variants change shares, dividends, profit or
 * the size inputs and compare the computed prices and classifications with the hand calculation in
 * each test's summary. The last test prints the forms.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Hand.Fendevio;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// 取引相場のない株式の評価明細書 (HHZ000): 画面 (Table_HHZ000) で会社を作り、画面と同じく項目・行を直して
    /// (InvokeEvent が true のまま、CalculateMain が計算する) 1株当たりの価額を手で求めた値と比べます。
    /// 業種目は RuijiH29.csv の見本の行「その他の産業」(B 5.0、C 25、D 250、株価 A は 5月の課税時期で 290)。
    /// </summary>
    public class HhzTests
    {
        /// <summary>
        /// The C1 key every Select in this class filters on; only one company is built per return.
        /// </summary>
        private const int 会社 = 1;

        /// <summary>
        /// 平成29年5月10日相続開始。その他の業種、従業員 10 人、総資産 1億円、取引金額 1.5億円 (中会社 L=0.60)。
        /// 資本金等 1,000万円・20,000 株 (1株当たり 500 円、50円換算 200,000 株)、配当 各期 100万円、利益 800万円・600万円・600万円、
        /// 利益積立金 5,000万円。資産 1.2億円 (帳簿 1億円)、負債 4,000万円。株主は納税義務者 1 人で全株 (shares_ を変えるときは他の株主)。
        /// </summary>
        private static DataManager NewCompany(decimal own_ = 20000, decimal other_ = 0, decimal dividend_ = 1000000, decimal profit_ = 8000000)
        {
            DataManager D = CalculationTests.NewReturn();
            // Reads RuijiH29.csv, whose row その他の産業 the 類似 calculation uses.
            SozokCommonCls.ReadRuijiFields("Hand.Fendevio.Sozok29.RuijiH29.csv");

            DB db = (DB)D.T;
            DB.HTOTIK1Row hyoka = db.HTOTIK1.NewHTOTIK1Row();
            hyoka.C1 = 会社;
            hyoka.C3 = 5;
            db.HTOTIK1.AddHTOTIK1Row(hyoka);
            // Set and Get index the first C1 = 1 row of HHZ0121, HHZ0401 and other tables, so
            // those rows must exist once the screen object is disposed.
            new Table_HHZ000(D, 会社).Dispose();
            Enter(D, own_, other_, dividend_, profit_);
            return D;
        }

        /// <summary>
        /// 画面で開いた会社 (C1 = 1) に NewCompany の数字を入れます。
        /// </summary>
        internal static void Enter(DataManager D, decimal own_ = 20000, decimal other_ = 0, decimal dividend_ = 1000000, decimal profit_ = 8000000)
        {
            AddHolder(D, 1, own_, "納");
            // A second holder is added only when other_ is not 0, and it has an empty group.
            if (other_ != 0) AddHolder(D, 2, other_, string.Empty);
            Set(D, "HHZ0121", "C101", 3);
            Set(D, "HHZ0121", "C102", 10M);
            Set(D, "HHZ0121", "C103", 100000000M);
            Set(D, "HHZ0121", "C104", 150000000M);
            // The 業種目 name must match the CSV row read in NewCompany.
            Set(D, "HHZ0401", "C110", "その他の産業");
            Set(D, "HHZ0401", "C101", 10000000M);
            Set(D, "HHZ0401", "C102", 20000M);
            // The same dividend goes into all three periods.
            foreach (string c in new[] { "C201", "C202", "C203" }) Set(D, "HHZ0401", c, dividend_);
            Set(D, "HHZ0401", "C301", profit_);
            // A negative profit_ is used for all three years, giving the loss case; otherwise the
            // two earlier years are 6,000,000 each.
            Set(D, "HHZ0401", "C302", profit_ < 0 ? profit_ : 6000000M);
            Set(D, "HHZ0401", "C303", profit_ < 0 ? profit_ : 6000000M);
            Set(D, "HHZ0401", "C401", 50000000M);
            Set(D, "HHZ0401", "C402", 50000000M);
            // These four items carry NewCompany's assets of 120,000,000 and 100,000,000 and debts
            // of 40,000,000.
            D["HHZ050_T_1_1_1"].C = 120000000M;
            D["HHZ050_T_1_1_2"].C = 100000000M;
            D["HHZ050_T_1_1_4"].C = 40000000M;
            D["HHZ050_T_1_1_5"].C = 40000000M;
        }

        private static void AddHolder(DataManager D, int no_, decimal shares_, string group_)
        {
            DataRow[] rows = D.T.Tables["HHZ0102"].Select("C1=" + 会社 + " AND C3=" + no_);
            // Reuses the holder row with the same C3 if there is one, so Enter can run again on an
            // opened company; otherwise a new row is made.
            DataRow row = rows.Length > 0 ? rows[0] : D.T.Tables["HHZ0102"].NewRow();
            row["C1"] = 会社;
            row["C3"] = no_;
            row["C11"] = "株主" + no_;
            row["C18"] = group_;
            // Only a holder with a group gets 筆 in C19.
            row["C19"] = group_ == string.Empty ? string.Empty : "筆";
            if (rows.Length == 0) D.T.Tables["HHZ0102"].Rows.Add(row);
            // The share count is written last, after the row is in HHZ0102.
            row["C15"] = shares_;
        }

        private static void Set(DataManager D, string table_, string column_, object value_)
        {
            // Index 0 is read without a check, so a company with no row in that table throws.
            D.T.Tables[table_].Select("C1=" + 会社)[0][column_] = value_;
        }

        private static object Get(DataManager D, string table_, string column_)
        {
            return D.T.Tables[table_].Select("C1=" + 会社)[0][column_];
        }

        /// <summary>
        /// 類似: Ⓑ 5.0/5.0 = 1.00、Ⓒ 35/25 = 1.40 (利益は 800万円と2年平均 700万円の低い方)、Ⓓ 300/250 = 1.20 → 1.20、
        /// 290 × 1.20 × 0.6 = 208.8 円 × 10 = 2,088 円。純資産: (8,000万 − 2,000万 × 37%) ÷ 20,000 = 3,630 円。
        /// 中会社 0.60: 2,088 × 0.6 + 3,630 × 0.4 = 2,704.8 → 2,704 円。
        /// </summary>
        [Fact]
        public void 中会社は類似業種比準価額と純資産価額をLの割合で併用する()
        {
            DataManager D = NewCompany();

            Assert.Equal("中会社（0.60）", Get(D, "HHZ0121", "C401"));
            Assert.Equal("一般の評価会社", Get(D, "HHZ0201", "C800"));
            Assert.Equal(2088M, Get(D, "HHZ0401", "C700"));
            Assert.Equal(3630M, Get(D, "HHZ0501", "C507"));
            Assert.Equal(2704M, Get(D, "HHZ0301", "C800"));
            Assert.Equal("2704", Get(D, "HHZ0101", "C8120"));
            Assert.Equal(1M, Get(D, "HHZ0KN1", "C24"));
        }

        /// <summary>
        /// その他の業種で総資産 5億円: 従業員 36 人は中会社 0.90、35 人は 0.75 (35人以下は 0.90 に入らない)、70 人は大会社。
        /// </summary>
        [Fact]
        public void 会社規模は従業員数35人と70人で分かれる()
        {
            DataManager D = NewCompany();
            // With C104 at 0, only C102, the employee count, changes between the three asserts.
            Set(D, "HHZ0121", "C103", 500000000M);
            Set(D, "HHZ0121", "C104", 0M);
            Set(D, "HHZ0121", "C102", 36M);
            Assert.Equal("中会社（0.90）", Get(D, "HHZ0121", "C401"));
            Set(D, "HHZ0121", "C102", 35M);
            Assert.Equal("中会社（0.75）", Get(D, "HHZ0121", "C401"));
            Set(D, "HHZ0121", "C102", 70M);
            Assert.Equal("大会社", Get(D, "HHZ0121", "C401"));
        }

        /// <summary>
        /// 無配・欠損 (Ⓑ Ⓒ が直前期末・直前々期末とも 0、Ⓓ だけ) は比準要素数１の会社。類似 (0 + 0 + 1.20) ÷ 3 = 0.40、
        /// 290 × 0.40 × 0.6 = 69.6 円 × 10 = 696 円。696 × 0.25 + 3,630 × 0.75 = 2,896.5 → 2,896 円 (第6表)。
        /// </summary>
        [Fact]
        public void 比準要素数１の会社は類似の25パーセントと純資産の75パーセント()
        {
            DataManager D = NewCompany(dividend_: 0M, profit_: -1000000M);

            // No dividend and a loss in all three years leave only Ⓓ.
            Assert.Equal("比準要素数１の会社", Get(D, "HHZ0201", "C800"));
            Assert.Equal(2896M, Get(D, "HHZ0601", "C800"));
            // The price is on 第6表 (HHZ0601), so 第3表's C800 stays 0.
            Assert.Equal(0M, Get(D, "HHZ0301", "C800"));
            Assert.Equal("2896", Get(D, "HHZ0101", "C8120"));
        }

        /// <summary>
        /// 納税義務者のグループが 40% (50% 以下): 純資産価額は 3,630 × 80% = 2,904 円。2,088 × 0.6 + 2,904 × 0.4 = 2,414.4 → 2,414 円。
        /// </summary>
        [Fact]
        public void 同族株主グループが50パーセント以下なら純資産価額の80パーセント()
        {
            DataManager D = NewCompany(own_: 8000M, other_: 12000M);

            // F1 is set when the group holds 8,000 of 20,000 shares, 40%.
            Assert.True((bool)Get(D, "HHZ0501", "F1"));
            Assert.Equal(2904M, Get(D, "HHZ0501", "C508"));
            Assert.Equal(2414M, Get(D, "HHZ0301", "C800"));
        }

        /// <summary>
        /// 納税義務者のグループが 10% (同族株主のいない会社で 15% 未満、C41 = 1) は配当還元方式。
        /// 年配当 40万円 ÷ 200,000 株 = 2円 → 2円50銭、2.5 ÷ 10% × 500 ÷ 50 = 250 円。
        /// </summary>
        [Fact]
        public void 配当還元方式の年配当金額は2円50銭を下限とする()
        {
            DataManager D = NewCompany(own_: 2000M, other_: 18000M, dividend_: 400000M);
            Set(D, "HHZ0101", "C41", 1M);

            // C210 is 0, and C503 is raised from 2.00 to the 2.50 floor.
            Assert.Equal(0M, Get(D, "HHZ0101", "C210"));
            Assert.Equal(2.5M, Get(D, "HHZ0301", "C503"));
            Assert.Equal(250M, Get(D, "HHZ0301", "C800"));
        }

        /// <summary>
        /// 評価した会社の印刷 (画面のタブの帳票 ID、PrintHHZ0KN): 一般の評価会社なので第1表の1～第5表が並び、
        /// 第3表に1株当たりの価額、第1表の2に会社規模が印字されます。
        /// </summary>
        [Fact]
        public void 評価した会社の明細書は各表に価額を印字する()
        {
            DataManager D = NewCompany();

            var printClass = PrintTests.Load("PrintHHZ0KN", "HHZ030", D);
            // Selects the company whose C1 is 会社.
            printClass.SetSelectedItems(new List<string> { "C1=" }, new List<int> { 会社 });
            int images;
            var pages = PrintTests.Preview(printClass, out images);
            // Six forms in this order, so pages[1] is HHZ012 and pages[3] is HHZ030.
            Assert.Equal(new[] { "HHZ010", "HHZ012", "HHZ020", "HHZ030", "HHZ040", "HHZ050" }, pages.Select(p => p.ID).ToArray());
            Assert.Equal("中会社（0.60）", pages[1]["HHZ012_D_1_C401"].Single());
            // The price is printed with a thousands separator, so 2704 appears as 2,704.
            Assert.Contains("2,704", pages[3]["HHZ030_D_1_C800"].Single());
        }
    }
}
