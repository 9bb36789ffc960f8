using System;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 項目を編集する画面部品 (laTextBox・laComboBox・laCheckBox・laRadioGroup) の共通の形。
    /// 単独の項目には DataItem (DataManager のキー)、明細のセルには Cell と CurrentRecordNum で結び付きます。
    /// </summary>
    internal interface ILaControl
    {
        /// <summary>
        /// 結び付いた項目のキー (単独の項目)
        /// </summary>
        string DataItem { get; set; }

        /// <summary>
        /// 編集中の明細のセル
        /// </summary>
        Cell Cell { get; set; }

        /// <summary>
        /// 編集中の明細の行番号
        /// </summary>
        int CurrentRecordNum { get; set; }

        /// <summary>
        /// 読み込んだ後に利用者が入力したか
        /// </summary>
        bool IsInput { get; set; }

        /// <summary>
        /// 値 (データの値を表す文字)。設定しても IsInput は変わりません。
        /// </summary>
        string EditValue { get; set; }

        /// <summary>
        /// 入力できるか
        /// </summary>
        bool Editable { get; set; }

        /// <summary>
        /// 項目を移るキー (Enter・Tab・矢印) が押された。Handled にすると部品はキーを処理しません。
        /// </summary>
        event KeyEventHandler MoveKey;

        /// <summary>
        /// すぐに確定してほしい入力があった (チェック・選択)
        /// </summary>
        event EventHandler CommitRequest;
    }

    /// <summary>
    /// 項目を移るキーの判定
    /// </summary>
    internal static class LaKeys
    {
        /// <summary>
        /// 項目を移るキーか。文字の中で左右に動けるときの矢印は含みません。
        /// </summary>
        public static bool IsMoveKey(Control control_, Keys keyData_)
        {
            Keys code = keyData_ & Keys.KeyCode;
            Keys modifiers = keyData_ & Keys.Modifiers;
            if ((modifiers & (Keys.Control | Keys.Alt)) != 0)
            {
                return false;
            }
            ComboBox combo = control_ as ComboBox;
            if (combo != null && combo.DroppedDown)
            {
                // 開いた選択肢の中のキーはコンボボックスが使う
                return false;
            }
            switch (code)
            {
                case Keys.Return:
                case Keys.Tab:
                    return true;
                case Keys.Up:
                case Keys.Down:
                    return true;
                case Keys.Left:
                case Keys.Right:
                    if (modifiers != Keys.None)
                    {
                        return false;
                    }
                    TextBoxBase text = control_ as TextBoxBase;
                    if (text != null)
                    {
                        if (text.SelectionLength > 0 && text.SelectionLength < text.TextLength)
                        {
                            return false;
                        }
                        return code == Keys.Left ? text.SelectionStart == 0 || text.SelectionLength == text.TextLength
                            : text.SelectionStart + text.SelectionLength >= text.TextLength;
                    }
                    return control_ is CheckBox;
                default:
                    return false;
            }
        }

        /// <summary>
        /// キーを部品の MoveKey に渡します。処理されたら true。
        /// </summary>
        public static bool Raise(Control control_, KeyEventHandler handler_, Keys keyData_)
        {
            if (handler_ == null || !IsMoveKey(control_, keyData_))
            {
                return false;
            }
            KeyEventArgs e = new KeyEventArgs(keyData_);
            handler_(control_, e);
            return e.Handled;
        }
    }
}
