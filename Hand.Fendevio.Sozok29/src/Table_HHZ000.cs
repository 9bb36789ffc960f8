/*
 * Builds a tabbed entry screen for one company's unlisted-share valuation. The constructor walks
 * _Tabs and adds each tab's screen items, single-row records and detail lists to the form's own
 * Controls. It then moves everything added since that tab began onto a new TabPage. Single-row
 * tables get a row for the company if none exists, and names prefixed with "*" become lists
 * filtered by C1. The HHZ010 and HHZ050 items are screen values rather than company columns, so
 * SetCompanyItems copies them from HHZ0101/HHZ0501 at construction and again before every base
 * reload in ChangeIndex.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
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
        private static readonly string[][] _Tabs =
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

        /// <summary>
        /// 第1表の1・第5表の項目と、その値を持つ会社の表・列 (Calculate_NODATABASE_HHZ0101・HHZ0501 が画面から会社へ写す組)
        /// </summary>
        private static readonly string[][] _CompanyItems =
        {
            new[] { "HHZ010_T_1_1_1", "HHZ0101", "C71" }, new[] { "HHZ010_T_1_1_2", "HHZ0101", "C81" },
            new[] { "HHZ010_T_1_1_3", "HHZ0101", "C101" }, new[] { "HHZ010_T_1_1_5", "HHZ0101", "C103" },
            new[] { "HHZ010_T_1_1_6", "HHZ0101", "C104" },
            new[] { "HHZ050_T_1_1_1", "HHZ0501", "C102" }, new[] { "HHZ050_T_1_1_2", "HHZ0501", "C103" },
            new[] { "HHZ050_T_1_1_3", "HHZ0501", "C104" }, new[] { "HHZ050_T_1_1_4", "HHZ0501", "C302" },
            new[] { "HHZ050_T_1_1_5", "HHZ0501", "C303" }, new[] { "HHZ050_T_1_1_6", "HHZ0501", "C304" },
            new[] { "HHZ050_T_1_1_7", "HHZ0501", "C312" }, new[] { "HHZ050_T_1_1_8", "HHZ0501", "C314" },
            new[] { "HHZ050_T_1_1_9", "HHZ0501", "C322" }, new[] { "HHZ050_T_1_1_10", "HHZ0501", "C323" },
            new[] { "HHZ050_T_1_1_11", "HHZ0501", "C324" },
            new[] { "HHZ050_T_2_1_1", "HHZ0501", "C202" }, new[] { "HHZ050_T_2_1_2", "HHZ0501", "C203" },
            new[] { "HHZ050_T_2_1_3", "HHZ0501", "C204" },
        };

        /// <summary>
        /// Added to Controls only after every page is built, so the Skip(start) slice in AddTabPage
        /// never picks up the TabControl itself.
        /// </summary>
        private readonly TabControl _Tab = new TabControl();

        public Table_HHZ000(DataManager D, int C1_)
            : base(D, "HHZ000", "HHZ0101", "C1", C1_)
        {
            foreach (string[] tab in _Tabs)
            {
                // AddTabPage reparents the tab's controls onto the page, which shrinks
                // this.Controls again. Each tab's start is therefore the count the base form
                // already holds, and every control from that index onward belongs to the current
                // tab.
                int start = this.Controls.Count;
                // Screen items are attached by matching the heading text, so changing the heading
                // in _Tabs would silently drop them from their tab.
                if (tab[0] == "第1表の1") this.AddPlainItems("HHZ010");
                if (tab[0] == "第5表") this.AddPlainItems("HHZ050");
                foreach (string table in tab.Skip(1))
                {
                    // The "*" prefix marks a multi-row detail list: the prefix is stripped, and
                    // the list shows every row for the company with no sort column.
                    if (table.StartsWith("*")) this.AddPlainList(table.Substring(1), "C1={0}", string.Empty);
                    else
                    {
                        PlainList record = this.AddPlainRecord(table, "C1={0}");
                        // Creates the company's row when the table has none, so the record never
                        // binds to nothing.
                        this.EnsurePlainRecord(record);
                        // Only the HHZ0401 record gets a dropdown, on column C110, filled from
                        // list HHZ_GYOSYU.
                        if (table == "HHZ0401") this.SetPlainCombo(record, "C110", ListManager.GetListItems("HHZ_GYOSYU"));
                    }
                }
                this.AddTabPage(tab[0], start);
            }
            this._Tab.Dock = DockStyle.Fill;
            this.Controls.Add(this._Tab);
            // Runs once here so the items show the opening company before any ChangeIndex.
            this.SetCompanyItems();
        }

        /// <summary>
        /// 選んでいるタブ (0～8: 第1表の1・第1表の2・第2表～第8表)
        /// </summary>
        public int SelectedTabIndex
        {
            get { return this._Tab.SelectedIndex; }
        }

        /// <summary>
        /// 会社 (キー) が変わった。第1表の1・第5表の項目をその会社のものにしてから読み直します。
        /// </summary>
        public override void ChangeIndex()
        {
            // Copies the new company's values first, so the reload in base.ChangeIndex displays
            // them rather than the previous company's.
            this.SetCompanyItems();
            base.ChangeIndex();
        }

        /// <summary>
        /// HHZ010_T_0_0_0 を画面の会社にし、第1表の1・第5表の項目 (値と属性) をその会社の HHZ0101・HHZ0501 の列から設定します (計算はしません)。
        /// </summary>
        private void SetCompanyItems()
        {
            // With read-only data nothing is written, and the items keep whatever they held.
            if (this.D.IsReadOnly) return;
            bool invokeEvent = this.D.InvokeEvent;
            // Events are suspended so that filling the items does not start calculation; the
            // finally block restores the caller's setting even if a lookup throws.
            this.D.InvokeEvent = false;
            try
            {
                this.D["HHZ010_T_0_0_0"].I = this.IsKey;
                foreach (string[] item in _CompanyItems)
                {
                    DataRow[] rows = this.D.T.Tables[item[1]].Select("C1=" + this.IsKey.ToString(CultureInfo.InvariantCulture));
                    // Only the first matching row is used. With no row the value is null, and
                    // Convert.ToString turns both null and DBNull into an empty string.
                    object value = rows.Length > 0 ? rows[0][item[2]] : null;
                    this.D[item[0]].S = Convert.ToString(value, CultureInfo.InvariantCulture);
                    // The attribute is copied only when the table has a matching A_ column (e.g.
                    // A_C71 for C71); otherwise the item's attribute is left untouched.
                    if (this.D.T.Tables[item[1]].Columns.Contains("A_" + item[2]))
                    {
                        object attribute = rows.Length > 0 ? rows[0]["A_" + item[2]] : null;
                        // A stored byte is cast straight to FieldAttribute; any other value,
                        // including a missing row or DBNull, becomes attribute 0.
                        this.D[item[0]].A = (FieldAttribute)(attribute is byte ? (byte)attribute : 0);
                    }
                }
            }
            finally
            {
                this.D.InvokeEvent = invokeEvent;
            }
        }

        /// <summary>
        /// start_ 番目から後に並べた部品を、上を詰めてタブ text_ に移します。
        /// </summary>
        private void AddTabPage(string text_, int start_)
        {
            TabPage page = new TabPage(text_);
            page.AutoScroll = true;
            // Works on a copied list because moving each control to the page removes it from
            // this.Controls during the loop.
            List<Control> controls = this.Controls.Cast<Control>().Skip(start_).ToList();
            // With no controls, top is 0 and the page is added empty.
            int top = controls.Count > 0 ? controls.Min(c => c.Top) : 0;
            foreach (Control control in controls)
            {
                // Shifts every control by the same amount so the topmost sits at y=6. For example,
                // a topmost Top of 412 moves all controls up by 406.
                control.Top -= top - 6;
                page.Controls.Add(control);
            }
            this._Tab.TabPages.Add(page);
        }
    }
}
