/*
 * Lets the user choose an installed printer, a page range and a copy count, then prints the
 * HandDocument set by the caller. OnLoad fills the printer list and sizes the page spinners from
 * MaxPageNo or the document's total page count. On OK, the printer name and copies are written
 * into Printer, and OnPrintOut narrows the document's page range and prints it with a
 * PrintingDialog attached. OnPrintOut uses a StandardPrintController when the current controller
 * is missing or a preview one. Afterwards the page range and controller are restored. Document
 * must be set before OK is pressed.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷プレビューから開く印刷の画面。プリンター、印刷するページ (すべて・表示中のページ・範囲) と部数を選ばせ、
    /// OK で文書 (Document) をそのプリンターに印刷します (印刷中は PrintingDialog を出します)。
    /// </summary>
    public class PrintKobetsuDialog : Form
    {
        #region 部品

        protected ComboBox comboBoxPrinters = new ComboBox();
        protected RadioButton radioAll = new RadioButton();
        protected RadioButton radioCurrent = new RadioButton();
        protected RadioButton radioRange = new RadioButton();
        protected NumericUpDown numericFrom = new NumericUpDown();
        protected NumericUpDown numericTo = new NumericUpDown();
        protected NumericUpDown numericCopies = new NumericUpDown();
        protected Button buttonOK = new Button();
        protected Button buttonCancel = new Button();

        #endregion

        /// <summary>
        /// Backing field for Printer, which creates it on first read when no printer was assigned.
        /// </summary>
        private PrinterManager _Printer;

        #region コンストラクタ

        public PrintKobetsuDialog()
        {
            this.Text = "印刷";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(380, 190);
            this.comboBoxPrinters.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPrinters.Name = "comboBoxPrinters";
            this.radioAll.Text = "すべて";
            this.radioAll.Name = "radioAll";
            this.radioAll.Checked = true;
            this.radioCurrent.Text = "表示中のページ";
            this.radioCurrent.Name = "radioCurrent";
            this.radioRange.Text = "ページ指定";
            this.radioRange.Name = "radioRange";
            this.numericFrom.Name = "numericFrom";
            this.numericTo.Name = "numericTo";
            this.numericCopies.Name = "numericCopies";
            // Pages and copies start at 1, so a zero or negative page number cannot be entered.
            this.numericFrom.Minimum = this.numericTo.Minimum = this.numericCopies.Minimum = 1;
            this.numericCopies.Maximum = 99;
            this.buttonOK.Text = "OK";
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.Name = "buttonCancel";
            // Cancel closes the dialog through its DialogResult alone. OK has no DialogResult of
            // its own, so it closes only after its handler has printed.
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(new Label { Text = "プリンター", Bounds = new Rectangle(12, 15, 80, 20) });
            this.comboBoxPrinters.Bounds = new Rectangle(95, 12, 270, 24);
            this.radioAll.Bounds = new Rectangle(12, 45, 120, 22);
            this.radioCurrent.Bounds = new Rectangle(135, 45, 130, 22);
            this.radioRange.Bounds = new Rectangle(12, 75, 110, 22);
            this.numericFrom.Bounds = new Rectangle(125, 75, 60, 22);
            this.Controls.Add(new Label { Text = "～", Bounds = new Rectangle(190, 78, 20, 20) });
            this.numericTo.Bounds = new Rectangle(210, 75, 60, 22);
            this.Controls.Add(new Label { Text = "部数", Bounds = new Rectangle(12, 110, 80, 20) });
            this.numericCopies.Bounds = new Rectangle(95, 107, 60, 22);
            this.buttonOK.Bounds = new Rectangle(190, 150, 84, 28);
            this.buttonCancel.Bounds = new Rectangle(281, 150, 84, 28);
            this.Controls.AddRange(new Control[] { this.comboBoxPrinters, this.radioAll, this.radioCurrent, this.radioRange,
                this.numericFrom, this.numericTo, this.numericCopies, this.buttonOK, this.buttonCancel });
        }

        #endregion

        #region プロパティ

        /// <summary>帳票 ID</summary>
        public string ID { get; set; }

        /// <summary>印刷する文書</summary>
        public HandDocument Document { get; set; }

        /// <summary>データ</summary>
        public DataManager DataManager { get; set; }

        /// <summary>メッセージ</summary>
        public MessageManager MessageMan { get; set; }

        /// <summary>プレビューで表示中のページ (1 から)</summary>
        public int CurrentPageNo { get; set; }

        /// <summary>ページ数 (設定しなければ文書のページ数)</summary>
        public int MaxPageNo { get; set; }

        /// <summary>印刷するプリンター (設定しなければ既定のプリンター)</summary>
        public PrinterManager Printer
        {
            get
            {
                if (this._Printer == null)
                {
                    // The parameterless PrinterManager uses the default printer in Portrait mode.
                    this._Printer = new PrinterManager();
                }
                return this._Printer;
            }
            set { this._Printer = value; }
        }

        #endregion

        #region 画面

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                this.comboBoxPrinters.Items.Add(name);
            }
            // If this name is not among the installed printers, nothing gets selected, and OK then
            // does nothing until the user picks one.
            this.comboBoxPrinters.SelectedItem = this.Printer.PrinterName;
            // Example: MaxPageNo 0 and TotalPageNo 7 give 7, MaxPageNo 3 gives 3, and no document
            // gives 1. Math.Max keeps the result at least 1 even when the total is 0.
            int max = Math.Max(1, this.MaxPageNo > 0 ? this.MaxPageNo : (this.Document != null ? this.Document.TotalPageNo : 1));
            // Maximum must be raised before Value is set, because NumericUpDown rejects a Value
            // above its Maximum.
            this.numericFrom.Maximum = this.numericTo.Maximum = max;
            // From stays at its minimum of 1, so the default range covers the whole document.
            this.numericTo.Value = max;
            // Copies is a short. Math.Max turns a zero or negative setting into 1.
            this.numericCopies.Value = Math.Max(1, (int)this.Printer.PrinterSettings.Copies);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With no printer selected the click is ignored and the dialog stays open.
            if (this.comboBoxPrinters.SelectedItem == null)
            {
                return;
            }
            this.Printer.PrinterName = (string)this.comboBoxPrinters.SelectedItem;
            this.Printer.PrinterSettings.Copies = (short)this.numericCopies.Value;
            this.OnPrintOut();
            // DialogResult is set only after OnPrintOut returns, which closes the modal dialog.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 文書を選んだページだけプリンターに印刷します。文書のページの範囲と PrintController は印刷の後に元に戻します。
        /// </summary>
        protected virtual void OnPrintOut()
        {
            HandDocument doc = this.Document;
            // Saved so that the finally block can put the preview's controller back.
            PrintController controller = doc.PrintController;
            // The document shares the Printer's PrinterSettings object, so the name and copies set
            // on OK apply to this print.
            doc.PrinterSettings = this.Printer.PrinterSettings;
            if (this.radioCurrent.Checked)
            {
                // A CurrentPageNo of 0 or less prints page 1. For すべて the range is left unchanged,
                // and the finally block below resets it to 1..int.MaxValue after every run.
                doc.StartPageNo = doc.EndPageNo = Math.Max(1, this.CurrentPageNo);
            }
            else if (this.radioRange.Checked)
            {
                doc.StartPageNo = (int)this.numericFrom.Value;
                doc.EndPageNo = (int)this.numericTo.Value;
            }
            // プレビューは文書に自分の PrintController を付けるので、プリンターへは StandardPrintController で印刷します
            if (controller == null || controller.IsPreview)
            {
                doc.PrintController = new StandardPrintController();
            }
            using (PrintingDialog dlg = new PrintingDialog())
            {
                try
                {
                    // The page count is capped by the document's total. Example: Start 3, End
                    // int.MaxValue and TotalPageNo 10 give 10 - 3 + 1 = 8. Start = End = 4 gives
                    // 1.
                    dlg.Maximum = Math.Min(doc.EndPageNo, doc.TotalPageNo) - doc.StartPageNo + 1;
                    // The dialog is shown modeless with this form as owner, so Print runs on the
                    // same thread while the progress stays visible.
                    dlg.Show(this);
                    doc.PrintingDlg = dlg;
                    doc.Print();
                }
                finally
                {
                    // Runs even when Print throws, so the preview is left showing every page with
                    // its own controller.
                    doc.PrintingDlg = null;
                    doc.StartPageNo = 1;
                    doc.EndPageNo = int.MaxValue;
                    doc.PrintController = controller;
                }
            }
        }

        #endregion
    }
}
