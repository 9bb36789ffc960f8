using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 取引相場のない株式 (出資) の評価明細書の入力画面: 評価の一覧で選んだ会社 (各表の C1 が会社の番号。印刷と同じ) の
    /// 第1表の1～第8表を1表1タブ (0～8、SozokHelp のページと同じ順) に並べます。会社の第1表 (HHZ0101) がまだなければ、
    /// 各表の行 (HHZ0KN1・HHZ0121～HHZ0801) と一緒に作ります。HHZ010・HHZ050 の項目は第1表の1・第5表のタブです。
    /// </summary>
    public class Table_HHZ000 : FormMDIBaseSozokBase
    {
        /// <summary>タブ (0～8) の見出しと、そのタブの会社ごとに1行の表・明細の表</summary>
        private static readonly string[][] camelTabs =
        {
            new[] { "第1表の1", "HHZ0101", "HHZ0KN1", "*HHZ0102" },
            new[] { "第1表の2", "HHZ0121" },
            new[] { "第2表", "HHZ0201" },
            new[] { "第3表", "HHZ0301" },
            new[] { "第4表", "HHZ0401" },
            new[] { "第5表", "HHZ0501", "*HHZ0502", "*HHZ0503" },
            new[] { "第6表", "HHZ0601" },
            new[] { "第7表", "HHZ0701" },
            new[] { "第8表", "HHZ0801" },
        };

        private readonly TabControl camelTab = new TabControl();

        public Table_HHZ000(DataManager D, int C1_)
            : base(D, "HHZ000", "HHZ0101", "C1", C1_)
        {
            bool invokeEvent = D.InvokeEvent;
            D.InvokeEvent = false;
            try
            {
                if (!D.IsReadOnly) D["HHZ010_T_0_0_0"].I = C1_;
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
            foreach (string[] tab in camelTabs)
            {
                int start = this.Controls.Count;
                if (tab[0] == "第1表の1") this.AddPlainItems("HHZ010");
                if (tab[0] == "第5表") this.AddPlainItems("HHZ050");
                foreach (string table in tab.Skip(1))
                {
                    if (table.StartsWith("*")) this.AddPlainList(table.Substring(1), "C1={0}", string.Empty);
                    else this.EnsurePlainRecord(this.AddPlainRecord(table, "C1={0}"));
                }
                this.AddTabPage(tab[0], start);
            }
            this.camelTab.Dock = DockStyle.Fill;
            this.Controls.Add(this.camelTab);
        }

        /// <summary>
        /// 選んでいるタブ (0～8: 第1表の1・第1表の2・第2表～第8表)
        /// </summary>
        public int SelectedTabIndex
        {
            get { return this.camelTab.SelectedIndex; }
        }

        /// <summary>
        /// start_ 番目から後に並べた部品を、上を詰めてタブ text_ に移します。
        /// </summary>
        private void AddTabPage(string text_, int start_)
        {
            TabPage page = new TabPage(text_);
            page.AutoScroll = true;
            List<Control> controls = this.Controls.Cast<Control>().Skip(start_).ToList();
            int top = controls.Count > 0 ? controls.Min(c => c.Top) : 0;
            foreach (Control control in controls)
            {
                control.Top -= top - 6;
                page.Controls.Add(control);
            }
            this.camelTab.TabPages.Add(page);
        }
    }
}
