/*
 * Lets the user tick which rows of a list to print. The constructor lays out a caption, a
 * monospaced checked list and OK and Cancel buttons. OnLoad fills the list from StringItems, with
 * ticks taken from RangeItems, and the OK click copies the ticks into a new array. Both properties
 * keep copies when set, so the caller's objects are not changed, and Cancel leaves RangeItems as
 * it was set.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷範囲の画面: 帳票のデータ (相続人・物件など) の一覧から印刷するものにチェックを付けます。
    /// StringItems の i 番目の行が RangeItems の i 番目です。「OK」で閉じたときだけ RangeItems が新しい選択になります。
    /// </summary>
    public class HandPrintRangeDialog : Form
    {
        private readonly Label _Letter = new Label();
        private readonly CheckedListBox _List = new CheckedListBox();
        private bool[] _RangeItems = new bool[0];
        private ArrayList _StringItems = new ArrayList();

        public HandPrintRangeDialog()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(520, 360);

            this._Letter.SetBounds(12, 12, 496, 20);
            this._List.SetBounds(12, 38, 496, 270);
            // CheckOnClick ticks an item with one click instead of select-then-click.
            this._List.CheckOnClick = true;
            // 行の文字は Shift_JIS のバイト数でそろえてあるので、等幅の書体で出します
            this._List.Font = new Font(FontFamily.GenericMonospace, 10f);

            Button okButton = NewButton("OK", 336);
            // Setting DialogResult closes the modal dialog once the click is handled, after
            // okButton_Click has stored the selection.
            okButton.DialogResult = DialogResult.OK;
            okButton.Click += new EventHandler(this.okButton_Click);
            Button cancelButton = NewButton("キャンセル", 428);
            cancelButton.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { this._Letter, this._List, okButton, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        #region プロパティ

        /// <summary>帳票 ID</summary>
        public string ID { get; set; }

        /// <summary>見出し (画面のタイトル)</summary>
        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>案内の文</summary>
        public string Letter
        {
            get { return this._Letter.Text; }
            set { this._Letter.Text = value; }
        }

        /// <summary>行ごとの選択 (設定した配列は変えず、「OK」で新しい配列にします)</summary>
        public bool[] RangeItems
        {
            get { return this._RangeItems; }
            // Null becomes an empty array, and a copy is kept so that changes in the dialog never
            // reach the caller's array.
            set { this._RangeItems = value == null ? new bool[0] : (bool[])value.Clone(); }
        }

        /// <summary>行の文字 (写しを持ちます)</summary>
        public ArrayList StringItems
        {
            get { return this._StringItems; }
            set { this._StringItems = value == null ? new ArrayList() : new ArrayList(value); }
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Cleared first so that showing the form again does not duplicate rows.
            this._List.Items.Clear();
            for (int i = 0; i < this._StringItems.Count; i++)
            {
                // Rows past the end of RangeItems start unticked.
                this._List.Items.Add(this._StringItems[i], i < this._RangeItems.Length && this._RangeItems[i]);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The result has the length of RangeItems, not of the list; 3 flags with 5 rows keeps
            // only the first 3 ticks, and 5 flags with 3 rows leaves the last 2 false.
            bool[] items = new bool[this._RangeItems.Length];
            for (int i = 0; i < items.Length && i < this._List.Items.Count; i++)
            {
                items[i] = this._List.GetItemChecked(i);
            }
            this._RangeItems = items;
        }

        private static Button NewButton(string text_, int x_)
        {
            Button button = new Button();
            button.Text = text_;
            button.SetBounds(x_, 320, 84, 28);
            return button;
        }
    }
}
