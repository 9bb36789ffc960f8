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
    /// 選んだ帳票を印刷プレビュー (PrintSozoku) に出します。そこから OCR 用紙に印刷します。
    /// </summary>
    class PrintOCRDialog : Form
    {
        #region フィールド

        private readonly string camelType;
        private readonly ListBox listBoxForms = new ListBox();
        private readonly Button buttonPreview = new Button();
        private readonly Button buttonClose = new Button();
        /// <summary>一覧の項目ごとの {帳票ID, 受贈者の番号 (相続税は -1)}</summary>
        private readonly List<KeyValuePair<string, int>> camelItems = new List<KeyValuePair<string, int>>();

        #endregion

        #region コンストラクタ

        /// <param name="type_">"0" 相続税、"1" 贈与税</param>
        public PrintOCRDialog(string type_)
        {
            this.camelType = type_;
            this.Name = "PrintOCRDialog" + type_;
            this.Text = type_ == "1" ? "OCR印刷（贈与税）" : "OCR印刷（相続税）";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.KeyPreview = true;
            this.ClientSize = new Size(420, 260);
            this.listBoxForms.Name = "listBoxForms";
            this.listBoxForms.Bounds = new Rectangle(12, 12, 396, 196);
            this.listBoxForms.DoubleClick += new EventHandler(this.buttonPreview_Click);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Text = "プレビュー(&V)";
            this.buttonPreview.Bounds = new Rectangle(228, 220, 90, 28);
            this.buttonPreview.Click += new EventHandler(this.buttonPreview_Click);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Text = "閉じる";
            this.buttonClose.Bounds = new Rectangle(324, 220, 84, 28);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.buttonClose;
            this.Controls.AddRange(new Control[] { this.listBoxForms, this.buttonPreview, this.buttonClose });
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
            LayoutSet layouts = LayoutSet.Load("SozokPrn29.dll");
            if (this.camelType == "1")
            {
                foreach (DataRow donee in this.DataManager.T.Tables["KSA0101"].Select(string.Empty, "C1"))
                {
                    DataRow[] names = this.DataManager.T.Tables["KZYUZO1"].Select("C2=" + donee["C2"]);
                    this.AddItem("KSA010", (int)donee["C2"], layouts["KSA010"].Name + "　" + (names.Length > 0 ? names[0]["C11"] : donee["C2"]));
                }
            }
            else
            {
                this.AddItem("S01000", -1, layouts["S01000"].Name);
                this.AddItem("S15000", -1, layouts["S15000"].Name);
            }
            if (this.listBoxForms.Items.Count > 0)
            {
                this.listBoxForms.SelectedIndex = 0;
            }
        }

        private void AddItem(string id_, int key_, string text_)
        {
            this.camelItems.Add(new KeyValuePair<string, int>(id_, key_));
            this.listBoxForms.Items.Add(text_);
        }

        private void buttonPreview_Click(object sender, EventArgs e)
        {
            if (this.listBoxForms.SelectedIndex < 0)
            {
                return;
            }
            KeyValuePair<string, int> item = this.camelItems[this.listBoxForms.SelectedIndex];
            PrintSozoku print = new PrintSozoku(this.DataManager);
            print.IsFormMain = this.FormMainBase as FormMain;
            if (item.Value < 0)
            {
                print.Preview(item.Key, -1, true);
                return;
            }
            SozokuPrintClass printClass = PrintSozoku.Load(item.Key, this.DataManager);
            printClass.PrintBy = PrintByFormType.印刷プレビュー;
            printClass.SetSelectedItems("C2=", item.Value);
            HandDocument document = new HandDocument();
            document.PrintMode = PrintMode.Preview;
            document.DocumentName = printClass.DocumentName;
            document.DrawClassList.AddRange(printClass.DrawClasses);
            print.PreviewOCRZouyo(item.Key, -1, document);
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
