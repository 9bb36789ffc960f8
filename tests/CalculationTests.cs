/*
 * Builds inheritance tax returns in a DataManager wired to CalculateMain, enters heirs, assets,
 * insurance, gifts and tax additions as table rows, and checks the values the calculation writes
 * back into the form tables. NewReturn sets the basic fields, NewCase adds three heirs on top of
 * it, and AddAsset or direct row inserts then make each case; JobCase is also used by the print
 * tests. No test calls a calculate step: the assertions read results right after the input.
 * Lookups such as IsS010001Row find an heir's rows by heir code, so an heir must be added before
 * any asset or row names it.
 */
using System.Data;
using System.Linq;
using Hand.Fendevio;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// 申告書の計算を、画面と同じつなぎ方 (FormMain の DataManager と CalculateMain) で確かめます。
    /// どの入力も InvokeEvent が true のまま行・項目を変えるので、計算は画面と同じく変更そのものから走ります。
    /// </summary>
    public class CalculationTests
    {
        /// <summary>
        /// Item names use full-width spaces so they match the stored item and summary texts
        /// exactly.
        /// </summary>
        private const string 宅地 = "宅　　　　地";
        private const string 全て = "全　　　　て";
        /// <summary>
        /// Heir codes written to KSOZK11.C2 by AddHeir and passed to the IsS010001Row and similar
        /// lookups.
        /// </summary>
        internal const int 妻 = 2, 長男 = 3, 孫養子 = 4;

        #region 入力 (画面の代わり)

        /// <summary>
        /// 基本情報 (確定、平成29年5月10日相続開始、あん分割合は小数点以下2桁) だけの、計算をつないだ申告書。
        /// </summary>
        internal static DataManager NewReturn()
        {
            DataManager D = new DataManager();
            D.DataSet = new DB();
            // The delegates are set before DBChangeEventEntry, so each field set below already
            // goes through the calculation.
            D.calculateAllExecute = CalculateMain.AllExecute;
            D.calculatePartExecute = CalculateMain.ZeirishiCalcExecute;
            D.DBChangeEventEntry();

            D["X_SHINKOKUKUBUN"].S = "確定";
            D["X_SOZOKUDAYera"].S = "平成";
            D["X_SOZOKUDAYyy"].I = 29;
            D["X_SOZOKUDAYmm"].I = 5;
            D["X_SOZOKUDAYdd"].I = 10;
            // Two decimal places for the apportionment ratio, which yields the 0.50 / 0.30 / 0.20
            // and 0.24 / 0.25 / 0.51 ratios the tests expect.
            D["KKIHON_T_1_1_2"].I = 2;
            CalculateDefault.DefaultKSOZK1_SUM(D);
            // AddAsset depends on the SZAIRI1 rows made here: it takes the first one that has the
            // asset kind and matches SZAIRI1_Where1.
            CalculateDefault.MakeDefult_SZAIRI1(D);
            return D;
        }

        /// <summary>
        /// 基本情報 (NewReturn) と、相続人等 3 人 (妻 1/2、長男 1/4、孫の養子 1/4、いずれも法定相続人) の申告書。
        /// </summary>
        private static DataManager NewCase()
        {
            DataManager D = NewReturn();
            // c1 is the row order (1 to 3) and c2 the heir code; the shares 1/2 + 1/4 + 1/4 add up
            // to 1.
            AddHeir(D, 1, 妻, "相続　花子", "妻", true, 1, 2);
            AddHeir(D, 2, 長男, "相続　一郎", "長男", false, 1, 4);
            AddHeir(D, 3, 孫養子, "相続　太郎", "養子（孫）", false, 1, 4);
            return D;
        }

        /// <summary>
        /// 相続人等の画面の 1 行: 続柄 C26、配偶者 C27=0、法定相続分 C30/C31。「該当・非該当」の欄 (0 が該当) はどれも非該当:
        /// C34 (該当なら法定相続分なし)、C35 (該当なら生命保険金の非課税なし)、納税猶予 C39/C40/C47/C49、延納 C41、承継 C1001。
        /// </summary>
        private static void AddHeir(DataManager D, int c1, int c2, string name, string zokugara, bool spouse, int bunshi, int bunbo)
        {
            DB.KSOZK11Row row = ((DB)D.T).KSOZK11.NewKSOZK11Row();
            row.VIEWIDX = c1 + 1;
            row.C1 = c1;
            row.C2 = c2;
            row.C11 = name;
            row.C26 = zokugara;
            row.C27 = spouse ? 0 : 1;
            row.C30 = bunshi;
            row.C31 = bunbo;
            row.C34 = row.C35 = row.C41 = row.C1001 = 1;
            row.C39 = row.C40 = row.C47 = row.C49 = 1;
            ((DB)D.T).KSOZK11.AddKSOZK11Row(row);
        }

        /// <summary>
        /// 財産の画面: 種類 kind の空き行に細目と価額を入れ、取得者ごとの行 (SZAKYO1、WZAKYO1 の書き戻しと同じ列) を作ります。
        /// 取得者の価額 C219 と未分割の残り C213 は計算が求めます。
        /// </summary>
        private static void AddAsset(DataManager D, int kind, string item, decimal value, params (int heir, decimal amount)[] acquirers)
        {
            DB db = (DB)D.T;
            // Of the matching rows the one with the lowest C3 is used; if none match, indexing [0]
            // throws IndexOutOfRangeException.
            DB.SZAIRI1Row asset = (DB.SZAIRI1Row)db.SZAIRI1.Select("C2=" + kind + " AND " + SozokCommonCls.SZAIRI1_Where1, "C3")[0];
            asset.C101 = item;
            asset.C124 = value;
            // With no acquirers no SZAKYO1 rows are made and the asset stays wholly undivided, as
            // the undivided-property test uses.
            for (int i = 0; i < acquirers.Length; i++)
            {
                // The heir must already exist; its row supplies the number, code and name copied
                // below.
                DB.KSOZK11Row heir = CalculateCommon.IsKSOZK11Row(D, acquirers[i].heir);
                DB.SZAKYO1Row row = db.SZAKYO1.NewSZAKYO1Row();
                // Numbering continues across assets: in JobCase the land's acquirer is 1 and the
                // deposit's two acquirers are 2 and 3.
                row.VIEWIDX = row.C1 = db.SZAKYO1.Rows.Count + 1;
                row.C2 = asset.C1;
                row.C3 = asset.C2;
                row.C4 = asset.C3;
                // One-based order of the acquirer within this asset.
                row.C5 = i + 1;
                row.C6 = asset.C101;
                row.C101 = heir.C1;
                row.C102 = heir.C2;
                row.C111 = heir.C11;
                // Only the entered amount is set; the calculated columns are left for the
                // calculation.
                row.C215 = acquirers[i].amount;
                db.SZAKYO1.AddSZAKYO1Row(row);
            }
        }

        /// <summary>
        /// 一つの申告: 宅地 50,005,400 円を妻、預貯金 50,006,600 円を長男 30,003,700 円・孫養子 20,002,900 円。
        /// </summary>
        internal static DataManager JobCase()
        {
            DataManager D = NewCase();
            AddAsset(D, 1, 宅地, 50005400m, (妻, 50005400m));
            // 30,003,700 + 20,002,900 = 50,006,600, so the whole deposit is divided and nothing is
            // left undivided.
            AddAsset(D, 5, "現金預貯金", 50006600m, (長男, 30003700m), (孫養子, 20002900m));
            return D;
        }

        private static DB.S010001Row S010001(DataManager D, int heir) { return CalculateCommon.IsS010001Row(D, heir); }

        /// <summary>
        /// Rows whose C10 is 0 are left out; sorting by C10 gives the order of the expected arrays,
        /// spouse first, then eldest son.
        /// </summary>
        private static DB.S090002Row[] Recipients(DataManager D) { return ((DB)D.T).S090002.Select("C10<>0", "C10").Cast<DB.S090002Row>().ToArray(); }

        #endregion

        /// <summary>
        /// 手計算 (平成29年、速算表は平成27年以後の 8 段階):
        ///   課税価格 (千円未満切捨て)  妻 50,005,000  長男 30,003,000  孫養子 20,002,000  合計 100,010,000
        ///   基礎控除 3,000万 + 600万 × 3 人 = 4,800万 → 課税遺産総額 52,010,000
        ///   法定相続分に応ずる取得金額 (千円未満切捨て) と税額:
        ///     妻 1/2 26,005,000 × 15% − 50万 = 3,400,750
        ///     子 1/4 13,002,500 → 13,002,000 × 15% − 50万 = 1,450,300 (2 人)
        ///   相続税の総額 6,301,350 → 百円未満切捨て 6,301,300
        ///   あん分割合 0.50 / 0.30 / 0.20 (割り切れる)、算出税額 3,150,650 / 1,890,390 / 1,260,260
        /// </summary>
        [Fact]
        public void 財産と相続人を入れると第1表と第2表が計算される()
        {
            DataManager D = JobCase();

            // Each heir's acquired property in Table 11 equals the amount entered for them, before
            // truncation.
            Assert.Equal(new[] { 50005400m, 30003700m, 20002900m }, new[] { 妻, 長男, 孫養子 }.Select(c => CalculateCommon.IsS110001Row(D, c).C13));
            // Truncated to thousands: 50,005,400 becomes 50,005,000.
            Assert.Equal(new[] { 50005000m, 30003000m, 20002000m }, new[] { 妻, 長男, 孫養子 }.Select(c => S010001(D, c).C106));
            Assert.Equal(100010000m, D["S01000_T_1_1_6"].C);

            Assert.Equal(3, D["S02000_T_1_2_3"].I);
            // Stored in units of 10,000 yen: 3,000 + 600 × 3 = 4,800.
            Assert.Equal(4800m, D["S02000_T_1_2_4"].C);
            Assert.Equal(52010000m, D["S02000_T_1_3_1"].C);
            // Rows with C2 equal to 0 are left out; ordered by C1 they follow the heir order
            // spouse, eldest son, grandson.
            DB.S020001Row[] legal = ((DB)D.T).S020001.Select("C2<>0", "C1").Cast<DB.S020001Row>().ToArray();
            Assert.Equal(new[] { 26005000m, 13002000m, 13002000m }, legal.Select(r => r.C13));
            Assert.Equal(new[] { 3400750m, 1450300m, 1450300m }, legal.Select(r => r.C14));
            Assert.Equal(6301300m, D["S02000_T_2_1_1"].C);

            // 50,005,000 / 100,010,000 = 0.50, 30,003,000 / 100,010,000 = 0.30, 20,002,000 /
            // 100,010,000 = 0.20.
            Assert.Equal(new[] { 0.50m, 0.30m, 0.20m }, new[] { 妻, 長男, 孫養子 }.Select(c => S010001(D, c).C204));
            Assert.Equal(new[] { 3150650m, 1890390m, 1260260m }, new[] { 妻, 長男, 孫養子 }.Select(c => S010001(D, c).C205));
            Assert.Equal(1m, D["S01000_T_1_2_4"].C);
            // Sum of the computed taxes: 3,150,650 + 1,890,390 + 1,260,260 = 6,301,300.
            Assert.Equal(6301300m, D["S01000_T_1_2_5"].C);
        }

        /// <summary>
        /// 課税価格 妻 24,500,000、長男 24,800,000、孫養子 50,700,000 (合計 1億): 2 桁で切り捨てると
        /// 0.24 + 0.24 + 0.50 = 0.98。残りの 0.02 は次の桁の大きい順 (8 の長男、7 の孫養子) に 0.01 ずつ配られ、
        /// 次の桁が 5 の妻には配られません。相続税の総額 6,300,000 × 割合 = 1,512,000 / 1,575,000 / 3,213,000。
        /// </summary>
        [Fact]
        public void あん分割合の端数は次の桁の大きい相続人に配られる()
        {
            DataManager D = NewCase();
            AddAsset(D, 1, 宅地, 24500000m, (妻, 24500000m));
            AddAsset(D, 5, "現金預貯金", 75500000m, (長男, 24800000m), (孫養子, 50700000m));

            // Taxable total 100,000,000 − 48,000,000 = 52,000,000; spouse 26,000,000 × 15% −
            // 500,000 = 3,400,000, each child 13,000,000 × 15% − 500,000 = 1,450,000, total
            // 6,300,000.
            Assert.Equal(6300000m, D["S02000_T_2_1_1"].C);
            // Exact ratios 0.245, 0.248 and 0.507 are truncated to 0.24 each for the first two and
            // 0.50 for the third before the remaining 0.02 is handed out.
            Assert.Equal(new[] { 0.24m, 0.25m, 0.51m }, new[] { 妻, 長男, 孫養子 }.Select(c => S010001(D, c).C204));
            Assert.Equal(new[] { 1512000m, 1575000m, 3213000m }, new[] { 妻, 長男, 孫養子 }.Select(c => S010001(D, c).C205));
            // After the remainder is handed out, the ratios add up to exactly 1.00.
            Assert.Equal(1.00m, D["S01000_T_1_2_4"].C);
        }

        /// <summary>
        /// 確定では修正申告用の S010S01 を作らず、修正に切り替えると各人と「合　　計」の行ができて、
        /// 前回の申告額 (妻の取得財産 45,005,400 → 課税価格 45,005,000、算出税額 2,900,000) との差が出ます:
        /// 課税価格 +5,000,000、算出税額 3,150,650 − 2,900,000 = +250,650。
        /// 修正申告でだけ使える第11表の付表1の選択 (S11F21_T_2_1_1) は入力でき、選ぶと断り書きの行ができます。
        /// </summary>
        [Fact]
        public void 修正申告に切り替えると前回との差額が計算される()
        {
            DataManager D = JobCase();
            // A final return makes no rows in the amended-return table.
            Assert.Empty(((DB)D.T).S010S01.Rows);

            // Changing the return type alone, through the change events, creates the amended rows.
            D["X_SHINKOKUKUBUN"].S = "修正";
            DB.S010S01Row total = CalculateCommon.IsS010S01Row(D);
            // One row per heir (3) plus the total row gives 4.
            Assert.Equal(4, ((DB)D.T).S010S01.Rows.Count);
            Assert.Equal("合　　計", total.C3);
            Assert.Equal(100010000m, total.C106);
            Assert.Equal(100010000m, D["S02000_T_1_1_1"].C);

            DB.S010S01Row spouse = CalculateCommon.IsS010S01Row(D, 妻);
            // Previous acquired property and previous computed tax for the spouse; the other heirs
            // keep no previous amounts.
            spouse.C1101 = 45005400m;
            spouse.C1205 = 2900000m;
            // 45,005,400 truncated to thousands gives 45,005,000.
            Assert.Equal(45005000m, spouse.C1106);
            // Difference 50,005,000 − 45,005,000 = 5,000,000.
            Assert.Equal(5000000m, spouse.C2106);
            Assert.Equal(3150650m, spouse.C205);
            Assert.Equal(250650m, spouse.C2205);
            // The total's previous taxable amount is the spouse's alone, since no other heir has a
            // previous amount.
            Assert.Equal(45005000m, total.C1106);

            // The selection is enabled only because the return is now amended.
            Assert.Equal(FieldAttribute.ENABLED, D["S11F21_T_2_1_1"].A);
            D["S11F21_T_2_1_1"].I = 1;
            // Selecting 1 makes the first S11F211 row, whose C10 holds the notice.
            Assert.Equal("修正申告用の帳票には記載欄がありません", ((DB.S11F211Row)((DB)D.T).S11F211.Rows[0]).C10);
        }

        /// <summary>
        /// 非課税限度額 500万 × 法定相続人 3 人 = 1,500万。受取額 妻 1,000万・長男 800万 は計 1,800万で限度を超えるので、
        /// 長男 1,500万 × 800/1,800 = 6,666,666.67 → 6,666,667、残り 8,333,333 は順番の最も小さい妻。
        /// 課税される 1,666,667 / 1,333,333 は第11表の財産 (生命保険金等) として取得財産に入ります。
        /// 長男の受取額を 400万 にすると計 1,400万で限度内になり、全額が非課税です。
        /// </summary>
        [Fact]
        public void 生命保険金の非課税限度額は法定相続人の数で決まり超えるとあん分される()
        {
            DataManager D = NewCase();
            DB.S090001DataTable policies = ((DB)D.T).S090001;
            DB.S090001Row toSpouse = policies.NewS090001Row();
            // C17 is the amount received and C19 the recipient's heir code.
            toSpouse.VIEWIDX = 1; toSpouse.C17 = 10000000m; toSpouse.C19 = 妻;
            policies.AddS090001Row(toSpouse);
            DB.S090001Row toSon = policies.NewS090001Row();
            toSon.VIEWIDX = 2; toSon.C17 = 8000000m; toSon.C19 = 長男;
            policies.AddS090001Row(toSon);

            // 5,000,000 × 3 legal heirs = 15,000,000.
            Assert.Equal(15000000m, D["S09000_T_1_1_2"].C);
            Assert.Equal(new[] { 8333333m, 6666667m }, Recipients(D).Select(r => r.C14));
            // Taxable part is received minus exempt: 10,000,000 − 8,333,333 = 1,666,667 and
            // 8,000,000 − 6,666,667 = 1,333,333.
            Assert.Equal(new[] { 1666667m, 1333333m }, Recipients(D).Select(r => r.C15));
            Assert.Equal(1666667m, S010001(D, 妻).C101);
            Assert.Equal(1333333m, S010001(D, 長男).C101);

            // Changing the row re-runs the calculation; 10,000,000 + 4,000,000 = 14,000,000 is
            // within the 15,000,000 limit.
            toSon.C17 = 4000000m;
            Assert.Equal(new[] { 10000000m, 4000000m }, Recipients(D).Select(r => r.C14));
            // With everything exempt, no taxable insurance reaches either heir's acquired
            // property.
            Assert.Equal(0m, S010001(D, 妻).C101 + S010001(D, 長男).C101);
        }

        /// <summary>
        /// 孫養子の第4表の加算額 1,260,260 × 20% = 252,052 は第1表の C211 に移り、
        /// 算出税額と合わせて 1,512,312、小計は百円未満切捨てで 1,512,300。
        /// </summary>
        [Fact]
        public void 相続税額の2割加算は第1表に移る()
        {
            DataManager D = JobCase();
            DB.S040001Row kasan = ((DB)D.T).S040001.NewS040001Row();
            // C11 is the heir code and C15 the addition: 1,260,260 × 20% = 252,052.
            kasan.VIEWIDX = 1; kasan.C11 = 孫養子; kasan.C15 = 252052m;
            ((DB)D.T).S040001.AddS040001Row(kasan);

            DB.S010001Row row = S010001(D, 孫養子);
            Assert.Equal(252052m, row.C211);
            // 1,260,260 + 252,052 = 1,512,312.
            Assert.Equal(1512312m, row.C401);
            Assert.Equal(1512300m, row.C701);
            // Total of the additions; only the grandson has one.
            Assert.Equal(252052m, D["S01000_T_1_2_11"].C);
        }

        /// <summary>
        /// 未分割の預貯金 1,000,003 円は法定相続分で分けます: 子は 1,000,003 × 1/4 = 250,000.75 → 250,001 ずつ、
        /// 最初の相続人 (妻) は残りの 500,001。第11表・第1表の取得財産もその額です。
        /// </summary>
        [Fact]
        public void 未分割の財産は法定相続分で分け端数は最初の相続人が持つ()
        {
            DataManager D = NewCase();
            // No acquirers, so the whole deposit is undivided.
            AddAsset(D, 5, "現金預貯金", 1000003m);

            // C4 0 is the whole-asset row and 1 to 3 the heirs' rows, in heir order.
            DB.SZASUM1Row[] deposits = ((DB)D.T).SZASUM1.Select("C2=5 AND C3='" + 全て + "'", "C4").Cast<DB.SZASUM1Row>().ToArray();
            Assert.Equal(new[] { 0, 1, 2, 3 }, deposits.Select(r => r.C4));
            Assert.Equal(1000003m, deposits[0].C14);
            // 500,001 + 250,001 + 250,001 adds back to 1,000,003, so the rounding loses nothing.
            Assert.Equal(new[] { 1000003m, 500001m, 250001m, 250001m }, deposits.Select(r => r.C12));
            Assert.Equal(new[] { 500001m, 250001m, 250001m }, new[] { 妻, 長男, 孫養子 }.Select(c => CalculateCommon.IsS110001Row(D, c).C12));
            Assert.Equal(new[] { 500001m, 250001m, 250001m }, new[] { 妻, 長男, 孫養子 }.Select(c => S010001(D, c).C101));
        }

        /// <summary>
        /// 第11の2表: 相続時精算課税を選んだ妻 (KSOZK11 の C48=1) の贈与 (S112003) の行 (S112001) は、計算のあとも税務署名 C12・贈与税額 C14 が入力できる属性で、
        /// 入れた値は次の計算でも残ります。
        /// </summary>
        [Fact]
        public void 第11の2表の税務署名と贈与税額は計算のあとも入れられ残る()
        {
            DataManager D = JobCase();
            // C48 = 1 places the spouse under settlement taxation at the time of inheritance,
            // which makes the gift count.
            CalculateCommon.IsKSOZK11Row(D, 妻).C48 = 1;
            DB.S112003Row gift = ((DB)D.T).S112003.NewS112003Row();
            // C2 is the spouse's heir code and C23 the gift amount.
            gift.VIEWIDX = 1; gift.C1 = 1; gift.C2 = 妻; gift.C3 = "相続　花子"; gift.C11 = 28; gift.C23 = 10000000m;
            ((DB)D.T).S112003.AddS112003Row(gift);

            // The row for the spouse is created by the calculation from the gift above.
            DB.S112001Row row = (DB.S112001Row)((DB)D.T).S112001.Select("C2=" + 妻)[0];
            // Cast to int so the two attributes compare as plain values.
            Assert.Equal(new[] { (int)FieldAttribute.ENABLED, (int)FieldAttribute.ENABLED }, new[] { (int)row.A_C12, (int)row.A_C14 });
            // Setting each field runs the calculation again, and the asserts below show it did not
            // overwrite the entered values.
            row.C12 = "麹町";
            row.C14 = 500000m;
            Assert.Equal("麹町", row.C12);
            Assert.Equal(500000m, row.C14);
        }
    }
}
