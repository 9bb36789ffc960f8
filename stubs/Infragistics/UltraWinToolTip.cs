// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Infragistics.Win.UltraWinToolTip: tool tips with a title, shown as ordinary WinForms ToolTips.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>
    /// コントロールごとのツールチップ (本文・タイトル) を ToolTip で出す
    /// </summary>
    public class UltraToolTipManager : Component
    {
        private readonly Dictionary<Control, ToolTip> _ToolTips = new Dictionary<Control, ToolTip>();
        private bool _Enabled = true;

        public UltraToolTipManager()
        {
        }

        public UltraToolTipManager(IContainer container_)
            : this()
        {
            if (container_ != null) container_.Add(this);
        }

        /// <summary>
        /// false にすると全てのツールチップを出さない
        /// </summary>
        public bool Enabled
        {
            get { return this._Enabled; }
            set
            {
                this._Enabled = value;
                foreach (ToolTip tip in this._ToolTips.Values)
                {
                    tip.Active = value;
                }
            }
        }

        /// <summary>
        /// control_ にツールチップを付ける (info_ が null か Enabled が False なら外す)
        /// </summary>
        public void SetUltraToolTip(Control control_, UltraToolTipInfo info_)
        {
            if (control_ == null) return;

            ToolTip tip;
            if (this._ToolTips.TryGetValue(control_, out tip))
            {
                this._ToolTips.Remove(control_);
                tip.Dispose();
            }
            if (info_ == null || info_.Enabled == DefaultableBoolean.False) return;

            tip = new ToolTip();
            tip.ToolTipTitle = info_.ToolTipTitle ?? string.Empty;
            tip.SetToolTip(control_, info_.ToolTipText);
            tip.Active = this._Enabled;
            this._ToolTips[control_] = tip;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ToolTip tip in this._ToolTips.Values)
                {
                    tip.Dispose();
                }
                this._ToolTips.Clear();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// 1 つのツールチップの内容
    /// </summary>
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo(string toolTipText_, ToolTipImage toolTipImage_, string toolTipTitle_, DefaultableBoolean enabled_)
        {
            this.ToolTipText = toolTipText_;
            this.ToolTipTitle = toolTipTitle_;
            this.Enabled = enabled_;
        }

        /// <summary>
        /// False なら出さない (Default と True は出す)
        /// </summary>
        public DefaultableBoolean Enabled { get; set; }

        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }
    }
}
