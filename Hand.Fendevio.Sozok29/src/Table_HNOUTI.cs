using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 農地等の評価明細書の入力画面: 評価の一覧で選んだ1件 (HNOUTI1 の C1 が評価の番号。印刷と同じ) の記録。
    /// まだ行がなければ、その番号で作ります。
    /// </summary>
    public class Table_HNOUTI : FormMDIBaseSozokBase
    {
        public Table_HNOUTI(DataManager D, int C1_)
            : base(D, "HNOUTI", "HNOUTI1", "C1", C1_)
        {
            this.EnsurePlainRecord(this.AddPlainRecord("HNOUTI1", "C1={0}"));
        }
    }
}
