/*
 * Builds a small start dialog whose two buttons close it and then ask the main form to create or
 * open data. A checkbox mirrors the start-page setting: it is loaded when the form is built and
 * written back whenever the form closes, whichever way it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// スタートページ: 新規作成・開く を選ばせます (メイン画面の上に出る、閉じてもよい画面)。
    /// </summary>
    internal class FormOpeningPage : Form
    {
        private readonly FormMainBase _Main;
        private readonly CheckBox _NotShow;

        internal FormOpeningPage(FormMainBase main_)
        {
            this._Main = main_;
            this.Text = "スタートページ";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(300, 150);

            // The returned button becomes the AcceptButton below, so pressing Enter chooses new
            // data.
            Button newButton = this.AddButton("新しいデータを作成する", 16, delegate { this.Close(); this._Main.NewFile(); });
            this.AddButton("データを開く", 52, delegate { this.Close(); this._Main.OpenFile(); });
            this._NotShow = new CheckBox();
            this._NotShow.Text = "次回から表示しない";
            this._NotShow.Location = new Point(24, 96);
            this._NotShow.AutoSize = true;
            // The setting stores "show" while the box means "don't show", hence the negation here
            // and in OnFormClosed.
            this._NotShow.Checked = !ConfigManager.GetInstance().Setting.IsStartPageShow;
            this.Controls.Add(this._NotShow);
            this.AcceptButton = newButton;
        }

        /// <summary>
        /// Buttons share a 24-pixel left margin and a 252-pixel width; callers pick each vertical
        /// offset.
        /// </summary>
        private Button AddButton(string text_, int y_, EventHandler click_)
        {
            Button button = new Button();
            button.Text = text_;
            button.Location = new Point(24, y_);
            button.Size = new Size(252, 30);
            button.Click += click_;
            this.Controls.Add(button);
            return button;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ConfigManager.GetInstance().Setting.IsStartPageShow = !this._NotShow.Checked;
            base.OnFormClosed(e);
        }
    }
}
