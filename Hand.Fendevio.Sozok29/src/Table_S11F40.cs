/*
 * Opens the entry screen for an asset under schedule 4, showing its SZAIRI1 row and its SZAKYO1
 * acquirers. Any change to those detail rows recalculates the asset.
 */
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第11・11の2表の付表4 の入力画面: 付表4 を選んだ財産 (SZAIRI1 の C1 が財産の番号。C401=1) の1行と、
    /// その取得者の明細 (SZAKYO1 の C2 が財産の番号)。開くときに取得者の行を表示の行数 (20) まで作り
    /// (CalculateDefault.F11MakeDefultData)、取得者の明細を直したら財産ごとの計算と全体の計算をします。
    /// </summary>
    public class Table_S11F40 : FormMDIBaseSozok5
    {
        private const SozokCommonCls.ZaisanSelectFormType FORM_TYPE = SozokCommonCls.ZaisanSelectFormType.第11表付表4;

        public Table_S11F40(DataManager D, int C1_)
            : base(D, "S11F40", "SZAIRI1", "C1", C1_)
        {
            if (!D.IsReadOnly)
            {
                // Fills the acquirer rows up to the display count unless the data is read-only.
                CalculateDefault.F11MakeDefultData(D, FORM_TYPE, C1_, false);
            }
            this.AddPlainItems("S11F40");
            this.AddPlainRecord("SZAIRI1", "C1={0}");
            // The list's add action pads the rows again, passing true for the asset in IsKey.
            this.AddPlainList("SZAKYO1", "C2={0}", "C5", SZAKYO1Columns).Adder = delegate { CalculateDefault.F11MakeDefultData(this.D, FORM_TYPE, this.IsKey, true); };
        }

        public override void FormMDIBase_CalculatedCell(string fno_)
        {
            // Edits to SZAKYO or SZAIRI detail rows trigger a recalculation of the open asset
            // before the base handler runs.
            if (fno_.StartsWith("SZAKYO_D_1_") || fno_.StartsWith("SZAIRI_D_1_"))
            {
                this.RecalculateAsset(this.IsKey);
            }
            base.FormMDIBase_CalculatedCell(fno_);
        }
    }
}
