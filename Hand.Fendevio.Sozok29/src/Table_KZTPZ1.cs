using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 受贈者ごとの駐車場等の契約内容の入力画面 (KZTPZ11 の C2 が受贈者の番号、C1 の順。印刷と同じ)。
    /// </summary>
    public class Table_KZTPZ1 : FormMDIBaseSozokBase
    {
        public Table_KZTPZ1(DataManager D, int C2_)
            : base(D, "KZTPZ1", "KZTPZ11", "C2", C2_)
        {
            this.AddPlainList("KZTPZ11", "C2={0}", "C1");
        }
    }
}
