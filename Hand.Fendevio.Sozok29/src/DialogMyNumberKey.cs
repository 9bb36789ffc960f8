/*
 * Shows the prepared WSOZO1 rows, one per name, in a read-only grid sorted by VIEWIDX. The link
 * button passes each row's chosen ID to SozokMyNumberCls.SearchSameNameKeySetting for that name,
 * marks the data modified and closes with OK. Cancel closes without touching the data.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 同姓同名の一括紐付けの確認の画面。SetMyNumberKey が作った表 WSOZO1 (氏名ごとに1行: 区分 C997、状態 C102 (A～E)、今の ID C100、新しい ID C101) を見せ、
    /// OK で、新しい ID のある行はその ID を、ない行は今の ID を、同じ氏名の全ての人 (新しい ID のときは ID のある人も、今の ID のときは ID のない人だけ) に書きます。
    /// </summary>
    public class DialogMyNumberKey : Form
    {
        private readonly DataManager _D;

        public DialogMyNumberKey(DataManager D_)
        {
            this._D = D_;
            this.Name = "DialogMyNumberKey";
            this.Text = "同姓同名の一括紐付け";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(640, 320);

            DataGridView grid = new DataGridView();
            grid.Name = "gridKey";
            grid.Location = new Point(8, 8);
            grid.Size = new Size(624, 266);
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            // Automatic columns are off, so only the five columns below appear, each bound by its
            // column name.
            grid.AutoGenerateColumns = false;
            foreach (string[] column in new string[][] { new string[] { "C11", "氏名" }, new string[] { "C997", "区分" }, new string[] { "C102", "状態" }, new string[] { "C100", "今の ID" }, new string[] { "C101", "新しい ID" } })
            {
                DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
                gridColumn.DataPropertyName = column[0];
                gridColumn.HeaderText = column[1];
                grid.Columns.Add(gridColumn);
            }
            // An empty filter with a VIEWIDX sort shows all current rows in the same order that
            // SetKeys later walks them.
            grid.DataSource = new DataView(D_.T.Tables["WSOZO1"], string.Empty, "VIEWIDX", DataViewRowState.CurrentRows);
            this.Controls.Add(grid);

            Button ok = new Button();
            ok.Name = "buttonOK";
            ok.Text = "紐付け";
            ok.Location = new Point(464, 284);
            ok.Size = new Size(80, 26);
            // Keys are written before DialogResult is set, because setting it closes the modal
            // form.
            ok.Click += delegate { this.SetKeys(); this.DialogResult = DialogResult.OK; };
            Button cancel = new Button();
            cancel.Name = "buttonCancel";
            cancel.Text = "キャンセル";
            cancel.Location = new Point(552, 284);
            cancel.Size = new Size(80, 26);
            cancel.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { ok, cancel });
            this.CancelButton = cancel;
        }

        private void SetKeys()
        {
            foreach (DB.WSOZO1Row row in this._D.T.Tables["WSOZO1"].Select(string.Empty, "VIEWIDX"))
            {
                // Example: C100 "A1" with an empty C101 passes A1 with ローカル無; C101 "B2" passes B2
                // with None; if both are empty, the row is skipped.
                bool isNew = row.C101 != string.Empty;
                string key = isNew ? row.C101 : row.C100;
                if (key == string.Empty) continue;
                SozokMyNumberCls.SearchSameNameKeySetting(this._D, "KSOZK1_D_1_C1014", row.C11, key,
                    isNew ? SozokMyNumberCls.MYNUBERKEYTYPE.None : SozokMyNumberCls.MYNUBERKEYTYPE.ローカル無, string.Empty);
            }
            // Set even when every row was skipped.
            this._D.Modified = true;
        }
    }
}
