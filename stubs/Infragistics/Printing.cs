// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.Printing: UltraPrintPreviewControl on the WinForms PrintPreviewControl. The pages are
// made when the control paints; PreviewGenerated is raised right after. Between BeginUpdate and EndUpdate
// the pages are still made (off screen) but nothing is drawn on screen.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.Printing
{
    /// <summary>
    /// 印刷プレビュー
    /// </summary>
    public class UltraPrintPreviewControl : PrintPreviewControl, ISupportInitialize
    {
        /// <summary>
        /// Mono の PrintPreviewControl は Rows + 1 行を並べる
        /// </summary>
        internal static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        private readonly UltraPrintPreviewSettings _Settings;
        private int _UpdateCount = 0;
        private bool _Stale = true;

        public UltraPrintPreviewControl()
        {
            this._Settings = new UltraPrintPreviewSettings(this);
            this._Settings.Columns = 1;
            this._Settings.Rows = 1;
        }

        /// <summary>
        /// 並べるページ数などの設定
        /// </summary>
        public UltraPrintPreviewSettings Settings
        {
            get { return this._Settings; }
        }

        /// <summary>
        /// プレビューする文書。変えるとページを作り直す
        /// </summary>
        public new PrintDocument Document
        {
            get { return base.Document; }
            set
            {
                base.Document = value;
                this.InvalidatePreview();
            }
        }

        /// <summary>
        /// ページを作り終えた (作り直しのたび)
        /// </summary>
        public event EventHandler PreviewGenerated;

        /// <summary>
        /// ページを作り直す
        /// </summary>
        public new void InvalidatePreview()
        {
            this._Stale = true;
            base.InvalidatePreview();
            this.Invalidate();
        }

        /// <summary>
        /// 画面への描画を止める (EndUpdate と対)。ページは作る
        /// </summary>
        public void BeginUpdate()
        {
            this._UpdateCount++;
        }

        public void EndUpdate()
        {
            if (this._UpdateCount == 0) return;
            this._UpdateCount--;
            if (this._UpdateCount == 0) this.Invalidate();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool generating = this._Stale && base.Document != null;
            if (this._UpdateCount == 0)
            {
                base.OnPaint(e);
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                }
                if (generating)
                {
                    using (Bitmap bitmap = new Bitmap(Math.Max(1, this.ClientSize.Width), Math.Max(1, this.ClientSize.Height)))
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        base.OnPaint(new PaintEventArgs(graphics, this.ClientRectangle));
                    }
                }
            }
            if (generating)
            {
                this._Stale = false;
                EventHandler handler = this.PreviewGenerated;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// プレビューの設定
    /// </summary>
    public class UltraPrintPreviewSettings
    {
        private readonly UltraPrintPreviewControl _Owner;
        private int _Rows = 1;

        internal UltraPrintPreviewSettings(UltraPrintPreviewControl owner_)
        {
            this._Owner = owner_;
        }

        /// <summary>
        /// 横に並べるページ数
        /// </summary>
        public int Columns
        {
            get { return this._Owner.Columns; }
            set { this._Owner.Columns = Math.Max(1, value); }
        }

        /// <summary>
        /// 縦に並べるページ数
        /// </summary>
        public int Rows
        {
            get { return this._Rows; }
            set
            {
                this._Rows = Math.Max(1, value);
                this._Owner.Rows = UltraPrintPreviewControl.IsMono ? this._Rows - 1 : this._Rows;
            }
        }

        /// <summary>
        /// スクロールの仕方 (代替品は常に Immediate の動き)
        /// </summary>
        public ScrollMode ScrollMode { get; set; }
    }
}
