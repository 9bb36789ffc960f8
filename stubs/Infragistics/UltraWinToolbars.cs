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
        private readonly UltraToolbarsCollection _Toolbars;
        private readonly ToolsCollection _Tools;
        private Control _Container;
        private bool _Visible = true;
        private int _UpdateCount = 0;

        public UltraToolbarsManager()
        {
            this._Toolbars = new UltraToolbarsCollection(this);
            this._Tools = new ToolsCollection(this, null);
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
            get { return this._Container; }
            set
            {
                if (this._Container == value) return;
                if (this._Container != null)
                {
                    foreach (UltraToolbar toolbar in this._Toolbars)
                    {
                        this._Container.Controls.Remove(toolbar.Strip);
                    }
                }
                this._Container = value;
                this.LayoutToolbars();
            }
        }

        /// <summary>
        /// ツールバー (キーで引く)
        /// </summary>
        public UltraToolbarsCollection Toolbars
        {
            get { return this._Toolbars; }
        }

        /// <summary>
        /// 全てのツール (キーで引く)。ツールバーやポップアップに置いたツールもここに入る
        /// </summary>
        public ToolsCollection Tools
        {
            get { return this._Tools; }
        }

        /// <summary>
        /// false で全てのツールバーを隠す
        /// </summary>
        public bool Visible
        {
            get { return this._Visible; }
            set
            {
                this._Visible = value;
                foreach (UltraToolbar toolbar in this._Toolbars)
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
            this._UpdateCount++;
            if (this._UpdateCount == 1)
            {
                if (this._Container != null) this._Container.SuspendLayout();
                foreach (UltraToolbar toolbar in this._Toolbars)
                {
                    toolbar.Strip.SuspendLayout();
                }
            }
        }

        public void EndUpdate()
        {
            if (this._UpdateCount == 0) return;
            this._UpdateCount--;
            if (this._UpdateCount == 0)
            {
                foreach (UltraToolbar toolbar in this._Toolbars)
                {
                    toolbar.Strip.ResumeLayout();
                }
                if (this._Container != null) this._Container.ResumeLayout();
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
            if (this._Container == null) return;

            List<UltraToolbar> list = new List<UltraToolbar>(this._Toolbars);
            List<UltraToolbar> sorted = new List<UltraToolbar>(list);
            sorted.Sort(delegate (UltraToolbar a, UltraToolbar b)
            {
                int c = a.DockedRow.CompareTo(b.DockedRow);
                if (c == 0) c = a.DockedColumn.CompareTo(b.DockedColumn);
                if (c == 0) c = list.IndexOf(a).CompareTo(list.IndexOf(b));
                return c;
            });

            // 上端ドックは Controls の後ろのものほど外側 (上) に並ぶので、下のツールバーから順に末尾へ送る
            this._Container.SuspendLayout();
            for (int i = sorted.Count - 1; i >= 0; i--)
            {
                ToolStrip strip = sorted[i].Strip;
                if (strip.Parent != this._Container) this._Container.Controls.Add(strip);
                this._Container.Controls.SetChildIndex(strip, this._Container.Controls.Count - 1);
            }
            this._Container.ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (UltraToolbar toolbar in this._Toolbars)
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
        private readonly UltraToolbarsManager _Manager;
        private readonly List<UltraToolbar> _List = new List<UltraToolbar>();

        internal UltraToolbarsCollection(UltraToolbarsManager manager_)
        {
            this._Manager = manager_;
        }

        /// <summary>
        /// キーのツールバー (なければ null)
        /// </summary>
        public UltraToolbar this[string key_]
        {
            get { return this._List.Find(t => t.Key == key_); }
        }

        public UltraToolbar this[int index_]
        {
            get { return this._List[index_]; }
        }

        public int Count
        {
            get { return this._List.Count; }
        }

        /// <summary>
        /// ツールバーを作って足す
        /// </summary>
        public UltraToolbar AddToolbar(string key_)
        {
            UltraToolbar toolbar = new UltraToolbar(this._Manager, key_);
            this._List.Add(toolbar);
            this._Manager.LayoutToolbars();
            return toolbar;
        }

        public IEnumerator<UltraToolbar> GetEnumerator()
        {
            return this._List.GetEnumerator();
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
        private readonly UltraToolbarsManager _Manager;
        private readonly ToolsCollection _Tools;
        private bool _Visible = true;
        private int _DockedRow = 0;
        private int _DockedColumn = 0;

        internal UltraToolbar(UltraToolbarsManager manager_, string key_)
        {
            this._Manager = manager_;
            this.Key = key_;
            this.Strip = new ToolStrip();
            // The stub always docks every toolbar at the top of the container. Infragistics
            // toolbars can also dock on the other sides of the form or float.
            this.Strip.Dock = DockStyle.Top;
            this.Strip.Name = key_;
            this.Strip.Text = key_;
            this._Tools = new ToolsCollection(manager_, this.Strip.Items);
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
            get { return this._Tools; }
        }

        public bool Visible
        {
            get { return this._Visible; }
            set
            {
                this._Visible = value;
                this.UpdateStrip();
            }
        }

        /// <summary>
        /// 上から何段目か (小さいほど上)
        /// </summary>
        public int DockedRow
        {
            get { return this._DockedRow; }
            set
            {
                this._DockedRow = value;
                this._Manager.LayoutToolbars();
            }
        }

        /// <summary>
        /// 同じ段の中の順番 (小さいほど上)
        /// </summary>
        public int DockedColumn
        {
            get { return this._DockedColumn; }
            set
            {
                this._DockedColumn = value;
                this._Manager.LayoutToolbars();
            }
        }

        internal void UpdateStrip()
        {
            this.Strip.Visible = this._Visible && this._Manager.Visible;
        }
    }

    /// <summary>
    /// ツールの集まり (マネージャの全ツール、ツールバーやポップアップに置いたツール)
    /// </summary>
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        private readonly UltraToolbarsManager _Manager;
        private readonly List<ToolBase> _List = new List<ToolBase>();
        private readonly ToolStripItemCollection _Items;
        private readonly PopupMenuTool _Popup;

        /// <param name="items_">表示先 (マネージャの全ツールとポップアップは null)</param>
        internal ToolsCollection(UltraToolbarsManager manager_, ToolStripItemCollection items_)
        {
            this._Manager = manager_;
            this._Items = items_;
        }

        internal ToolsCollection(PopupMenuTool popup_)
        {
            this._Popup = popup_;
        }

        private bool IsRoot
        {
            get { return this._Manager != null && this._Items == null; }
        }

        /// <summary>
        /// キーのツール (なければ null)
        /// </summary>
        public ToolBase this[string key_]
        {
            get { return this._List.Find(t => t.Key == key_); }
        }

        public ToolBase this[int index_]
        {
            get { return this._List[index_]; }
        }

        public int Count
        {
            get { return this._List.Count; }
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
            if (this._List.Remove(tool_)) this.Changed();
        }

        public void Clear()
        {
            if (this._List.Count == 0) return;
            this._List.Clear();
            this.Changed();
        }

        public IEnumerator<ToolBase> GetEnumerator()
        {
            return this._List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private UltraToolbarsManager Manager
        {
            get { return this._Popup != null ? this._Popup.Manager : this._Manager; }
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
            this._List.Add(tool_);
        }

        /// <summary>
        /// マネージャの全ツールに入ったポップアップの中のツールを、マネージャの全ツールにも入れる
        /// </summary>
        internal void RegisterTo(UltraToolbarsManager manager_)
        {
            foreach (ToolBase tool in this._List)
            {
                if (manager_.Tools[tool.Key] == null) manager_.Tools.Add(tool);
            }
        }

        private void Changed()
        {
            if (this._Items != null)
            {
                Fill(this._Items, this, true);
            }
            else if (this._Popup != null)
            {
                this._Popup.RefillItems();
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
        private readonly SharedProps _SharedProps;

        protected ToolBase(string key_)
        {
            this.Key = key_;
            this._SharedProps = new SharedProps(this);
            this.Items = new List<ToolStripItem>();
        }

        public string Key { get; private set; }

        /// <summary>
        /// 置いた全ての場所で共通の表示 (見出し・使用可・表示)
        /// </summary>
        public SharedProps SharedProps
        {
            get { return this._SharedProps; }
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
            item_.Text = this._SharedProps.Caption;
            item_.Enabled = this._SharedProps.Enabled;
            item_.Visible = this._SharedProps.Visible;
        }
    }

    /// <summary>
    /// ツールの表示の設定。変えると置いた全ての項目に映る
    /// </summary>
    public class SharedProps
    {
        private readonly ToolBase _Tool;
        private string _Caption = string.Empty;
        private bool _Enabled = true;
        private bool _Visible = true;

        internal SharedProps(ToolBase tool_)
        {
            this._Tool = tool_;
        }

        public string Caption
        {
            get { return this._Caption; }
            set
            {
                this._Caption = value ?? string.Empty;
                this._Tool.UpdateItems();
            }
        }

        public bool Enabled
        {
            get { return this._Enabled; }
            set
            {
                this._Enabled = value;
                this._Tool.UpdateItems();
            }
        }

        public bool Visible
        {
            get { return this._Visible; }
            set
            {
                this._Visible = value;
                this._Tool.UpdateItems();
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
        private readonly ToolsCollection _Tools;

        public PopupMenuTool(string key_)
            : base(key_)
        {
            this._Tools = new ToolsCollection(this);
        }

        /// <summary>
        /// ポップアップの中のツール
        /// </summary>
        public ToolsCollection Tools
        {
            get { return this._Tools; }
        }

        internal override ToolStripItem CreateItem(bool onToolbar_)
        {
            ToolStripDropDownItem item = onToolbar_ ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
            item.DropDownOpening += delegate
            {
                if (this.Manager != null) this.Manager.OnBeforeToolDropdown(this);
            };
            this.Register(item);
            ToolsCollection.Fill(item.DropDownItems, this._Tools, false);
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
                if (dropDown != null) ToolsCollection.Fill(dropDown.DropDownItems, this._Tools, false);
            }
        }
    }
}
