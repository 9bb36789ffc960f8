using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 受贈者 (KZYUZO1 の C2 が受贈者の番号) の入力画面: 受贈者の1行と、その受贈者の特定贈与者 (KTOKUT1 の C3 が受贈者の番号)。
    /// </summary>
    public class Table_KZYUZO : FormMDIBaseSozokBase
    {
        /// <param name="D">申告書データ</param>
        /// <param name="C1_">受贈者の順 (KZYUZO1.C1。IsCode に持つ)</param>
        /// <param name="C2_">受贈者の番号 (KZYUZO1.C2)</param>
        public Table_KZYUZO(DataManager D, int C1_, int C2_)
            : base(D, "KZYUZO", "KZYUZO1", "C2", C2_)
        {
            this.IsCode = C1_;
            this.AddPlainRecord("KZYUZO1", "C2={0}");
            this.AddPlainList("KTOKUT1", "C3={0}", "C4");
        }
    }
}
