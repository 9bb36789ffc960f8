/*
 * Gathers the individual numbers for every named person in four tables into one grid, one line per
 * person, each preloaded with any number already stored under that person's ID. Each grid line
 * keeps its source DataRow and field definition in parallel lists at the same index. On OK,
 * SetNumbers rejects the whole input if any non-blank entry is not exactly 12 digits. Otherwise it
 * writes each non-blank entry to the NUMBER1 table of CipherD, creating rows and IDs as needed,
 * and links that ID to the person's row and to same-named rows. Blank entries are skipped, so
 * stored numbers are not cleared here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Hand.Fendevio.FendevioCipher;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 個人番号の入力の画面。相続人等・承継相続人・付表1の相続人・受贈者 (SozokMyNumberCls.MynumberIDListSet の4つの氏名の欄) を1人1行で並べ、
    /// 個人番号 (12桁) を入れさせます。OK で、入れた番号を個人番号のデータ (CipherD の NUMBER1) に書き、
    /// その ID を人の行 (C100・C1100) と同じ氏名のまだ ID のない行に紐付けます。
    /// </summary>
    public class MyNumberInputDialog1 : Form
    {
        #region フィールド

        /// <summary>
        /// 氏名の欄: 項目番号、表、氏名の列、ID の列、行の条件、区分
        /// </summary>
        private static readonly string[][] _Fields = new string[][]
        {
            new string[] { "KSOZK1_D_1_C11", "KSOZK11", "C11", "C100", "C1<>0 AND C11<>''", "相続人等" },
            new string[] { "KSOZK1_D_1_C1014", "KSOZK11", "C1014", "C1100", "C1<>0 AND C1014<>''", "承継相続人" },
            new string[] { "S010F1_D_2_C108", "S010F12", "C108", "C100", "C108<>''", "付表1の相続人" },
            new string[] { "KZYUZO_D_1_C17", "KZYUZO1", "C17", "C100", "C17<>''", "受贈者" },
        };

        private readonly DataManager _D;
        private readonly DataGridView _Grid = new DataGridView();
        /// <summary>
        /// Filled together with _RowFields in the constructor, so index i in both lists matches
        /// grid line i.
        /// </summary>
        private readonly List<DataRow> _Rows = new List<DataRow>();
        private readonly List<string[]> _RowFields = new List<string[]>();

        #endregion

        #region コンストラクタ

        public MyNumberInputDialog1(DataManager D_)
        {
            this._D = D_;
            this.Name = "MyNumberInputDialog1";
            this.Text = "個人番号の入力";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(560, 360);

            this._Grid.Name = "gridNumber";
            this._Grid.Location = new Point(8, 8);
            this._Grid.Size = new Size(544, 306);
            this._Grid.AllowUserToAddRows = false;
            this._Grid.AllowUserToDeleteRows = false;
            this._Grid.RowHeadersVisible = false;
            this._Grid.Columns.Add("区分", "区分");
            this._Grid.Columns.Add("氏名", "氏名");
            this._Grid.Columns.Add("個人番号", "個人番号");
            this._Grid.Columns[0].ReadOnly = true;
            this._Grid.Columns[1].ReadOnly = true;
            this._Grid.Columns[1].Width = 200;
            this._Grid.Columns[2].Width = 200;
            this.Controls.Add(this._Grid);

            foreach (string[] field in _Fields)
            {
                // Rows come in VIEWIDX order within each table, and the tables follow _Fields
                // order, so the grid is grouped by category.
                foreach (DataRow row in D_.T.Tables[field[1]].Select(field[4], "VIEWIDX"))
                {
                    // Shows the number stored under the row's ID, read from column C100 or C1100.
                    this._Grid.Rows.Add(field[5], row[field[2]], PrintSozokuCommonCls.GetMyNumber_Sozok(D_, (string)row[field[3]]));
                    this._Rows.Add(row);
                    this._RowFields.Add(field);
                }
            }

            Button ok = new Button();
            ok.Name = "buttonOK";
            ok.Text = "OK";
            ok.Location = new Point(292, 324);
            ok.Size = new Size(80, 26);
            // The dialog closes with OK only when SetNumbers succeeds; after a validation error it
            // stays open.
            ok.Click += delegate { if (this.SetNumbers()) this.DialogResult = DialogResult.OK; };
            Button cancel = new Button();
            cancel.Name = "buttonCancel";
            cancel.Text = "キャンセル";
            cancel.Location = new Point(380, 324);
            cancel.Size = new Size(80, 26);
            cancel.DialogResult = DialogResult.Cancel;
            Button help = new Button();
            help.Name = "buttonHelp";
            help.Text = "ヘルプ";
            help.Location = new Point(468, 324);
            help.Size = new Size(80, 26);
            help.Click += delegate { SozokHelp.HelpMain(this.Name); };
            this.Controls.AddRange(new Control[] { ok, cancel, help });
            // Pressing Esc triggers Cancel.
            this.CancelButton = cancel;
        }

        #endregion

        #region 個人番号の設定

        /// <summary>
        /// 入れた個人番号を NUMBER1 に書き、人の行に ID を紐付けます。12桁の数字でない番号があれば何もせずに false です。
        /// </summary>
        private bool SetNumbers()
        {
            // Commits a cell that is still being edited, so its text is included in the checks
            // below.
            this._Grid.EndEdit();
            for (int i = 0; i < this._Rows.Count; i++)
            {
                string number = Convert.ToString(this._Grid.Rows[i].Cells[2].Value).Trim();
                // Blank is allowed and means skip; e.g. 11 digits or a hyphen fails the check and
                // stops before anything is written.
                if (number.Length > 0 && !Regex.IsMatch(number, "^[0-9]{12}$"))
                {
                    MessageManager.SimpleMessageShow("MYNUM", "個人番号は12桁の数字で入力してください。", Convert.ToString(this._Grid.Rows[i].Cells[1].Value), "エラー", MessageIconType.ERROR);
                    return false;
                }
            }

            // Makes sure the data set has an ID before number rows reference it in data_id.
            if (this._D["X_DataID"].S == string.Empty) this._D["X_DataID"].SS = CipherUtility.UuidCreate();
            DataTable numberTable = this._D.CipherD.T.Tables["NUMBER1"];
            for (int i = 0; i < this._Rows.Count; i++)
            {
                string number = Convert.ToString(this._Grid.Rows[i].Cells[2].Value).Trim();
                if (number.Length == 0) continue;

                DataRow row = this._Rows[i];
                string[] field = this._RowFields[i];
                string name = (string)row[field[2]];
                string key = (string)row[field[3]];
                // A person with no ID gets a new UUID, which is then stored on both the number row
                // and the person row.
                if (key == string.Empty) key = CipherUtility.UuidCreate();

                // Reuses the number row for that ID if one exists; otherwise appends one with
                // VIEWIDX one past the current count, e.g. 3 rows give 4.
                DataRow numberRow = SozokMyNumberCls.GetMyNumberDataRow(this._D, key);
                if (numberRow == null)
                {
                    numberRow = numberTable.NewRow();
                    numberRow["VIEWIDX"] = numberTable.Rows.Count + 1;
                    numberRow["mynumber_id"] = key;
                    numberTable.Rows.Add(numberRow);
                }
                // Name, number and data ID are overwritten even on an existing row, so the entry
                // follows the current name.
                numberRow["name"] = name;
                numberRow["mynumber"] = number;
                numberRow["data_id"] = this._D["X_DataID"].S;

                // Links the ID to this person's row first, then to same-named rows that have no ID
                // yet, found through the item number in field[0].
                SozokMyNumberCls.MyNumberKeySetting(this._D, row, field[3], key);
                SozokMyNumberCls.SearchSameNameKeySetting(this._D, field[0], name, key, SozokMyNumberCls.MYNUBERKEYTYPE.ローカル無, string.Empty);
            }
            return true;
        }

        #endregion
    }
}
