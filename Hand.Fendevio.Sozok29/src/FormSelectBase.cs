/*
 * Shows DataRows supplied by a derived class in a ListView, with a column of buttons on the right
 * and an optional input panel below. On Load the form widens itself to fit the columns and calls
 * ReloadRows, which asks the derived class for rows and cell texts and keeps the rows in _Rows in
 * the same order as the ListView items. Button handlers call the virtual Exec methods, swallow
 * their exceptions, set the edited flag on success and reload so the selection lands on a suitable
 * row. SelectionChanged enables buttons from the current position and passes the row to
 * RowSelected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;

namespace CommonSozoku
{
    /// <summary>
    /// 選択ダイアログ (相続人等・受贈者・財産・評価明細・承継会社・医療法人) の共通部分。
    /// 表の行を一覧 (ListView) に並べ、右のボタン (新規・変更・削除・上へ・下へ・OK・キャンセル) と
    /// 下の入力欄 (名前など) で、行の選択と追加・変更・削除・並べ替えをさせます。
    /// 行の読み方と編集の中身は派生クラスが決めます。
    /// </summary>
    public class FormSelectBase : Form
    {
        #region デリゲート

        /// <summary>
        /// 画面のグループを閉じさせる (FormMain.Hantei_FormClose)
        /// </summary>
        /// <param name="group_">閉じる画面のグループ番号</param>
        public delegate void Event_HanteiFormClose(int group_);

        /// <summary>
        /// 引数のない通知 (再計算・スキーマチェック欄を閉じる・受贈者削除後など)
        /// </summary>
        public delegate void Event_Notice();

        /// <summary>
        /// 帳票IDを渡す通知 (行を編集した表の帳票ID・並べ替え前など)
        /// </summary>
        /// <param name="IsID_">帳票ID</param>
        public delegate void Event_ID(string IsID_);

        /// <summary>
        /// 値の並びを渡す通知 (削除する行の値、FormMain.Before_Delete(string[]) / After_Delete(string[]))
        /// </summary>
        /// <param name="values_">値の並び</param>
        public delegate void Event_Values(string[] values_);

        /// <summary>
        /// 帳票を開かせる (FormMainBase.TyouhyouShow)
        /// </summary>
        /// <param name="Key_">"ID_KUBUN"</param>
        /// <param name="Text_">見出し</param>
        public delegate void Event_TyouhyouShow(string Key_, string Text_);

        /// <summary>
        /// 行を編集するボタンの通知 (編集のあと)
        /// </summary>
        /// <param name="IsID_">呼び出した帳票ID</param>
        /// <param name="C21_">編集した行のキー (C21)</param>
        /// <param name="C20_">編集した行の順位 (C20、編集後。削除のときは消した行の順位)</param>
        public delegate void Event_RowButton(string IsID_, int C21_, int C20_);

        #endregion

        #region 定数

        /// <summary>
        /// Pixel sizes shared by the button column and the input panel; AddInput and the Load width
        /// calculation derive positions from them.
        /// </summary>
        private const int MARGIN = 8;
        private const int BUTTON_WIDTH = 96;
        private const int BUTTON_HEIGHT = 28;
        private const int CAPTION_WIDTH = 90;
        private const int INPUT_WIDTH = 220;
        private const int INPUT_HEIGHT = 26;

        #endregion

        #region フィールド

        private DataManager _D;
        /// <summary>
        /// Never null, since the constructor replaces a null ID with an empty string.
        /// </summary>
        private string _Id = string.Empty;
        /// <summary>
        /// Stays -1 until OK closes the dialog; IsIndex reports -1 as 0.
        /// </summary>
        private int _Index = -1;
        /// <summary>
        /// Position to select when Load first fills the list.
        /// </summary>
        private int _FirstIndex;
        /// <summary>
        /// Set only when an Exec method reports success; exposed through IsEdited.
        /// </summary>
        private bool _Edited;
        /// <summary>
        /// True while ReloadRows rebuilds the list, so the ListView's selection events do not call
        /// SelectionChanged for each intermediate state.
        /// </summary>
        private bool _Loading;

        /// <summary>
        /// Holds the rows in the same order as the ListView items, so a ListView index is also an
        /// index into this list.
        /// </summary>
        private readonly List<DataRow> _Rows = new List<DataRow>();

        private ListView _ListView;
        private FlowLayoutPanel _ButtonPanel;
        private Panel _InputPanel;
        private Label _MessageLabel;
        /// <summary>
        /// Next free y position in the input panel; AddInput advances it by INPUT_HEIGHT for each
        /// field.
        /// </summary>
        private int _InputTop = MARGIN;

        private Button _ButtonNew;
        private Button _ButtonChange;
        private Button _ButtonDelete;
        private Button _ButtonUp;
        private Button _ButtonDown;
        private Button _ButtonOK;
        private Button _ButtonCancel;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デザイナ用
        /// </summary>
        public FormSelectBase()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 選択ダイアログを作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="id_">呼び出した帳票ID</param>
        /// <param name="index_">最初に選んでおく行の位置 (前回の選択)</param>
        public FormSelectBase(DataManager D_, string id_, int index_)
        {
            this._D = D_;
            this._Id = id_ ?? string.Empty;
            this._FirstIndex = index_;
            this.InitializeComponent();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 選んだ行の一覧での位置 (OK のとき)。次に開くときの初期位置として FormMain が覚えます。
        /// </summary>
        public int IsIndex
        {
            get { return this._Index < 0 ? 0 : this._Index; }
        }

        /// <summary>
        /// 申告書データ
        /// </summary>
        protected DataManager D
        {
            get { return this._D; }
        }

        /// <summary>
        /// 呼び出した帳票ID
        /// </summary>
        protected string IsID
        {
            get { return this._Id; }
        }

        /// <summary>
        /// このダイアログで行を編集したか
        /// </summary>
        protected bool IsEdited
        {
            get { return this._Edited; }
            set { this._Edited = value; }
        }

        /// <summary>
        /// 一覧で選んでいる行 (ないときは null)
        /// </summary>
        protected DataRow SelectedRow
        {
            get
            {
                int index = this.SelectedIndex;
                return index < 0 ? null : this._Rows[index];
            }
        }

        /// <summary>
        /// 一覧で選んでいる行の位置 (ないときは -1)
        /// </summary>
        protected int SelectedIndex
        {
            get
            {
                if (this._ListView.SelectedIndices.Count == 0)
                {
                    return -1;
                }
                int index = this._ListView.SelectedIndices[0];
                // An index beyond _Rows is treated as no selection, so SelectedRow never indexes
                // past the list.
                return index < this._Rows.Count ? index : -1;
            }
        }

        /// <summary>
        /// 一覧の行数
        /// </summary>
        protected int RowCount
        {
            get { return this._Rows.Count; }
        }

        #endregion

        #region 画面の組立て

        /// <summary>
        /// Both constructors call this. KeyPreview lets F1 reach OnKeyDown from any child control,
        /// Name takes the runtime type so derived dialogs report their own name, the input panel
        /// and message stay hidden until used, and OK's extra top margin separates it from the edit
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this._ListView = new ListView();
            this._ListView.Name = "listViewRows";
            this._ListView.Dock = DockStyle.Fill;
            this._ListView.View = View.Details;
            this._ListView.FullRowSelect = true;
            this._ListView.GridLines = true;
            this._ListView.HideSelection = false;
            this._ListView.MultiSelect = false;
            this._ListView.SelectedIndexChanged += new EventHandler(this._ListView_SelectedIndexChanged);
            this._ListView.ItemActivate += new EventHandler(this._ListView_ItemActivate);

            this._ButtonPanel = new FlowLayoutPanel();
            this._ButtonPanel.Name = "panelButtons";
            this._ButtonPanel.Dock = DockStyle.Right;
            this._ButtonPanel.FlowDirection = FlowDirection.TopDown;
            this._ButtonPanel.WrapContents = false;
            this._ButtonPanel.Width = BUTTON_WIDTH + MARGIN * 2;
            this._ButtonPanel.Padding = new Padding(MARGIN / 2);

            this._ButtonNew = this.MakeButton("buttonNew", "新規(&N)", new EventHandler(this._ButtonNew_Click));
            this._ButtonChange = this.MakeButton("buttonChange", "変更(&C)", new EventHandler(this._ButtonChange_Click));
            this._ButtonDelete = this.MakeButton("buttonDelete", "削除(&D)", new EventHandler(this._ButtonDelete_Click));
            this._ButtonUp = this.MakeButton("buttonUp", "上へ(&U)", new EventHandler(this._ButtonUp_Click));
            this._ButtonDown = this.MakeButton("buttonDown", "下へ(&W)", new EventHandler(this._ButtonDown_Click));
            this._ButtonOK = this.MakeButton("buttonOK", "OK", new EventHandler(this._ButtonOK_Click));
            this._ButtonCancel = this.MakeButton("buttonCancel", "キャンセル", new EventHandler(this._ButtonCancel_Click));
            this._ButtonOK.Margin = new Padding(3, 3 + MARGIN * 2, 3, 3);

            this._InputPanel = new Panel();
            this._InputPanel.Name = "panelInput";
            this._InputPanel.Dock = DockStyle.Bottom;
            this._InputPanel.Height = 0;
            this._InputPanel.Visible = false;

            this._MessageLabel = new Label();
            this._MessageLabel.Name = "labelMessage";
            this._MessageLabel.Dock = DockStyle.Bottom;
            this._MessageLabel.Height = 22;
            this._MessageLabel.TextAlign = ContentAlignment.MiddleLeft;
            this._MessageLabel.ForeColor = Color.DarkRed;
            this._MessageLabel.Visible = false;

            // 一覧 (Fill) を先に加え、端に付くものを後に加えます (後に加えたものから端に付きます)
            this.Controls.Add(this._ListView);
            this.Controls.Add(this._InputPanel);
            this.Controls.Add(this._MessageLabel);
            this.Controls.Add(this._ButtonPanel);

            this.AcceptButton = this._ButtonOK;
            this.CancelButton = this._ButtonCancel;
            this.ClientSize = new Size(640, 360);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = this.GetType().Name;
            this.KeyPreview = true;
            this.Load += new EventHandler(this.FormSelectBase_Load);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Buttons are appended to the flow panel in creation order, which is their top-to-bottom
        /// order.
        /// </summary>
        private Button MakeButton(string name_, string text_, EventHandler click_)
        {
            Button button = new Button();
            button.Name = name_;
            button.Text = text_;
            button.Size = new Size(BUTTON_WIDTH, BUTTON_HEIGHT);
            button.Click += click_;
            this._ButtonPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// 一覧の列を加えます。
        /// </summary>
        /// <param name="caption_">見出し</param>
        /// <param name="width_">幅</param>
        /// <param name="right_">右寄せ (数値の列)</param>
        protected void AddColumn(string caption_, int width_, bool right_)
        {
            // Columns must be added in the same order in which GetTexts returns its cells.
            ColumnHeader header = this._ListView.Columns.Add(caption_, width_);
            header.TextAlign = right_ ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        /// <summary>
        /// 使うボタンを決めます。使わないボタンは隠し、OK を使わないときはキャンセルを「閉じる」にします。
        /// </summary>
        protected void SetButtons(bool new_, bool change_, bool delete_, bool upDown_, bool ok_)
        {
            this._ButtonNew.Visible = new_;
            this._ButtonChange.Visible = change_;
            this._ButtonDelete.Visible = delete_;
            this._ButtonUp.Visible = upDown_;
            this._ButtonDown.Visible = upDown_;
            this._ButtonOK.Visible = ok_;
            // With OK hidden, Cancel takes OK's margin so the gap above it stays, and AcceptButton
            // is cleared so Enter does not trigger a hidden button.
            if (!ok_)
            {
                this._ButtonCancel.Text = "閉じる";
                this._ButtonCancel.Margin = this._ButtonOK.Margin;
                this.AcceptButton = null;
            }
        }

        /// <summary>
        /// 右のボタン列にボタンを足します (キャンセルの前)。
        /// </summary>
        protected Button AddButton(string name_, string text_, EventHandler click_)
        {
            Button button = this.MakeButton(name_, text_, click_);
            // Moving the new button to OK's index puts it just above OK, and OK and Cancel shift
            // down one place.
            this._ButtonPanel.Controls.SetChildIndex(button, this._ButtonPanel.Controls.GetChildIndex(this._ButtonOK));
            return button;
        }

        /// <summary>
        /// 下の入力欄に見出し付きの文字の欄を足します。
        /// </summary>
        protected TextBox AddInputText(string name_, string caption_)
        {
            TextBox box = new TextBox();
            box.Name = name_;
            this.AddInput(box, caption_);
            return box;
        }

        /// <summary>
        /// 下の入力欄に見出し付きの選択の欄を足します。
        /// </summary>
        protected ComboBox AddInputCombo(string name_, string caption_)
        {
            ComboBox box = new ComboBox();
            box.Name = name_;
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            this.AddInput(box, caption_);
            return box;
        }

        private void AddInput(Control control_, string caption_)
        {
            Label label = new Label();
            label.Text = caption_;
            label.TextAlign = ContentAlignment.MiddleRight;
            // For the first field _InputTop is 8: the label spans x 8 to 98 and the field starts
            // at 16+90=106, both 22 high; after three fields _InputTop is 86 and the panel is 90
            // high.
            label.SetBounds(MARGIN, this._InputTop, CAPTION_WIDTH, INPUT_HEIGHT - 4);
            control_.SetBounds(MARGIN * 2 + CAPTION_WIDTH, this._InputTop, INPUT_WIDTH, INPUT_HEIGHT - 4);
            this._InputPanel.Controls.Add(label);
            this._InputPanel.Controls.Add(control_);
            this._InputTop += INPUT_HEIGHT;
            this._InputPanel.Height = this._InputTop + MARGIN / 2;
            this._InputPanel.Visible = true;
        }

        /// <summary>
        /// 一覧の下に注意書きを出します (空文字で消します)。
        /// </summary>
        protected void SetMessage(string message_)
        {
            this._MessageLabel.Text = message_ ?? string.Empty;
            // A null or empty message hides the label, so it takes no space below the list.
            this._MessageLabel.Visible = !string.IsNullOrEmpty(message_);
        }

        /// <summary>
        /// 選択の欄 (ComboBox) の項目。表示する文字とコードの組です。
        /// </summary>
        protected class ListItem
        {
            /// <summary>コード</summary>
            public int Value;
            /// <summary>表示する文字</summary>
            public string Caption;

            public ListItem(int value_, string caption_)
            {
                this.Value = value_;
                this.Caption = caption_;
            }

            public override string ToString()
            {
                return this.Caption;
            }
        }

        /// <summary>
        /// 選択の欄でコード value_ の項目を選びます (ないときは先頭)。
        /// </summary>
        protected static void SelectValue(ComboBox box_, int value_)
        {
            // The default is the first item when the box has items, or -1 (no selection) when it
            // is empty; for example, a code that no item carries selects item 0.
            int index = box_.Items.Count == 0 ? -1 : 0;
            for (int i = 0; i < box_.Items.Count; i++)
            {
                // Items that are not ListItem are skipped.
                ListItem item = box_.Items[i] as ListItem;
                if (item != null && item.Value == value_)
                {
                    index = i;
                    break;
                }
            }
            box_.SelectedIndex = index;
        }

        /// <summary>
        /// 選択の欄で選んでいる項目のコード (ないときは 0)。
        /// </summary>
        protected static int SelectedValue(ComboBox box_)
        {
            ListItem item = box_.SelectedItem as ListItem;
            // No selection, or an item that is not a ListItem, gives 0.
            return item == null ? 0 : item.Value;
        }

        /// <summary>
        /// 選択の欄に相続人等 (KSOZK11 の C1&lt;&gt;0 AND 条件 の行、コード C2・氏名 C11) を並べます。先頭は「(なし)」(0)。
        /// </summary>
        protected void FillHeirs(ComboBox box_, string where_)
        {
            box_.Items.Clear();
            box_.Items.Add(new ListItem(0, "(なし)"));
            // For example, where_ C49=0 gives C1<>0 AND C49=0; an empty or null where_ leaves just
            // C1<>0.
            string where = "C1<>0" + (string.IsNullOrEmpty(where_) ? string.Empty : " AND " + where_);
            // Rows are ordered by C1; each item takes C2 as its code and C11 as its caption.
            foreach (DataRow row in this.D.T.Tables["KSOZK11"].Select(where, "C1"))
            {
                box_.Items.Add(new ListItem(ToInt(row["C2"]), ToText(row["C11"])));
            }
        }

        /// <summary>
        /// 相続人等の氏名 (KSOZK11 の C2=code_ の行の C11)。
        /// </summary>
        protected string HeirName(int code_)
        {
            // Code 0 returns empty without searching; an unmatched code also returns empty.
            if (code_ == 0)
            {
                return string.Empty;
            }
            DataRow[] rows = this.D.T.Tables["KSOZK11"].Select("C2=" + code_.ToString());
            return rows.Length == 0 ? string.Empty : ToText(rows[0]["C11"]);
        }

        #endregion

        #region 派生クラスが決めること

        /// <summary>
        /// 一覧に並べる行を表示順に返します。
        /// </summary>
        protected virtual DataRow[] GetRows()
        {
            // The base versions give an empty list and refuse every edit, so a derived dialog
            // overrides only what it supports.
            return new DataRow[0];
        }

        /// <summary>
        /// 行の各列の表示文字を返します (AddColumn の順)。
        /// </summary>
        protected virtual string[] GetTexts(DataRow row_)
        {
            return new string[0];
        }

        /// <summary>
        /// 行を選んだとき (入力欄に値を出すなど)。選んでいないときは null。
        /// </summary>
        protected virtual void RowSelected(DataRow row_)
        {
        }

        /// <summary>
        /// 新規。加えた行を返します (一覧でその行を選びます)。加えなかったときは null。
        /// </summary>
        protected virtual DataRow ExecNew()
        {
            return null;
        }

        /// <summary>
        /// 変更。変えたとき true。
        /// </summary>
        protected virtual bool ExecChange(DataRow row_)
        {
            return false;
        }

        /// <summary>
        /// 削除。消したとき true。
        /// </summary>
        protected virtual bool ExecDelete(DataRow row_)
        {
            return false;
        }

        /// <summary>
        /// 並べ替え。row_ を other_ (一覧で隣の行) と入れ替えます。入れ替えたとき true。
        /// </summary>
        /// <param name="row_">動かす行</param>
        /// <param name="other_">入れ替える隣の行</param>
        /// <param name="up_">上へのとき true</param>
        protected virtual bool ExecMove(DataRow row_, DataRow other_, bool up_)
        {
            return false;
        }

        /// <summary>
        /// OK。選んだ行の値を受け取り、閉じてよいとき true。
        /// </summary>
        protected virtual bool ExecOK(DataRow row_)
        {
            // By default, OK closes the dialog only when a row is selected.
            return row_ != null;
        }

        /// <summary>
        /// 削除の確認。
        /// </summary>
        protected virtual bool ConfirmDelete(string name_)
        {
            string text = string.IsNullOrEmpty(name_) ? "選択した行を削除します。よろしいですか？" : "「" + name_ + "」を削除します。よろしいですか？";
            // Button2 makes No the default answer, so pressing Enter does not delete.
            return MessageBox.Show(this, text, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        #endregion

        #region 一覧

        /// <summary>
        /// 一覧を作り直し、index_ の行を選びます。
        /// </summary>
        protected void ReloadRows(int index_)
        {
            DataRow[] rows = null;
            try
            {
                // A failure while reading rows shows an empty list instead of stopping the dialog.
                rows = this.GetRows();
            }
            catch
            {
                rows = new DataRow[0];
            }

            // _Loading is reset in finally even if the rebuild throws, so later selection events
            // are not suppressed.
            this._Loading = true;
            try
            {
                this._ListView.BeginUpdate();
                this._ListView.Items.Clear();
                this._Rows.Clear();
                foreach (DataRow row in rows)
                {
                    string[] texts = null;
                    try
                    {
                        texts = this.GetTexts(row);
                    }
                    catch
                    {
                        // A row whose texts fail still gets one empty cell and stays in _Rows,
                        // keeping both lists aligned by index.
                        texts = new string[] { string.Empty };
                    }
                    this._ListView.Items.Add(new ListViewItem(texts));
                    this._Rows.Add(row);
                }
                this._ListView.EndUpdate();

                if (this._Rows.Count != 0)
                {
                    // Clamps the requested position: with 3 rows, -1 selects row 0 and 5 selects
                    // row 2, so deleting the last row selects the new last one.
                    int index = Math.Max(0, Math.Min(index_, this._Rows.Count - 1));
                    this._ListView.Items[index].Selected = true;
                    this._ListView.Items[index].Focused = true;
                    this._ListView.EnsureVisible(index);
                }
            }
            finally
            {
                this._Loading = false;
            }
            // Called once after the rebuild to update the buttons and input fields.
            this.SelectionChanged();
        }

        /// <summary>
        /// 一覧で row_ の行を選び直します (一覧を作り直してから)。
        /// </summary>
        protected void ReloadRows(DataRow row_)
        {
            // The first reload makes _Rows current so the row can be found by reference.
            this.ReloadRows(0);
            int index = this._Rows.IndexOf(row_);
            // Index 0 is already selected, and -1 (row not found) leaves the first row selected.
            if (index > 0)
            {
                this.ReloadRows(index);
            }
        }

        private void SelectionChanged()
        {
            int index = this.SelectedIndex;
            bool selected = index >= 0;
            this._ButtonChange.Enabled = selected;
            this._ButtonDelete.Enabled = selected;
            // Up needs a row above and Down a row below; with 3 rows and index 2, Up is enabled
            // and Down is disabled.
            this._ButtonUp.Enabled = selected && index > 0;
            this._ButtonDown.Enabled = selected && index < this._Rows.Count - 1;
            this._ButtonOK.Enabled = selected;
            // A failing RowSelected is ignored so the buttons stay usable.
            try
            {
                this.RowSelected(selected ? this._Rows[index] : null);
            }
            catch
            {
            }
        }

        #endregion

        #region イベント

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
            {
                // Name was set to the runtime type name, so each derived dialog looks up its own
                // help.
                SozokHelp.HelpMain(this.Name);
            }
        }

        private void FormSelectBase_Load(object sender, EventArgs e)
        {
            // 全ての列が見える幅にします
            int width = this._ButtonPanel.Width + MARGIN * 4;
            foreach (ColumnHeader header in this._ListView.Columns)
            {
                width += header.Width;
            }
            // The width adds the button column (96+16=112), 32 of margins and every column width;
            // for example, columns of 50, 200, 140 and 90 give 624, under the default 640, so the
            // size stays.
            if (this.ClientSize.Width < width)
            {
                this.ClientSize = new Size(width, this.ClientSize.Height);
            }
            // Rows are loaded only here, after the derived constructor has added its columns and
            // inputs.
            this.ReloadRows(this._FirstIndex);
        }

        private void _ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this._Loading)
            {
                this.SelectionChanged();
            }
        }

        private void _ListView_ItemActivate(object sender, EventArgs e)
        {
            // Double-click or Enter on an item counts as OK only when the OK button is visible and
            // enabled.
            if (this._ButtonOK.Visible && this._ButtonOK.Enabled)
            {
                this._ButtonOK.PerformClick();
            }
        }

        private void _ButtonNew_Click(object sender, EventArgs e)
        {
            DataRow row = null;
            try
            {
                // Exceptions are swallowed; a failed or refused add reloads with the selection
                // left where it was.
                row = this.ExecNew();
            }
            catch
            {
            }
            if (row != null)
            {
                this._Edited = true;
                // Selecting by row object finds the new row wherever it sorts.
                this.ReloadRows(row);
            }
            else
            {
                this.ReloadRows(this.SelectedIndex);
            }
        }

        private void _ButtonChange_Click(object sender, EventArgs e)
        {
            DataRow row = this.SelectedRow;
            // The position is captured before editing, so the reload reselects the same place even
            // if the edit failed.
            int index = this.SelectedIndex;
            if (row == null)
            {
                return;
            }
            try
            {
                if (this.ExecChange(row))
                {
                    this._Edited = true;
                }
            }
            catch
            {
            }
            this.ReloadRows(index);
        }

        private void _ButtonDelete_Click(object sender, EventArgs e)
        {
            DataRow row = this.SelectedRow;
            int index = this.SelectedIndex;
            if (row == null)
            {
                return;
            }
            // The confirmation names the second column's text, or uses a generic message when
            // there is only one column.
            string name = this._ListView.Items[index].SubItems.Count > 1 ? this._ListView.Items[index].SubItems[1].Text : string.Empty;
            if (!this.ConfirmDelete(name))
            {
                return;
            }
            try
            {
                if (this.ExecDelete(row))
                {
                    this._Edited = true;
                }
            }
            catch
            {
            }
            // Reloading at the old position selects the following row, or the new last row when
            // the last one was deleted.
            this.ReloadRows(index);
        }

        private void _ButtonUp_Click(object sender, EventArgs e)
        {
            this.MoveRow(true);
        }

        private void _ButtonDown_Click(object sender, EventArgs e)
        {
            this.MoveRow(false);
        }

        private void MoveRow(bool up_)
        {
            int index = this.SelectedIndex;
            int other = up_ ? index - 1 : index + 1;
            // Ignores a move with no selection or one past either end.
            if (index < 0 || other < 0 || other >= this._Rows.Count)
            {
                return;
            }
            bool moved = false;
            try
            {
                moved = this.ExecMove(this._Rows[index], this._Rows[other], up_);
            }
            catch
            {
            }
            if (moved)
            {
                // 動かした行を選び直します (並べ替えが一覧の隣の行とは限らないため、位置でなく行で)
                this._Edited = true;
                this.ReloadRows(this._Rows[index]);
            }
            else
            {
                // A failed move keeps the selection at the same position.
                this.ReloadRows(index);
            }
        }

        private void _ButtonOK_Click(object sender, EventArgs e)
        {
            DataRow row = this.SelectedRow;
            bool ok = false;
            try
            {
                ok = this.ExecOK(row);
            }
            catch
            {
            }
            // If ExecOK refuses or throws, the dialog stays open and _Index is not recorded.
            if (!ok)
            {
                return;
            }
            this._Index = this.SelectedIndex;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// OK で閉じます (ExecOK を通さずに、派生クラスのボタンから)。
        /// </summary>
        protected void CloseWithOK()
        {
            // Same closing steps as OK without ExecOK's check, so _Index may be -1 when nothing is
            // selected, which IsIndex reports as 0.
            this._Index = this.SelectedIndex;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void _ButtonCancel_Click(object sender, EventArgs e)
        {
            // Cancel does not record _Index.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region 表の操作

        /// <summary>
        /// 列の最大値 (行がないとき 0)。
        /// </summary>
        protected static int MaxOf(DataTable table_, string column_, string filter_)
        {
            try
            {
                // With no matching rows MAX yields DBNull, which becomes 0; a bad column or filter
                // also gives 0.
                object obj = table_.Compute("MAX(" + column_ + ")", filter_);
                return (obj == null || obj is DBNull) ? 0 : Convert.ToInt32(obj);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 表示用の文字 (DBNull・null は空文字、数値は整数なら小数なしで)。
        /// </summary>
        protected static string ToText(object value_)
        {
            if (value_ == null || value_ is DBNull)
            {
                return string.Empty;
            }
            if (value_ is decimal)
            {
                decimal d = (decimal)value_;
                // Whole decimals drop the fraction, so 1234.00 gives 1,234; others keep up to
                // eight decimal places, so 1234.5 gives 1,234.5, with grouping following the
                // current culture.
                return d == decimal.Truncate(d) ? decimal.Truncate(d).ToString("#,0") : d.ToString("#,0.########");
            }
            // Other types are converted with Convert.ToString.
            return Convert.ToString(value_);
        }

        /// <summary>
        /// 整数で読みます (DBNull・読めないときは 0)。
        /// </summary>
        protected static int ToInt(object value_)
        {
            try
            {
                // Convert.ToInt32 parses strings and rounds fractional numbers to the nearest even
                // integer (2.5 gives 2); overflow or unparsable text returns 0.
                return (value_ == null || value_ is DBNull) ? 0 : Convert.ToInt32(value_);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 行 row1_ と row2_ の列 column_ の値を入れ替えます。
        /// </summary>
        protected static void Swap(DataRow row1_, DataRow row2_, string column_)
        {
            object value = row1_[column_];
            row1_[column_] = row2_[column_];
            row2_[column_] = value;
        }

        /// <summary>
        /// 計算を止めて (InvokeEvent = false) 表を書き換えます。計算はあとで再計算にまかせます。
        /// </summary>
        protected void EditWithoutCalculate(Action edit_)
        {
            // The previous InvokeEvent is restored in finally even when edit_ throws, so a nested
            // call keeps the outer setting.
            bool invokeEvent = this.D.InvokeEvent;
            try
            {
                this.D.InvokeEvent = false;
                edit_();
                // Modified is set only when edit_ completes without an exception.
                this.D.Modified = true;
            }
            finally
            {
                this.D.InvokeEvent = invokeEvent;
            }
        }

        #endregion
    }
}
