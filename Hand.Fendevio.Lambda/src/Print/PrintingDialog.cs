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
        private readonly Label camelLabel = new Label();
        private readonly ProgressBar camelProgress = new ProgressBar();
        private readonly Button camelCancel = new Button();

        public PrintingDialog()
        {
            this.Text = "印刷中";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 110);
            this.camelLabel.SetBounds(12, 12, 336, 20);
            this.camelProgress.SetBounds(12, 38, 336, 20);
            this.camelCancel.SetBounds(138, 70, 84, 28);
            this.camelCancel.Text = "中止";
            this.camelCancel.Click += delegate { this.IsCancel = true; };
            this.Controls.AddRange(new Control[] { this.camelLabel, this.camelProgress, this.camelCancel });
        }

        /// <summary>印刷している帳票名</summary>
        public string Caption
        {
            get { return this.camelLabel.Text; }
            set { this.camelLabel.Text = value; }
        }

        /// <summary>印刷したページ数</summary>
        public int Value
        {
            get { return this.camelProgress.Value; }
            set { this.camelProgress.Value = Math.Max(this.camelProgress.Minimum, Math.Min(this.camelProgress.Maximum, value)); }
        }

        /// <summary>ページ数</summary>
        public int Maximum
        {
            get { return this.camelProgress.Maximum; }
            set { this.camelProgress.Maximum = Math.Max(1, value); }
        }

        /// <summary>中止が押された</summary>
        public bool IsCancel { get; set; }
    }
}
