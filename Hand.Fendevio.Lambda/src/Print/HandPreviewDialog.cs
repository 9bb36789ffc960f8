/*
 * Shows a HandDocument in a preview control inside a form with a toolbar. The page buttons set
 * CurrentPageNo, which is clamped and mapped to the control's zero-based StartPage. The page label
 * is refreshed whenever the control reports a new start page or a finished preview. Setting
 * Document updates both the title and the control, and MaxPageNo comes from the document's
 * TotalPageNo. The print and option buttons get no handlers here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Printing;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷プレビューの画面。文書 (Document) のページをプレビューに描き、1ページずつめくって見せます。
    /// 印刷ボタン (ButtonPrintOut) とオプションボタン1～3の動きは派生の画面が付けます。
    /// </summary>
    public class HandPreviewDialog : Form
    {
        #region フィールド

        /// <summary>メイン画面</summary>
        protected FormMainBase formMainBase;

        private HandDocument _Document;
        /// <summary>
        /// Created on the first read of Printer when nothing was set.
        /// </summary>
        private PrinterManager _Printer;
        private readonly ToolStripButton _ButtonFirst = new ToolStripButton("|<");
        private readonly ToolStripButton _ButtonPrev = new ToolStripButton("<");
        private readonly ToolStripLabel _LabelPage = new ToolStripLabel();
        private readonly ToolStripButton _ButtonNext = new ToolStripButton(">");
        private readonly ToolStripButton _ButtonLast = new ToolStripButton(">|");
        private readonly ToolStripButton _ButtonClose = new ToolStripButton("閉じる(&C)");

        #endregion

        #region 部品

        /// <summary>プレビュー</summary>
        public UltraPrintPreviewControl PreviewControl;

        /// <summary>ツールバー</summary>
        public ToolStrip toolStrip1;

        /// <summary>印刷・オプションのボタンとページめくりの間の区切り</summary>
        public ToolStripSeparator toolStripSeparator1;

        /// <summary>印刷</summary>
        public ToolStripButton ButtonPrintOut;

        /// <summary>オプションボタン1～3 (既定は出さない)</summary>
        public ToolStripButton ButtonPrintOption1;
        public ToolStripButton ButtonPrintOption2;
        public ToolStripButton ButtonPrintOption3;

        #endregion

        #region コンストラクタ

        public HandPreviewDialog()
        {
            this.PreviewControl = new UltraPrintPreviewControl();
            this.PreviewControl.Name = "PreviewControl";
            this.PreviewControl.Dock = DockStyle.Fill;
            // Both events refresh the label, so it is right after the first render as well as
            // after paging.
            this.PreviewControl.StartPageChanged += delegate { this.ShowPageNo(); };
            this.PreviewControl.PreviewGenerated += delegate { this.ShowPageNo(); };

            this.ButtonPrintOut = new ToolStripButton("印刷(&P)");
            // Hidden until a derived form makes them visible and attaches handlers.
            this.ButtonPrintOption1 = new ToolStripButton("オプション1") { Visible = false };
            this.ButtonPrintOption2 = new ToolStripButton("オプション2") { Visible = false };
            this.ButtonPrintOption3 = new ToolStripButton("オプション3") { Visible = false };
            this.toolStripSeparator1 = new ToolStripSeparator();
            this._ButtonFirst.Click += delegate { this.CurrentPageNo = 1; };
            // Prev and Next rely on the CurrentPageNo setter to clamp, so they stop at the first
            // and last page.
            this._ButtonPrev.Click += delegate { this.CurrentPageNo--; };
            this._ButtonNext.Click += delegate { this.CurrentPageNo++; };
            this._ButtonLast.Click += delegate { this.CurrentPageNo = this.MaxPageNo; };
            this._ButtonClose.Click += delegate { this.Close(); };
            this.toolStrip1 = new ToolStrip();
            this.toolStrip1.Name = "toolStrip1";
            // The order of the items sets their left-to-right order on the toolbar.
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.ButtonPrintOut, this.ButtonPrintOption1, this.ButtonPrintOption2, this.ButtonPrintOption3,
                this.toolStripSeparator1, this._ButtonFirst, this._ButtonPrev, this._LabelPage, this._ButtonNext, this._ButtonLast,
                new ToolStripSeparator(), this._ButtonClose });

            // The toolbar is added after the fill-docked preview, so docking gives the toolbar the
            // top edge and the preview the rest.
            this.Controls.Add(this.PreviewControl);
            this.Controls.Add(this.toolStrip1);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
        }

        #endregion

        #region プロパティ

        /// <summary>帳票 ID</summary>
        public string ID { get; set; }

        /// <summary>
        /// プレビューする文書。画面の見出しは「印刷プレビュー《帳票名》」
        /// </summary>
        public HandDocument Document
        {
            get { return this._Document; }
            set
            {
                this._Document = value;
                // A null document gives an empty name in the title and clears the control's
                // document.
                this.Text = string.Format("印刷プレビュー《{0}》", value != null ? value.DocumentName : string.Empty);
                this.PreviewControl.Document = value;
            }
        }

        /// <summary>印刷するプリンター (設定しなければ既定のプリンター)</summary>
        public PrinterManager Printer
        {
            get
            {
                if (this._Printer == null)
                {
                    this._Printer = new PrinterManager();
                }
                return this._Printer;
            }
            set { this._Printer = value; }
        }

        /// <summary>メッセージ</summary>
        public MessageManager MessageMan { get; set; }

        /// <summary>メイン画面</summary>
        public FormMainBase FormMainBase
        {
            set { this.formMainBase = value; }
        }

        /// <summary>文書のページ数</summary>
        public int MaxPageNo
        {
            // Zero without a document, which makes the page clamp give StartPage 0.
            get { return this._Document != null ? this._Document.TotalPageNo : 0; }
        }

        /// <summary>表示しているページ (1 から)</summary>
        public int CurrentPageNo
        {
            get { return this.PreviewControl.StartPage + 1; }
            // Clamps to 1..MaxPageNo and converts to zero-based; with 5 pages, 7 becomes StartPage
            // 4, and 0 gives -1, which is raised to 0.
            set { this.PreviewControl.StartPage = Math.Max(0, Math.Min(value, this.MaxPageNo) - 1); }
        }

        #endregion

        private void ShowPageNo()
        {
            // Shows text such as "2 / 5".
            this._LabelPage.Text = string.Format("{0} / {1}", this.CurrentPageNo, this.MaxPageNo);
        }
    }
}
