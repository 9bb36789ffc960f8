/*
 * Builds a two-tab panel of check boxes in code and copies each box to or from one flag of the
 * shared ConfigSettingSozok object held by ConfigManager. LoadSetting fills the boxes, enables the
 * five personal-number boxes only when the data has a password, selects DefaultTab and sets
 * LoadFlg; SaveSetting writes the boxes back only once LoadFlg is set. D must be assigned before
 * LoadSetting, or the personal-number boxes are disabled. Both methods must keep the same
 * flag-to-box pairs, because SaveSetting is the exact mirror of LoadSetting. FocusSetting depends
 * on the layout that NewTab builds.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.FendevioCommon2;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 印字設定: 帳票ごとの個人番号の印字と、印刷クラスが読む印字の設定 (ConfigSettingSozok) のチェック。
    /// タブ「相続税」「贈与税」に分けて出します。LoadSetting で設定から読み、SaveSetting で設定に書きます
    /// (設定ファイルへはメイン画面が終わるときに書きます)。
    /// </summary>
    public class UCInjiSettei : UserControl
    {
        #region 画面の部品

        public UltraTabControl ultraTabControl1;

        /// <summary>第1表 (修正申告) に個人番号を印字する</summary>
        public CheckBox ckS010S0_Page;

        /// <summary>第1表の付表1 に個人番号を印字する</summary>
        public CheckBox ckS010F1_Page;

        /// <summary>受贈財産明細書 に個人番号を印字する</summary>
        public CheckBox ckTEZ020_Page;

        private CheckBox ckS01000_Page;
        private CheckBox ckTP1_1_1;
        private CheckBox ckTP1_1_2;
        private CheckBox ckTP1_F_1;
        private CheckBox ckTP1_2_5;
        private CheckBox ckKSA010_Page;
        private CheckBox ckTPZ1_1_2;

        #endregion

        public UCInjiSettei()
        {
            // Set before the tabs exist; LoadSetting selects this heading, so a caller must change
            // it before calling LoadSetting.
            this.DefaultTab = "相続税";
            this.ultraTabControl1 = new UltraTabControl { Dock = DockStyle.Fill };
            this.ckS01000_Page = NewCheckBox("第1表: 個人番号を印字する");
            this.ckS010S0_Page = NewCheckBox("第1表 (修正申告): 個人番号を印字する");
            this.ckS010F1_Page = NewCheckBox("第1表の付表1: 個人番号を印字する");
            this.ckTEZ020_Page = NewCheckBox("受贈財産明細書: 個人番号を印字する");
            this.ckTP1_1_1 = NewCheckBox("第1表: 取得財産のない人も印字する");
            this.ckTP1_1_2 = NewCheckBox("第1表: 各人の氏名・フリガナを印字する");
            this.ckTP1_F_1 = NewCheckBox("第1表の付表1: マスキング対象の項目を印字する");
            this.ckTP1_2_5 = NewCheckBox("受贈財産明細書: 税理士の電話番号を印字する");
            this.ckKSA010_Page = NewCheckBox("贈与税の申告書: 個人番号を印字する");
            this.ckTPZ1_1_2 = NewCheckBox("税理士法第33条の2の書面 (非課税資産等の贈与): 16・17 の欄を印字する");
            // Tab index 0 is the inheritance-tax tab and index 1 the gift-tax tab, which are the
            // indexes FocusSetting takes.
            this.ultraTabControl1.Tabs.AddRange(new UltraTab[] {
                NewTab("相続税", this.ckS01000_Page, this.ckS010S0_Page, this.ckS010F1_Page, this.ckTEZ020_Page, this.ckTP1_1_1, this.ckTP1_1_2, this.ckTP1_F_1, this.ckTP1_2_5),
                NewTab("贈与税", this.ckKSA010_Page, this.ckTPZ1_1_2) });
            this.Controls.Add(this.ultraTabControl1);
        }

        #region プロパティ

        /// <summary>データ (個人番号のパスワードがなければ、個人番号の印字は選べません)</summary>
        public DataManager D { get; set; }

        /// <summary>LoadSetting で選ぶタブの見出し</summary>
        public string DefaultTab { get; set; }

        /// <summary>設定を読んだか (読む前は SaveSetting は何もしません)</summary>
        public bool LoadFlg { get; set; }

        #endregion

        #region 設定の読み書き

        /// <summary>
        /// 設定を画面に読みます。
        /// </summary>
        public void LoadSetting()
        {
            ConfigSettingSozok setting = ConfigManager.GetInstance().Setting.SozokSetting;
            this.ckS01000_Page.Checked = setting.IsS01000_T_P_2_1;
            this.ckS010S0_Page.Checked = setting.IsS010S0_T_P_2_1;
            this.ckS010F1_Page.Checked = setting.IsS010F1_T_P_2_1;
            this.ckTEZ020_Page.Checked = setting.IsTEZ020_T_P_1_1;
            this.ckKSA010_Page.Checked = setting.IsKSA010_T_P_3_1;
            this.ckTP1_1_1.Checked = setting.IsTP1_1_1;
            this.ckTP1_1_2.Checked = setting.IsTP1_1_2;
            this.ckTP1_F_1.Checked = setting.IsTP1_F_1;
            this.ckTP1_2_5.Checked = setting.IsTP1_2_5;
            this.ckTPZ1_1_2.Checked = setting.IsTPZ1_1_2;

            // The personal-number boxes can be used only when D and CipherD exist and GetPassword
            // returns a non-empty string.
            bool password = this.D != null && this.D.CipherD != null && this.D.CipherD.GetPassword() != string.Empty;
            // These five boxes still get their stored values while disabled, so SaveSetting writes
            // those same values back unchanged; the other five boxes always stay enabled.
            foreach (CheckBox page in new CheckBox[] { this.ckS01000_Page, this.ckS010S0_Page, this.ckS010F1_Page, this.ckTEZ020_Page, this.ckKSA010_Page })
            {
                page.Enabled = password;
            }
            // A heading that matches no tab leaves the current selection as it is.
            this.TabSelect(this.DefaultTab);
            this.LoadFlg = true;
        }

        /// <summary>
        /// 画面の設定を設定に書きます。
        /// </summary>
        public void SaveSetting()
        {
            // After construction every box is unchecked, so saving before LoadSetting would
            // overwrite each stored flag with false.
            if (!this.LoadFlg)
            {
                return;
            }
            ConfigSettingSozok setting = ConfigManager.GetInstance().Setting.SozokSetting;
            // Only the in-memory setting object changes here; the print classes see the new values
            // through the same singleton.
            setting.IsS01000_T_P_2_1 = this.ckS01000_Page.Checked;
            setting.IsS010S0_T_P_2_1 = this.ckS010S0_Page.Checked;
            setting.IsS010F1_T_P_2_1 = this.ckS010F1_Page.Checked;
            setting.IsTEZ020_T_P_1_1 = this.ckTEZ020_Page.Checked;
            setting.IsKSA010_T_P_3_1 = this.ckKSA010_Page.Checked;
            setting.IsTP1_1_1 = this.ckTP1_1_1.Checked;
            setting.IsTP1_1_2 = this.ckTP1_1_2.Checked;
            setting.IsTP1_F_1 = this.ckTP1_F_1.Checked;
            setting.IsTP1_2_5 = this.ckTP1_2_5.Checked;
            setting.IsTPZ1_1_2 = this.ckTPZ1_1_2.Checked;
        }

        #endregion

        #region タブ

        /// <summary>
        /// 見出しが text_ のタブを選びます。
        /// </summary>
        public void TabSelect(string text_)
        {
            // The loop does not stop at the first match, so if two tabs shared a heading, the
            // later one would end up selected.
            foreach (UltraTab tab in this.ultraTabControl1.Tabs)
            {
                if (tab.Text == text_)
                {
                    tab.Selected = true;
                }
            }
        }

        /// <summary>
        /// tabIndex_ 番目のタブの最初のチェックに入力を移します。
        /// </summary>
        public void FocusSetting(int tabIndex_)
        {
            // An out-of-range index is ignored instead of throwing from the Tabs indexer.
            if (tabIndex_ < 0 || tabIndex_ >= this.ultraTabControl1.Tabs.Count)
            {
                return;
            }
            Control page = this.ultraTabControl1.Tabs[tabIndex_].TabPage;
            // The page's first control is the FlowLayoutPanel made by NewTab, and its first child
            // is the tab's first box; for example, index 1 focuses ckKSA010_Page.
            if (page.Controls.Count > 0 && page.Controls[0].Controls.Count > 0)
            {
                page.Controls[0].Controls[0].Focus();
            }
        }

        #endregion

        private static CheckBox NewCheckBox(string text_)
        {
            // AutoSize lets long captions set their own width, and the top margin spaces the boxes
            // in the vertical flow.
            return new CheckBox { Text = text_, AutoSize = true, Margin = new Padding(8, 6, 8, 0) };
        }

        private static UltraTab NewTab(string text_, params CheckBox[] checkBoxes_)
        {
            // TopDown flow without wrapping keeps one column of boxes, and AutoScroll adds a
            // scroll bar when they do not fit.
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            panel.Controls.AddRange(checkBoxes_);
            UltraTabPageControl page = new UltraTabPageControl();
            page.Controls.Add(panel);
            return new UltraTab { Text = text_, TabPage = page };
        }
    }
}
