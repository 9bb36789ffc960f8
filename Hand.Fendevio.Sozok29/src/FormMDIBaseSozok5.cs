/*
 * Gives screens with heir choice cells a public ChangeComboList, which calls LeaveCell, rebuilds
 * the heir items from KSOZK11 through RefreshHeirItems, and then redraws.
 */
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続人の選択肢 (SetPlainHeirCombo) を持つ画面の基底。
    /// 相続人の一覧のダイアログで相続人が変わったとき、メイン画面が ChangeComboList を呼びます。
    /// </summary>
    public class FormMDIBaseSozok5 : FormMDIBaseSozokBase
    {
        public FormMDIBaseSozok5()
        {
        }

        protected FormMDIBaseSozok5(DataManager D_, string id_, string tableName_, string fieldName_, int key_)
            : base(D_, id_, tableName_, fieldName_, key_)
        {
        }

        /// <summary>
        /// 相続人の選択肢を今の相続人で作り直して、描き直します。
        /// </summary>
        public virtual void ChangeComboList()
        {
            // The cell is left before the item lists it may show are replaced, and ReDraw comes
            // last so the new items are drawn.
            this.LeaveCell();
            this.RefreshHeirItems();
            this.ReDraw();
        }
    }
}
