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

        private readonly List<DataTable> camelTables = new List<DataTable>();
        private ComboBox camelTableBox;
        private DataGridView camelGrid;
        private Label camelCountLabel;
        private Button camelReloadButton;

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

            this.camelTableBox = new ComboBox();
            this.camelTableBox.Name = "comboTable";
            this.camelTableBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.camelTableBox.SetBounds(8, 5, 240, 22);
            this.camelTableBox.SelectedIndexChanged += new EventHandler(this.camelTableBox_SelectedIndexChanged);

            this.camelReloadButton = new Button();
            this.camelReloadButton.Name = "buttonReload";
            this.camelReloadButton.Text = "更新(&R)";
            this.camelReloadButton.SetBounds(256, 4, 80, 24);
            this.camelReloadButton.Click += new EventHandler(this.camelReloadButton_Click);

            this.camelCountLabel = new Label();
            this.camelCountLabel.Name = "labelCount";
            this.camelCountLabel.SetBounds(344, 8, 240, 20);

            top.Controls.Add(this.camelTableBox);
            top.Controls.Add(this.camelReloadButton);
            top.Controls.Add(this.camelCountLabel);

            this.camelGrid = new DataGridView();
            this.camelGrid.Name = "gridTable";
            this.camelGrid.Dock = DockStyle.Fill;
            this.camelGrid.ReadOnly = true;
            this.camelGrid.AllowUserToAddRows = false;
            this.camelGrid.AllowUserToDeleteRows = false;

            this.Controls.Add(this.camelGrid);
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
            return new DataTable[0];
        }

        #endregion

        #region 表示

        /// <summary>
        /// 表の一覧を作り直し、前に選んでいた名前の表を選び直します。
        /// </summary>
        protected void ReloadTables()
        {
            string selected = this.camelTableBox.SelectedItem as string;
            this.camelTables.Clear();
            this.camelTableBox.Items.Clear();
            try
            {
                foreach (DataTable table in this.GetTables())
                {
                    if (table == null)
                    {
                        continue;
                    }
                    this.camelTables.Add(table);
                    this.camelTableBox.Items.Add(TableCaption(table));
                }
            }
            catch
            {
            }
            if (this.camelTableBox.Items.Count == 0)
            {
                this.camelGrid.DataSource = null;
                this.camelCountLabel.Text = "表がありません";
                return;
            }
            int index = selected == null ? -1 : this.camelTableBox.Items.IndexOf(selected);
            this.camelTableBox.SelectedIndex = index < 0 ? 0 : index;
        }

        private static string TableCaption(DataTable table_)
        {
            string owner = table_.DataSet != null ? table_.DataSet.DataSetName : string.Empty;
            return string.IsNullOrEmpty(owner) ? table_.TableName : owner + "." + table_.TableName;
        }

        #endregion

        #region イベント

        private void DebugTableView_Shown(object sender, EventArgs e)
        {
            this.ReloadTables();
        }

        private void camelReloadButton_Click(object sender, EventArgs e)
        {
            this.ReloadTables();
        }

        private void camelTableBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.camelTableBox.SelectedIndex;
            if (index < 0 || index >= this.camelTables.Count)
            {
                return;
            }
            DataTable table = this.camelTables[index];
            this.camelGrid.DataSource = table;
            this.camelCountLabel.Text = table.Rows.Count.ToString() + " 行 / " + table.Columns.Count.ToString() + " 列";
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
