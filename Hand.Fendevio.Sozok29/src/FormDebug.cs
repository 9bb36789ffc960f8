/*
 * DebugTableView is a developer form that asks a derived class for tables through GetTables. It
 * lists them in a combo box and shows the selected one in a read-only grid together with its row
 * and column counts. The list is rebuilt when the form is shown and when the reload button is
 * pressed, keeping the previous selection when its caption still exists. FormDebug supplies every
 * table of the main form's return data, finding the main form through Owner or among the open
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29.FormDebug
{
    /// <summary>
    /// 開発者用のデータの確認画面の共通部分。表の一覧から選んだ表 (DataTable) を読取り専用の表 (DataGridView) で見せます。
    /// </summary>
    public class DebugTableView : Form
    {
        #region フィールド

        /// <summary>
        /// Kept parallel to the combo box items: item i in the box is _Tables[i], which the
        /// selection handler relies on.
        /// </summary>
        private readonly List<DataTable> _Tables = new List<DataTable>();
        private ComboBox _TableBox;
        private DataGridView _Grid;
        private Label _CountLabel;
        private Button _ReloadButton;

        #endregion

        #region コンストラクタ

        public DebugTableView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region 画面の組立て

        private void InitializeComponent()
        {
            this.SuspendLayout();

            Panel top = new Panel();
            top.Dock = DockStyle.Top;
            top.Height = 32;

            this._TableBox = new ComboBox();
            this._TableBox.Name = "comboTable";
            this._TableBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._TableBox.SetBounds(8, 5, 240, 22);
            this._TableBox.SelectedIndexChanged += new EventHandler(this._TableBox_SelectedIndexChanged);

            this._ReloadButton = new Button();
            this._ReloadButton.Name = "buttonReload";
            this._ReloadButton.Text = "更新(&R)";
            this._ReloadButton.SetBounds(256, 4, 80, 24);
            this._ReloadButton.Click += new EventHandler(this._ReloadButton_Click);

            this._CountLabel = new Label();
            this._CountLabel.Name = "labelCount";
            this._CountLabel.SetBounds(344, 8, 240, 20);

            top.Controls.Add(this._TableBox);
            top.Controls.Add(this._ReloadButton);
            top.Controls.Add(this._CountLabel);

            this._Grid = new DataGridView();
            this._Grid.Name = "gridTable";
            this._Grid.Dock = DockStyle.Fill;
            this._Grid.ReadOnly = true;
            this._Grid.AllowUserToAddRows = false;
            this._Grid.AllowUserToDeleteRows = false;

            this.Controls.Add(this._Grid);
            this.Controls.Add(top);

            this.ClientSize = new Size(800, 500);
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Shown += new EventHandler(this.DebugTableView_Shown);

            this.ResumeLayout(false);
        }

        #endregion

        #region 派生クラスが決めること

        /// <summary>
        /// 見せる表を返します。
        /// </summary>
        protected virtual IEnumerable<DataTable> GetTables()
        {
            // The base class returns no tables, so a plain DebugTableView shows 表がありません.
            return new DataTable[0];
        }

        #endregion

        #region 表示

        /// <summary>
        /// 表の一覧を作り直し、前に選んでいた名前の表を選び直します。
        /// </summary>
        protected void ReloadTables()
        {
            // Remembered before the list is cleared, because clearing the items also drops the
            // selection.
            string selected = this._TableBox.SelectedItem as string;
            this._Tables.Clear();
            this._TableBox.Items.Clear();
            // Exceptions from GetTables are caught and ignored; any tables added before the
            // exception stay listed.
            try
            {
                foreach (DataTable table in this.GetTables())
                {
                    // Null tables are skipped for both lists, which keeps their indexes aligned.
                    if (table == null)
                    {
                        continue;
                    }
                    this._Tables.Add(table);
                    this._TableBox.Items.Add(TableCaption(table));
                }
            }
            catch
            {
            }
            if (this._TableBox.Items.Count == 0)
            {
                this._Grid.DataSource = null;
                this._CountLabel.Text = "表がありません";
                return;
            }
            // When the old caption is gone or nothing was selected, the first table is chosen
            // instead.
            int index = selected == null ? -1 : this._TableBox.Items.IndexOf(selected);
            // Moving from no selection to this index raises SelectedIndexChanged, which binds the
            // grid and updates the count label.
            this._TableBox.SelectedIndex = index < 0 ? 0 : index;
        }

        private static string TableCaption(DataTable table_)
        {
            string owner = table_.DataSet != null ? table_.DataSet.DataSetName : string.Empty;
            // Example: table KSOZK1 in a data set named DB gives "DB.KSOZK1", so tables with the
            // same name in different data sets stay distinct.
            return string.IsNullOrEmpty(owner) ? table_.TableName : owner + "." + table_.TableName;
        }

        #endregion

        #region イベント

        private void DebugTableView_Shown(object sender, EventArgs e)
        {
            this.ReloadTables();
        }

        private void _ReloadButton_Click(object sender, EventArgs e)
        {
            this.ReloadTables();
        }

        private void _TableBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this._TableBox.SelectedIndex;
            // Guards index -1, which occurs while the box is being cleared, and any index outside
            // the table list.
            if (index < 0 || index >= this._Tables.Count)
            {
                return;
            }
            DataTable table = this._Tables[index];
            this._Grid.DataSource = table;
            // The label shows the counts at the moment of selection; it changes only when a table
            // is selected again or the list is reloaded.
            this._CountLabel.Text = table.Rows.Count.ToString() + " 行 / " + table.Columns.Count.ToString() + " 列";
        }

        #endregion
    }

    /// <summary>
    /// 開発者用のデータの確認画面。主画面 (FormMainBase) の申告書データ (DataManager.T) の全ての表を見せます。
    /// FormMain が起動時に作って持ちます (IsFormDebug)。
    /// </summary>
    public class FormDebug : DebugTableView
    {
        #region コンストラクタ

        public FormDebug()
        {
            this.Text = "デバッグ (申告書データ)";
            this.Name = "FormDebug";
        }

        #endregion

        #region 表示

        /// <summary>
        /// 開いている主画面 (持ち主、なければ開いているフォームの中の FormMainBase) の申告書データの表
        /// </summary>
        protected override IEnumerable<DataTable> GetTables()
        {
            // Owner is tried first; otherwise the first FormMainBase among the open forms is used.
            FormMainBase main = this.Owner as FormMainBase;
            if (main == null)
            {
                foreach (Form form in Application.OpenForms)
                {
                    main = form as FormMainBase;
                    if (main != null)
                    {
                        break;
                    }
                }
            }
            List<DataTable> tables = new List<DataTable>();
            // Without a main form or its data, the list stays empty and the viewer shows its
            // no-table text.
            if (main != null && main.MainDataManager != null && main.MainDataManager.T != null)
            {
                foreach (DataTable table in main.MainDataManager.T.Tables)
                {
                    tables.Add(table);
                }
            }
            return tables;
        }

        #endregion
    }
}
