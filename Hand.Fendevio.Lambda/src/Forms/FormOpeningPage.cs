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
        private readonly FormMainBase camelMain;
        private readonly CheckBox camelNotShow;

        internal FormOpeningPage(FormMainBase main_)
        {
            this.camelMain = main_;
            this.Text = "スタートページ";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(300, 150);

            Button newButton = this.AddButton("新しいデータを作成する", 16, delegate { this.Close(); this.camelMain.NewFile(); });
            this.AddButton("データを開く", 52, delegate { this.Close(); this.camelMain.OpenFile(); });
            this.camelNotShow = new CheckBox();
            this.camelNotShow.Text = "次回から表示しない";
            this.camelNotShow.Location = new Point(24, 96);
            this.camelNotShow.AutoSize = true;
            this.camelNotShow.Checked = !ConfigManager.GetInstance().Setting.IsStartPageShow;
            this.Controls.Add(this.camelNotShow);
            this.AcceptButton = newButton;
        }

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
            ConfigManager.GetInstance().Setting.IsStartPageShow = !this.camelNotShow.Checked;
            base.OnFormClosed(e);
        }
    }
}
