/*
 * Lists printable forms in seven grids, lets the user tick them, and prints every ticked form as
 * one document on the chosen printer. The form list comes from an embedded XML resource, and
 * virtual hooks let derived classes decide which forms appear, which have a range, which print
 * class to build and which target bits to stamp. OnPrintOut walks the grids in fixed order. Each
 * ticked row's print class is narrowed by the range tables keyed by form id, and its draw classes
 * are gathered per grid, passed to onBeforePrint and then appended to the combined document. Other
 * methods read grid cells by position: 2 title, 3 tick box, 6 range button, 8 form id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 一覧の範囲ボタンが押された (id_ は帳票 ID、title_ は帳票名)
    /// </summary>
    public delegate void RangeButtonClick(string id_, string title_);

    /// <summary>
    /// 一覧 GridView_ の帳票を文書にしてから、まとめて印刷する前 (document_ はその一覧の描画クラスだけを持ちます)
    /// </summary>
    public delegate void BeforePrint(ref HandDocument document_, DataGridView GridView_);

    /// <summary>
    /// 印刷範囲の1件のキー: 演算子付きの列名 ("C2=") と値
    /// </summary>
    public class RangeKey
    {
        /// <summary>
        /// Immutable once built; SetRange copies KeyColumn and Value of each selected entry into
        /// two parallel lists for the print class.
        /// </summary>
        public RangeKey(string keyColumn_, int value_)
        {
            this.KeyColumn = keyColumn_;
            this.Value = value_;
        }

        /// <summary>演算子付きの列名</summary>
        public string KeyColumn { get; private set; }

        /// <summary>値</summary>
        public int Value { get; private set; }
    }

    /// <summary>
    /// 白紙印刷の画面の基底。
    /// 7つの一覧 (handDataGridView1～7) に帳票を区分ごとに並べ (SetHandGridView、帳票は PrintHakushiList.xml)、
    /// チェックした帳票を、範囲 (RangeSelection・RangeKeys) で選んだデータで1つの文書にして、選んだプリンターに部数だけ印刷します。
    /// 帳票ごとの判定は派生クラスが上書きします (IsID・IsRange・LoadPrintClass・SozokuPrintHantei など)。
    /// </summary>
    public class SozokuPrintHakushiDialog : Form
    {
        #region 画面の部品

        protected UltraTabControl tabPrint;
        protected UltraTabPageControl tabPagePrint;
        protected UltraTabPageControl HeaderFooter;
        protected Panel panel9;
        protected Panel panelPrinter;
        protected ComboBox comboBoxPrinters;
        protected Button buttonAdjust;
        protected UltraGroupBox groupBoxCopies;
        protected UserControl userControlPrintCopiesCommon;
        protected Panel panel3;
        protected UltraTabControl tabPrintList;
        protected UltraTabPageControl tabPage1;
        protected UltraTabPageControl tabPage2;
        protected UltraTabPageControl tabPage3;
        protected UltraTabPageControl tabPage4;
        protected UltraTabPageControl tabPage5;
        protected UltraTabPageControl tabPage6;
        protected UltraTabPageControl tabPage7;
        protected HandDataGridView handDataGridView1;
        protected HandDataGridView handDataGridView2;
        protected HandDataGridView handDataGridView3;
        protected HandDataGridView handDataGridView4;
        protected HandDataGridView handDataGridView5;
        protected HandDataGridView handDataGridView6;
        protected HandDataGridView handDataGridView7;
        protected Panel panel1;
        protected Panel panel6;
        protected Panel panel8;
        protected UltraCheckEditor checkBoxZeirishi_Iraisha;
        protected UltraCheckEditor checkBoxSin_ExceptZaisan;
        protected UltraCheckEditor checkBoxSin_ExceptHikae;
        protected UltraCheckEditor checkBoxZouyo_zyuzosha;
        protected Panel panel2;
        protected Button buttonHelp;
        protected Button buttonHikaeSelect;
        protected Button buttonTeishutsuSelect;
        protected Button buttonAllSelect;
        protected Button buttonPrintOut;
        protected Button buttonClose;
        protected UltraToolTipManager ultraToolTipManagerBase;

        /// <summary>
        /// Copy count, 1 to 99, read in Print; whether the printer or the document repeats the
        /// copies depends on IsMyNumberPrintHantei.
        /// </summary>
        private NumericUpDown _Copies;
        /// <summary>
        /// Copied straight into PrinterSettings.Collate when printing.
        /// </summary>
        private CheckBox _Collate;

        #endregion

        #region フィールド

        /// <summary>
        /// Static, so the parsed form list is shared by every instance and loaded only once per
        /// process, on the first SetHandGridView call.
        /// </summary>
        private static XmlDocument _FormList;
        /// <summary>
        /// These tables are filled by derived classes through the protected properties and read by
        /// OnPrintOut and SetRange; the key is the form id from grid column 8.
        /// </summary>
        private readonly Hashtable _RangeSelection = new Hashtable();
        private readonly Hashtable _RangeKeys = new Hashtable();
        private readonly Hashtable _DBTableName = new Hashtable();

        #endregion

        #region イベント

        /// <summary>一覧の範囲ボタンが押された</summary>
        public event RangeButtonClick onRangeButtonClick;

        /// <summary>一覧ごとの文書の印刷の前 (1回の印刷の間だけ。印刷が終わると外れます)</summary>
        public event BeforePrint onBeforePrint;

        #endregion

        /// <summary>
        /// InitializeBase must run first, because the handlers below attach to buttons and grids
        /// that it creates.
        /// </summary>
        public SozokuPrintHakushiDialog()
        {
            this.InitializeBase();
            this.buttonPrintOut.Click += new EventHandler(this.buttonPrintOut_Click);
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            this.buttonAllSelect.Click += new EventHandler(this.buttonAllSelect_Click);
            this.buttonHikaeSelect.Click += new EventHandler(this.buttonHikaeSelect_Click);
            this.buttonTeishutsuSelect.Click += new EventHandler(this.buttonTeishutsuSelect_Click);
            foreach (HandDataGridView grid in this.Grids)
            {
                grid.CellContentClick += new DataGridViewCellEventHandler(this.grid_CellContentClick);
            }
        }

        #region プロパティ

        /// <summary>印刷するデータ</summary>
        public DataManager DataManager { get; set; }

        /// <summary>メイン画面 (個人番号の印刷の確認に使います。なくてもよい)</summary>
        public FormMainBase FormMainBase { get; set; }

        /// <summary>帳票レイアウトの名前</summary>
        protected string PRINTDATADLL { get; set; }

        /// <summary>帳票 ID → 範囲の行ごとの選択 (bool[])</summary>
        protected Hashtable RangeSelection
        {
            get { return this._RangeSelection; }
        }

        /// <summary>帳票 ID → 範囲の行ごとのキー (RangeKey[]、RangeSelection と同じ順)</summary>
        protected Hashtable RangeKeys
        {
            get { return this._RangeKeys; }
        }

        /// <summary>帳票 ID → 範囲の行の表の名前</summary>
        protected Hashtable DBTableName
        {
            get { return this._DBTableName; }
        }

        /// <summary>
        /// Builds a new array on each call, always in the order 1 to 7; that is also the order in
        /// which grids are appended to the printed document.
        /// </summary>
        private HandDataGridView[] Grids
        {
            get { return new HandDataGridView[] { this.handDataGridView1, this.handDataGridView2, this.handDataGridView3, this.handDataGridView4, this.handDataGridView5, this.handDataGridView6, this.handDataGridView7 }; }
        }

        #endregion

        #region 派生クラスが上書きする判定

        /// <summary>帳票 ID_ を区分 form_ の一覧に出すか</summary>
        protected virtual bool IsID(string ID_, string form_)
        {
            return true;
        }

        /// <summary>帳票 ID_ に範囲の選択があるか (あれば RangeSelection・RangeKeys を作ります)</summary>
        protected virtual bool IsRange(string ID_)
        {
            // With this default, every range button is disabled, and SetRange finds no range entry
            // and selects everything.
            return false;
        }

        /// <summary>範囲のある帳票 ID_ を印刷するか (範囲で何か選んであるか)</summary>
        protected virtual bool IsPrintHantei(string ID_)
        {
            return true;
        }

        /// <summary>選択のボタンで帳票 CellID_ を選ぶか (入力があるか)</summary>
        protected virtual bool onSelectAll(DataManager dm_, string CellID_)
        {
            // With this default, the select buttons tick nothing.
            return false;
        }

        /// <summary>帳票 ID_ の印刷クラス (作れなければ null)</summary>
        protected virtual SozokuPrintClass LoadPrintClass(string ID_)
        {
            // With this default, OnPrintOut skips every row, so nothing prints until a derived
            // class supplies print classes.
            return null;
        }

        /// <summary>行 _row の帳票の印刷対象 (Targets のビット) を _targetflags に足します</summary>
        protected virtual void SozokuPrintHantei(DataGridViewRow _row, DataGridViewCell _cell, ref int _targetflags)
        {
            // The caller starts the flags at 0, so by default every draw class is stamped with
            // only the 白紙 bit.
            _targetflags |= (int)Targets.白紙;
        }

        /// <summary>一覧に個人番号を印字する帳票があるか</summary>
        protected virtual bool IsMyNumberPrint(HandDataGridView DataGridView_)
        {
            return false;
        }

        /// <summary>行の帳票が個人番号を印字するか</summary>
        protected virtual bool IsMyNumberPrint(DataGridViewRow DataGridView_)
        {
            return false;
        }

        /// <summary>一覧に控えを除く帳票があるか</summary>
        protected virtual bool IsItibuHikaePrint(HandDataGridView DataGridView_)
        {
            return false;
        }

        /// <summary>行の帳票から控えを除くか</summary>
        protected virtual bool IsItibuHikaePrint(DataGridViewRow DataGridView_)
        {
            return false;
        }

        /// <summary>控えの描画クラスを除いた並び</summary>
        protected virtual ArrayList IsRemoveItibuHikae(ArrayList DrawClassList_)
        {
            // By default the list comes back unchanged, so no draw classes are removed.
            return DrawClassList_;
        }

        /// <summary>画面を出す前の設定 (プリンターの一覧)</summary>
        protected virtual void BeforeLoadFormSetting()
        {
            // Clearing first lets a second call rebuild the list without duplicates.
            this.comboBoxPrinters.Items.Clear();
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                this.comboBoxPrinters.Items.Add(name);
            }
            // Selects the system default printer by name. If it is not in the list, SelectedIndex
            // stays -1 and the first printer is used. With no printers, nothing is selected and
            // Print later asks for a printer.
            this.comboBoxPrinters.SelectedItem = new PrinterSettings().PrinterName;
            if (this.comboBoxPrinters.SelectedIndex < 0 && this.comboBoxPrinters.Items.Count > 0)
            {
                this.comboBoxPrinters.SelectedIndex = 0;
            }
        }

        /// <summary>印字の設定を保存します (印刷の前。印刷クラスは保存した設定を読みます)</summary>
        protected virtual void SaveInjiSettei()
        {
        }

        #endregion

        #region 一覧

        /// <summary>
        /// 一覧 grid_ に区分 form_ の帳票 (IsID が true のもの) を並べます。範囲のある帳票 (IsRange) だけ範囲ボタンが使えます。
        /// </summary>
        protected void SetHandGridView(HandDataGridView grid_, string form_)
        {
            // Lazy load, so the resource is parsed once and reused for all seven grids.
            if (_FormList == null)
            {
                XmlDocument list = new XmlDocument();
                // The name must match the assembly's embedded resource name exactly.
                using (System.IO.Stream stream = typeof(SozokuPrintHakushiDialog).Assembly.GetManifestResourceStream("Hand.Fendevio.Sozok29.PrintHakushiList.xml"))
                {
                    list.Load(stream);
                }
                _FormList = list;
            }
            // Existing rows are cleared, so calling this again for the same grid rebuilds the list
            // rather than appending to it.
            grid_.Rows.Clear();
            // Each child element of the root is one form. It is shown only when its group
            // attribute equals form_ exactly and IsID agrees.
            foreach (XmlElement form in _FormList.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                string id = form.GetAttribute("id");
                if (form.GetAttribute("group") != form_ || !this.IsID(id, form_))
                {
                    continue;
                }
                // Cell order is 0 blank, 1 no, 2 text, 3 unticked box, 4 group, 5 false, 6 button
                // caption, 7 one-based position, 8 id. Other methods index columns 2, 3, 6 and 8,
                // so this order must stay. Example: the third row added gets 3 in column 7.
                int i = grid_.Rows.Add(string.Empty, form.GetAttribute("no"), form.GetAttribute("text"), false, form_, false, "選択", grid_.Rows.Count + 1, id);
                ((DataGridViewDisableButtonCell)grid_.Rows[i].Cells[6]).EnabledCell = this.IsRange(id);
            }
        }

        /// <summary>
        /// Handles only the range-button column: header clicks (RowIndex -1), clicks in other
        /// columns and disabled buttons raise nothing, and neither does a click when no handler is
        /// attached. The handler receives the id from column 8 and the title from column 2.
        /// </summary>
        private void grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (e.RowIndex < 0 || e.ColumnIndex != 6 || this.onRangeButtonClick == null)
            {
                return;
            }
            DataGridViewRow row = grid.Rows[e.RowIndex];
            if (((DataGridViewDisableButtonCell)row.Cells[6]).EnabledCell)
            {
                this.onRangeButtonClick(row.Cells[8].Value.ToString(), row.Cells[2].Value.ToString());
            }
        }

        /// <summary>
        /// 一覧 grid_ の、入力のある帳票 (onSelectAll) にチェックを付けます。
        /// </summary>
        private void SelectRows(DataGridView grid_)
        {
            // Only ever ticks rows, never clears them. Rows whose tick box is disabled are
            // skipped. DataManager is passed as it is and may be null.
            foreach (DataGridViewRow row in grid_.Rows)
            {
                if (((DataGridViewDisableCheckBoxCell)row.Cells[3]).EnabledCell && this.onSelectAll(this.DataManager, row.Cells[8].Value.ToString()))
                {
                    row.Cells[3].Value = true;
                }
            }
        }

        /// <summary>
        /// true.Equals means a null or non-bool cell value counts as unticked, and so does a
        /// disabled tick box, whatever its value.
        /// </summary>
        private static bool IsChecked(DataGridViewRow row_)
        {
            return ((DataGridViewDisableCheckBoxCell)row_.Cells[3]).EnabledCell && true.Equals(row_.Cells[3].Value);
        }

        #endregion

        #region 印刷

        /// <summary>
        /// チェックした帳票を1つの文書にして印刷します。一覧ごとに、帳票の印刷クラスを作って範囲のデータを選び、
        /// 印刷対象 (SozokuPrintHantei) を付けて並べ、onBeforePrint を呼んでから文書に足します。
        /// </summary>
        /// <returns>印刷したページ数 (印刷するものがなければ 0)</returns>
        protected virtual int OnPrintOut()
        {
            try
            {
                // Settings are saved before any print class is built, because the print classes
                // read the saved settings.
                this.SaveInjiSettei();
                using (SozokDocument document = new SozokDocument())
                {
                    document.PrintMode = PrintMode.Print;
                    document.DocumentName = this.Text;
                    foreach (HandDataGridView grid in this.Grids)
                    {
                        // Each grid gets its own document, so onBeforePrint sees only that grid's
                        // draw classes and may replace the document through ref.
                        HandDocument gridDocument = new HandDocument();
                        // Read once per grid; a row loses its copy draw classes only when both
                        // this value and the row-level overload are true.
                        bool hikae = this.IsItibuHikaePrint(grid);
                        // ORed across all grids, so one grid that prints personal numbers switches
                        // the whole document into per-copy drawing in Print.
                        document.IsMyNumberPrintHantei |= this.IsMyNumberPrint(grid);
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            string id = row.Cells[8].Value.ToString();
                            // A form with a range entry prints only if IsPrintHantei agrees; a
                            // form with no entry prints whenever it is ticked.
                            if (!IsChecked(row) || (this.RangeSelection.ContainsKey(id) && !this.IsPrintHantei(id)))
                            {
                                continue;
                            }
                            // 個人番号を印字する帳票は、メイン画面で確かめて番号を用意します (「キャンセル」ならその帳票は印刷しない)
                            if (this.IsMyNumberPrint(row) && this.FormMainBase != null
                                && !this.FormMainBase.MessageShowCautionPrintPreview(id, row.Cells[2].Value.ToString(), -1, false, true))
                            {
                                continue;
                            }
                            // A null print class silently skips the row.
                            SozokuPrintClass printClass = this.LoadPrintClass(id);
                            if (printClass == null)
                            {
                                continue;
                            }
                            // Must come before the draw classes are read, since the range decides
                            // which data the print class selects.
                            this.SetRange(printClass, id);
                            int targetflags = 0;
                            // Bits are ORed into a fresh 0 for each row, so flags never carry over
                            // from one row to the next.
                            this.SozokuPrintHantei(row, row.Cells[3], ref targetflags);
                            ArrayList drawClasses = hikae && this.IsItibuHikaePrint(row) ? this.IsRemoveItibuHikae(printClass.DrawClasses) : printClass.DrawClasses;
                            foreach (DrawClass dc in drawClasses)
                            {
                                // Every draw class from one row gets the same flags.
                                dc.TargetFlags = targetflags;
                                gridDocument.DrawClassList.Add(dc);
                            }
                        }
                        // The hook runs only for grids that contributed at least one draw class.
                        if (gridDocument.DrawClassList.Count > 0 && this.onBeforePrint != null)
                        {
                            this.onBeforePrint(ref gridDocument, grid);
                        }
                        // Draw classes are copied in grid and row order, which becomes the page
                        // order.
                        document.DrawClassList.AddRange(gridDocument.DrawClassList);
                        gridDocument.Dispose();
                    }
                    // Read only after all grids are added, because it counts the whole combined
                    // document.
                    int pages = document.TotalPageNo;
                    // An invalid printer also returns 0, the same result as having nothing to
                    // print.
                    if (pages > 0 && !this.Print(document, pages))
                    {
                        return 0;
                    }
                    return pages;
                }
            }
            finally
            {
                // 派生クラスは印刷のたびに onBeforePrint を付けるので、ここで外します
                this.onBeforePrint = null;
            }
        }

        /// <summary>
        /// 範囲のある帳票は、範囲で選んだキーの行だけを選びます (範囲がなければ全部)。
        /// </summary>
        private void SetRange(SozokuPrintClass printClass_, string id_)
        {
            // The as casts yield null both for a missing id and for a value of the wrong type, and
            // both fall back to selecting everything.
            bool[] select = this.RangeSelection[id_] as bool[];
            RangeKey[] keys = this.RangeKeys[id_] as RangeKey[];
            if (select == null || keys == null || keys.Length == 0)
            {
                printClass_.SetSelectedItems();
                return;
            }
            List<string> columns = new List<string>();
            List<int> values = new List<int>();
            // Bounded by the shorter array, so extra entries in either one are ignored. Example:
            // keys C2=1, C2=2, C2=3 with selection true, false, true give columns [C2=, C2=] and
            // values [1, 3].
            for (int i = 0; i < keys.Length && i < select.Length; i++)
            {
                if (select[i])
                {
                    columns.Add(keys[i].KeyColumn);
                    values.Add(keys[i].Value);
                }
            }
            printClass_.SetSelectedItems(columns, values);
        }

        /// <summary>
        /// 選んだプリンターに部数だけ印刷します。印刷中は PrintingDialog を出します。
        /// </summary>
        private bool Print(SozokDocument document_, int pages_)
        {
            PrinterManager printer = new PrinterManager(PrintMode.Portrait);
            string printerName = (string)this.comboBoxPrinters.SelectedItem;
            // SelectedItem is null when the list is empty or nothing is chosen, and the check then
            // stops printing.
            if (!printer.IsValid(printerName))
            {
                MessageBox.Show("プリンタを選択してください。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            printer.PrinterName = printerName;
            int copies = (int)this._Copies.Value;
            // 個人番号を確かめる印刷では、文書が1部ずつ描きます (部数ごとの個人番号の印字を判定するため)
            document_.IsCopies = document_.IsMyNumberPrintHantei ? copies : 1;
            // Example with 3 copies: when personal numbers are checked, the document draws 3 sets
            // and the printer prints once; otherwise the document draws once and the printer makes
            // 3 copies.
            printer.PrinterSettings.Copies = (short)(document_.IsMyNumberPrintHantei ? 1 : copies);
            printer.PrinterSettings.Collate = this._Collate.Checked;
            document_.PrinterSettings = printer.PrinterSettings;
            // StandardPrintController shows no status window of its own; progress is shown by the
            // PrintingDialog below.
            document_.PrintController = new StandardPrintController();
            using (PrintingDialog dialog = new PrintingDialog())
            {
                // The dialog's maximum is the page count from OnPrintOut.
                dialog.Maximum = pages_;
                document_.PrintingDlg = dialog;
                dialog.Show(this);
                try
                {
                    document_.Print();
                }
                finally
                {
                    // Detached in finally, so the document stops referring to the dialog even when
                    // Print throws, before the using block disposes it.
                    document_.PrintingDlg = null;
                }
            }
            return true;
        }

        #endregion

        #region イベント

        /// <summary>
        /// The printer list is filled before base.OnLoad raises Load, so Load handlers already see
        /// it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.BeforeLoadFormSetting();
            base.OnLoad(e);
        }

        private void buttonPrintOut_Click(object sender, EventArgs e)
        {
            // Zero comes both from nothing ticked and from a printer that could not be used.
            if (this.OnPrintOut() == 0)
            {
                MessageBox.Show("印刷する帳票がありません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonAllSelect_Click(object sender, EventArgs e)
        {
            // Null when no tab is selected; then no grid's Parent matches and nothing is ticked.
            UltraTabPageControl page = this.tabPrintList.SelectedTab == null ? null : this.tabPrintList.SelectedTab.TabPage;
            foreach (HandDataGridView grid in this.Grids)
            {
                // NewListPage puts each grid directly inside its tab page, so its Parent is that
                // page.
                if (grid.Parent == page)
                {
                    this.SelectRows(grid);
                }
            }
        }

        private void buttonHikaeSelect_Click(object sender, EventArgs e)
        {
            // Fixed to the fourth grid, whatever tab is showing.
            this.SelectRows(this.handDataGridView4);
        }

        private void buttonTeishutsuSelect_Click(object sender, EventArgs e)
        {
            // Fixed to the fifth grid, whatever tab is showing.
            this.SelectRows(this.handDataGridView5);
        }

        #endregion

        #region 画面の作成

        /// <summary>
        /// Builds the whole form in code. The order controls are added matters for docking: the
        /// control added later docks first.
        /// </summary>
        private void InitializeBase()
        {
            this.Text = "白紙印刷";
            this.KeyPreview = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(784, 562);
            this.ultraToolTipManagerBase = new UltraToolTipManager();

            // 下のボタン
            this.panel2 = new Panel { Dock = DockStyle.Bottom, Height = 48 };
            // Buttons sit 115 pixels apart from x 178, with help on its own at the left.
            this.buttonHelp = NewButton("ヘルプ", 8);
            this.buttonHikaeSelect = NewButton("控用選択", 178);
            this.buttonTeishutsuSelect = NewButton("提出用選択", 293);
            this.buttonAllSelect = NewButton("全選択", 408);
            this.buttonPrintOut = NewButton("印刷", 523);
            this.buttonClose = NewButton("閉じる", 638);
            this.panel2.Controls.AddRange(new Control[] { this.buttonHelp, this.buttonHikaeSelect, this.buttonTeishutsuSelect, this.buttonAllSelect, this.buttonPrintOut, this.buttonClose });

            // プリンターと部数
            this.panel9 = new Panel { Dock = DockStyle.Top, Height = 56 };
            this.panelPrinter = new Panel { Dock = DockStyle.Fill };
            Label printerLabel = new Label { Text = "プリンタ", Location = new Point(8, 20), AutoSize = true };
            this.comboBoxPrinters = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 16), Size = new Size(330, 28) };
            // 印字位置調整はこの版にはないので出しません
            this.buttonAdjust = new Button { Text = "印字位置調整", Location = new Point(420, 14), Size = new Size(110, 30), Visible = false };
            this.panelPrinter.Controls.AddRange(new Control[] { printerLabel, this.comboBoxPrinters, this.buttonAdjust });
            this.groupBoxCopies = new UltraGroupBox { Text = "部数", Dock = DockStyle.Right, Width = 230 };
            // Bounds the copy count to 1 to 99, which also keeps the short cast in Print in range.
            this._Copies = new NumericUpDown { Minimum = 1, Maximum = 99, Value = 1, Location = new Point(10, 22), Width = 60 };
            this.userControlPrintCopiesCommon = new UserControl { Location = new Point(80, 18), Size = new Size(140, 30) };
            this._Collate = new CheckBox { Text = "部単位で印刷", Dock = DockStyle.Fill };
            this.userControlPrintCopiesCommon.Controls.Add(this._Collate);
            this.groupBoxCopies.Controls.AddRange(new Control[] { this._Copies, this.userControlPrintCopiesCommon });
            this.panel9.Controls.Add(this.panelPrinter);
            this.panel9.Controls.Add(this.groupBoxCopies);

            // 帳票の一覧 (区分ごとのタブ)
            this.panel3 = new Panel { Dock = DockStyle.Fill };
            this.tabPrintList = new UltraTabControl { Dock = DockStyle.Fill };
            this.tabPage1 = NewListPage(out this.handDataGridView1, "handDataGridView1");
            this.tabPage2 = NewListPage(out this.handDataGridView2, "handDataGridView2");
            this.tabPage3 = NewListPage(out this.handDataGridView3, "handDataGridView3");
            this.tabPage4 = NewListPage(out this.handDataGridView4, "handDataGridView4");
            this.tabPage5 = NewListPage(out this.handDataGridView5, "handDataGridView5");
            this.tabPage6 = NewListPage(out this.handDataGridView6, "handDataGridView6");
            this.tabPage7 = NewListPage(out this.handDataGridView7, "handDataGridView7");
            this.checkBoxZeirishi_Iraisha = new UltraCheckEditor { Text = "税理士＞委任者順で並び替える", AutoSize = true, Location = new Point(8, 6) };
            this.panel6 = NewOptionPanel(this.tabPage2, this.checkBoxZeirishi_Iraisha);
            this.checkBoxSin_ExceptZaisan = new UltraCheckEditor { Text = "未分割財産を含まない", AutoSize = true, Location = new Point(8, 6) };
            this.checkBoxSin_ExceptHikae = new UltraCheckEditor { Text = "一部控除計算明細書の控えを含まない", AutoSize = true, Location = new Point(220, 6) };
            this.panel1 = NewOptionPanel(this.tabPage4, this.checkBoxSin_ExceptZaisan, this.checkBoxSin_ExceptHikae);
            this.checkBoxZouyo_zyuzosha = new UltraCheckEditor { Text = "受贈者用＞納税者用順で並び替える", AutoSize = true, Location = new Point(8, 6) };
            this.panel8 = NewOptionPanel(this.tabPage7, this.checkBoxZouyo_zyuzosha);
            this.tabPrintList.Tabs.AddRange(new UltraTab[] { NewTab(this.tabPage1), NewTab(this.tabPage2), NewTab(this.tabPage3), NewTab(this.tabPage4), NewTab(this.tabPage5), NewTab(this.tabPage6), NewTab(this.tabPage7) });
            this.panel3.Controls.Add(this.tabPrintList);

            // 印刷のタブ (ヘッダー・フッターのページはこの版にはないので、タブには入れません)
            this.tabPagePrint = new UltraTabPageControl();
            // The Fill panel is added before the Top panel, so the top panel docks first and the
            // list fills what is left.
            this.tabPagePrint.Controls.Add(this.panel3);
            this.tabPagePrint.Controls.Add(this.panel9);
            this.HeaderFooter = new UltraTabPageControl();
            this.tabPrint = new UltraTabControl { Dock = DockStyle.Fill };
            UltraTab printTab = NewTab(this.tabPagePrint);
            printTab.Text = "印刷";
            this.tabPrint.Tabs.AddRange(new UltraTab[] { printTab });

            // The Fill tab control is added before the bottom button panel, so the buttons keep
            // their strip and the tabs take the rest.
            this.Controls.Add(this.tabPrint);
            this.Controls.Add(this.panel2);
        }

        private static Button NewButton(string text_, int x_)
        {
            // Every button is 110 by 30 at y 9, so only the x position varies.
            return new Button { Text = text_, Location = new Point(x_, 9), Size = new Size(110, 30) };
        }

        private static UltraTab NewTab(UltraTabPageControl page_)
        {
            return new UltraTab { TabPage = page_ };
        }

        /// <summary>
        /// The grid is returned through out, so the caller's field is assigned here; it fills the
        /// page.
        /// </summary>
        private static UltraTabPageControl NewListPage(out HandDataGridView grid_, string name_)
        {
            UltraTabPageControl page = new UltraTabPageControl();
            grid_ = new HandDataGridView { Name = name_, Dock = DockStyle.Fill };
            page.Controls.Add(grid_);
            return page;
        }

        /// <summary>
        /// Added after the grid, so this bottom panel docks first and the grid fills the space
        /// above it.
        /// </summary>
        private static Panel NewOptionPanel(UltraTabPageControl page_, params Control[] controls_)
        {
            Panel panel = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            panel.Controls.AddRange(controls_);
            page_.Controls.Add(panel);
            return panel;
        }

        #endregion
    }
}
