// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.UltraWinEditors: UltraCheckEditor (a CheckBox).
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// チェックボックス (CheckBox)。Checked / CheckedChanged は CheckBox のもの。
    /// デザイナの BeginInit/EndInit を受ける
    /// </summary>
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
