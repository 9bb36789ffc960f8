// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.UltraWinDock: UltraDockManager docks controls as panes in one plain side panel on the
// left of its form (a Panel and a Splitter); the panes are stacked top to bottom, each with a caption bar.
// A floating pane is shown in a small tool window. LoadFromXML reads the plain layout file described at
// UltraDockManager.LoadFromXML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>
    /// ペインの置かれ方
    /// </summary>
    public enum DockedState
    {
        /// <summary>横のパネルに収まっている</summary>
        Docked,
        /// <summary>別の小さなウインドウに出ている</summary>
        Floating,
    }

    /// <summary>
    /// フォームの左のパネルにコントロールをペインとして並べる
    /// </summary>
    public class UltraDockManager : Component
    {
        private readonly DockableControlPanesCollection _ControlPanes = new DockableControlPanesCollection();
        private readonly Panel _SidePanel;
        private readonly Splitter _Splitter;
        private Control _Host;
        private bool _ShowCloseButton = true;

        public UltraDockManager()
        {
            this._SidePanel = new Panel();
            this._SidePanel.Name = "UltraDockManagerSidePanel";
            // The stub docks panes only in a single panel at the left edge of the form; the
            // Infragistics dock manager can dock panes on any side of the form, in tabbed groups,
            // or as auto-hide panes.
            this._SidePanel.Dock = DockStyle.Left;
            this._SidePanel.Width = 220;
            this._SidePanel.Visible = false;
            this._SidePanel.Resize += delegate { this.ArrangePanes(); };
            this._Splitter = new Splitter();
            this._Splitter.Dock = DockStyle.Left;
            this._Splitter.Visible = false;
        }

        public UltraDockManager(IContainer container_)
            : this()
        {
            if (container_ != null) container_.Add(this);
        }

        /// <summary>
        /// ペインを置くフォーム
        /// </summary>
        public Control HostControl
        {
            get { return this._Host; }
            set
            {
                if (this._Host == value) return;
                if (this._Host != null)
                {
                    this._Host.Controls.Remove(this._Splitter);
                    this._Host.Controls.Remove(this._SidePanel);
                }
                this._Host = value;
                if (value != null)
                {
                    value.Controls.Add(this._SidePanel);
                    value.Controls.Add(this._Splitter);
                    this.PlaceSidePanel();
                }
            }
        }

        /// <summary>
        /// ペインの見出しに閉じるボタンを出すか
        /// </summary>
        public bool ShowCloseButton
        {
            get { return this._ShowCloseButton; }
            set
            {
                this._ShowCloseButton = value;
                foreach (DockableControlPane pane in this._ControlPanes)
                {
                    pane.UpdateCloseButton();
                }
            }
        }

        /// <summary>
        /// ペイン (キーで引く)
        /// </summary>
        public DockableControlPanesCollection ControlPanes
        {
            get { return this._ControlPanes; }
        }

        /// <summary>
        /// control_ を見出し text_ のペインにして横のパネルの一番下に置く (同じキーがあればそれを返す)
        /// </summary>
        public DockableControlPane DockControls(Control control_, string key_, string text_)
        {
            DockableControlPane pane = this._ControlPanes[key_];
            if (pane != null) return pane;
            pane = new DockableControlPane(this, control_, key_, text_);
            this._ControlPanes.Add(pane);
            this.ArrangePanes();
            return pane;
        }

        /// <summary>
        /// 配置ファイルを読む。ファイルがない・読めないときは何もしない (例外を出さない)。
        /// 形式: &lt;DockLayout ShowCloseButton="True" Width="220"&gt;
        ///         &lt;Pane Key="キー" Text="見出し" ControlName="コントロール名" Closed="False" DockedState="Docked" /&gt;
        ///       &lt;/DockLayout&gt;
        /// Pane の並びがペインの並び。まだないキーのペインは ControlName のコントロールをフォームから探して作る。
        /// </summary>
        public void LoadFromXML(string path_)
        {
            try
            {
                if (string.IsNullOrEmpty(path_) || !File.Exists(path_)) return;
                XmlDocument doc = new XmlDocument();
                doc.Load(path_);
                XmlElement root = doc.DocumentElement;
                if (root == null) return;

                bool flag;
                int width;
                if (bool.TryParse(root.GetAttribute("ShowCloseButton"), out flag)) this.ShowCloseButton = flag;
                if (int.TryParse(root.GetAttribute("Width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out width) && width > 0)
                {
                    this._SidePanel.Width = width;
                }

                List<DockableControlPane> order = new List<DockableControlPane>();
                foreach (XmlNode node in root.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null || element.Name != "Pane") continue;
                    string key = element.GetAttribute("Key");
                    DockableControlPane pane = this._ControlPanes[key];
                    if (pane == null)
                    {
                        Control control = this.FindHostControl(element.GetAttribute("ControlName"));
                        if (control == null) continue;
                        string text = element.HasAttribute("Text") ? element.GetAttribute("Text") : key;
                        pane = new DockableControlPane(this, control, key, text);
                        this._ControlPanes.Add(pane);
                    }
                    else if (element.HasAttribute("Text"))
                    {
                        pane.Text = element.GetAttribute("Text");
                    }
                    if (bool.TryParse(element.GetAttribute("Closed"), out flag)) pane.SetClosed(flag);
                    DockedState state;
                    if (Enum.TryParse(element.GetAttribute("DockedState"), out state)) pane.SetDockedState(state);
                    order.Add(pane);
                }
                this._ControlPanes.Reorder(order);
                this.ArrangePanes();
            }
            catch
            {
            }
        }

        private Control FindHostControl(string name_)
        {
            if (this._Host == null || string.IsNullOrEmpty(name_)) return null;
            Control[] found = this._Host.Controls.Find(name_, true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// 横のパネルとスプリッタを、上端のツールバーの内側、全面に広がるコントロール (MDI の領域) の外側に置く
        /// </summary>
        private void PlaceSidePanel()
        {
            Control host = this._Host;
            if (host == null) return;
            // ドックは Controls の後ろから順に外側へ並ぶ: [Fill…, スプリッタ, パネル, ツールバー…]
            host.Controls.SetChildIndex(this._SidePanel, 0);
            host.Controls.SetChildIndex(this._Splitter, 0);
            List<Control> fills = new List<Control>();
            foreach (Control control in host.Controls)
            {
                if (control.Dock == DockStyle.Fill) fills.Add(control);
            }
            foreach (Control control in fills)
            {
                host.Controls.SetChildIndex(control, 0);
            }
        }

        /// <summary>
        /// 横のパネルの中の見えるペインを上から同じ高さで並べる
        /// </summary>
        internal void ArrangePanes()
        {
            List<DockableControlPane> shown = new List<DockableControlPane>();
            foreach (DockableControlPane pane in this._ControlPanes)
            {
                if (!pane.Closed && pane.DockedState == DockedState.Docked) shown.Add(pane);
            }

            this._SidePanel.SuspendLayout();
            // In this stub every docked pane gets an equal share of the panel height, and there is
            // no splitter between panes. In Infragistics, panes stacked in one dock area are
            // separated by splitters that the user can drag.
            int height = shown.Count == 0 ? 0 : this._SidePanel.ClientSize.Height / shown.Count;
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                Panel frame = shown[i].Frame;
                if (frame.Parent != this._SidePanel) this._SidePanel.Controls.Add(frame);
                frame.Visible = true;
                frame.Dock = i == shown.Count - 1 ? DockStyle.Fill : DockStyle.Top;
                if (frame.Dock == DockStyle.Top) frame.Height = height;
                this._SidePanel.Controls.SetChildIndex(frame, this._SidePanel.Controls.Count - 1);
            }
            this._SidePanel.ResumeLayout();

            bool any = shown.Count > 0;
            this._SidePanel.Visible = any;
            this._Splitter.Visible = any;
        }
    }

    /// <summary>
    /// ペインの集まり
    /// </summary>
    public class DockableControlPanesCollection : IEnumerable<DockableControlPane>
    {
        private readonly List<DockableControlPane> _List = new List<DockableControlPane>();

        internal DockableControlPanesCollection()
        {
        }

        /// <summary>
        /// キーのペイン (なければ null)
        /// </summary>
        public DockableControlPane this[string key_]
        {
            get { return this._List.Find(p => p.Key == key_); }
        }

        public DockableControlPane this[int index_]
        {
            get { return this._List[index_]; }
        }

        public int Count
        {
            get { return this._List.Count; }
        }

        internal void Add(DockableControlPane pane_)
        {
            this._List.Add(pane_);
        }

        /// <summary>
        /// order_ のペインを先頭からその順に、残りをその後ろに並べる
        /// </summary>
        internal void Reorder(List<DockableControlPane> order_)
        {
            List<DockableControlPane> rest = this._List.FindAll(p => !order_.Contains(p));
            this._List.Clear();
            this._List.AddRange(order_);
            this._List.AddRange(rest);
        }

        public IEnumerator<DockableControlPane> GetEnumerator()
        {
            return this._List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// 1 つのペイン (見出しとコントロール)
    /// </summary>
    public class DockableControlPane
    {
        private readonly UltraDockManager _Manager;
        private readonly Label _Caption;
        private readonly Button _CloseButton;
        private bool _Closed = false;
        private DockedState _DockedState = DockedState.Docked;
        private Form _FloatForm;
        private bool _WaitingOwner = false;

        internal DockableControlPane(UltraDockManager manager_, Control control_, string key_, string text_)
        {
            this._Manager = manager_;
            this.Key = key_;
            this.Control = control_;

            this.Frame = new Panel();
            this.Frame.Name = key_;
            Panel header = new Panel();
            header.Dock = DockStyle.Top;
            header.Height = 22;
            header.BackColor = SystemColors.ActiveCaption;
            this._Caption = new Label();
            this._Caption.Dock = DockStyle.Fill;
            this._Caption.TextAlign = ContentAlignment.MiddleLeft;
            this._Caption.ForeColor = SystemColors.ActiveCaptionText;
            this._Caption.Text = text_ ?? string.Empty;
            this._CloseButton = new Button();
            this._CloseButton.Dock = DockStyle.Right;
            this._CloseButton.Width = 22;
            this._CloseButton.Text = "×";
            this._CloseButton.FlatStyle = FlatStyle.Flat;
            this._CloseButton.Click += delegate { this.Closed = true; };
            header.Controls.Add(this._Caption);
            header.Controls.Add(this._CloseButton);

            control_.Dock = DockStyle.Fill;
            this.Frame.Controls.Add(control_);
            this.Frame.Controls.Add(header);
            this.UpdateCloseButton();
        }

        /// <summary>
        /// 見出しとコントロールを収める枠
        /// </summary>
        internal Panel Frame { get; private set; }

        public string Key { get; private set; }

        /// <summary>
        /// 見出し
        /// </summary>
        public string Text
        {
            get { return this._Caption.Text; }
            set
            {
                this._Caption.Text = value ?? string.Empty;
                if (this._FloatForm != null) this._FloatForm.Text = this._Caption.Text;
            }
        }

        /// <summary>
        /// ペインにしたコントロール
        /// </summary>
        public Control Control { get; private set; }

        /// <summary>
        /// true で閉じる (隠す)、false で開く
        /// </summary>
        public bool Closed
        {
            get { return this._Closed; }
            set
            {
                this.SetClosed(value);
                this._Manager.ArrangePanes();
            }
        }

        /// <summary>
        /// 横のパネルにあるか、別ウインドウに出ているか
        /// </summary>
        public DockedState DockedState
        {
            get { return this._DockedState; }
        }

        /// <summary>
        /// 横のパネルに戻す
        /// </summary>
        public void Pin()
        {
            // Here Pin only brings a floating pane back into the side panel. In Infragistics, Pin
            // ends the unpinned (auto-hide) state of a pane, which this stub does not have.
            this.SetDockedState(DockedState.Docked);
            this._Manager.ArrangePanes();
        }

        internal void SetClosed(bool closed_)
        {
            this._Closed = closed_;
            if (closed_) this.Frame.Visible = false;
            this.UpdateFloatForm();
        }

        internal void SetDockedState(DockedState state_)
        {
            this._DockedState = state_;
            if (state_ == DockedState.Docked)
            {
                if (this._FloatForm != null)
                {
                    this._FloatForm.Controls.Remove(this.Frame);
                    this.Frame.Visible = false;
                    this._FloatForm.Dispose();
                    this._FloatForm = null;
                }
                return;
            }
            if (this._FloatForm == null)
            {
                this._FloatForm = new Form();
                this._FloatForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                this._FloatForm.ShowInTaskbar = false;
                this._FloatForm.StartPosition = FormStartPosition.CenterParent;
                this._FloatForm.Size = new Size(240, 400);
                this._FloatForm.FormClosing += delegate (object sender, FormClosingEventArgs e)
                {
                    if (e.CloseReason != CloseReason.UserClosing) return;
                    e.Cancel = true;
                    this.Closed = true;
                };
                if (this.Frame.Parent != null) this.Frame.Parent.Controls.Remove(this.Frame);
                this.Frame.Dock = DockStyle.Fill;
                this._FloatForm.Controls.Add(this.Frame);
            }
            this._FloatForm.Text = this._Caption.Text;
            this.UpdateFloatForm();
        }

        private void UpdateFloatForm()
        {
            if (this._FloatForm == null) return;
            if (this._Closed)
            {
                this._FloatForm.Hide();
                return;
            }
            this.Frame.Visible = true;
            Control host = this._Manager.HostControl;
            Form owner = host == null ? null : host.FindForm();
            if (owner != null && this._FloatForm.Owner != owner) this._FloatForm.Owner = owner;
            if (owner == null || owner.Visible)
            {
                this._FloatForm.Show();
            }
            else if (!this._WaitingOwner)
            {
                // フォームが表示されたときに出す
                this._WaitingOwner = true;
                owner.Shown += delegate
                {
                    this._WaitingOwner = false;
                    this.UpdateFloatForm();
                };
            }
        }

        internal void UpdateCloseButton()
        {
            this._CloseButton.Visible = this._Manager.ShowCloseButton;
        }
    }
}
