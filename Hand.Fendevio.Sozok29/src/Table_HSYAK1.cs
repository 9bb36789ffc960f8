using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 借地権等の評価明細書の入力画面: 評価の一覧で選んだ1件 (HSYAK11 の C1 が評価の番号。印刷と同じ) の記録。
    /// まだ行がなければ、その番号で作ります。
    /// </summary>
    public class Table_HSYAK1 : FormMDIBaseSozokBase
    {
        public Table_HSYAK1(DataManager D, int C1_)
            : base(D, "HSYAK1", "HSYAK11", "C1", C1_)
        {
            this.EnsurePlainRecord(this.AddPlainRecord("HSYAK11", "C1={0}"));
        }
    }
}
