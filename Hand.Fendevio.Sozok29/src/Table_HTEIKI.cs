using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 定期借地権等の評価明細書の入力画面: 評価の一覧で選んだ1件 (HTEIKI1 の C1 が評価の番号。印刷と同じ) の記録。
    /// まだ行がなければ、その番号で作ります。
    /// </summary>
    public class Table_HTEIKI : FormMDIBaseSozokBase
    {
        public Table_HTEIKI(DataManager D, int C1_)
            : base(D, "HTEIKI", "HTEIKI1", "C1", C1_)
        {
            this.EnsurePlainRecord(this.AddPlainRecord("HTEIKI1", "C1={0}"));
        }
    }
}
