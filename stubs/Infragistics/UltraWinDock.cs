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
        private readonly DockableControlPanesCollection camelControlPanes = new DockableControlPanesCollection();
        private readonly Panel camelSidePanel;
        private readonly Splitter camelSplitter;
        private Control camelHost;
        private bool camelShowCloseButton = true;

        public UltraDockManager()
        {
            this.camelSidePanel = new Panel();
            this.camelSidePanel.Name = "UltraDockManagerSidePanel";
            this.camelSidePanel.Dock = DockStyle.Left;
            this.camelSidePanel.Width = 220;
            this.camelSidePanel.Visible = false;
            this.camelSidePanel.Resize += delegate { this.ArrangePanes(); };
            this.camelSplitter = new Splitter();
            this.camelSplitter.Dock = DockStyle.Left;
            this.camelSplitter.Visible = false;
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
            get { return this.camelHost; }
            set
            {
                if (this.camelHost == value) return;
                if (this.camelHost != null)
                {
                    this.camelHost.Controls.Remove(this.camelSplitter);
                    this.camelHost.Controls.Remove(this.camelSidePanel);
                }
                this.camelHost = value;
                if (value != null)
                {
                    value.Controls.Add(this.camelSidePanel);
                    value.Controls.Add(this.camelSplitter);
                    this.PlaceSidePanel();
                }
            }
        }

        /// <summary>
        /// ペインの見出しに閉じるボタンを出すか
        /// </summary>
        public bool ShowCloseButton
        {
            get { return this.camelShowCloseButton; }
            set
            {
                this.camelShowCloseButton = value;
                foreach (DockableControlPane pane in this.camelControlPanes)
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
            get { return this.camelControlPanes; }
        }

        /// <summary>
        /// control_ を見出し text_ のペインにして横のパネルの一番下に置く (同じキーがあればそれを返す)
        /// </summary>
        public DockableControlPane DockControls(Control control_, string key_, string text_)
        {
            DockableControlPane pane = this.camelControlPanes[key_];
            if (pane != null) return pane;
            pane = new DockableControlPane(this, control_, key_, text_);
            this.camelControlPanes.Add(pane);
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
                    this.camelSidePanel.Width = width;
                }

                List<DockableControlPane> order = new List<DockableControlPane>();
                foreach (XmlNode node in root.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null || element.Name != "Pane") continue;
                    string key = element.GetAttribute("Key");
                    DockableControlPane pane = this.camelControlPanes[key];
                    if (pane == null)
                    {
                        Control control = this.FindHostControl(element.GetAttribute("ControlName"));
                        if (control == null) continue;
                        string text = element.HasAttribute("Text") ? element.GetAttribute("Text") : key;
                        pane = new DockableControlPane(this, control, key, text);
                        this.camelControlPanes.Add(pane);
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
                this.camelControlPanes.Reorder(order);
                this.ArrangePanes();
            }
            catch
            {
            }
        }

        private Control FindHostControl(string name_)
        {
            if (this.camelHost == null || string.IsNullOrEmpty(name_)) return null;
            Control[] found = this.camelHost.Controls.Find(name_, true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// 横のパネルとスプリッタを、上端のツールバーの内側、全面に広がるコントロール (MDI の領域) の外側に置く
        /// </summary>
        private void PlaceSidePanel()
        {
            Control host = this.camelHost;
            if (host == null) return;
            // ドックは Controls の後ろから順に外側へ並ぶ: [Fill…, スプリッタ, パネル, ツールバー…]
            host.Controls.SetChildIndex(this.camelSidePanel, 0);
            host.Controls.SetChildIndex(this.camelSplitter, 0);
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
            foreach (DockableControlPane pane in this.camelControlPanes)
            {
                if (!pane.Closed && pane.DockedState == DockedState.Docked) shown.Add(pane);
            }

            this.camelSidePanel.SuspendLayout();
            int height = shown.Count == 0 ? 0 : this.camelSidePanel.ClientSize.Height / shown.Count;
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                Panel frame = shown[i].Frame;
                if (frame.Parent != this.camelSidePanel) this.camelSidePanel.Controls.Add(frame);
                frame.Visible = true;
                frame.Dock = i == shown.Count - 1 ? DockStyle.Fill : DockStyle.Top;
                if (frame.Dock == DockStyle.Top) frame.Height = height;
                this.camelSidePanel.Controls.SetChildIndex(frame, this.camelSidePanel.Controls.Count - 1);
            }
            this.camelSidePanel.ResumeLayout();

            bool any = shown.Count > 0;
            this.camelSidePanel.Visible = any;
            this.camelSplitter.Visible = any;
        }
    }

    /// <summary>
    /// ペインの集まり
    /// </summary>
    public class DockableControlPanesCollection : IEnumerable<DockableControlPane>
    {
        private readonly List<DockableControlPane> camelList = new List<DockableControlPane>();

        internal DockableControlPanesCollection()
        {
        }

        /// <summary>
        /// キーのペイン (なければ null)
        /// </summary>
        public DockableControlPane this[string key_]
        {
            get { return this.camelList.Find(p => p.Key == key_); }
        }

        public DockableControlPane this[int index_]
        {
            get { return this.camelList[index_]; }
        }

        public int Count
        {
            get { return this.camelList.Count; }
        }

        internal void Add(DockableControlPane pane_)
        {
            this.camelList.Add(pane_);
        }

        /// <summary>
        /// order_ のペインを先頭からその順に、残りをその後ろに並べる
        /// </summary>
        internal void Reorder(List<DockableControlPane> order_)
        {
            List<DockableControlPane> rest = this.camelList.FindAll(p => !order_.Contains(p));
            this.camelList.Clear();
            this.camelList.AddRange(order_);
            this.camelList.AddRange(rest);
        }

        public IEnumerator<DockableControlPane> GetEnumerator()
        {
            return this.camelList.GetEnumerator();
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
        private readonly UltraDockManager camelManager;
        private readonly Label camelCaption;
        private readonly Button camelCloseButton;
        private bool camelClosed = false;
        private DockedState camelDockedState = DockedState.Docked;
        private Form camelFloatForm;
        private bool camelWaitingOwner = false;

        internal DockableControlPane(UltraDockManager manager_, Control control_, string key_, string text_)
        {
            this.camelManager = manager_;
            this.Key = key_;
            this.Control = control_;

            this.Frame = new Panel();
            this.Frame.Name = key_;
            Panel header = new Panel();
            header.Dock = DockStyle.Top;
            header.Height = 22;
            header.BackColor = SystemColors.ActiveCaption;
            this.camelCaption = new Label();
            this.camelCaption.Dock = DockStyle.Fill;
            this.camelCaption.TextAlign = ContentAlignment.MiddleLeft;
            this.camelCaption.ForeColor = SystemColors.ActiveCaptionText;
            this.camelCaption.Text = text_ ?? string.Empty;
            this.camelCloseButton = new Button();
            this.camelCloseButton.Dock = DockStyle.Right;
            this.camelCloseButton.Width = 22;
            this.camelCloseButton.Text = "×";
            this.camelCloseButton.FlatStyle = FlatStyle.Flat;
            this.camelCloseButton.Click += delegate { this.Closed = true; };
            header.Controls.Add(this.camelCaption);
            header.Controls.Add(this.camelCloseButton);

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
            get { return this.camelCaption.Text; }
            set
            {
                this.camelCaption.Text = value ?? string.Empty;
                if (this.camelFloatForm != null) this.camelFloatForm.Text = this.camelCaption.Text;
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
            get { return this.camelClosed; }
            set
            {
                this.SetClosed(value);
                this.camelManager.ArrangePanes();
            }
        }

        /// <summary>
        /// 横のパネルにあるか、別ウインドウに出ているか
        /// </summary>
        public DockedState DockedState
        {
            get { return this.camelDockedState; }
        }

        /// <summary>
        /// 横のパネルに戻す
        /// </summary>
        public void Pin()
        {
            this.SetDockedState(DockedState.Docked);
            this.camelManager.ArrangePanes();
        }

        internal void SetClosed(bool closed_)
        {
            this.camelClosed = closed_;
            if (closed_) this.Frame.Visible = false;
            this.UpdateFloatForm();
        }

        internal void SetDockedState(DockedState state_)
        {
            this.camelDockedState = state_;
            if (state_ == DockedState.Docked)
            {
                if (this.camelFloatForm != null)
                {
                    this.camelFloatForm.Controls.Remove(this.Frame);
                    this.Frame.Visible = false;
                    this.camelFloatForm.Dispose();
                    this.camelFloatForm = null;
                }
                return;
            }
            if (this.camelFloatForm == null)
            {
                this.camelFloatForm = new Form();
                this.camelFloatForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                this.camelFloatForm.ShowInTaskbar = false;
                this.camelFloatForm.StartPosition = FormStartPosition.CenterParent;
                this.camelFloatForm.Size = new Size(240, 400);
                this.camelFloatForm.FormClosing += delegate (object sender, FormClosingEventArgs e)
                {
                    if (e.CloseReason != CloseReason.UserClosing) return;
                    e.Cancel = true;
                    this.Closed = true;
                };
                if (this.Frame.Parent != null) this.Frame.Parent.Controls.Remove(this.Frame);
                this.Frame.Dock = DockStyle.Fill;
                this.camelFloatForm.Controls.Add(this.Frame);
            }
            this.camelFloatForm.Text = this.camelCaption.Text;
            this.UpdateFloatForm();
        }

        private void UpdateFloatForm()
        {
            if (this.camelFloatForm == null) return;
            if (this.camelClosed)
            {
                this.camelFloatForm.Hide();
                return;
            }
            this.Frame.Visible = true;
            Control host = this.camelManager.HostControl;
            Form owner = host == null ? null : host.FindForm();
            if (owner != null && this.camelFloatForm.Owner != owner) this.camelFloatForm.Owner = owner;
            if (owner == null || owner.Visible)
            {
                this.camelFloatForm.Show();
            }
            else if (!this.camelWaitingOwner)
            {
                // フォームが表示されたときに出す
                this.camelWaitingOwner = true;
                owner.Shown += delegate
                {
                    this.camelWaitingOwner = false;
                    this.UpdateFloatForm();
                };
            }
        }

        internal void UpdateCloseButton()
        {
            this.camelCloseButton.Visible = this.camelManager.ShowCloseButton;
        }
    }
}
