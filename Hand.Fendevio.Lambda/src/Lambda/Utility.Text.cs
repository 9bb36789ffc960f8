/*
 * Small text, number and window-size helpers. There is decimal truncation, era numbers from names
 * or initials, and shortening of long text with "…" in the middle. FormSizeChange and
 * FormMinimumSizeChange both go through ScaleByDpi to scale a size given at 96 dpi.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    public static partial class Utility
    {
        #region 数値・文字

        /// <summary>
        /// 整数部 (小数部を切り捨てたもの)
        /// </summary>
        public static decimal Integer(decimal value_)
        {
            return decimal.Truncate(value_);
        }

        /// <summary>
        /// 元号の番号 (申告書の記入の番号: 明治 1、大正 2、昭和 3、平成 4、令和 5)。
        /// 元号の名前か頭文字 (M・T・S・H・R) を受け付け、それ以外は 0。
        /// </summary>
        public static int GengoNo(string gengo_)
        {
            // Matching is exact after trimming and case-sensitive, so "h" gives 0.
            switch ((gengo_ ?? string.Empty).Trim())
            {
                case "明治":
                case "明":
                case "M":
                    return 1;
                case "大正":
                case "大":
                case "T":
                    return 2;
                case "昭和":
                case "昭":
                case "S":
                    return 3;
                case "平成":
                case "平":
                case "H":
                    return 4;
                case "令和":
                case "令":
                case "R":
                    return 5;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 長さ maxLength_ (文字数) を超える文字を、真ん中を "…" にして縮めます (フォルダーのパスなど)。
        /// </summary>
        public static string GetEllipsisString(string value_, int maxLength_)
        {
            // A null value gives an empty string. A maxLength below 3 returns the text unshortened
            // even when it is longer.
            if (value_ == null || value_.Length <= maxLength_ || maxLength_ < 3)
            {
                return value_ ?? string.Empty;
            }
            // One character is kept for "…", and head gets the smaller half. With maxLength 8,
            // head is 3 and tail is 4, so the result is 8 characters long.
            int head = (maxLength_ - 1) / 2;
            int tail = maxLength_ - 1 - head;
            return value_.Substring(0, head) + "…" + value_.Substring(value_.Length - tail);
        }

        #endregion

        #region 画面の大きさ

        /// <summary>
        /// 画面の最小の大きさを、96 dpi での大きさ size_ から画面の dpi に合わせて設定します。
        /// </summary>
        public static void FormMinimumSizeChange(Form form_, Size size_)
        {
            form_.MinimumSize = ScaleByDpi(form_, size_);
        }

        /// <summary>
        /// 画面の大きさを、96 dpi での大きさ size_ から画面の dpi に合わせて設定します。
        /// </summary>
        public static void FormSizeChange(Form form_, Size size_)
        {
            form_.Size = ScaleByDpi(form_, size_);
        }

        /// <summary>
        /// The scale comes from the horizontal dpi and is applied to both width and height. If the
        /// Graphics can't be made, the scale stays at 1.
        /// </summary>
        private static Size ScaleByDpi(Form form_, Size size_)
        {
            float scale = 1f;
            try
            {
                using (Graphics g = form_.CreateGraphics())
                {
                    // At 144 dpi the scale is 1.5, so a size of 300x200 becomes 450x300.
                    scale = g.DpiX / 96f;
                }
            }
            catch
            {
            }
            // Math.Round on a double rounds to the nearest whole number, and halves go to the even
            // number.
            return new Size((int)Math.Round(size_.Width * scale), (int)Math.Round(size_.Height * scale));
        }

        #endregion
    }
}
