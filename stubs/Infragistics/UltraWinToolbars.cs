// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.UltraWinToolbars: UltraToolbarsManager shows each UltraToolbar as a ToolStrip docked at
// the top of its form. A ButtonTool is a ToolStripButton (a ToolStripMenuItem inside a popup); a
// PopupMenuTool is a ToolStripDropDownButton (a ToolStripMenuItem with sub-items inside a popup). The same
// tool object may be placed in several toolbars and popups; its SharedProps update every shown item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// ツールがクリックされたときのハンドラ
    /// </summary>
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    /// <summary>
    /// ポップアップが開く直前のハンドラ
    /// </summary>
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    /// <summary>
    /// クリックされたツール
    /// </summary>
    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool_)
        {
            this.Tool = tool_;
        }

        public ToolBase Tool { get; private set; }
    }

    /// <summary>
    /// 開こうとしているポップアップのツール
    /// </summary>
    public class BeforeToolDropdownEventArgs : EventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool_)
        {
            this.Tool = tool_;
        }

        public ToolBase Tool { get; private set; }
    }

    /// <summary>
    /// フォームのツールバーとツールをまとめる。DockWithinContainer のフォームの上端にツールバーを出す
    /// </summary>
    public class UltraToolbarsManager : Component
    {
        private readonly UltraToolbarsCollection camelToolbars;
        private readonly ToolsCollection camelTools;
        private Control camelContainer;
        private bool camelVisible = true;
        private int camelUpdateCount = 0;

        public UltraToolbarsManager()
        {
            this.camelToolbars = new UltraToolbarsCollection(this);
            this.camelTools = new ToolsCollection(this, null);
        }

        public UltraToolbarsManager(IContainer container_)
            : this()
        {
            if (container_ != null) container_.Add(this);
        }

        /// <summary>
        /// ツールバーを置くフォーム
        /// </summary>
        public Control DockWithinContainer
        {
            get { return this.camelContainer; }
            set
            {
                if (this.camelContainer == value) return;
                if (this.camelContainer != null)
                {
                    foreach (UltraToolbar toolbar in this.camelToolbars)
                    {
                        this.camelContainer.Controls.Remove(toolbar.Strip);
                    }
                }
                this.camelContainer = value;
                this.LayoutToolbars();
            }
        }

        /// <summary>
        /// ツールバー (キーで引く)
        /// </summary>
        public UltraToolbarsCollection Toolbars
        {
            get { return this.camelToolbars; }
        }

        /// <summary>
        /// 全てのツール (キーで引く)。ツールバーやポップアップに置いたツールもここに入る
        /// </summary>
        public ToolsCollection Tools
        {
            get { return this.camelTools; }
        }

        /// <summary>
        /// false で全てのツールバーを隠す
        /// </summary>
        public bool Visible
        {
            get { return this.camelVisible; }
            set
            {
                this.camelVisible = value;
                foreach (UltraToolbar toolbar in this.camelToolbars)
                {
                    toolbar.UpdateStrip();
                }
            }
        }

        /// <summary>
        /// ツールがクリックされた
        /// </summary>
        public event ToolClickEventHandler ToolClick;

        /// <summary>
        /// ポップアップが開く直前 (ここでポップアップの Tools を変えてよい)
        /// </summary>
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        /// <summary>
        /// まとめて変えるあいだ再配置を止める (EndUpdate と対)
        /// </summary>
        public void BeginUpdate()
        {
            this.camelUpdateCount++;
            if (this.camelUpdateCount == 1)
            {
                if (this.camelContainer != null) this.camelContainer.SuspendLayout();
                foreach (UltraToolbar toolbar in this.camelToolbars)
                {
                    toolbar.Strip.SuspendLayout();
                }
            }
        }

        public void EndUpdate()
        {
            if (this.camelUpdateCount == 0) return;
            this.camelUpdateCount--;
            if (this.camelUpdateCount == 0)
            {
                foreach (UltraToolbar toolbar in this.camelToolbars)
                {
                    toolbar.Strip.ResumeLayout();
                }
                if (this.camelContainer != null) this.camelContainer.ResumeLayout();
            }
        }

        internal void OnToolClick(ToolBase tool_)
        {
            ToolClickEventHandler handler = this.ToolClick;
            if (handler != null) handler(this, new ToolClickEventArgs(tool_));
        }

        internal void OnBeforeToolDropdown(ToolBase tool_)
        {
            BeforeToolDropdownEventHandler handler = this.BeforeToolDropdown;
            if (handler != null) handler(this, new BeforeToolDropdownEventArgs(tool_));
        }

        /// <summary>
        /// ツールバーを DockedRow, DockedColumn, 作った順に上から並べる
        /// </summary>
        internal void LayoutToolbars()
        {
            if (this.camelContainer == null) return;

            List<UltraToolbar> list = new List<UltraToolbar>(this.camelToolbars);
            List<UltraToolbar> sorted = new List<UltraToolbar>(list);
            sorted.Sort(delegate (UltraToolbar a, UltraToolbar b)
            {
                int c = a.DockedRow.CompareTo(b.DockedRow);
                if (c == 0) c = a.DockedColumn.CompareTo(b.DockedColumn);
                if (c == 0) c = list.IndexOf(a).CompareTo(list.IndexOf(b));
                return c;
            });

            // 上端ドックは Controls の後ろのものほど外側 (上) に並ぶので、下のツールバーから順に末尾へ送る
            this.camelContainer.SuspendLayout();
            for (int i = sorted.Count - 1; i >= 0; i--)
            {
                ToolStrip strip = sorted[i].Strip;
                if (strip.Parent != this.camelContainer) this.camelContainer.Controls.Add(strip);
                this.camelContainer.Controls.SetChildIndex(strip, this.camelContainer.Controls.Count - 1);
            }
            this.camelContainer.ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (UltraToolbar toolbar in this.camelToolbars)
                {
                    toolbar.Strip.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// ツールバーの集まり
    /// </summary>
    public class UltraToolbarsCollection : IEnumerable<UltraToolbar>
    {
        private readonly UltraToolbarsManager camelManager;
        private readonly List<UltraToolbar> camelList = new List<UltraToolbar>();

        internal UltraToolbarsCollection(UltraToolbarsManager manager_)
        {
            this.camelManager = manager_;
        }

        /// <summary>
        /// キーのツールバー (なければ null)
        /// </summary>
        public UltraToolbar this[string key_]
        {
            get { return this.camelList.Find(t => t.Key == key_); }
        }

        public UltraToolbar this[int index_]
        {
            get { return this.camelList[index_]; }
        }

        public int Count
        {
            get { return this.camelList.Count; }
        }

        /// <summary>
        /// ツールバーを作って足す
        /// </summary>
        public UltraToolbar AddToolbar(string key_)
        {
            UltraToolbar toolbar = new UltraToolbar(this.camelManager, key_);
            this.camelList.Add(toolbar);
            this.camelManager.LayoutToolbars();
            return toolbar;
        }

        public IEnumerator<UltraToolbar> GetEnumerator()
        {
            return this.camelList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// 1 本のツールバー (ToolStrip)
    /// </summary>
    public class UltraToolbar
    {
        private readonly UltraToolbarsManager camelManager;
        private readonly ToolsCollection camelTools;
        private bool camelVisible = true;
        private int camelDockedRow = 0;
        private int camelDockedColumn = 0;

        internal UltraToolbar(UltraToolbarsManager manager_, string key_)
        {
            this.camelManager = manager_;
            this.Key = key_;
            this.Strip = new ToolStrip();
            this.Strip.Dock = DockStyle.Top;
            this.Strip.Name = key_;
            this.Strip.Text = key_;
            this.camelTools = new ToolsCollection(manager_, this.Strip.Items);
            this.UpdateStrip();
        }

        internal ToolStrip Strip { get; private set; }

        public string Key { get; private set; }

        /// <summary>
        /// 見出し (ToolStrip の Text)
        /// </summary>
        public string Text
        {
            get { return this.Strip.Text; }
            set { this.Strip.Text = value; }
        }

        /// <summary>
        /// ツールバーに置いたツール
        /// </summary>
        public ToolsCollection Tools
        {
            get { return this.camelTools; }
        }

        public bool Visible
        {
            get { return this.camelVisible; }
            set
            {
                this.camelVisible = value;
                this.UpdateStrip();
            }
        }

        /// <summary>
        /// 上から何段目か (小さいほど上)
        /// </summary>
        public int DockedRow
        {
            get { return this.camelDockedRow; }
            set
            {
                this.camelDockedRow = value;
                this.camelManager.LayoutToolbars();
            }
        }

        /// <summary>
        /// 同じ段の中の順番 (小さいほど上)
        /// </summary>
        public int DockedColumn
        {
            get { return this.camelDockedColumn; }
            set
            {
                this.camelDockedColumn = value;
                this.camelManager.LayoutToolbars();
            }
        }

        internal void UpdateStrip()
        {
            this.Strip.Visible = this.camelVisible && this.camelManager.Visible;
        }
    }

    /// <summary>
    /// ツールの集まり (マネージャの全ツール、ツールバーやポップアップに置いたツール)
    /// </summary>
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        private readonly UltraToolbarsManager camelManager;
        private readonly List<ToolBase> camelList = new List<ToolBase>();
        private readonly ToolStripItemCollection camelItems;
        private readonly PopupMenuTool camelPopup;

        /// <param name="items_">表示先 (マネージャの全ツールとポップアップは null)</param>
        internal ToolsCollection(UltraToolbarsManager manager_, ToolStripItemCollection items_)
        {
            this.camelManager = manager_;
            this.camelItems = items_;
        }

        internal ToolsCollection(PopupMenuTool popup_)
        {
            this.camelPopup = popup_;
        }

        private bool IsRoot
        {
            get { return this.camelManager != null && this.camelItems == null; }
        }

        /// <summary>
        /// キーのツール (なければ null)
        /// </summary>
        public ToolBase this[string key_]
        {
            get { return this.camelList.Find(t => t.Key == key_); }
        }

        public ToolBase this[int index_]
        {
            get { return this.camelList[index_]; }
        }

        public int Count
        {
            get { return this.camelList.Count; }
        }

        /// <summary>
        /// ツールを後ろに足す (マネージャの全ツールにもなければ足す)
        /// </summary>
        public void Add(ToolBase tool_)
        {
            if (tool_ == null) return;
            this.AddCore(tool_);
            this.Changed();
        }

        public void AddRange(ToolBase[] tools_)
        {
            foreach (ToolBase tool in tools_)
            {
                if (tool != null) this.AddCore(tool);
            }
            this.Changed();
        }

        /// <summary>
        /// マネージャの全ツールにあるキーのツールをここに置く
        /// </summary>
        public ToolBase AddTool(string key_)
        {
            UltraToolbarsManager manager = this.Manager;
            ToolBase tool = manager == null ? null : manager.Tools[key_];
            if (tool == null) throw new ArgumentException("ツールがありません: " + key_, "key_");
            this.Add(tool);
            return tool;
        }

        public void Remove(ToolBase tool_)
        {
            if (this.camelList.Remove(tool_)) this.Changed();
        }

        public void Clear()
        {
            if (this.camelList.Count == 0) return;
            this.camelList.Clear();
            this.Changed();
        }

        public IEnumerator<ToolBase> GetEnumerator()
        {
            return this.camelList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private UltraToolbarsManager Manager
        {
            get { return this.camelPopup != null ? this.camelPopup.Manager : this.camelManager; }
        }

        private void AddCore(ToolBase tool_)
        {
            UltraToolbarsManager manager = this.Manager;
            if (this.IsRoot)
            {
                ToolBase same = this[tool_.Key];
                if (same == tool_) return;
                if (same != null) throw new ArgumentException("同じキーのツールがあります: " + tool_.Key, "tool_");
                tool_.Manager = manager;
                PopupMenuTool popup = tool_ as PopupMenuTool;
                if (popup != null) popup.Tools.RegisterTo(manager);
            }
            else if (manager != null && manager.Tools[tool_.Key] == null)
            {
                manager.Tools.Add(tool_);
            }
            this.camelList.Add(tool_);
        }

        /// <summary>
        /// マネージャの全ツールに入ったポップアップの中のツールを、マネージャの全ツールにも入れる
        /// </summary>
        internal void RegisterTo(UltraToolbarsManager manager_)
        {
            foreach (ToolBase tool in this.camelList)
            {
                if (manager_.Tools[tool.Key] == null) manager_.Tools.Add(tool);
            }
        }

        private void Changed()
        {
            if (this.camelItems != null)
            {
                Fill(this.camelItems, this, true);
            }
            else if (this.camelPopup != null)
            {
                this.camelPopup.RefillItems();
            }
        }

        /// <summary>
        /// 表示先 items_ を tools_ の項目で作り直す
        /// </summary>
        internal static void Fill(ToolStripItemCollection items_, ToolsCollection tools_, bool onToolbar_)
        {
            ToolStrip owner = items_.Count > 0 ? items_[0].Owner : null;
            if (owner != null) owner.SuspendLayout();
            Release(items_);
            foreach (ToolBase tool in tools_)
            {
                items_.Add(tool.CreateItem(onToolbar_));
            }
            if (!onToolbar_ && tools_.Count == 0)
            {
                // 空のポップアップも開けるように (開く直前にツールが足されることがある) 見えない印を置く
                ToolStripSeparator placeholder = new ToolStripSeparator();
                placeholder.Visible = false;
                items_.Add(placeholder);
            }
            if (owner != null) owner.ResumeLayout();
        }

        /// <summary>
        /// items_ の項目を外してツールとの結び付きを解く
        /// </summary>
        internal static void Release(ToolStripItemCollection items_)
        {
            List<ToolStripItem> old = new List<ToolStripItem>();
            foreach (ToolStripItem item in items_) old.Add(item);
            items_.Clear();
            foreach (ToolStripItem item in old)
            {
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null) Release(dropDown.DropDownItems);
                ToolBase tool = item.Tag as ToolBase;
                if (tool != null) tool.Items.Remove(item);
                item.Dispose();
            }
        }
    }

    /// <summary>
    /// ツールの共通部分 (キーと表示の設定)
    /// </summary>
    public abstract class ToolBase
    {
        private readonly SharedProps camelSharedProps;

        protected ToolBase(string key_)
        {
            this.Key = key_;
            this.camelSharedProps = new SharedProps(this);
            this.Items = new List<ToolStripItem>();
        }

        public string Key { get; private set; }

        /// <summary>
        /// 置いた全ての場所で共通の表示 (見出し・使用可・表示)
        /// </summary>
        public SharedProps SharedProps
        {
            get { return this.camelSharedProps; }
        }

        internal UltraToolbarsManager Manager { get; set; }

        /// <summary>
        /// 表示中の項目 (置いた場所ごとに 1 つ)
        /// </summary>
        internal List<ToolStripItem> Items { get; private set; }

        /// <summary>
        /// 置き場所用の項目を作る (onToolbar_ = ツールバーの上か、ポップアップの中か)
        /// </summary>
        internal abstract ToolStripItem CreateItem(bool onToolbar_);

        internal void Register(ToolStripItem item_)
        {
            item_.Name = this.Key;
            item_.Tag = this;
            this.Items.Add(item_);
            this.UpdateItem(item_);
        }

        internal void UpdateItems()
        {
            foreach (ToolStripItem item in this.Items)
            {
                this.UpdateItem(item);
            }
        }

        private void UpdateItem(ToolStripItem item_)
        {
            item_.Text = this.camelSharedProps.Caption;
            item_.Enabled = this.camelSharedProps.Enabled;
            item_.Visible = this.camelSharedProps.Visible;
        }
    }

    /// <summary>
    /// ツールの表示の設定。変えると置いた全ての項目に映る
    /// </summary>
    public class SharedProps
    {
        private readonly ToolBase camelTool;
        private string camelCaption = string.Empty;
        private bool camelEnabled = true;
        private bool camelVisible = true;

        internal SharedProps(ToolBase tool_)
        {
            this.camelTool = tool_;
        }

        public string Caption
        {
            get { return this.camelCaption; }
            set
            {
                this.camelCaption = value ?? string.Empty;
                this.camelTool.UpdateItems();
            }
        }

        public bool Enabled
        {
            get { return this.camelEnabled; }
            set
            {
                this.camelEnabled = value;
                this.camelTool.UpdateItems();
            }
        }

        public bool Visible
        {
            get { return this.camelVisible; }
            set
            {
                this.camelVisible = value;
                this.camelTool.UpdateItems();
            }
        }
    }

    /// <summary>
    /// ボタン。クリックで ToolClick
    /// </summary>
    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key_)
            : base(key_)
        {
        }

        internal override ToolStripItem CreateItem(bool onToolbar_)
        {
            ToolStripItem item = onToolbar_ ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
            item.Click += delegate
            {
                if (this.Manager != null && this.SharedProps.Enabled) this.Manager.OnToolClick(this);
            };
            this.Register(item);
            return item;
        }
    }

    /// <summary>
    /// ポップアップメニュー。開く直前に BeforeToolDropdown、中は Tools
    /// </summary>
    public class PopupMenuTool : ToolBase
    {
        private readonly ToolsCollection camelTools;

        public PopupMenuTool(string key_)
            : base(key_)
        {
            this.camelTools = new ToolsCollection(this);
        }

        /// <summary>
        /// ポップアップの中のツール
        /// </summary>
        public ToolsCollection Tools
        {
            get { return this.camelTools; }
        }

        internal override ToolStripItem CreateItem(bool onToolbar_)
        {
            ToolStripDropDownItem item = onToolbar_ ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
            item.DropDownOpening += delegate
            {
                if (this.Manager != null) this.Manager.OnBeforeToolDropdown(this);
            };
            this.Register(item);
            ToolsCollection.Fill(item.DropDownItems, this.camelTools, false);
            return item;
        }

        /// <summary>
        /// 表示中の全ての置き場所の中身を作り直す
        /// </summary>
        internal void RefillItems()
        {
            foreach (ToolStripItem item in this.Items.ToArray())
            {
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null) ToolsCollection.Fill(dropDown.DropDownItems, this.camelTools, false);
            }
        }
    }
}
