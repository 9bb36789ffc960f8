/*
 * Lists the HTOTIK1 property rows of one type (C3) in item-number order for the shared
 * FormSelectBase dialog, with owner and, for types 4 and 5, name input boxes filled from the
 * selected row. New, change, delete and move each edit the data inside EditWithoutCalculate and
 * then raise DBRowEdit_Recalculation with the form ID. Delete and move first raise the events that
 * close the schema check pane and, for types 1 to 3, the group 35 forms. Delete also removes the
 * matching rows of related tables and renumbers the remaining items. OK stores the chosen key for
 * IsC1.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;

namespace CommonSozoku
{
    /// <summary>
    /// 評価明細書の物件の選択ダイアログ (FormMain.Form_HyokaForm)。
    /// 評価の物件の一覧 (表 HTOTIK1: C1 キー、C2 項番、C3 種類、C4 所有者名、C5 名称) から、種類 (ShowType) の物件を項番の順に並べます。
    /// 種類は 1 = 土地 (HTOTI1)、2 = 借地権 (HSYAK1)、3 = 農地等 (HNOUTI)、4 = 不動産貸付業 (HEIGYO)、
    /// 5 = 買換え特例 (HHZ000)、6 = 定期借地権等 (HTEIKI)。
    /// 選んで OK でその物件の評価明細書 (キー C1) を開かせ、新規・変更・削除・上へ・下へで物件を編集します。
    /// </summary>
    public class FormHyokaSelect : FormSelectBase
    {
        #region 定数

        /// <summary>土地・借地権・農地等の評価の画面のグループ (FormMain.Hantei_FormClose)</summary>
        private const int GROUP_HTOTI = 35;

        #endregion

        #region イベント

        /// <summary>物件を編集した評価明細書の帳票ID を知らせ、再計算を待たせます。</summary>
        public event Event_ID DBRowEdit_Recalculation;

        /// <summary>物件を消す・並べ替える前に、評価の画面 (グループ 35) を閉じさせます。</summary>
        public event Event_HanteiFormClose Hantei_FormClose;

        /// <summary>物件を消す・並べ替える前に、スキーマチェックの欄を閉じさせます (エラーの位置が変わるため)。</summary>
        public event Event_Notice SchemaCheckPaneForceOpenClose;

        #endregion

        #region フィールド

        /// <summary>
        /// Set once by the constructor; it drives the C3 filter, the extra name column and input
        /// box, and the close-group check.
        /// </summary>
        private int _ShowType;
        /// <summary>
        /// Stays 0 until ExecOK accepts a row.
        /// </summary>
        private int _C1;
        private TextBox _OwnerBox;
        private TextBox _NameBox;

        #endregion

        #region コンストラクタ

        public FormHyokaSelect()
        {
        }

        /// <summary>
        /// 評価明細書の物件の選択ダイアログを作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="id_">帳票ID ("HTOTI1" など)</param>
        /// <param name="showType_">物件の種類 (HTOTIK1.C3、1～6)</param>
        /// <param name="index_">最初に選ぶ行の位置</param>
        public FormHyokaSelect(DataManager D_, string id_, int showType_, int index_)
            : base(D_, id_, index_)
        {
            this._ShowType = showType_;
            this.Text = "物件の選択 (" + TypeName(showType_) + ")";
            this.AddColumn("項番", 50, true);
            this.AddColumn("所有者名", 220, false);
            if (this.HasName)
            {
                this.AddColumn("名称", 220, false);
            }
            this.SetButtons(true, true, true, true, true);
            this._OwnerBox = this.AddInputText("textOwner", "所有者名");
            if (this.HasName)
            {
                // For the other types _NameBox stays null, and later code tests it for null
                // instead of calling HasName.
                this._NameBox = this.AddInputText("textName", "名称");
            }
        }

        #endregion

        #region プロパティ

        /// <summary>選んだ物件のキー (HTOTIK1.C1)</summary>
        public int IsC1
        {
            get { return this._C1; }
        }

        /// <summary>名称 (C5) の欄がある種類か (不動産貸付業・買換え特例)</summary>
        private bool HasName
        {
            get { return this._ShowType == 4 || this._ShowType == 5; }
        }

        private DataTable Table
        {
            get { return this.D.T.Tables["HTOTIK1"]; }
        }

        private string Where
        {
            // Used as the list filter and to limit new item numbers and renumbering to this type;
            // for example, type 3 gives C3=3.
            get { return "C3=" + this._ShowType.ToString(); }
        }

        private static string TypeName(int showType_)
        {
            switch (showType_)
            {
                case 1: return "土地及び土地の上に存する権利";
                case 2: return "借地権";
                case 3: return "農地等";
                case 4: return "不動産貸付業";
                case 5: return "買換え特例";
                case 6: return "定期借地権等";
            }
            // A value outside 1 to 6 only changes the title; the filter still uses the number as
            // given.
            return "評価明細書";
        }

        #endregion

        #region 一覧

        protected override DataRow[] GetRows()
        {
            // Sorted by C2, so the list follows the item-number order that Renumber and ExecMove
            // maintain.
            return this.Table.Select(this.Where, "C2");
        }

        protected override string[] GetTexts(DataRow row_)
        {
            if (this.HasName)
            {
                return new string[] { ToText(row_["C2"]), ToText(row_["C4"]), ToText(row_["C5"]) };
            }
            return new string[] { ToText(row_["C2"]), ToText(row_["C4"]) };
        }

        protected override void RowSelected(DataRow row_)
        {
            // A null row, meaning nothing is selected, clears the boxes.
            this._OwnerBox.Text = row_ == null ? string.Empty : ToText(row_["C4"]);
            if (this._NameBox != null)
            {
                this._NameBox.Text = row_ == null ? string.Empty : ToText(row_["C5"]);
            }
        }

        #endregion

        #region 編集

        /// <summary>
        /// 物件を最後に加えます。キー C1 は表全体の最大＋1、項番 C2 はこの種類の最大＋1。
        /// </summary>
        protected override DataRow ExecNew()
        {
            DataTable table = this.Table;
            DataRow row = table.NewRow();
            this.EditWithoutCalculate(delegate
            {
                // Example, with MaxOf giving the largest value among its rows: C1 values 1, 2 and
                // 7 across all types and C2 values 1 and 2 for this type give the new row C1 8 and
                // C2 3.
                row["VIEWIDX"] = MaxOf(table, "VIEWIDX", null) + 1;
                row["C1"] = MaxOf(table, "C1", null) + 1;
                row["C2"] = MaxOf(table, "C2", this.Where) + 1;
                row["C3"] = this._ShowType;
                row["C4"] = this._OwnerBox.Text.Trim();
                if (this._NameBox != null)
                {
                    row["C5"] = this._NameBox.Text.Trim();
                }
                // The row is added to the table only after every field is set, inside the same
                // edit block.
                table.Rows.Add(row);
            });
            // Raised after the edit block has ended, so listeners see the finished row.
            this.OnDBRowEdit_Recalculation();
            return row;
        }

        /// <summary>
        /// 選んだ物件の所有者名 (と名称) を入力欄の値にします。
        /// </summary>
        protected override bool ExecChange(DataRow row_)
        {
            string owner = this._OwnerBox.Text.Trim();
            // Without a name box, the current C5 is kept, so only the owner box decides whether
            // anything changed.
            string name = this._NameBox != null ? this._NameBox.Text.Trim() : ToText(row_["C5"]);
            if (ToText(row_["C4"]) == owner && ToText(row_["C5"]) == name)
            {
                // Nothing changed, so no edit is made and no recalculation is requested.
                return false;
            }
            this.EditWithoutCalculate(delegate
            {
                row_["C4"] = owner;
                row_["C5"] = name;
            });
            this.OnDBRowEdit_Recalculation();
            return true;
        }

        /// <summary>
        /// 選んだ物件を消します。その評価明細書の表 (帳票IDの先頭4文字で始まる表) のうち、
        /// キー C1 を持つ表からその物件の行 (C1=キー) も消し、残りの項番を 1 から振り直します。
        /// </summary>
        protected override bool ExecDelete(DataRow row_)
        {
            this.BeforeEdit();
            int key = ToInt(row_["C1"]);
            // Example: ID HTOTI1 gives the prefix HTOT, so tables whose names start with HTOT are
            // searched; an ID shorter than 4 characters is used whole, and an empty ID matches no
            // table.
            string prefix = this.IsID.Length >= 4 ? this.IsID.Substring(0, 4) : this.IsID;
            this.EditWithoutCalculate(delegate
            {
                this.D.DBRowEdit(row_, DBEditType.行消去);
                foreach (DataTable table in this.D.T.Tables)
                {
                    // HTOTIK1 also starts with HTOT; it is skipped here because its row was
                    // already removed by the first DBRowEdit.
                    if (table == this.Table || prefix.Length == 0 || !table.TableName.StartsWith(prefix, StringComparison.Ordinal))
                    {
                        continue;
                    }
                    DataColumn column = table.Columns["C1"];
                    // Only tables with an int C1 column are filtered, so the C1=key expression
                    // compares numbers.
                    if (column == null || column.DataType != typeof(int))
                    {
                        continue;
                    }
                    foreach (DataRow row in table.Select("C1=" + key.ToString()))
                    {
                        this.D.DBRowEdit(row, DBEditType.行消去);
                    }
                }
                // Renumbering runs in the same block after the deletions; for example, items 1, 2
                // and 3 with item 2 deleted become 1 and 2.
                this.Renumber();
            });
            this.OnDBRowEdit_Recalculation();
            return true;
        }

        /// <summary>
        /// 隣の物件と項番 (C2) と表示位置 (VIEWIDX) を入れ替えます。
        /// </summary>
        protected override bool ExecMove(DataRow row_, DataRow other_, bool up_)
        {
            this.BeforeEdit();
            this.EditWithoutCalculate(delegate
            {
                // Swapping both C2 and VIEWIDX keeps the item-number order and the display order
                // in step.
                Swap(row_, other_, "C2");
                Swap(row_, other_, "VIEWIDX");
            });
            this.OnDBRowEdit_Recalculation();
            return true;
        }

        protected override bool ExecOK(DataRow row_)
        {
            if (row_ == null)
            {
                return false;
            }
            this._C1 = ToInt(row_["C1"]);
            return true;
        }

        /// <summary>
        /// この種類の項番 (C2) を今の順に 1 から振り直します。
        /// </summary>
        private void Renumber()
        {
            int no = 1;
            foreach (DataRow row in this.Table.Select(this.Where, "C2"))
            {
                // Only values that differ are written, so rows already in sequence are left
                // unmodified.
                if (ToInt(row["C2"]) != no)
                {
                    row["C2"] = no;
                }
                no++;
            }
        }

        /// <summary>
        /// 物件を消す・並べ替える前に、スキーマチェックの欄と、土地・借地権・農地等の評価の画面を閉じさせます。
        /// </summary>
        private void BeforeEdit()
        {
            if (this.SchemaCheckPaneForceOpenClose != null)
            {
                this.SchemaCheckPaneForceOpenClose();
            }
            // Group 35 is closed only for types 1 to 3; the other types close just the schema
            // check pane.
            if (this._ShowType >= 1 && this._ShowType <= 3 && this.Hantei_FormClose != null)
            {
                this.Hantei_FormClose(GROUP_HTOTI);
            }
        }

        private void OnDBRowEdit_Recalculation()
        {
            if (this.DBRowEdit_Recalculation != null)
            {
                // The form ID passed to the base constructor tells the listener which statement
                // was edited.
                this.DBRowEdit_Recalculation(this.IsID);
            }
        }

        #endregion
    }
}
