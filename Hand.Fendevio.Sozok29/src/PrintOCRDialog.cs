/*
 * Lists the printable forms for one tax type and sends the chosen one to preview or to a printer.
 * OnLoad fills the list box and the parallel _Items list together through AddItem, so a list index
 * maps straight to its form ID and donee number. Preview and print both read that pair.
 * Inheritance items, with number -1, cover the whole return, and gift items cover one donee,
 * through MakeDocument, which loads the print class and collects its draw classes. DataManager
 * must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// OCR印刷の画面。種類 "0" (相続税) は申告書 (S01000・S15000)、"1" (贈与税) は受贈者ごとの贈与税の申告書 (KSA010) を並べ、
    /// 選んだ帳票を印刷プレビュー (PrintSozoku) に出すか、印刷の画面 (PrintKobetsuDialog) で選んだプリンターの OCR 用紙に印刷します。
    /// </summary>
    class PrintOCRDialog : Form
    {
        #region フィールド

        /// <summary>
        /// Only "1" selects the gift tax forms in OnLoad; any other value falls through to the
        /// inheritance forms.
        /// </summary>
        private readonly string _Type;
        private readonly ListBox listBoxForms = new ListBox();
        private readonly Button buttonPrint = new Button();
        private readonly Button buttonPreview = new Button();
        private readonly Button buttonClose = new Button();
        /// <summary>一覧の項目ごとの {帳票ID, 受贈者の番号 (相続税は -1)}</summary>
        private readonly List<KeyValuePair<string, int>> _Items = new List<KeyValuePair<string, int>>();

        #endregion

        #region コンストラクタ

        /// <param name="type_">"0" 相続税、"1" 贈与税</param>
        public PrintOCRDialog(string type_)
        {
            this._Type = type_;
            // The name carries the type, so F1 opens help specific to each variant.
            this.Name = "PrintOCRDialog" + type_;
            this.Text = type_ == "1" ? "OCR印刷（贈与税）" : "OCR印刷（相続税）";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // Lets OnKeyDown see F1 even when the list box or a button has focus.
            this.KeyPreview = true;
            this.ClientSize = new Size(420, 260);
            this.listBoxForms.Name = "listBoxForms";
            this.listBoxForms.Bounds = new Rectangle(12, 12, 396, 196);
            this.listBoxForms.DoubleClick += new EventHandler(this.buttonPreview_Click);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Text = "印刷(&P)";
            this.buttonPrint.Bounds = new Rectangle(132, 220, 90, 28);
            this.buttonPrint.Click += new EventHandler(this.buttonPrint_Click);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Text = "プレビュー(&V)";
            this.buttonPreview.Bounds = new Rectangle(228, 220, 90, 28);
            this.buttonPreview.Click += new EventHandler(this.buttonPreview_Click);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Text = "閉じる";
            this.buttonClose.Bounds = new Rectangle(324, 220, 84, 28);
            // With CancelButton set to this button, Esc and this button close the dialog through
            // its DialogResult without a click handler.
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.buttonClose;
            this.Controls.AddRange(new Control[] { this.listBoxForms, this.buttonPrint, this.buttonPreview, this.buttonClose });
        }

        #endregion

        #region プロパティ

        /// <summary>データ</summary>
        public DataManager DataManager { get; set; }

        /// <summary>メイン画面</summary>
        public FormMainBase FormMainBase { get; set; }

        #endregion

        #region 画面

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Display names come from the layouts loaded from SozokPrn29.dll, looked up by form
            // ID.
            LayoutSet layouts = LayoutSet.Load("SozokPrn29.dll");
            if (this._Type == "1")
            {
                foreach (DataRow donee in this.DataManager.T.Tables["KSA0101"].Select(string.Empty, "C1"))
                {
                    DataRow[] names = this.DataManager.T.Tables["KZYUZO1"].Select("C2=" + donee["C2"]);
                    // The unboxing cast needs C2 to hold an int. The label uses C17 of the
                    // matching KZYUZO1 row when one exists; otherwise donee 3 appears as the form
                    // name followed by 3.
                    this.AddItem("KSA010", (int)donee["C2"], layouts["KSA010"].Name + "　" + (names.Length > 0 ? names[0]["C17"] : donee["C2"]));
                }
            }
            else
            {
                this.AddItem("S01000", -1, layouts["S01000"].Name);
                this.AddItem("S15000", -1, layouts["S15000"].Name);
            }
            // Preselecting the first item lets preview or print work without a click. With no
            // donees the list stays empty and both handlers return at once.
            if (this.listBoxForms.Items.Count > 0)
            {
                this.listBoxForms.SelectedIndex = 0;
            }
        }

        private void AddItem(string id_, int key_, string text_)
        {
            // Both collections must grow together, because the handlers index _Items with the list
            // box's SelectedIndex.
            this._Items.Add(new KeyValuePair<string, int>(id_, key_));
            this.listBoxForms.Items.Add(text_);
        }

        private void buttonPreview_Click(object sender, EventArgs e)
        {
            if (this.listBoxForms.SelectedIndex < 0)
            {
                return;
            }
            KeyValuePair<string, int> item = this._Items[this.listBoxForms.SelectedIndex];
            PrintSozoku print = new PrintSozoku(this.DataManager);
            print.IsFormMain = this.FormMainBase as FormMain;
            // A negative number marks an inheritance form, which is previewed by ID alone. A donee
            // gets a document limited to that person.
            if (item.Value < 0)
            {
                print.Preview(item.Key, -1, true);
                return;
            }
            print.PreviewOCRZouyo(item.Key, -1, this.MakeDocument(item));
        }

        /// <summary>
        /// 選んだ帳票を、印刷の画面 (PrintKobetsuDialog) で選んだプリンターに印刷します。個人番号を印字するならメイン画面で確かめます。
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            if (this.listBoxForms.SelectedIndex < 0)
            {
                return;
            }
            KeyValuePair<string, int> item = this._Items[this.listBoxForms.SelectedIndex];
            try
            {
                HandDocument document = this.MakeDocument(item);
                // Printing stops when the main window's check returns false. With no main window
                // set, the check is skipped.
                if (this.FormMainBase != null && !this.FormMainBase.MessageShowCautionPrintPreview(item.Key, document.DocumentName, -1, false, true))
                {
                    return;
                }
                using (PrintKobetsuDialog dialog = new PrintKobetsuDialog())
                {
                    dialog.ID = item.Key;
                    dialog.Document = document;
                    dialog.DataManager = this.DataManager;
                    dialog.MessageMan = this.DataManager.MessageMan;
                    dialog.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // Any exception from building the document or running the print dialog is shown as
                // message M64 with its details, instead of escaping the click handler.
                this.DataManager.MessageMan.MessageShow("M64", new LambdaException("", ex).GetExceptionDetailString());
            }
        }

        /// <summary>
        /// 帳票 item_ の文書を作ります (相続税は申告書のすべて、贈与税はその受贈者の分)。
        /// </summary>
        private HandDocument MakeDocument(KeyValuePair<string, int> item_)
        {
            SozokuPrintClass printClass = PrintSozoku.Load(item_.Key, this.DataManager);
            printClass.PrintBy = PrintByFormType.印刷プレビュー;
            if (item_.Value < 0)
            {
                printClass.SetSelectedItems();
            }
            else
            {
                // "C2=" joined with the donee number gives a filter such as "C2=7", which limits
                // the rows to that donee.
                printClass.SetSelectedItems("C2=", item_.Value);
            }
            HandDocument document = new HandDocument();
            document.PrintMode = PrintMode.Preview;
            document.DocumentName = printClass.DocumentName;
            // The document takes the draw classes prepared by SetSelectedItems, so selection must
            // run before this step.
            document.DrawClassList.AddRange(printClass.DrawClasses);
            return document;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
            {
                SozokHelp.HelpMain(this.Name);
            }
        }

        #endregion
    }
}
