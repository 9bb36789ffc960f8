using System;
using System.Drawing;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 画面部品の共通設定 (画面の拡大率)。
    /// </summary>
    public class ControlsManager
    {
        #region シングルトン

        private static ControlsManager camelInstance;

        /// <summary>
        /// 唯一のインスタンスを返します。
        /// </summary>
        public static ControlsManager GetInstance()
        {
            if (camelInstance == null)
            {
                camelInstance = new ControlsManager();
            }
            return camelInstance;
        }

        #endregion

        private readonly float camelDpiX = 96f;
        private readonly float camelDpiY = 96f;

        private ControlsManager()
        {
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    this.camelDpiX = g.DpiX;
                    this.camelDpiY = g.DpiY;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 画面の横の DPI
        /// </summary>
        public float DpiX
        {
            get { return this.camelDpiX; }
        }

        /// <summary>
        /// 高さの拡大率 (96 DPI を 1 とする)
        /// </summary>
        public double AdjustmentHeight
        {
            get { return this.camelDpiY / 96.0; }
        }
    }
}
