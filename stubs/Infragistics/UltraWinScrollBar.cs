// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.UltraWinScrollBar: the scroll mode the print preview is given.
namespace Infragistics.Win.UltraWinScrollBar
{
    /// <summary>
    /// スクロールの仕方。Immediate = つまみを動かす間も表示を追う (代替品は常にこの動き)
    /// </summary>
    public enum ScrollMode
    {
        Immediate,
    }
}
