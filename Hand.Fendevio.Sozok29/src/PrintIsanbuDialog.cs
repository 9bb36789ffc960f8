/*
 * Print dialog for the estate division agreement. The constructor adds a title-position choice in
 * its own panel; OnLoad restores that choice from the settings and enables the page choices only
 * when IsKobetsu. OnPrintOut saves the choice, builds PrintISANBU with it, fills a new
 * HandDocument with its draw classes, and only then calls the base print. IsKobetsu must be set
 * before the dialog loads, because OnLoad reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 遺産分割協議書の印刷の画面。見出しの位置 (左上・右上) を選ばせて設定 (IsPrintIsanbuTitleLeft) に残し、
    /// 遺産分割協議書 (PrintISANBU) をその見出しで作って、選んだプリンター (横向き) に印刷します。
    /// 印刷プレビューから開くとき (IsKobetsu) は、表示中のページ・ページ指定も選べます。
    /// </summary>
    class PrintIsanbuDialog : PrintKobetsuDialog
    {
        #region フィールド

        private readonly RadioButton radioTitleLeft = new RadioButton();
        private readonly RadioButton radioTitleRight = new RadioButton();
        /// <summary>見出しの位置の選択 (ページの選択とは別の組)</summary>
        private readonly Panel panelTitle = new Panel();

        #endregion

        #region コンストラクタ

        public PrintIsanbuDialog()
        {
            this.Name = "PrintIsanbuDialog";
            this.Text = "遺産分割協議書印刷";
            this.KeyPreview = true;
            this.Printer = new PrinterManager(PrintMode.Landscape);
            this.ClientSize = new Size(380, 225);
            // Moves OK and Cancel below the title row, which spans 142 to 164.
            this.buttonOK.Top = this.buttonCancel.Top = 185;
            this.Controls.Add(new Label { Text = "見出し", Bounds = new Rectangle(12, 145, 80, 20) });
            this.radioTitleLeft.Name = "radioTitleLeft";
            this.radioTitleLeft.Text = "左上";
            this.radioTitleLeft.Bounds = new Rectangle(0, 0, 80, 22);
            this.radioTitleRight.Name = "radioTitleRight";
            this.radioTitleRight.Text = "右上";
            this.radioTitleRight.Bounds = new Rectangle(85, 0, 80, 22);
            // The radio bounds are relative to this panel: left at x 0 and right at x 85.
            this.panelTitle.Bounds = new Rectangle(95, 142, 170, 22);
            // In WinForms, radio buttons exclude each other only within their container, so the
            // panel keeps this pair apart from the page radios.
            this.panelTitle.Controls.AddRange(new Control[] { this.radioTitleLeft, this.radioTitleRight });
            this.Controls.Add(this.panelTitle);
        }

        #endregion

        #region プロパティ

        /// <summary>印刷プレビューから開いた (ページを選べる)</summary>
        public bool IsKobetsu { get; set; }

        #endregion

        #region 画面

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            bool left = ConfigManager.GetInstance().Setting.SozokSetting.IsPrintIsanbuTitleLeft;
            this.radioTitleLeft.Checked = left;
            this.radioTitleRight.Checked = !left;
            // Outside print preview, only the whole-document choice is left.
            this.radioCurrent.Enabled = this.radioRange.Enabled = this.IsKobetsu;
        }

        /// <summary>
        /// 見出しの位置を設定に残し、遺産分割協議書をその見出しで作って印刷します。
        /// </summary>
        protected override void OnPrintOut()
        {
            ConfigManager.GetInstance().Setting.SozokSetting.IsPrintIsanbuTitleLeft = this.radioTitleLeft.Checked;
            PrintISANBU printClass = (PrintISANBU)PrintSozoku.Load("ISANBU", this.DataManager);
            // TitleLeft is set before SetSelectedItems and before the draw classes are handed to
            // the document.
            printClass.TitleLeft = this.radioTitleLeft.Checked;
            printClass.SetSelectedItems();
            this.Document = new HandDocument();
            this.Document.PrintMode = PrintMode.Isanbu;
            this.Document.DocumentName = printClass.DocumentName;
            this.Document.DrawClassList.AddRange(printClass.DrawClasses);
            // The base is called only after Document holds all the draw classes.
            base.OnPrintOut();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
            {
                // KeyPreview, set in the constructor, lets the form see F1 even while a child
                // control has focus; the help topic is chosen by the form's Name.
                SozokHelp.HelpMain(this.Name);
            }
        }

        #endregion
    }
}
