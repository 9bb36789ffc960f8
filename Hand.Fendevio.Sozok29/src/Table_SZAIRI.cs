/*
 * Shows every SZAIRI1 asset above and, below, the acquirers of the one open asset, edited through
 * the work table WZAKYO1. The fields _AssetC1, _Jyoken and _IsWorkChanged carry the open asset
 * between calls. Entering another asset row closes the current one, writing it back only if it
 * changed, and rebuilds WZAKYO1 for the new one. Editing the open asset's own columns forces a
 * close and reopen so the acquirer amounts follow the new value. IsNeedCheck and OnFormClosing
 * also close, so edits reach SZAKYO1 before saving or leaving. Deleting an asset deletes its
 * SZAKYO1 rows too.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続財産の一覧 (第11表) の入力画面。
    /// 上に財産の一覧 (SZAIRI1 の全ての行)、下に選んでいる財産の取得者の明細を並べます。
    /// 取得者の明細は作業用の表 WZAKYO1 (CalculateDefault.MakeWorkTable_WZAKYO1 が財産の取得者 SZAKYO1 から作り、
    /// 入力すると計算 WZAKYO が持分から価額 C215 と分割されていない残り SZAKYO_T_1_1_4 を求める) で入力し、
    /// 別の財産に移るとき・画面を閉じるとき・保存の前に CalculateDefaultToTable.WZAKYO1_TO_SZAKYO1_POST で SZAKYO1 に書き戻して、
    /// 財産ごとの計算 (CalculateMain.ExecuteSZAIRI) と全体の計算をします。
    /// 財産の共有の欄 (SZAIRI_T_1_1_5～7 = SZAIRI1.C171～C173) も同じときに HISOZOK_POST で書き戻します。
    /// </summary>
    public class Table_SZAIRI : FormMDIBaseSozokNeedCheck
    {
        #region 定数

        /// <summary>
        /// 財産の一覧で先に並べる列 (種類、種類の中の番号、細目、価額)
        /// </summary>
        private static readonly string[] _FirstColumns = { "C2", "C3", "C101", "C124" };

        /// <summary>
        /// 財産の一覧に並べない列 (番号、項目 SZAIRI_T_1_1_5～7 で入力する共有の欄)
        /// </summary>
        private static readonly string[] _HiddenColumns = { "C1", "C171", "C172", "C173" };

        #endregion

        #region フィールド

        private readonly PlainList _AssetList;
        private readonly PlainList _AcquirerList;

        /// <summary>
        /// 取得者の明細を開いている財産 (SZAIRI1.C1。0 はなし)
        /// </summary>
        private int _AssetC1;

        /// <summary>
        /// 開いている取得者の明細の作り方 ("A" 作り直す、"B" ある行を直す、"C" 見るだけ)
        /// </summary>
        private string _Jyoken = string.Empty;

        /// <summary>
        /// 開いている取得者の明細を書き戻す必要があるか
        /// </summary>
        private bool _IsWorkChanged;

        #endregion

        #region コンストラクタ

        public Table_SZAIRI(DataManager D)
            : base(D, "SZAIRI", "SZAIRI1", string.Empty, 0)
        {
            if (!D.IsReadOnly)
            {
                // Default asset rows are prepared only when the data is writable.
                CalculateDefault.MakeDefult_SZAIRI1(D);
            }
            // Set just before each list is added: 10 for the asset list and 8 for the acquirer
            // list below.
            this.PlainVisibleRows = 10;
            this._AssetList = this.AddPlainList("SZAIRI1", string.Empty, "VIEWIDX", AssetColumns(D));
            // Adding in the asset list goes through AddAsset instead of a plain new row.
            this._AssetList.Adder = this.AddAsset;
            // Of the SZAIRI items, only the shared-ownership fields T_1_1_5 to T_1_1_7 are placed.
            this.AddPlainItems("SZAIRI", "T_1_1_5", "T_1_1_6", "T_1_1_7");
            this.AddPlainItems("SZAKYO");
            this.PlainVisibleRows = 8;
            // The filter is a delegate read with the current _AssetC1, so the list follows
            // whichever asset is open; with 0 it looks for rows with C1=0.
            this._AcquirerList = this.AddPlainList("WZAKYO1", delegate { return "C1=" + this._AssetC1.ToString(CultureInfo.InvariantCulture); }, "C2",
                "C102", "C111", "C112", "C113", "C215");
            // The acquirer column C102 is chosen from a dropdown of heirs.
            this.SetPlainHeirCombo(this._AcquirerList, "C102");
        }

        /// <summary>
        /// 財産の一覧の列 (種類・番号・細目・価額を先に、残りは表の順)
        /// </summary>
        private static string[] AssetColumns(DataManager D)
        {
            // Keeps _FirstColumns first, then adds the rest in table order. For example,
            // C1,C2,C3,C101,C124,C171,C200,A_C200,VIEWIDX gives C2,C3,C101,C124,C200.
            List<string> columns = new List<string>(_FirstColumns);
            foreach (DataColumn column in D.T.Tables["SZAIRI1"].Columns)
            {
                string name = column.ColumnName;
                // Skips the sort column, attribute columns (A_), columns already listed and hidden
                // columns.
                if (name == "VIEWIDX" || name.StartsWith("A_", StringComparison.Ordinal) || columns.Contains(name) || Array.IndexOf(_HiddenColumns, name) >= 0)
                {
                    continue;
                }
                columns.Add(name);
            }
            return columns.ToArray();
        }

        #endregion

        #region 取得者の明細 (作業用の表 WZAKYO1)

        /// <summary>
        /// 財産 C1_ の取得者の明細を開きます。
        /// 財産の価額が計算で作られた財産 (生命保険金等、F2) は見るだけ ("C")、特例 (小規模宅地等 C201・付表4 C401) を選んだ財産は
        /// 取得者はそのままで持分・価額だけを直し ("B")、ほかは取得者を入れ直します ("A")。
        /// </summary>
        private void OpenAsset(int C1_)
        {
            // An unknown asset number returns without opening anything, so _AssetC1 keeps its
            // previous value.
            DB.SZAIRI1Row asset = CalculateCommon.IsSZAIRI1Row(this.D, C1_);
            if (asset == null)
            {
                return;
            }
            this._AssetC1 = C1_;
            // The mode is checked in order: computed or read-only gives view only; otherwise a
            // special case (C201 or C401 equal to 1) gives "B"; anything else gives "A".
            if (asset.F2 || this.D.IsReadOnly)
            {
                this._Jyoken = "C";
            }
            else if (asset.C201 == 1 || asset.C401 == 1)
            {
                this._Jyoken = "B";
            }
            else
            {
                this._Jyoken = "A";
            }
            // Adding acquirer rows is allowed only in mode "A", where acquirers are re-entered.
            this._AcquirerList.CanAdd = this._Jyoken == "A";

            bool invokeEvent = this.D.InvokeEvent;
            try
            {
                // Events are suspended while the asset number and sharing columns are copied into
                // the SZAIRI_T items.
                this.D.InvokeEvent = false;
                this.D["SZAIRI_T_1_1_1"].ESS = C1_.ToString(CultureInfo.InvariantCulture);
                this.D["SZAIRI_T_1_1_5"].ESS = asset.C171;
                this.D["SZAIRI_T_1_1_6"].ESS = asset.C172;
                this.D["SZAIRI_T_1_1_7"].ESS = asset.C173;
                // Only T_1_1_7 also takes its attribute, from A_C173.
                this.D["SZAIRI_T_1_1_7"].EAA = (FieldAttribute)asset.A_C173;
            }
            catch
            {
            }
            finally
            {
                this.D.InvokeEvent = invokeEvent;
            }

            // Rebuilds WZAKYO1 for this asset according to the mode.
            CalculateDefault.MakeWorkTable_WZAKYO1(this.D, C1_, this._Jyoken);
            if (this._Jyoken != "C")
            {
                // 取得者の価額を今の財産の価額で求め直す (入力したときと同じ計算)
                this.CalculateWork();
            }
            // The asset is marked for write-back right after opening when it is editable and any
            // work row has a non-zero C101, so the recalculated amounts are saved even without
            // user edits.
            this._IsWorkChanged = this._Jyoken != "C" && this.D.T.Tables["WZAKYO1"].Select("C101<>0").Length != 0;
        }

        /// <summary>
        /// 開いている取得者の明細を書き戻して、財産ごとの計算と全体の計算をします (直していなければ閉じるだけ)。
        /// </summary>
        private void CloseAsset()
        {
            // Nothing is open, so there is nothing to write back.
            if (this._AssetC1 == 0)
            {
                return;
            }
            int c1 = this._AssetC1;
            string jyoken = this._Jyoken;
            bool isChanged = this._IsWorkChanged;
            this.LeaveCell();
            // State is cleared before the write-back, so a recalculation during it sees no open
            // asset and cannot trigger the reopen branch in FormMDIBase_CalculatedCell.
            this._AssetC1 = 0;
            this._IsWorkChanged = false;
            // Unchanged, view-only or read-only assets just discard the work table.
            if (!isChanged || jyoken == "C" || this.D.IsReadOnly)
            {
                CalculateDefault.Clear_WZAKYO1(this.D);
                return;
            }
            // The sharing fields are written first, then the acquirers, then asset c1 is
            // recalculated.
            CalculateDefaultToTable.HISOZOK_POST(this.D);
            CalculateDefaultToTable.WZAKYO1_TO_SZAKYO1_POST(this.D, c1, jyoken);
            this.RecalculateAsset(c1);
        }

        /// <summary>
        /// 財産 C1_ の取得者の明細に切り替えます。
        /// </summary>
        private void SwitchAsset(int C1_)
        {
            // Close must precede open because WZAKYO1 holds one asset at a time and OpenAsset
            // rebuilds it.
            this.CloseAsset();
            this.OpenAsset(C1_);
            this.DBReDraw();
            this.ReDraw();
        }

        /// <summary>
        /// 作業用の表の計算 (WZAKYO) をします。計算の中の変更では計算しません。
        /// </summary>
        private void CalculateWork()
        {
            bool invokeEvent = this.D.InvokeEvent;
            try
            {
                this.D.InvokeEvent = false;
                // A calculation error is traced rather than thrown, so opening the asset still
                // completes.
                new CalculateWZAKYO().Calculate(this.D, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {
                this.D.InvokeEvent = invokeEvent;
            }
        }

        #endregion

        #region 行の操作

        /// <summary>
        /// 財産の一覧の最後で、選んでいる財産と同じ種類の財産を足します (CalculateDefault.SZAIRI1Row_EditInsertNew)。
        /// </summary>
        private void AddAsset()
        {
            DataRow row = this.GetActiveRow();
            // The kind comes from the active asset row's C2, and is 1 when there is no usable
            // asset row.
            int kind = row != null && row.Table.TableName == "SZAIRI1" && row.RowState != DataRowState.Deleted
                ? Convert.ToInt32(row["C2"], CultureInfo.InvariantCulture) : 1;
            // Math.Max raises a kind of 0 or below to 1, so C2=3 gives 3 and C2=0 gives 1.
            CalculateDefault.SZAIRI1Row_EditInsertNew(this.D, Math.Max(1, kind));
        }

        /// <summary>
        /// 取得者の明細に足した行は、開いている財産の行で、順 C2 は最後の次です。
        /// </summary>
        protected override void SetNewRowKey(DataRow row_)
        {
            base.SetNewRowKey(row_);
            if (row_.Table.TableName == "WZAKYO1")
            {
                // The maximum C2 is taken only within the open asset. For example, rows 1, 2 and 4
                // give 5; with no rows MAX is DBNull and the new row gets 1.
                object max = row_.Table.Compute("MAX(C2)", "C1=" + this._AssetC1.ToString(CultureInfo.InvariantCulture));
                row_["C2"] = (max is DBNull ? 0 : Convert.ToInt32(max, CultureInfo.InvariantCulture)) + 1;
            }
        }

        /// <summary>
        /// 財産を消すときは、その取得者 (SZAKYO1) も消します。
        /// </summary>
        public override void EditDelete(DataManager D, FormMDIBase mdi_)
        {
            DataRow row = this.GetActiveRow();
            if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                && row.Table.TableName == "SZAIRI1" && !D.IsReadOnly)
            {
                int c1 = Convert.ToInt32(row["C1"], CultureInfo.InvariantCulture);
                this.LeaveCell();
                // Deleting the open asset discards its work table without a write-back, so nothing
                // is saved for a removed asset.
                if (c1 == this._AssetC1)
                {
                    this._AssetC1 = 0;
                    this._IsWorkChanged = false;
                    CalculateDefault.Clear_WZAKYO1(D);
                }
                bool invokeEvent = D.InvokeEvent;
                try
                {
                    D.InvokeEvent = false;
                    // SZAKYO1 holds the asset number in C2; all acquirer rows for it are deleted
                    // with events off.
                    foreach (DataRow acquirer in D.T.Tables["SZAKYO1"].Select("C2=" + c1.ToString(CultureInfo.InvariantCulture)))
                    {
                        D.DBRowEdit(acquirer, DBEditType.行消去);
                    }
                }
                finally
                {
                    D.InvokeEvent = invokeEvent;
                }
            }
            // The generic delete runs in every case, including for rows outside SZAIRI1.
            base.EditDelete(D, mdi_);
        }

        #endregion

        #region 画面の知らせ

        /// <summary>
        /// 財産の一覧で別の財産に入ったら、その財産の取得者の明細に切り替えます。
        /// </summary>
        public override void FormMDIBase_EnterCell(object sender)
        {
            base.FormMDIBase_EnterCell(sender);
            DataRow row = this.GetActiveRow();
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached || row.Table.TableName != "SZAIRI1")
            {
                // Only live rows of the asset list can switch the open asset.
                return;
            }
            int c1 = Convert.ToInt32(row["C1"], CultureInfo.InvariantCulture);
            // Re-entering the same asset does not rebuild the work table.
            if (c1 != this._AssetC1)
            {
                this.SwitchAsset(c1);
            }
        }

        /// <summary>
        /// 取得者の明細・共有の欄を直したら書き戻しが要ります。開いている財産を直したら、取得者の明細を作り直します
        /// (価額が変われば持分から求めた取得者の価額も変わる)。
        /// </summary>
        public override void FormMDIBase_CalculatedCell(string fno_)
        {
            if (fno_.StartsWith("WZAKYO_D_1_", StringComparison.Ordinal) || fno_.StartsWith("SZAIRI_T_", StringComparison.Ordinal))
            {
                // Edits to acquirer rows or sharing fields only mark the asset for write-back; the
                // write-back happens on close.
                this._IsWorkChanged = true;
            }
            else if (fno_.StartsWith("SZAIRI_D_1_", StringComparison.Ordinal) && this._AssetC1 != 0)
            {
                DataRow row = this.GetActiveRow();
                if (row != null && row.Table.TableName == "SZAIRI1" && row.RowState != DataRowState.Deleted
                    && Convert.ToInt32(row["C1"], CultureInfo.InvariantCulture) == this._AssetC1)
                {
                    int c1 = this._AssetC1;
                    this._IsWorkChanged = true;
                    this.CloseAsset();
                    this.OpenAsset(c1);
                    this.DBReDraw();
                }
            }
            base.FormMDIBase_CalculatedCell(fno_);
        }

        /// <summary>
        /// 保存の前に、開いている取得者の明細を書き戻します (書き戻したら確かめる入力は残りません)。
        /// </summary>
        public override bool IsNeedCheck()
        {
            // Commits the pending cell first so its value is included in the write-back.
            this.LeaveCell();
            if (this._AssetC1 != 0 && this._IsWorkChanged)
            {
                int c1 = this._AssetC1;
                this.CloseAsset();
                // Reopens the same asset so editing continues where it was; false is returned
                // because nothing remains to check.
                this.OpenAsset(c1);
                this.DBReDraw();
            }
            return false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Commits the pending cell and writes back the open asset before the base closing
            // runs.
            this.LeaveCell();
            this.CloseAsset();
            base.OnFormClosing(e);
        }

        #endregion
    }
}
