/*
 * A drop-down list that edits one value. For a standalone item the displayed text is the value;
 * for a detail cell the list shows the cell's item texts and the value is the cell's item value at
 * the same position. Assigning Cell rebuilds the list, and EditValue maps between values and list
 * positions in both directions. The _Loading flag separates program changes from user ones, and
 * _Editable keeps events from being counted while input is off. A user selection sets IsInput and,
 * unless IsNoChangeBeforeCalc is set, raises CommitRequest at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 選択肢から選ぶコンボボックス。明細のセルでは Cell.Items ("値=表示") を選択肢にし、
    /// 値を列に書きます。単独の項目では選んだ文字が値です。
    /// </summary>
    public class laComboBox : ComboBox, ILaControl
    {
        #region フィールド

        private string _DataItem;
        private Cell _Cell;
        private int _CurrentRecordNum;
        private bool _IsInput;
        private bool _IsNoChangeBeforeCalc;
        private bool _Loading;
        /// <summary>
        /// Starts true and is kept alongside Enabled so the change handlers can ignore events while
        /// input is turned off.
        /// </summary>
        private bool _Editable = true;

        #endregion

        #region イベント

        /// <summary>
        /// 項目を移るキーが押された
        /// </summary>
        public event KeyEventHandler MoveKey;

        /// <summary>
        /// 選択を変えた (IsNoChangeBeforeCalc が false のときすぐ確定します)
        /// </summary>
        public event EventHandler CommitRequest;

        #endregion

        public laComboBox()
        {
            // DropDownList allows picking only from the list, so EditValue's typed-text branches
            // apply only if the style is changed later.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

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
        /// 編集中の明細のセル。設定すると選択肢をセルの Items にします。
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public Cell Cell
        {
            get { return this._Cell; }
            set
            {
                // Assigning the same cell again returns early, leaving the current list and
                // selection untouched.
                if (object.ReferenceEquals(this._Cell, value))
                {
                    return;
                }
                this._Cell = value;
                // A null cell only clears the reference; the list built for the previous cell
                // stays as it is.
                if (value != null)
                {
                    // Clearing and refilling the list can move the selection, so the flag stops
                    // those index changes from counting as input.
                    this._Loading = true;
                    try
                    {
                        this.Items.Clear();
                        // List position i matches cell item i, which EditValue relies on when it
                        // looks up ItemValue by SelectedIndex.
                        for (int i = 0; i < value.Items.Length; i++)
                        {
                            this.Items.Add(value.ItemText(i));
                        }
                    }
                    finally
                    {
                        this._Loading = false;
                    }
                }
            }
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
        /// 読み込んだ後に利用者が選んだか
        /// </summary>
        [DefaultValue(false)]
        public bool IsInput
        {
            get { return this._IsInput; }
            set { this._IsInput = value; }
        }

        /// <summary>
        /// true なら選んだだけでは確定 (計算) せず、項目を離れるときに確定します。
        /// </summary>
        [DefaultValue(false)]
        public bool IsNoChangeBeforeCalc
        {
            get { return this._IsNoChangeBeforeCalc; }
            set { this._IsNoChangeBeforeCalc = value; }
        }

        /// <summary>
        /// 値。セルでは選択肢の値、単独の項目では表示の文字です。設定しても IsInput は変わりません。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditValue
        {
            get
            {
                int index = this.SelectedIndex;
                if (index < 0)
                {
                    // With nothing selected, a DropDownList yields an empty string, while a style
                    // with an edit box returns the typed text.
                    return this.DropDownStyle == ComboBoxStyle.DropDownList ? string.Empty : this.Text;
                }
                // A position inside the cell's item range maps to that item's value: with three
                // cell items and position 1 selected the result is Cell.ItemValue(1). Without a
                // cell, or past that range, the item's text is returned.
                if (this._Cell != null && index < this._Cell.Items.Length)
                {
                    return this._Cell.ItemValue(index);
                }
                return Convert.ToString(this.Items[index]);
            }
            set
            {
                string text = value ?? string.Empty;
                this._Loading = true;
                try
                {
                    // Null is treated as empty. With a cell the value is first looked up among the
                    // cell's item values; without one it is looked up among the displayed items.
                    int index = this._Cell != null ? this._Cell.IndexOfValue(text) : this.Items.IndexOf(text);
                    if (index < 0 && this._Cell != null)
                    {
                        // 値が見つからなければ表示の文字でも探す
                        index = this.Items.IndexOf(text);
                    }
                    // A value found nowhere gives -1, which clears the selection; in a style with
                    // an edit box the text is then written there instead.
                    this.SelectedIndex = index;
                    if (index < 0 && this.DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        this.Text = text;
                    }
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
            get { return this._Editable; }
            set
            {
                this._Editable = value;
                this.Enabled = value;
            }
        }

        #endregion

        #region 入力

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Index changes made by code or while not editable are ignored; a user change sets
            // IsInput here, but committing waits for SelectionChangeCommitted.
            if (!this._Loading && this._Editable)
            {
                this._IsInput = true;
            }
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            // SelectionChangeCommitted follows a choice the user makes in the list, so this is
            // where an immediate commit is requested.
            if (!this._Loading && this._Editable)
            {
                this._IsInput = true;
                if (!this._IsNoChangeBeforeCalc && this.CommitRequest != null)
                {
                    this.CommitRequest(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Typing counts as input only in styles that have an edit box.
            if (!this._Loading && this._Editable && this.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                this._IsInput = true;
            }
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
