/*
 * A check box that edits a single value as the strings "1" and "0", either for a standalone item
 * or for a detail cell, using the ILaControl members shared with the other input controls. Values
 * written through EditValue raise the _Loading flag around the change, so OnCheckedChanged can
 * tell a program load from a user click. Only a user click sets IsInput and raises CommitRequest
 * at once. Navigation keys go through LaKeys.Raise before normal key handling.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// チェックボックス。値はチェックありが "1"、なしが "0" で、チェックするとすぐ確定します。
    /// </summary>
    public class laCheckBox : CheckBox, ILaControl
    {
        #region フィールド

        private string _DataItem;
        private Cell _Cell;
        private int _CurrentRecordNum;
        private bool _IsInput;
        /// <summary>
        /// True only while EditValue is being written; OnCheckedChanged reads it to skip marking
        /// input and committing.
        /// </summary>
        private bool _Loading;

        #endregion

        #region イベント

        /// <summary>
        /// 項目を移るキーが押された
        /// </summary>
        public event KeyEventHandler MoveKey;

        /// <summary>
        /// チェックを変えた
        /// </summary>
        public event EventHandler CommitRequest;

        #endregion

        #region プロパティ

        /// <summary>
        /// 結び付いた項目のキー
        /// </summary>
        [DefaultValue(null)]
        public string DataItem
        {
            get { return this._DataItem; }
            set { this._DataItem = value; }
        }

        /// <summary>
        /// 編集中の明細のセル
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public Cell Cell
        {
            get { return this._Cell; }
            set { this._Cell = value; }
        }

        /// <summary>
        /// 編集中の明細の行番号
        /// </summary>
        [DefaultValue(0)]
        public int CurrentRecordNum
        {
            get { return this._CurrentRecordNum; }
            set { this._CurrentRecordNum = value; }
        }

        /// <summary>
        /// 読み込んだ後に利用者が変えたか
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool IsInput
        {
            get { return this._IsInput; }
            set { this._IsInput = value; }
        }

        /// <summary>
        /// 値 ("1" か "0")。数値として 0 以外・"true" はチェックありです。設定しても IsInput は変わりません。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditValue
        {
            get { return this.Checked ? "1" : "0"; }
            set
            {
                // Raising the flag before Checked changes makes the CheckedChanged that follows
                // count as a load, not user input; the finally clears it even if a CheckedChanged
                // handler throws.
                this._Loading = true;
                try
                {
                    // Setting Checked to the value it already has raises no CheckedChanged, so
                    // loading an unchanged value does nothing further.
                    this.Checked = IsOn(value);
                }
                finally
                {
                    this._Loading = false;
                }
            }
        }

        /// <summary>
        /// 入力できるか
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Editable
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        #endregion

        /// <summary>
        /// 文字の値がチェックありか
        /// </summary>
        internal static bool IsOn(string value_)
        {
            // Null and empty count as unchecked without parsing.
            if (string.IsNullOrEmpty(value_))
            {
                return false;
            }
            object v = FieldBinding.ParseValue(value_, typeof(bool));
            // Only a parsed result that is a boxed bool true counts as checked; any other type, or
            // a null result, gives false.
            return v is bool && (bool)v;
        }

        #region 入力

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            // A user change marks the control as edited and asks for an immediate commit, with the
            // control itself as sender.
            if (!this._Loading)
            {
                this._IsInput = true;
                if (this.CommitRequest != null)
                {
                    this.CommitRequest(this, EventArgs.Empty);
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // When LaKeys.Raise reports the key as handled, returning true stops Windows Forms
            // from processing it further; otherwise normal command-key handling runs.
            if (LaKeys.Raise(this, this.MoveKey, keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
