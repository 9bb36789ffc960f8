// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.UltraWinTabControl: UltraTabControl on a WinForms TabControl. Each UltraTab shows
// its UltraTabPageControl (a TabPage); a hidden tab's page is taken out of the TabControl and put back
// in the order of Tabs when it is shown again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    /// <summary>
    /// 選択タブが変わったときのハンドラ
    /// </summary>
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    /// <summary>
    /// 選択タブが変わったときの引数
    /// </summary>
    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab_)
        {
            this.Tab = tab_;
        }

        /// <summary>
        /// 新しく選ばれたタブ
        /// </summary>
        public UltraTab Tab { get; private set; }
    }

    /// <summary>
    /// タブコントロール。Tabs の順に、見えるタブのページだけを TabControl に置く
    /// </summary>
    public class UltraTabControl : TabControl, ISupportInitialize
    {
        private readonly UltraTabsCollection _Tabs;
        private readonly UltraTabPageMargins _TabPageMargins = new UltraTabPageMargins();
        private int _InitCount = 0;
        private bool _Syncing = false;
        private UltraTab _LastSelected = null;

        public UltraTabControl()
        {
            this._Tabs = new UltraTabsCollection(this);
        }

        /// <summary>
        /// タブ (見えないタブも含む、並び順)
        /// </summary>
        public UltraTabsCollection Tabs
        {
            get { return this._Tabs; }
        }

        /// <summary>
        /// 選ばれているタブ (なければ null)
        /// </summary>
        public new UltraTab SelectedTab
        {
            get
            {
                UltraTabPageControl page = base.SelectedTab as UltraTabPageControl;
                return page == null ? null : page.Tab;
            }
        }

        /// <summary>
        /// ページの余白の設定 (デザイナが触るだけ)
        /// </summary>
        public UltraTabPageMargins TabPageMargins
        {
            get { return this._TabPageMargins; }
        }

        /// <summary>
        /// 選択タブが変わった (最初に自動で選ばれたときは出さない)
        /// </summary>
        public event SelectedTabChangedEventHandler SelectedTabChanged;

        void ISupportInitialize.BeginInit()
        {
            this._InitCount++;
        }

        void ISupportInitialize.EndInit()
        {
            if (this._InitCount > 0) this._InitCount--;
            if (this._InitCount == 0) this.SyncPages();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!this._Syncing && this._InitCount == 0) this.RaiseIfChanged(false);
        }

        /// <summary>
        /// tab_ を選ぶ (見えないタブは選べない)
        /// </summary>
        internal void SelectTab(UltraTab tab_)
        {
            if (tab_.TabPage == null || !tab_.Visible) return;
            if (this._InitCount == 0) this.SyncPages();
            if (!this.TabPages.Contains(tab_.TabPage)) return;
            base.SelectedTab = tab_.TabPage;
            if (this._InitCount == 0) this.RaiseIfChanged(false);
        }

        /// <summary>
        /// TabControl のページを Tabs の見えるタブに合わせる
        /// </summary>
        internal void SyncPages()
        {
            if (this._InitCount > 0) return;

            List<TabPage> desired = new List<TabPage>();
            foreach (UltraTab tab in this._Tabs)
            {
                // Only pages that belong to a visible tab are placed in the TabControl. A page
                // that no tab owns, such as the shared controls page, is never shown, so its
                // controls appear on no tab. In Infragistics, controls on the shared controls page
                // appear on every tab.
                if (tab.Visible && tab.TabPage != null) desired.Add(tab.TabPage);
            }

            bool same = this.TabPages.Count == desired.Count;
            for (int i = 0; same && i < desired.Count; i++)
            {
                same = this.TabPages[i] == desired[i];
            }
            // まだ何も選ばれていなければ最初の見えるタブを選ぶ
            TabPage selected = this._LastSelected != null ? this._LastSelected.TabPage
                : (desired.Count > 0 ? desired[0] : null);
            if (!same || (selected != null && desired.Contains(selected) && base.SelectedTab != selected))
            {
                this._Syncing = true;
                this.SuspendLayout();
                try
                {
                    List<TabPage> current = new List<TabPage>();
                    foreach (TabPage page in this.TabPages) current.Add(page);
                    foreach (TabPage page in current)
                    {
                        if (!desired.Contains(page)) this.TabPages.Remove(page);
                    }
                    for (int i = 0; i < desired.Count; i++)
                    {
                        if (i < this.TabPages.Count && this.TabPages[i] == desired[i]) continue;
                        if (this.TabPages.Contains(desired[i])) this.TabPages.Remove(desired[i]);
                        this.TabPages.Insert(i, desired[i]);
                    }
                    if (selected != null && desired.Contains(selected) && base.SelectedTab != selected)
                    {
                        base.SelectedTab = selected;
                    }
                    else if (base.SelectedTab == null && desired.Count > 0)
                    {
                        base.SelectedTab = desired[0];
                    }
                }
                finally
                {
                    this._Syncing = false;
                    this.ResumeLayout();
                }
            }
            this.RaiseIfChanged(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // 隠したタブのページは TabControl の外にあるので自分で片付ける
                foreach (UltraTab tab in this._Tabs)
                {
                    if (tab.TabPage != null && tab.TabPage.Parent == null) tab.TabPage.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void RaiseIfChanged(bool silentFirst_)
        {
            UltraTab current = this.SelectedTab;
            if (current == this._LastSelected) return;
            UltraTab previous = this._LastSelected;
            this._LastSelected = current;
            if (current == null || (silentFirst_ && previous == null)) return;
            SelectedTabChangedEventHandler handler = this.SelectedTabChanged;
            if (handler != null) handler(this, new SelectedTabChangedEventArgs(current));
        }
    }

    /// <summary>
    /// UltraTabControl のタブの集まり
    /// </summary>
    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        private readonly UltraTabControl _Owner;
        private readonly List<UltraTab> _List = new List<UltraTab>();

        internal UltraTabsCollection(UltraTabControl owner_)
        {
            this._Owner = owner_;
        }

        public UltraTab this[int index_]
        {
            get { return this._List[index_]; }
        }

        public int Count
        {
            get { return this._List.Count; }
        }

        /// <summary>
        /// タブを後ろに足す
        /// </summary>
        public void AddRange(UltraTab[] tabs_)
        {
            foreach (UltraTab tab in tabs_)
            {
                if (tab == null || this._List.Contains(tab)) continue;
                tab.Owner = this._Owner;
                this._List.Add(tab);
            }
            this._Owner.SyncPages();
        }

        internal int IndexOf(UltraTab tab_)
        {
            return this._List.IndexOf(tab_);
        }

        public IEnumerator<UltraTab> GetEnumerator()
        {
            return this._List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// 1 つのタブ。TabPage がそのページ
    /// </summary>
    public class UltraTab
    {
        private string _Text = string.Empty;
        private bool _Visible = true;
        private UltraTabPageControl _TabPage;

        public UltraTab()
        {
        }

        internal UltraTabControl Owner { get; set; }

        /// <summary>
        /// 見出し
        /// </summary>
        public string Text
        {
            get { return this._Text; }
            set
            {
                this._Text = value ?? string.Empty;
                if (this._TabPage != null) this._TabPage.Text = this._Text;
            }
        }

        /// <summary>
        /// Tabs の中の位置 (見えないタブも数える)
        /// </summary>
        public int Index
        {
            get { return this.Owner == null ? -1 : this.Owner.Tabs.IndexOf(this); }
        }

        /// <summary>
        /// false にするとタブをページごと隠す
        /// </summary>
        public bool Visible
        {
            get { return this._Visible; }
            set
            {
                if (this._Visible == value) return;
                this._Visible = value;
                if (this.Owner != null) this.Owner.SyncPages();
            }
        }

        /// <summary>
        /// 選ばれているか。true でこのタブを選ぶ
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.Owner != null && this._TabPage != null && this.Owner.SelectedTab == this;
            }
            set
            {
                if (value && this.Owner != null) this.Owner.SelectTab(this);
            }
        }

        /// <summary>
        /// このタブのページ
        /// </summary>
        public UltraTabPageControl TabPage
        {
            get { return this._TabPage; }
            set
            {
                if (this._TabPage != null && this._TabPage.Tab == this) this._TabPage.Tab = null;
                this._TabPage = value;
                if (value != null)
                {
                    value.Tab = this;
                    value.Text = this._Text;
                }
                if (this.Owner != null) this.Owner.SyncPages();
            }
        }
    }

    /// <summary>
    /// タブのページ (TabPage)。Tab がそのタブ
    /// </summary>
    public class UltraTabPageControl : TabPage
    {
        public UltraTabPageControl()
        {
        }

        public UltraTab Tab { get; internal set; }
    }

    /// <summary>
    /// 全タブ共通のページ。タブを持たないので表示されない
    /// </summary>
    public class UltraTabSharedControlsPage : UltraTabPageControl
    {
    }

    /// <summary>
    /// タブページの余白の設定
    /// </summary>
    public class UltraTabPageMargins
    {
        /// <summary>
        /// デザイナ用の印 (効果なし)
        /// </summary>
        public bool ForceSerialization { get; set; }
    }
}
