using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 土地の評価明細書の入力画面: 評価の一覧で選んだ1件 (HTOTI11 の C1 が評価の番号。印刷と同じ) の記録。
    /// まだ行がなければ、その番号で作ります。
    /// </summary>
    public class Table_HTOTI1 : FormMDIBaseSozokBase
    {
        public Table_HTOTI1(DataManager D, int C1_)
            : base(D, "HTOTI1", "HTOTI11", "C1", C1_)
        {
            this.EnsurePlainRecord(this.AddPlainRecord("HTOTI11", "C1={0}"));
        }
    }
}
