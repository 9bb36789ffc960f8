using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 受贈者ごとの駐車場等の使用内容の入力画面 (KZTPZ21 の C2 が受贈者の番号、C1 の順。印刷と同じ)。
    /// </summary>
    public class Table_KZTPZ2 : FormMDIBaseSozokBase
    {
        public Table_KZTPZ2(DataManager D, int C2_)
            : base(D, "KZTPZ2", "KZTPZ21", "C2", C2_)
        {
            this.AddPlainList("KZTPZ21", "C2={0}", "C1");
        }
    }
}
