using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 認定医療法人の持分の明細 (第8の4表付表1) の入力画面: 相続人 (S085F11.C11) と持分 (S085F11.C21) の1行。
    /// 行は持分の一覧 (S085A01) の書き戻しが作ります。
    /// </summary>
    public class Table_S085F1 : FormMDIBaseSozokBase
    {
        /// <param name="D">申告書データ</param>
        /// <param name="C11_">相続人の番号 (IsCode)</param>
        /// <param name="C21_">持分の番号 (IsKey)</param>
        public Table_S085F1(DataManager D, int C11_, int C21_)
            : base(D, "S085F1", "S085F11", "C21", C21_)
        {
            this.IsCode = C11_;
            this.AddPlainRecord("S085F11", "C11={1} AND C21={0}");
        }

        /// <summary>
        /// 選んでいる相続人の番号 (印刷の "C11=")
        /// </summary>
        public int IsSelectKeyC11
        {
            get { return this.IsCode; }
        }

        /// <summary>
        /// 選んでいる持分の番号 (印刷の "C21=")
        /// </summary>
        public int IsSelectKeyC21
        {
            get { return this.IsKey; }
        }
    }
}
