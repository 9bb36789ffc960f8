/*
 * Shows a modeless progress window during printing. Caption, Value and Maximum drive a label and a
 * progress bar. The 中止 button only sets IsCancel, and stopping is left to whatever code reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷中の画面: 帳票名と進み具合を出し、中止を受け付けます。
    /// </summary>
    public class PrintingDialog : Form
    {
        private readonly Label _Label = new Label();
        private readonly ProgressBar _Progress = new ProgressBar();
        private readonly Button _Cancel = new Button();

        public PrintingDialog()
        {
            this.Text = "印刷中";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box the user cannot close the window, and it stays up until the
            // owner closes it.
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 110);
            this._Label.SetBounds(12, 12, 336, 20);
            this._Progress.SetBounds(12, 38, 336, 20);
            this._Cancel.SetBounds(138, 70, 84, 28);
            this._Cancel.Text = "中止";
            // Only sets the flag. The window stays open and printing continues until IsCancel is
            // checked.
            this._Cancel.Click += delegate { this.IsCancel = true; };
            this.Controls.AddRange(new Control[] { this._Label, this._Progress, this._Cancel });
        }

        /// <summary>印刷している帳票名</summary>
        public string Caption
        {
            get { return this._Label.Text; }
            set { this._Label.Text = value; }
        }

        /// <summary>印刷したページ数</summary>
        public int Value
        {
            get { return this._Progress.Value; }
            // Out-of-range values are clamped rather than thrown. Example: with Maximum 8, a value
            // of 10 shows as 8, and a negative value shows as the minimum.
            set { this._Progress.Value = Math.Max(this._Progress.Minimum, Math.Min(this._Progress.Maximum, value)); }
        }

        /// <summary>ページ数</summary>
        public int Maximum
        {
            get { return this._Progress.Maximum; }
            // A page count of zero or less becomes 1, so the bar always has a valid range.
            set { this._Progress.Maximum = Math.Max(1, value); }
        }

        /// <summary>中止が押された</summary>
        public bool IsCancel { get; set; }
    }
}
