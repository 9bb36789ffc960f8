using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 受贈者ごとの非課税資産等の贈与の入力画面 (KSB0101 の C2 が受贈者の番号、C3 が贈与の番号)。
    /// IsKey は受贈者、IsCode は選んでいる行の C3 (印刷の "C2=" と "C3=")。
    /// </summary>
    public class Table_KSB010 : FormMDIBaseSozok4
    {
        public Table_KSB010(DataManager D, int C2_)
            : base(D, "KSB010", "KSB0101", "C2", C2_)
        {
            this.IsCodeFieldName = "C3";
            this.AddPlainList("KSB0101", "C2={0}", "C3");
        }
    }
}
