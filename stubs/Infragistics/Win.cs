// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win: the shared enums and the Appearance object that the screens set.
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>
    /// 既定値を持てる真偽値
    /// </summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False,
    }

    /// <summary>
    /// ツールチップのタイトルに添える画像 (代替品では画像は出さない)
    /// </summary>
    public enum ToolTipImage
    {
        Default,
    }

    /// <summary>
    /// 背景のグラデーションの向き。None は単色
    /// </summary>
    public enum GradientStyle
    {
        None,
        /// <summary>左の BackColor から右の BackColor2 へ</summary>
        Horizontal,
    }

    /// <summary>
    /// コントロールの見た目 (色・グラデーション・太字・縦位置)
    /// </summary>
    public class Appearance
    {
        private readonly FontData _FontData = new FontData();

        public Appearance()
        {
            this.BackColor = Color.Empty;
            this.BackColor2 = Color.Empty;
            this.ForeColor = Color.Empty;
            this.BackGradientStyle = GradientStyle.None;
            this.TextVAlignAsString = "Top";
        }

        public Color BackColor { get; set; }

        /// <summary>
        /// グラデーションの終わりの色
        /// </summary>
        public Color BackColor2 { get; set; }

        public GradientStyle BackGradientStyle { get; set; }

        public Color ForeColor { get; set; }

        public FontData FontData
        {
            get { return this._FontData; }
        }

        /// <summary>
        /// 文字の縦位置 ("Top" / "Middle" / "Bottom")
        /// </summary>
        public string TextVAlignAsString { get; set; }
    }

    /// <summary>
    /// Appearance のフォント指定
    /// </summary>
    public class FontData
    {
        public FontData()
        {
            this.BoldAsString = "Default";
        }

        /// <summary>
        /// 太字 ("True" / "False" / "Default")
        /// </summary>
        public string BoldAsString { get; set; }
    }
}
