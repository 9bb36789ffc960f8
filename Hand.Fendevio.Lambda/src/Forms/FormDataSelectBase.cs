/*
 * Extends the input form base with a selected integer key. Callers run Before_ChangeKey first,
 * then ChangeKey, which stores the key and reloads the screen through ChangeIndex. New detail rows
 * get the key written into the configured column through the SetNewRowKey override. The table,
 * filter, sort and column names are plain settings whose setters turn null into an empty string.
 */
using System;
using System.Data;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// キー (受贈者など) を1つ選んで、そのキーの行を入力する画面の基底。
    /// 画面は表 IsTableName の列 IsFieldName が IsKey の行を表示し、新しい明細の行の IsFieldName には IsKey を入れます。
    /// </summary>
    public class FormDataSelectBase : FormMDIBase
    {
        #region フィールド

        /// <summary>
        /// Starts at 0, so ChangeKey(0) on a fresh form returns without reloading.
        /// </summary>
        private int _IsKey;
        private string _IsTableName = string.Empty;
        private string _IsWhere = string.Empty;
        private string _IsSort = string.Empty;
        private string _IsFieldName = string.Empty;

        #endregion

        #region プロパティ

        /// <summary>
        /// 選んでいるキー
        /// </summary>
        public int IsKey
        {
            get { return this._IsKey; }
            set { this._IsKey = value; }
        }

        /// <summary>
        /// キーを持つ表
        /// </summary>
        public string IsTableName
        {
            get { return this._IsTableName; }
            // Null becomes empty so that the Length checks in SetNewRowKey never meet null.
            set { this._IsTableName = value ?? string.Empty; }
        }

        /// <summary>
        /// キーを選ぶ行の条件
        /// </summary>
        public string IsWhere
        {
            get { return this._IsWhere; }
            set { this._IsWhere = value ?? string.Empty; }
        }

        /// <summary>
        /// キーの並び順の列
        /// </summary>
        public string IsSort
        {
            get { return this._IsSort; }
            set { this._IsSort = value ?? string.Empty; }
        }

        /// <summary>
        /// キーの列
        /// </summary>
        public string IsFieldName
        {
            get { return this._IsFieldName; }
            set { this._IsFieldName = value ?? string.Empty; }
        }

        #endregion

        #region キーの切替え

        /// <summary>
        /// キーを切り替える前に入力を確定します。切り替えてよければ true。
        /// </summary>
        /// <param name="isActive_">画面を前に出すか</param>
        public bool Before_ChangeKey(bool isActive_)
        {
            try
            {
                // Any exception from LeaveCell or Activate is swallowed and reported as false, so
                // the caller can keep the current key.
                this.LeaveCell();
                // Activate is skipped for a disposed form.
                if (isActive_ && !this.IsDisposed)
                {
                    this.Activate();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// キーを切り替えて画面を読み直します (同じキーなら何もしません)。
        /// </summary>
        public void ChangeKey(int key_)
        {
            if (key_ == this._IsKey)
            {
                return;
            }
            // The key is stored before ChangeIndex so that every reload step already sees the new
            // value.
            this._IsKey = key_;
            this.ChangeIndex();
        }

        /// <summary>
        /// キーが変わった。入力を確定し、データを読み直して、最初の項目へ移ります (画面ごとに上書き)。
        /// </summary>
        public virtual void ChangeIndex()
        {
            this.LeaveCell();
            // ChangeIndex_Save repeats LeaveCell; the redraw steps that follow run only after both
            // calls.
            this.ChangeIndex_Save();
            this.TabControl();
            this.DBReDraw();
            this.ReDrawReflesh();
            this.TargetReflesh();
            this.ChangeIndex_MoveFirstField();
        }

        /// <summary>
        /// キーを切り替える前に、前のキーの入力を全て確定します。
        /// </summary>
        protected void ChangeIndex_Save()
        {
            this.LeaveCell();
        }

        /// <summary>
        /// 新しい明細の行の IsFieldName 列に IsKey を入れます。
        /// </summary>
        protected override void SetNewRowKey(DataRow row_)
        {
            // The base hook runs first, so any key it sets can still be overwritten here.
            base.SetNewRowKey(row_);
            if (this._IsFieldName.Length > 0 && row_.Table.Columns.Contains(this._IsFieldName))
            {
                // Converts the int key to the column's type using the invariant culture. For
                // example, key 3 becomes "3" in a string column and 3.0 in a double column. A
                // missing column or an empty IsFieldName leaves the row untouched.
                row_[this._IsFieldName] = Convert.ChangeType(this._IsKey, row_.Table.Columns[this._IsFieldName].DataType, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        #endregion
    }
}
