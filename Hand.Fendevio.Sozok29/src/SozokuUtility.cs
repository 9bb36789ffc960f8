/*
 * Static helpers for the tax calculation and its printing. They parse numbers written with
 * full-width digits or separators, divide without overflow failures, and add fractions over a
 * common denominator. They also pad, cut and split address text, and format numbers for print,
 * either cutting text or shrinking an OutRecClass Stretch so it fits. The formatters parse through
 * StringToDecimal, so text that does not parse is treated as 0.
 */
using System;
using System.Globalization;
using System.Text;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続税の計算で使う共通関数です (文字列の数値、割合、分数、住所)。
    /// </summary>
    public static class SozokuUtility
    {
        #region 数値

        /// <summary>
        /// 文字列の数値を decimal にします。
        /// 桁区切りのカンマ、空白、全角の数字と記号を受け付けます。数値でないときは 0。
        /// </summary>
        /// <param name="value_">文字列 (例 "1,234.56"、"１２３．４")</param>
        public static decimal StringToDecimal(string value_)
        {
            decimal result_ = 0;
            StringBuilder text_ = new StringBuilder();

            // Null gives 0 without parsing.
            if (value_ == null) return 0;

            foreach (char c in value_)
            {
                // Full-width digits map by their offset from '０'; for example, '３' becomes '3'.
                if (c >= '０' && c <= '９')
                {
                    text_.Append((char)('0' + (c - '０')));
                }
                else
                {
                    switch (c)
                    {
                        case '．': text_.Append('.'); break;
                        case '－':
                        case '−': text_.Append('-'); break;
                        case '＋': text_.Append('+'); break;
                        case ',':
                        case '，':
                        case ' ':
                        case '　': break;
                        // Any other character is kept as it is, so letters make the parse fail and
                        // the result 0.
                        default: text_.Append(c); break;
                    }
                }
            }

            // Invariant culture makes '.' the decimal point. Example: "１，２３４．５" is rebuilt as
            // "1234.5" and parses to 1234.5; "" or "abc" gives 0.
            if (!decimal.TryParse(text_.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out result_))
            {
                return 0;
            }
            return result_;
        }

        /// <summary>
        /// どちらかが 0 なら true を返します (割り算の前の判定)。
        /// </summary>
        public static bool IsZeroHantei(decimal value1_, decimal value2_)
        {
            return value1_ == 0 || value2_ == 0;
        }

        /// <summary>
        /// 割り算。結果が decimal に入らないときは double で計算します。割る数が 0 のときは 0。
        /// </summary>
        public static decimal OverFlowWarizan(decimal value_, decimal divisor_)
        {
            if (divisor_ == 0) return 0;

            try
            {
                // Decimal division throws when the quotient goes past about 7.9e28. The double
                // path is tried next, and its cast back to decimal throws again if still out of
                // range. Then the result saturates by sign: MaxValue / 0.1 gives MaxValue, and
                // -MaxValue / 0.1 gives MinValue.
                return value_ / divisor_;
            }
            catch (OverflowException)
            {
                try
                {
                    return (decimal)((double)value_ / (double)divisor_);
                }
                catch (OverflowException)
                {
                    return (value_ < 0) != (divisor_ < 0) ? decimal.MinValue : decimal.MaxValue;
                }
            }
        }

        /// <summary>
        /// いちばん大きい値を返します。値がないときは 0。
        /// </summary>
        public static int Biggest(params int[] values_)
        {
            int biggest_ = 0;

            // Null or empty gives 0. Otherwise the true maximum is returned even when it is
            // negative: {-5, -2} gives -2.
            if (values_ == null || values_.Length == 0) return 0;

            biggest_ = values_[0];
            for (int i = 1; i < values_.Length; i++)
            {
                if (values_[i] > biggest_) biggest_ = values_[i];
            }
            return biggest_;
        }

        #endregion

        #region 割合 (分数)

        /// <summary>
        /// 個人の割合 (分子 / 分母) を返します。分子か分母が 0 以下のときは 0 (割合なし)。
        /// </summary>
        /// <param name="num_">分子</param>
        /// <param name="den_">分母</param>
        public static decimal KojinWariai(int num_, int den_)
        {
            // Example: 1 and 3 give 0.333…; a zero or negative part gives 0.
            if (num_ <= 0 || den_ <= 0) return 0;
            return (decimal)num_ / (decimal)den_;
        }

        /// <summary>
        /// 分数 (nums_[i] / dens_[i]) を分母の最小公倍数で足し、分子と分母を返します。
        /// 分母が 0 の分数は足しません。足すものがないときは { 0, 0 }。
        /// </summary>
        /// <param name="nums_">分子</param>
        /// <param name="dens_">分母</param>
        /// <returns>[0] 分子、[1] 分母 (最小公倍数)</returns>
        public static int[] Lcm(int[] nums_, int[] dens_)
        {
            long lcm_ = 0;
            long num_ = 0;
            long gcd_ = 0;
            int count_ = 0;

            // Null arrays and arrays of unequal length are handled: only the shorter length is
            // used.
            if (nums_ == null || dens_ == null) return new int[] { 0, 0 };
            count_ = Math.Min(nums_.Length, dens_.Length);

            try
            {
                // 分母の最小公倍数
                for (int i = 0; i < count_; i++)
                {
                    if (dens_[i] == 0) continue;
                    // Built as lcm / gcd × den over absolute values, with checked arithmetic.
                    // Example: denominators 2, 3, 4 give 2, then 6, then 12.
                    lcm_ = lcm_ == 0 ? Math.Abs((long)dens_[i]) : checked(lcm_ / Gcd(lcm_, Math.Abs((long)dens_[i])) * Math.Abs((long)dens_[i]));
                }
                if (lcm_ == 0) return new int[] { 0, 0 };

                // 分子の和
                for (int i = 0; i < count_; i++)
                {
                    if (dens_[i] == 0) continue;
                    // Each numerator is scaled by lcm / den. A negative denominator makes the
                    // factor negative, which carries the sign. Example: 1/2 + 1/3 + 1/4 gives 6 +
                    // 4 + 3 = 13, returned as {13, 12}, left unreduced because it fits.
                    num_ = checked(num_ + (long)nums_[i] * (lcm_ / dens_[i]));
                }

                // int に入らないときだけ約分します。
                if (lcm_ > int.MaxValue || Math.Abs(num_) > int.MaxValue)
                {
                    gcd_ = Gcd(Math.Abs(num_), lcm_);
                    if (gcd_ > 1)
                    {
                        num_ /= gcd_;
                        lcm_ /= gcd_;
                    }
                    // If it still does not fit after reducing, the pair is reported as {0, 0}, the
                    // same as having nothing to add.
                    if (lcm_ > int.MaxValue || Math.Abs(num_) > int.MaxValue) return new int[] { 0, 0 };
                }
            }
            catch (OverflowException)
            {
                // Any checked overflow gives {0, 0}, so SumLcm takes its direct-sum path.
                return new int[] { 0, 0 };
            }

            return new int[] { (int)num_, (int)lcm_ };
        }

        /// <summary>
        /// 分数 (nums_[i] / dens_[i]) の合計を返します (分母の最小公倍数で足してから割ります)。
        /// 分母が 0 の分数は足しません。足すものがないときは 0。
        /// </summary>
        public static decimal SumLcm(int[] nums_, int[] dens_)
        {
            int[] sum_ = Lcm(nums_, dens_);

            // Exact path: {13, 12} gives 1.0833….
            if (sum_[1] != 0) return (decimal)sum_[0] / (decimal)sum_[1];

            // int に入らない分数は割合を直接足します。
            decimal total_ = 0;
            // Reached both when Lcm overflowed and when every denominator is 0; the latter adds
            // nothing and returns 0.
            if (nums_ == null || dens_ == null) return 0;
            for (int i = 0; i < Math.Min(nums_.Length, dens_.Length); i++)
            {
                if (dens_[i] != 0) total_ += (decimal)nums_[i] / (decimal)dens_[i];
            }
            return total_;
        }

        /// <summary>
        /// 最大公約数 (どちらも 0 以上)
        /// </summary>
        private static long Gcd(long a_, long b_)
        {
            // Euclid's algorithm: Gcd(12, 18) gives 6, and Gcd(x, 0) gives x.
            while (b_ != 0)
            {
                long t_ = a_ % b_;
                a_ = b_;
                b_ = t_;
            }
            return a_;
        }

        #endregion

        #region 文字列・住所

        /// <summary>
        /// 住所 1 行の文字数。住所は 1 行目をこの文字数にそろえてから 2 行目をつなぎます。
        /// </summary>
        private const int ADDRESS_LINE_LENGTH = 24;

        /// <summary>
        /// 先頭から length_ 文字を返します。短いときはそのまま。
        /// </summary>
        public static string MojiCutString(string value_, int length_)
        {
            if (value_ == null) return string.Empty;
            if (length_ <= 0) return string.Empty;
            // Example: ("abcdef", 3) gives "abc". Null or a length of 0 or less gives "".
            return value_.Length <= length_ ? value_ : value_.Substring(0, length_);
        }

        /// <summary>
        /// 右に全角の空白を足して length_ 文字にします。長いときはそのまま。
        /// </summary>
        public static string MojiRightSpaceAdd(string value_, int length_)
        {
            string text_ = value_ ?? string.Empty;
            // Pads with full-width spaces: ("ab", 4) gives "ab" plus two full-width spaces.
            return text_.Length >= length_ ? text_ : text_ + new string('　', length_ - text_.Length);
        }

        /// <summary>
        /// 1 行目を 24 文字にそろえてつないだ住所 (MojiRightSpaceAdd) を 2 行に分けます。
        /// </summary>
        /// <returns>[0] 1 行目、[1] 2 行目</returns>
        public static string[] Sozok_Addr(string address_)
        {
            string text_ = address_ ?? string.Empty;

            // The split is purely by position: a 30-character address gives its first 24
            // characters and the last 6. Padding spaces in the first part are kept.
            if (text_.Length <= ADDRESS_LINE_LENGTH)
            {
                return new string[] { text_, string.Empty };
            }
            return new string[] { text_.Substring(0, ADDRESS_LINE_LENGTH), text_.Substring(ADDRESS_LINE_LENGTH) };
        }

        /// <summary>
        /// 住所の前後の空白 (全角・半角) を取ります。
        /// </summary>
        public static string AddressTrim(string address_)
        {
            if (address_ == null) return string.Empty;
            // Also removes tabs and line breaks, not only the two kinds of space.
            return address_.Trim(' ', '　', '\t', '\r', '\n');
        }

        #endregion

        #region 印刷の文字

        /// <summary>
        /// 割合の文字: 数値にして桁区切りを付け、小数点以下の後ろの 0 を除きます ("0.5000" → "0.5")。空なら空。
        /// </summary>
        public static string StringWariai(string value_)
        {
            if (value_ == null || value_.Trim() == string.Empty) return string.Empty;
            // At most 10 decimals are shown and trailing zeros are dropped: "1234.50000" gives
            // "1,234.5". Text that does not parse prints as "0".
            return StringToDecimal(value_).ToString("#,0.##########", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 割合の文字 (StringWariai)。isZeroPrint_ が false なら 0 は空にします。
        /// 10 文字を超えるときは項目の横の倍率 (Stretch) を縮めて範囲に収めます。
        /// </summary>
        public static string StringWariai(string value_, bool isZeroPrint_, ref Lambda.Print.OutRecClass outrec_)
        {
            string text_ = StringWariai(value_);
            // The zero test parses the original value, so text that does not parse also counts as
            // 0 and prints empty.
            if (!isZeroPrint_ && StringToDecimal(value_) == 0) return string.Empty;
            // Stretch is only ever narrowed: "1,234.5678901" has 13 characters and gives 10 / 13 ≈
            // 0.77; shorter text leaves outrec_ unchanged.
            if (text_.Length > 10) outrec_.Stretch = 10f / text_.Length;
            return text_;
        }

        /// <summary>
        /// 割合の文字を小数点以下 keta_ 桁にします。isFixed_ が true なら桁数をそろえ ("0.50")、false なら後ろの 0 を除きます。
        /// </summary>
        public static string StringWariai(string value_, int keta_, bool isFixed_)
        {
            if (value_ == null || value_.Trim() == string.Empty) return string.Empty;
            // Digits are clamped to 0 through 28, the range Math.Round accepts, and rounding goes
            // away from zero: "0.125" at 2 digits gives 0.13.
            decimal d_ = Math.Round(StringToDecimal(value_), Math.Max(0, Math.Min(keta_, 28)), MidpointRounding.AwayFromZero);
            // With 2 digits, "0.5" prints as "0.50" when fixed and "0.5" otherwise; 0 or fewer
            // digits prints a whole number.
            string format_ = keta_ <= 0 ? "#,0" : "#,0." + new string(isFixed_ ? '0' : '#', keta_);
            return d_.ToString(format_, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 数値の文字に桁区切りを付けます (小数点以下は書かれた桁まで: "1234.50" → "1,234.50")。数値でなければそのまま。
        /// </summary>
        public static string StringToDecimalFormat(string value_)
        {
            decimal d_;
            string text_ = (value_ ?? string.Empty).Replace(",", string.Empty).Trim();
            if (!decimal.TryParse(text_, NumberStyles.Number, CultureInfo.InvariantCulture, out d_)) return value_;
            // The scale sits in bits 16 to 23 of the decimal's flags word: "1234.50" has scale 2,
            // so the format is "N2", giving "1,234.50". Text that does not parse, including null,
            // comes back unchanged.
            int scale_ = (decimal.GetBits(d_)[3] >> 16) & 0xFF;
            return d_.ToString("N" + scale_, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 文字を Shift_JIS で length_ バイトに収めます。isStretch_ が true なら切らずに項目の横の倍率を縮め、
        /// false なら収まる所で切ります。
        /// </summary>
        public static string StringCut(string value_, int length_, bool isStretch_, ref Lambda.Print.OutRecClass outrec_)
        {
            string text_ = value_ ?? string.Empty;
            Encoding sjis_ = Encoding.GetEncoding("Shift_JIS");
            int bytes_ = sjis_.GetByteCount(text_);
            // A length of 0 or less returns the text unchanged. Half-width characters count one
            // byte and full-width ones two.
            if (bytes_ <= length_ || length_ <= 0) return text_;
            if (isStretch_)
            {
                // Example: 20 bytes into a field of 16 gives a Stretch of 0.8, and the text is
                // kept whole.
                outrec_.Stretch = (float)length_ / bytes_;
                return text_;
            }
            // Characters are dropped from the end one at a time until the rest fits: "あいう" is 6
            // bytes, so a field of 5 gives "あい".
            int count_ = text_.Length;
            while (count_ > 0 && sjis_.GetByteCount(text_.Substring(0, count_)) > length_) count_--;
            return text_.Substring(0, count_);
        }

        #endregion
    }
}
