/*
 * Redraws every open input child after a calculation, so values that one form changes also show on
 * the others. Children that are not FormMDIBase or are already disposed are skipped.
 */
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メイン画面の基底 (MDI 親)。ここには入力画面 (FormMDIBase) から呼ぶものだけを置きます。
    /// </summary>
    public partial class FormMainBase : Form
    {
        /// <summary>
        /// 開いている全ての入力画面を、データの今の値で描き直します (計算で他の画面の値も変わるため)。
        /// </summary>
        public void RedrawMDIChildren()
        {
            foreach (Form child in this.MdiChildren)
            {
                FormMDIBase mdi = child as FormMDIBase;
                if (mdi != null && !mdi.IsDisposed)
                {
                    mdi.DBReDraw();
                    mdi.ReDraw();
                }
            }
        }
    }
}
