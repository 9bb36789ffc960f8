/*
 * Keeps a list of distinct integer keys read from table IsTableName, and lets the screen step to
 * the previous or next key in it. KeyListSetting rebuilds the list, and ChangeIndex_EnableButton
 * sets the prev/next flags from IsKey's position in it and then calls StateChange. ChangeKeyStep
 * moves along the list through Before_ChangeKey and ChangeKey, then refreshes the flags. The list
 * starts empty, so the flags and steps only mean something after KeyListSetting has run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// キー (受贈者など) を切り替えながら入力する画面の基底 (贈与税の申告 Table_Z00000)。
    /// キーの一覧は、表 IsTableName の条件 IsWhere に合う行の列 IsFieldName の値を、IsSort の順に並べたものです。
    /// </summary>
    public class FormMDIBaseSozok2 : FormMDIBaseSozokBase
    {
        #region フィールド

        /// <summary>
        /// Empty until KeyListSetting runs; KeyList hands out a copy so callers cannot change it.
        /// </summary>
        private int[] _KeyList = new int[0];
        private bool _IsPrevKey;
        private bool _IsNextKey;

        #endregion

        #region コンストラクタ

        public FormMDIBaseSozok2()
        {
        }

        protected FormMDIBaseSozok2(DataManager D_, string id_, string tableName_, string fieldName_, int key_)
            : base(D_, id_, tableName_, fieldName_, key_)
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 切り替えられるキーの一覧 (KeyListSetting で作る)
        /// </summary>
        public int[] KeyList
        {
            get { return (int[])this._KeyList.Clone(); }
        }

        /// <summary>
        /// 前のキーがあるか (ChangeIndex_EnableButton で決める)
        /// </summary>
        public bool IsPrevKey
        {
            get { return this._IsPrevKey; }
        }

        /// <summary>
        /// 次のキーがあるか (ChangeIndex_EnableButton で決める)
        /// </summary>
        public bool IsNextKey
        {
            get { return this._IsNextKey; }
        }

        #endregion

        #region キーの一覧

        /// <summary>
        /// キーの一覧を作り直します。
        /// </summary>
        protected virtual void KeyListSetting()
        {
            List<int> keys = new List<int>();
            try
            {
                DataTable table = this.D != null && this.D.T != null ? this.D.T.Tables[this.IsTableName] : null;
                if (table != null && table.Columns.Contains(this.IsFieldName))
                {
                    // Keys keep IsSort order and drop repeats after the first; values 1,2,2,3 give
                    // the list 1,2,3.
                    foreach (DataRow row in table.Select(this.IsWhere, this.IsSort))
                    {
                        int key = Convert.ToInt32(row[this.IsFieldName], CultureInfo.InvariantCulture);
                        if (!keys.Contains(key))
                        {
                            keys.Add(key);
                        }
                    }
                }
            }
            catch
            {
            }
            // If the loop throws, for example on a DBNull value that Convert.ToInt32 rejects, the
            // keys collected before that point become the list.
            this._KeyList = keys.ToArray();
        }

        /// <summary>
        /// 今のキーの前・次のキーがあるかを決め、メイン画面に知らせます。
        /// </summary>
        protected virtual void ChangeIndex_EnableButton()
        {
            // A key not in the list gives index -1, which clears both flags. With the list 1,2,3
            // and key 3, the index is 2, so prev is true and next is false.
            int index = Array.IndexOf(this._KeyList, this.IsKey);
            this._IsPrevKey = index > 0;
            this._IsNextKey = index >= 0 && index < this._KeyList.Length - 1;
            this.StateChange();
        }

        /// <summary>
        /// 前 (step_ が -1)・次 (1) のキーに切り替えます。切り替えたら true。
        /// </summary>
        public bool ChangeKeyStep(int step_)
        {
            // With the list 1,2,3, key 2 and step -1, the index is 0, so the screen moves to key
            // 1. A key not in the list plus step 1 gives index 0, the first key.
            int index = Array.IndexOf(this._KeyList, this.IsKey) + step_;
            // Before_ChangeKey is called only for an in-range index; if it returns false, the step
            // is cancelled.
            if (index < 0 || index >= this._KeyList.Length || !this.Before_ChangeKey(false))
            {
                return false;
            }
            this.ChangeKey(this._KeyList[index]);
            this.ChangeIndex_EnableButton();
            return true;
        }

        #endregion
    }
}
