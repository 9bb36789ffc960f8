/*
 * Decimal rounding to a digit position n, plus small clamp, minimum and division helpers.
 * RoundDown, RoundUp and Round all use Unit to get 10 to the power |n|. For n of 0 or more they
 * divide by it, and for negative n they multiply by it.
 */
using System;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 計算の共通関数。
    /// 端数処理の桁 n は 10 の n 乗の位で、3 は千円未満、0 は円未満、負の数は小数点以下 |n| 桁を表します。
    /// </summary>
    public static partial class Utility
    {
        #region 端数処理

        /// <summary>
        /// 桁 n 未満を切り捨てます (0 に向かって)。
        /// </summary>
        public static decimal RoundDown(decimal value_, int n_)
        {
            decimal unit = Unit(n_);
            // RoundDown(12345, 3) gives 12.345, then 12, then 12000. RoundDown(1.239, -2) gives
            // 123.9, then 123, then 1.23. RoundDown(-1.5, 0) gives -1.
            return n_ >= 0 ? decimal.Truncate(value_ / unit) * unit : decimal.Truncate(value_ * unit) / unit;
        }

        /// <summary>
        /// 桁 n 未満を切り上げます (0 から離れる向きに)。
        /// </summary>
        public static decimal RoundUp(decimal value_, int n_)
        {
            decimal down = RoundDown(value_, n_);
            // A value already on the digit position is returned unchanged. Without this check it
            // would move up by one step.
            if (down == value_)
            {
                return value_;
            }
            // The step is one unit of the target position: 1000 for n = 3, and 0.01 for n = -2.
            // RoundUp(12001, 3) gives 13000, and RoundUp(-12001, 3) gives -13000.
            decimal step = n_ >= 0 ? Unit(n_) : 1m / Unit(n_);
            return value_ > 0 ? down + step : down - step;
        }

        /// <summary>
        /// 桁 n 未満を四捨五入します。
        /// </summary>
        public static decimal Round(decimal value_, int n_)
        {
            decimal unit = Unit(n_);
            // Halves go away from zero: Round(2500, 3) gives 3000, and Round(-2500, 3) gives
            // -3000.
            return n_ >= 0 ? Math.Round(value_ / unit, MidpointRounding.AwayFromZero) * unit : Math.Round(value_ * unit, MidpointRounding.AwayFromZero) / unit;
        }

        private static decimal Unit(int n_)
        {
            decimal unit = 1m;
            // The loop runs |n| times. An |n| above 28 overflows decimal and throws.
            for (int i = 0; i < Math.Abs(n_); i++)
            {
                unit *= 10m;
            }
            return unit;
        }

        #endregion

        /// <summary>
        /// 負の値を 0 にします。
        /// </summary>
        public static decimal NegativeToZero(decimal value_)
        {
            return value_ < 0 ? 0 : value_;
        }
        /// <summary>
        /// This is the int version of the decimal overload above.
        /// </summary>
        public static int NegativeToZero(int value_)
        {
            return value_ < 0 ? 0 : value_;
        }

        /// <summary>
        /// 小さい方を返します。
        /// </summary>
        public static decimal Smallest(decimal value1_, decimal value2_)
        {
            return Math.Min(value1_, value2_);
        }

        /// <summary>
        /// 割り算。割る数が 0 のときは 0。
        /// </summary>
        public static decimal CalcDivision(decimal value_, decimal divisor_)
        {
            // A zero divisor gives 0 instead of a DivideByZeroException.
            return divisor_ == 0 ? 0 : value_ / divisor_;
        }
    }
}
