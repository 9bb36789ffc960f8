/*
 * Generic dialog for the conversion commands. It shows a message and, depending on files_, zero,
 * one or two path boxes, each with its own browse button. After OK, the caller reads the trimmed
 * paths through FromPath and ToPath. The form name also serves as the manual page key for the Help
 * button and F1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// ファイルのメニューの変換の画面: 前年度データの読込 (FormOpen、変換するファイル)、データ変換 (FormConvert0、変換するファイルと保存先)、
    /// 修正申告データ作成 (FormConvert3、ファイルなし)。「OK」で閉じ、F1・「ヘルプ」で画面の名前のマニュアルのページを出します。
    /// </summary>
    public class FormConvert : Form
    {
        /// <summary>
        /// Both boxes always exist even when they are not placed on the form, so FromPath and
        /// ToPath return an empty string when files_ is too small.
        /// </summary>
        private readonly TextBox textFrom = new TextBox { Name = "textFrom", Location = new Point(16, 56), Size = new Size(360, 24) };
        private readonly TextBox textTo = new TextBox { Name = "textTo", Location = new Point(16, 112), Size = new Size(360, 24) };

        /// <param name="name_">画面の名前 (マニュアルのページ)</param>
        /// <param name="title_">見出し</param>
        /// <param name="message_">説明</param>
        /// <param name="files_">選ぶファイルの数 (0: なし、1: 変換するファイル、2: 変換するファイルと保存先)</param>
        public FormConvert(string name_, string title_, string message_, int files_)
        {
            this.Name = name_;
            this.Text = title_;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(480, 200);

            this.Controls.Add(new Label { Text = message_, Location = new Point(16, 12), Size = new Size(450, 40) });
            // A files_ value of 2 adds both boxes, 1 adds only the source, and 0 or less adds
            // neither; values above 2 act like 2.
            if (files_ > 0)
            {
                this.AddFile(this.textFrom, "参照...", false);
            }
            if (files_ > 1)
            {
                this.Controls.Add(new Label { Text = "保存先", Location = new Point(16, 92), Size = new Size(200, 18) });
                this.AddFile(this.textTo, "保存先...", true);
            }
            Button helpButton = NewButton("buttonHelp", "ヘルプ", 16);
            helpButton.Click += delegate { SozokHelp.HelpMain(this.Name); };
            Button okButton = NewButton("buttonOK", "OK", 264);
            okButton.DialogResult = DialogResult.OK;
            Button cancelButton = NewButton("buttonCancel", "キャンセル", 368);
            cancelButton.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { helpButton, okButton, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        /// <summary>変換するファイル</summary>
        public string FromPath
        {
            // Trimmed so that spaces around a typed path do not reach the caller.
            get { return this.textFrom.Text.Trim(); }
        }

        /// <summary>保存先</summary>
        public string ToPath
        {
            get { return this.textTo.Text.Trim(); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
            {
                SozokHelp.HelpMain(this.Name);
            }
        }

        /// <summary>
        /// ファイルの欄 text_ と、ファイルを選ぶボタンを置きます。
        /// </summary>
        private void AddFile(TextBox text_, string caption_, bool save_)
        {
            // The button is placed to the right of the box and 2 pixels higher so that both line
            // up; for example, textFrom at y 56 gives a button at y 54.
            Button button = new Button { Text = caption_, Location = new Point(384, text_.Top - 2), Size = new Size(80, 28) };
            button.Click += delegate
            {
                // save_ chooses a SaveFileDialog for the destination and an OpenFileDialog for the
                // source; the using block disposes the dialog after each click.
                using (FileDialog dialog = save_ ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
                {
                    dialog.Filter = LambdaStorage.FILTER;
                    // Starting from the current text lets the dialog open on a path that was
                    // already typed.
                    dialog.FileName = text_.Text;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // The box changes only when the user confirms the file dialog; cancelling
                        // it keeps the old text.
                        text_.Text = dialog.FileName;
                    }
                }
            };
            this.Controls.Add(text_);
            this.Controls.Add(button);
        }

        private static Button NewButton(string name_, string text_, int x_)
        {
            // All three buttons sit at y 160 inside the 200-pixel-high client area.
            return new Button { Name = name_, Text = text_, Location = new Point(x_, 160), Size = new Size(96, 28) };
        }
    }
}
