/*
 * Builds modal password dialogs from one base form that lays out a label and a masked text box for
 * each caption, with OK, Cancel and Help buttons beneath them. Each subclass passes its captions
 * to the base constructor, reads the entries back by position through Input, and overrides Check.
 * The OK handler sets DialogResult only when Check succeeds, so a rejected entry leaves the dialog
 * open. The variants cover setting a new password with confirmation, entering a password tested by
 * a caller-supplied predicate, and changing a password after giving the current one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 個人番号のデータ (DataManager.CipherD) を守るパスワードの画面の元。
    /// 見出しごとに伏字の入力欄 (名前 textPassword0, textPassword1…) を並べ、OK・キャンセル・ヘルプのボタンを持ちます。
    /// OK は Check が true を返したときだけ画面を閉じます。
    /// </summary>
    public class DialogPasswordBase : Form
    {
        #region フィールド

        /// <summary>
        /// Holds one box per caption, in caption order, so the index given to Input is the
        /// caption's position in labels_.
        /// </summary>
        private readonly TextBox[] _Boxes;

        #endregion

        #region コンストラクタ

        /// <param name="name_">画面の名前 (ヘルプのページを引く名前)</param>
        /// <param name="title_">見出し</param>
        /// <param name="helpPage_">マニュアルのページ</param>
        /// <param name="labels_">入力欄の見出し</param>
        protected DialogPasswordBase(string name_, string title_, int helpPage_, params string[] labels_)
        {
            this.Name = name_;
            this.Text = title_;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;

            this._Boxes = new TextBox[labels_.Length];
            // Each row takes 30 pixels, starting from y = 16. With two captions the rows sit at 16
            // and 46, y ends at 76, the buttons go at 84 and the client height becomes 122.
            int y = 16;
            for (int i = 0; i < labels_.Length; i++)
            {
                Label label = new Label();
                label.Text = labels_[i];
                // The 3-pixel offset lines the label text up with the text box on the same row.
                label.Location = new Point(16, y + 3);
                label.Size = new Size(150, 20);
                this.Controls.Add(label);

                TextBox box = new TextBox();
                box.Name = "textPassword" + i;
                box.UseSystemPasswordChar = true;
                box.Location = new Point(170, y);
                box.Size = new Size(180, 22);
                this.Controls.Add(box);
                this._Boxes[i] = box;
                y += 30;
            }

            Button ok = MakeButton("buttonOK", "OK", 100, y + 8);
            // The OK button has no DialogResult of its own, so clicking it never closes the form
            // by itself. Only a successful Check sets the form's DialogResult, which ends
            // ShowDialog.
            ok.Click += delegate
            {
                if (this.Check())
                {
                    this.DialogResult = DialogResult.OK;
                }
            };
            Button cancel = MakeButton("buttonCancel", "キャンセル", 186, y + 8);
            // Cancel closes the dialog without running Check.
            cancel.DialogResult = DialogResult.Cancel;
            Button help = MakeButton("buttonHelp", "ヘルプ", 272, y + 8);
            help.Click += delegate { ShowHelp.ShowPDFHelp(helpPage_); };
            this.Controls.AddRange(new Control[] { ok, cancel, help });
            // Enter goes through the same OK click handler, so Check also runs when the user
            // confirms from the keyboard; Esc acts as Cancel.
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            // The width 366 leaves a 14-pixel margin after the Help button (272 + 80). The height
            // adds the 26-pixel buttons and their margins below the last row.
            this.ClientSize = new Size(366, y + 46);
        }

        private static Button MakeButton(string name_, string text_, int x_, int y_)
        {
            Button button = new Button();
            button.Name = name_;
            button.Text = text_;
            button.Location = new Point(x_, y_);
            button.Size = new Size(80, 26);
            return button;
        }

        #endregion

        #region 入力

        /// <summary>
        /// i_ 番目の入力欄の文字
        /// </summary>
        protected string Input(int i_)
        {
            return this._Boxes[i_].Text;
        }

        /// <summary>
        /// 入力を確かめます。false のときは画面を閉じません。
        /// </summary>
        protected virtual bool Check()
        {
            // The base accepts any input; subclasses narrow it.
            return true;
        }

        /// <summary>
        /// 新しいパスワード (index_ 番目) と確認 (その次) が空でなく一致するか。違うときはメッセージ M12 を出します。
        /// </summary>
        protected bool CheckNewPassword(int index_)
        {
            // An empty new password fails even when the confirmation is empty too. "abc" against
            // "abd" also fails, and both cases show the same message.
            if (this.Input(index_).Length > 0 && this.Input(index_) == this.Input(index_ + 1))
            {
                return true;
            }
            new MessageManager().MessageShow("M12");
            return false;
        }

        #endregion
    }

    /// <summary>
    /// パスワードの設定 (新しいパスワードと確認)
    /// </summary>
    public class DialogPasswordSetting : DialogPasswordBase
    {
        public DialogPasswordSetting(int helpPage_)
            : base("DialogPasswordSetting", "パスワードの設定", helpPage_, "パスワード", "パスワード (確認)")
        {
        }

        /// <summary>
        /// 設定したパスワード
        /// </summary>
        public string Password
        {
            // When read after OK, this is the value Check has already matched against box 1.
            get { return this.Input(0); }
        }

        protected override bool Check()
        {
            return this.CheckNewPassword(0);
        }
    }

    /// <summary>
    /// パスワードの入力 (データを開くとき)。isMatch_ が false を返すパスワードはメッセージ M11 で断ります。
    /// </summary>
    public class DialogPasswordInputSozok : DialogPasswordBase
    {
        private readonly Predicate<string> _IsMatch;

        public DialogPasswordInputSozok(int helpPage_, Predicate<string> isMatch_)
            : base("DialogPasswordInputSozok", "パスワードの入力", helpPage_, "パスワード")
        {
            this._IsMatch = isMatch_;
        }

        /// <summary>
        /// 入力したパスワード
        /// </summary>
        public string Password
        {
            get { return this.Input(0); }
        }

        protected override bool Check()
        {
            // The decision is left entirely to the caller's predicate, which also receives an
            // empty string if nothing was typed.
            if (this._IsMatch(this.Input(0)))
            {
                return true;
            }
            new MessageManager().MessageShow("M11");
            return false;
        }
    }

    /// <summary>
    /// パスワードの変更 (今のパスワード、新しいパスワードと確認)
    /// </summary>
    public class DialogPasswordChange : DialogPasswordBase
    {
        private readonly string _Old;

        public DialogPasswordChange(int helpPage_, string oldPassword_)
            : base("DialogPasswordChange", "パスワードの変更", helpPage_, "今のパスワード", "新しいパスワード", "新しいパスワード (確認)")
        {
            this._Old = oldPassword_;
        }

        /// <summary>
        /// 新しいパスワード
        /// </summary>
        public string Password
        {
            // Box 0 holds the current password and box 2 the confirmation, so index 1 is the new
            // value.
            get { return this.Input(1); }
        }

        protected override bool Check()
        {
            // This is an ordinal comparison with the password given to the constructor. On a
            // mismatch the new-password boxes are not checked at all.
            if (this.Input(0) != this._Old)
            {
                new MessageManager().MessageShow("M11");
                return false;
            }
            return this.CheckNewPassword(1);
        }
    }
}
