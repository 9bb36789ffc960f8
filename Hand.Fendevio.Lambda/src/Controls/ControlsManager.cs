/*
 * Holds a lazily created single instance that measures the screen DPI once, at creation, and keeps
 * it for the life of the process. It exposes the horizontal DPI and a height scale factor relative
 * to 96 DPI.
 */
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

        private static ControlsManager _Instance;

        /// <summary>
        /// 唯一のインスタンスを返します。
        /// </summary>
        public static ControlsManager GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new ControlsManager();
            }
            return _Instance;
        }

        #endregion

        private readonly float _DpiX = 96f;
        private readonly float _DpiY = 96f;

        private ControlsManager()
        {
            // Measures through a Graphics for the whole screen. If creating it throws, both 96
            // defaults remain and AdjustmentHeight is 1.
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    this._DpiX = g.DpiX;
                    this._DpiY = g.DpiY;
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
            get { return this._DpiX; }
        }

        /// <summary>
        /// 高さの拡大率 (96 DPI を 1 とする)
        /// </summary>
        public double AdjustmentHeight
        {
            // For example, 144 DPI gives 1.5 and 120 DPI gives 1.25.
            get { return this._DpiY / 96.0; }
        }
    }
}
