using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 受贈者ごとの直系尊属から贈与を受けた住宅取得等資金の入力画面 (KZDIRZ1 の C2 が受贈者の番号。行は計算 KZDIRZ1 が作る)。
    /// </summary>
    public class Table_KZDIRZ : FormMDIBaseSozokBase
    {
        public Table_KZDIRZ(DataManager D, int C2_)
            : base(D, "KZDIRZ", "KZDIRZ1", "C2", C2_)
        {
            this.AddPlainRecord("KZDIRZ1", "C2={0}");
        }
    }
}
