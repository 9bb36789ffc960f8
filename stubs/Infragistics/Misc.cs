// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.Misc: UltraLabel (a Label that paints its Appearance) and UltraGroupBox (a GroupBox).
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// Appearance (背景色・グラデーション・文字色・太字・縦位置) で描くラベル
    /// </summary>
    public class UltraLabel : Label
    {
        private Appearance _Appearance;

        public UltraLabel()
        {
            // Only stored here; unlike Infragistics, where true lets a loaded application style
            // change the control's look, this stub never applies any style.
            this.UseAppStyling = true;
        }

        /// <summary>
        /// 見た目。null なら普通の Label として描く
        /// </summary>
        public Appearance Appearance
        {
            get { return this._Appearance; }
            set
            {
                this._Appearance = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// アプリケーションスタイルを使うか (代替品にはスタイルがないので値を持つだけ)
        /// </summary>
        public bool UseAppStyling { get; set; }

        /// <summary>
        /// 文字の余白 (幅 = 左右、高さ = 上下)
        /// </summary>
        public new Size Padding
        {
            get { return new Size(base.Padding.Left, base.Padding.Top); }
            set { base.Padding = new System.Windows.Forms.Padding(value.Width, value.Height, value.Width, value.Height); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Appearance app = this._Appearance;
            if (app == null)
            {
                base.OnPaint(e);
                return;
            }

            Rectangle rect = this.ClientRectangle;
            Color back = app.BackColor.IsEmpty ? this.BackColor : app.BackColor;
            // Only a horizontal gradient is drawn; any other BackGradientStyle gets a solid fill
            // in this stub, while Infragistics also draws its vertical and other gradient styles.
            if (app.BackGradientStyle == GradientStyle.Horizontal && !app.BackColor2.IsEmpty
                && rect.Width > 0 && rect.Height > 0)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, back, app.BackColor2, LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(back))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }

            Color fore = app.ForeColor.IsEmpty ? this.ForeColor : app.ForeColor;
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.WordBreak;
            switch (app.TextVAlignAsString)
            {
                case "Middle":
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case "Bottom":
                    flags |= TextFormatFlags.Bottom;
                    break;
                default:
                    flags |= TextFormatFlags.Top;
                    break;
            }
            Rectangle textRect = new Rectangle(
                rect.Left + base.Padding.Left, rect.Top + base.Padding.Top,
                rect.Width - base.Padding.Horizontal, rect.Height - base.Padding.Vertical);
            if (app.FontData.BoldAsString == "True" && !this.Font.Bold)
            {
                using (Font bold = new Font(this.Font, this.Font.Style | FontStyle.Bold))
                {
                    TextRenderer.DrawText(e.Graphics, this.Text, bold, textRect, fore, flags);
                }
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textRect, fore, flags);
            }
        }
    }

    /// <summary>
    /// グループ枠 (GroupBox)。デザイナの BeginInit/EndInit を受ける
    /// </summary>
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
