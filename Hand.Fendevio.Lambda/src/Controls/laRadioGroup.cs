/*
 * A panel that treats its directly contained laRadioButton children as one input. Its value is the
 * checked button's Value, or that button's 1-based position by TabIndex when Value is empty, and
 * "0" when none is checked. Buttons are gathered afresh on each access by scanning Controls and
 * sorting by TabIndex, so positions follow TabIndex rather than the order in which buttons were
 * added. The group hooks each button's CheckedChanged as it is added and unhooks it on removal; a
 * user check sets IsInput and raises CommitRequest at once. Enter and Tab pressed on a button are
 * passed up to the group's MoveKey.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// ラジオボタン (laRadioButton) の組。値は選ばれたボタンの Value (空なら TabIndex 順で 1 から数えた番号)、
    /// どれも選ばれていなければ "0" です。選ぶとすぐ確定します。
    /// </summary>
    public class laRadioGroup : Panel, ILaControl
    {
        #region フィールド

        private string _DataItem;
        private Cell _Cell;
        private int _CurrentRecordNum;
        private bool _IsInput;
        private bool _Loading;
        /// <summary>
        /// Starts true; it is pushed to the buttons only when Editable is set.
        /// </summary>
        private bool _Editable = true;

        #endregion

        #region イベント

        /// <summary>
        /// 項目を移るキー (Enter・Tab) が押された
        /// </summary>
        public event KeyEventHandler MoveKey;

        /// <summary>
        /// 選択を変えた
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
        /// 読み込んだ後に利用者が選んだか
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool IsInput
        {
            get { return this._IsInput; }
            set { this._IsInput = value; }
        }

        /// <summary>
        /// 値 (選ばれたボタンの値、なければ "0")。設定しても IsInput は変わりません。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditValue
        {
            get
            {
                List<laRadioButton> buttons = this.Buttons();
                for (int i = 0; i < buttons.Count; i++)
                {
                    if (buttons[i].Checked)
                    {
                        // The first checked button in TabIndex order decides the value.
                        return ValueOf(buttons[i], i);
                    }
                }
                return "0";
            }
            set
            {
                // The flag stops the CheckedChanged events raised by these assignments from
                // counting as user input.
                this._Loading = true;
                try
                {
                    List<laRadioButton> buttons = this.Buttons();
                    for (int i = 0; i < buttons.Count; i++)
                    {
                        // Each button is checked when its value equals the given one and unchecked
                        // otherwise. A button's value is never empty, so null, empty, or a value
                        // that matches no button leaves every button unchecked.
                        buttons[i].Checked = ValueOf(buttons[i], i) == (value ?? string.Empty);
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
                // Only buttons present at this moment are changed; a button added later keeps its
                // own Enabled state.
                foreach (laRadioButton button in this.Buttons())
                {
                    button.Enabled = value;
                }
            }
        }

        #endregion

        #region ボタン

        /// <summary>
        /// 組のボタン (TabIndex 順)
        /// </summary>
        private List<laRadioButton> Buttons()
        {
            List<laRadioButton> buttons = new List<laRadioButton>();
            // Only direct children are scanned, so a button inside a nested container is not part
            // of the group.
            foreach (Control control in this.Controls)
            {
                laRadioButton button = control as laRadioButton;
                if (button != null)
                {
                    buttons.Add(button);
                }
            }
            // Sorting by TabIndex fixes the positions used for default values: for buttons with
            // TabIndex 3, 1 and 2, the one with TabIndex 1 is position 0, and its default value is
            // "1".
            buttons.Sort(delegate(laRadioButton a, laRadioButton b) { return a.TabIndex.CompareTo(b.TabIndex); });
            return buttons;
        }

        private static string ValueOf(laRadioButton button_, int index_)
        {
            // An empty Value at position 2 yields "3".
            return string.IsNullOrEmpty(button_.Value) ? (index_ + 1).ToString() : button_.Value;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            laRadioButton button = e.Control as laRadioButton;
            if (button != null)
            {
                // Hooking here covers buttons added by the designer or at run time; the matching
                // unhook in OnControlRemoved stops a removed button from still committing to this
                // group.
                button.CheckedChanged += this.Button_CheckedChanged;
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            laRadioButton button = e.Control as laRadioButton;
            if (button != null)
            {
                button.CheckedChanged -= this.Button_CheckedChanged;
            }
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            // Selecting a button raises CheckedChanged on both the button being unchecked and the
            // one being checked; returning on the unchecked one makes each user choice commit
            // once.
            if (this._Loading || !((RadioButton)sender).Checked)
            {
                return;
            }
            this._IsInput = true;
            if (this.CommitRequest != null)
            {
                this.CommitRequest(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ボタンで押された Enter・Tab を組の MoveKey に渡します。
        /// </summary>
        internal bool RaiseMoveKey(Keys keyData_)
        {
            // Masking with KeyCode drops modifiers, so Shift+Tab is forwarded as well as Tab and
            // Enter; other keys fall back to the button's own handling.
            Keys code = keyData_ & Keys.KeyCode;
            if (code != Keys.Return && code != Keys.Tab)
            {
                return false;
            }
            return LaKeys.Raise(this, this.MoveKey, keyData_);
        }

        #endregion
    }

    /// <summary>
    /// laRadioGroup の中のラジオボタン
    /// </summary>
    public class laRadioButton : RadioButton
    {
        /// <summary>
        /// Never null, because the setter turns null into empty.
        /// </summary>
        private string _Value = string.Empty;

        /// <summary>
        /// 選んだときの値 (空なら組の中の番号)
        /// </summary>
        [DefaultValue("")]
        public string Value
        {
            get { return this._Value; }
            set { this._Value = value ?? string.Empty; }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only a button whose direct parent is a laRadioGroup forwards keys; anywhere else it
            // acts as a plain radio button.
            laRadioGroup group = this.Parent as laRadioGroup;
            if (group != null && group.RaiseMoveKey(keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
