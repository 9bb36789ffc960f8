/*
 * A text box that edits one value, either a standalone item or a detail cell, with the value being
 * the text itself. Text written through EditValue is wrapped in _Loading so that OnTextChanged
 * marks IsInput only for user typing, and changes while read-only are not counted. CommitRequest
 * is never raised, because its accessors discard subscribers. Entering the box selects all of its
 * text, and navigation keys go through LaKeys.Raise first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 文字・数値を入力するテキストボックス。単独の項目 (DataItem) または明細のセル (Cell) を編集します。
    /// </summary>
    public class laTextBox : TextBox, ILaControl
    {
        #region フィールド

        private string _DataItem;
        private Cell _Cell;
        private int _CurrentRecordNum;
        private bool _IsInput;
        private bool _Loading;

        #endregion

        #region イベント

        /// <summary>
        /// 項目を移るキーが押された
        /// </summary>
        public event KeyEventHandler MoveKey;

        /// <summary>
        /// すぐに確定してほしい入力があった (テキストボックスでは起きません)
        /// </summary>
        public event EventHandler CommitRequest
        {
            // Subscriptions are accepted and dropped, so the control fits the shared event without
            // ever raising it.
            add { }
            remove { }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 結び付いた項目のキー ("Z00000_T_1_1_1" など)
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
        /// 読み込んだ後に利用者が入力したか
        /// </summary>
        [DefaultValue(false)]
        public bool IsInput
        {
            get { return this._IsInput; }
            set { this._IsInput = value; }
        }

        /// <summary>
        /// 値 (文字)。設定しても IsInput は変わりません。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditValue
        {
            get { return this.Text; }
            set
            {
                this._Loading = true;
                try
                {
                    // Null becomes empty text.
                    this.Text = value ?? string.Empty;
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
            get { return !this.ReadOnly; }
            // Editable maps to ReadOnly rather than Enabled, so a non-editable box can still take
            // focus and have its text selected.
            set { this.ReadOnly = !value; }
        }

        #endregion

        #region 入力

        protected override void OnTextChanged(EventArgs e)
        {
            // IsInput is set before base.OnTextChanged so that TextChanged handlers already see
            // the updated flag.
            if (!this._Loading && !this.ReadOnly)
            {
                this._IsInput = true;
            }
            base.OnTextChanged(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Selecting all on entry lets typing replace the whole value.
            this.SelectAll();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // A key reported as handled by LaKeys.Raise is consumed; any other key gets normal
            // processing.
            if (LaKeys.Raise(this, this.MoveKey, keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
