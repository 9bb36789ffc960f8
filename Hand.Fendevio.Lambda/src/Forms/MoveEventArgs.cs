using System;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 項目を移るキー (Enter・Tab・矢印) が押されたときの知らせ (FormMDIBase.FormMDIBase_MovingCell)。
    /// 画面が自分で移したら Handled を true にします。false のままなら基底が既定の移動をします。
    /// </summary>
    public class MoveEventArgs : EventArgs
    {
        private readonly string _FNo;
        private readonly KeyEventArgs _KeyEventArgs;
        private bool _Handled;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="fNo_">キーが押された項目の項目番号</param>
        /// <param name="keyEventArgs_">押されたキー</param>
        public MoveEventArgs(string fNo_, KeyEventArgs keyEventArgs_)
        {
            this._FNo = fNo_ ?? string.Empty;
            this._KeyEventArgs = keyEventArgs_;
        }

        /// <summary>
        /// キーが押された項目の項目番号 ("S010F2_D_1_C10" など)
        /// </summary>
        public string FNo
        {
            get { return this._FNo; }
        }

        /// <summary>
        /// 押されたキー
        /// </summary>
        public KeyEventArgs KeyEventArgs
        {
            get { return this._KeyEventArgs; }
        }

        /// <summary>
        /// 移動を済ませたか
        /// </summary>
        public bool Handled
        {
            get { return this._Handled; }
            set { this._Handled = value; }
        }
    }
}
