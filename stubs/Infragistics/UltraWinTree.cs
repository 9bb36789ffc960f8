// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.UltraWinTree: UltraTree, a Control holding a WinForms TreeView. Nodes are found by key;
// a hidden node is taken out of the TreeView and put back in its place when shown; a disabled node is
// grey and cannot be selected.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// ノードが選ばれる直前のハンドラ
    /// </summary>
    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    /// <summary>
    /// ノードが選ばれた後のハンドラ
    /// </summary>
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    /// <summary>
    /// 選ばれる直前の引数。Cancel で選択を取りやめる
    /// </summary>
    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections_)
        {
            this.NewSelections = newSelections_;
        }

        /// <summary>
        /// これから選ばれるノード
        /// </summary>
        public SelectedNodesCollection NewSelections { get; private set; }
    }

    /// <summary>
    /// 選ばれた後の引数
    /// </summary>
    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections_)
        {
            this.NewSelections = newSelections_;
        }

        /// <summary>
        /// 選ばれたノード
        /// </summary>
        public SelectedNodesCollection NewSelections { get; private set; }
    }

    /// <summary>
    /// 選ばれた (選ばれる) ノードの集まり
    /// </summary>
    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly List<UltraTreeNode> _List = new List<UltraTreeNode>();

        internal SelectedNodesCollection(UltraTreeNode node_)
        {
            if (node_ != null) this._List.Add(node_);
        }

        public UltraTreeNode this[int index_]
        {
            get { return this._List[index_]; }
        }

        public int Count
        {
            get { return this._List.Count; }
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return this._List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// ツリー (中身は TreeView)
    /// </summary>
    public class UltraTree : Control
    {
        private readonly TreeView _TreeView;
        private readonly TreeNodesCollection _Nodes;

        public UltraTree()
        {
            this._TreeView = new TreeView();
            this._TreeView.Dock = DockStyle.Fill;
            this._TreeView.HideSelection = false;
            this._TreeView.BeforeSelect += new TreeViewCancelEventHandler(this.TreeView_BeforeSelect);
            this._TreeView.AfterSelect += new TreeViewEventHandler(this.TreeView_AfterSelect);
            this.Controls.Add(this._TreeView);
            this._Nodes = new TreeNodesCollection(this, null);
        }

        internal TreeView TreeView
        {
            get { return this._TreeView; }
        }

        /// <summary>
        /// 一番上のノード
        /// </summary>
        public TreeNodesCollection Nodes
        {
            get { return this._Nodes; }
        }

        /// <summary>
        /// 選ばれているノード (0 か 1 つ)
        /// </summary>
        public SelectedNodesCollection SelectedNodes
        {
            // This stub builds the collection from ActiveNode alone, so it holds at most that one
            // node. The real UltraTree can select several nodes at once and keeps the selection
            // apart from the active node.
            get { return new SelectedNodesCollection(this.ActiveNode); }
        }

        /// <summary>
        /// 選ばれているノード (なければ null)。設定するとそのノードを選ぶ (BeforeSelect を通る)
        /// </summary>
        public UltraTreeNode ActiveNode
        {
            get { return ToUltra(this._TreeView.SelectedNode); }
            set { this._TreeView.SelectedNode = value == null ? null : value.TreeNode; }
        }

        /// <summary>
        /// ノードが選ばれる直前 (Cancel で取りやめ)。使用不可のノードは来ずに取りやめになる
        /// </summary>
        public event BeforeNodeSelectEventHandler BeforeSelect;

        /// <summary>
        /// ノードが選ばれた後
        /// </summary>
        public event AfterNodeSelectEventHandler AfterSelect;

        /// <summary>
        /// まとめて変えるあいだ描画を止める (EndUpdate と対)
        /// </summary>
        public void BeginUpdate()
        {
            this._TreeView.BeginUpdate();
        }

        public void EndUpdate()
        {
            this._TreeView.EndUpdate();
        }

        private static UltraTreeNode ToUltra(TreeNode node_)
        {
            return node_ == null ? null : node_.Tag as UltraTreeNode;
        }

        private void TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            UltraTreeNode node = ToUltra(e.Node);
            if (node == null) return;
            if (!node.Enabled)
            {
                e.Cancel = true;
                return;
            }
            BeforeNodeSelectEventHandler handler = this.BeforeSelect;
            if (handler == null) return;
            BeforeSelectEventArgs args = new BeforeSelectEventArgs(new SelectedNodesCollection(node));
            handler(this, args);
            if (args.Cancel) e.Cancel = true;
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            AfterNodeSelectEventHandler handler = this.AfterSelect;
            if (handler != null) handler(this, new SelectEventArgs(new SelectedNodesCollection(ToUltra(e.Node))));
        }
    }

    /// <summary>
    /// ノードの子の集まり (見えないノードも含む、並び順)
    /// </summary>
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly UltraTree _Tree;
        private readonly UltraTreeNode _Parent;
        private readonly List<UltraTreeNode> _List = new List<UltraTreeNode>();

        internal TreeNodesCollection(UltraTree tree_, UltraTreeNode parent_)
        {
            this._Tree = tree_;
            this._Parent = parent_;
        }

        /// <summary>
        /// 表示先の TreeNodeCollection
        /// </summary>
        private TreeNodeCollection Target
        {
            get { return this._Parent == null ? this._Tree.TreeView.Nodes : this._Parent.TreeNode.Nodes; }
        }

        /// <summary>
        /// キーのノード (この階層だけを探す、なければ null)
        /// </summary>
        public UltraTreeNode this[string key_]
        {
            get { return this._List.Find(n => n.Key == key_); }
        }

        public UltraTreeNode this[int index_]
        {
            get { return this._List[index_]; }
        }

        public int Count
        {
            get { return this._List.Count; }
        }

        /// <summary>
        /// キーと文字のノードを後ろに足す
        /// </summary>
        public UltraTreeNode Add(string key_, string text_)
        {
            UltraTreeNode node = new UltraTreeNode(this._Tree, this, key_, text_);
            this._List.Add(node);
            this.Target.Add(node.TreeNode);
            return node;
        }

        public void Remove(UltraTreeNode node_)
        {
            if (node_ == null || !this._List.Remove(node_)) return;
            if (node_.TreeNode.Parent != null || node_.TreeNode.TreeView != null) node_.TreeNode.Remove();
        }

        public void Clear()
        {
            this._List.Clear();
            this.Target.Clear();
        }

        /// <summary>
        /// node_ を見えるようにする (見える兄弟の中の位置に戻す) か隠す
        /// </summary>
        internal void ShowNode(UltraTreeNode node_, bool visible_)
        {
            TreeNodeCollection target = this.Target;
            bool shown = target.Contains(node_.TreeNode);
            if (visible_ == shown) return;
            if (!visible_)
            {
                node_.TreeNode.Remove();
                return;
            }
            int index = 0;
            foreach (UltraTreeNode sibling in this._List)
            {
                if (sibling == node_) break;
                if (sibling.Visible) index++;
            }
            target.Insert(index, node_.TreeNode);
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return this._List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// ツリーの 1 つのノード
    /// </summary>
    public class UltraTreeNode
    {
        private readonly TreeNodesCollection _Owner;
        private readonly TreeNodesCollection _Nodes;
        private bool _Visible = true;
        private bool _Enabled = true;

        internal UltraTreeNode(UltraTree tree_, TreeNodesCollection owner_, string key_, string text_)
        {
            this._Owner = owner_;
            this.Key = key_;
            this.TreeNode = new TreeNode(text_ ?? string.Empty);
            this.TreeNode.Name = key_;
            this.TreeNode.Tag = this;
            this._Nodes = new TreeNodesCollection(tree_, this);
        }

        internal TreeNode TreeNode { get; private set; }

        public string Key { get; private set; }

        public string Text
        {
            get { return this.TreeNode.Text; }
            set { this.TreeNode.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// 子ノード
        /// </summary>
        public TreeNodesCollection Nodes
        {
            get { return this._Nodes; }
        }

        /// <summary>
        /// false でノード (と子) を隠す
        /// </summary>
        public bool Visible
        {
            get { return this._Visible; }
            set
            {
                if (this._Visible == value) return;
                this._Visible = value;
                this._Owner.ShowNode(this, value);
            }
        }

        /// <summary>
        /// false で灰色にして選べなくする
        /// </summary>
        public bool Enabled
        {
            get { return this._Enabled; }
            set
            {
                this._Enabled = value;
                this.TreeNode.ForeColor = value ? Color.Empty : SystemColors.GrayText;
            }
        }

        /// <summary>
        /// 呼び出し側の自由な値
        /// </summary>
        public object Tag { get; set; }
    }
}
