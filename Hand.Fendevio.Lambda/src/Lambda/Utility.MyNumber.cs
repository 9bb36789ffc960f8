/*
 * Checks Japanese-era birth dates and turns them into Gregorian dates. The era is looked up in
 * four parallel arrays by name, letter or code. The era's period runs from its start up to, but
 * not including, the start of the next newer era. The resulting date must fall in that period and
 * not be in the future.
 */
using System;

namespace Hand.Fendevio.Lambda
{
    public static partial class Utility
    {
        #region 個人番号のクラウドの生年月日

        /// <summary>
        /// 元号の名前・略号・元号コード (1:明治 2:大正 3:昭和 4:平成 5:令和) と、その始まりの日。新しい順。
        /// </summary>
        private static readonly string[] _WarekiName = new string[] { "令和", "平成", "昭和", "大正", "明治" };
        /// <summary>
        /// The four arrays share one index and run newest first. The end lookup at i - 1 depends on
        /// that order.
        /// </summary>
        private static readonly string[] _WarekiRyaku = new string[] { "R", "H", "S", "T", "M" };
        private static readonly int[] _WarekiCode = new int[] { 5, 4, 3, 2, 1 };
        /// <summary>
        /// Each start date is also the exclusive end of the older era at the next index.
        /// </summary>
        private static readonly DateTime[] _WarekiStart = new DateTime[]
        {
            new DateTime(2019, 5, 1),
            new DateTime(1989, 1, 8),
            new DateTime(1926, 12, 25),
            new DateTime(1912, 7, 30),
            new DateTime(1868, 1, 25),
        };

        /// <summary>
        /// 和暦の生年月日をクラウドに送れるか確かめ、西暦の日付にします。
        /// 年・月・日が全て 0 なら生年月日なしとして true (日付は DateTime.MinValue) を返します。
        /// 元号がわからない、日付として正しくない、その元号の期間の外 (例 昭和64年1月8日)、今日より後のときは false です。
        /// 元号は名前 ("平成")・略号 ("H")・元号コード ("4") のどれでもよく、"西暦" は年をそのまま使います。
        /// </summary>
        /// <param name="era_">元号</param>
        /// <param name="year_">年</param>
        /// <param name="month_">月</param>
        /// <param name="day_">日</param>
        /// <param name="date_">西暦の日付 (false のときは DateTime.MinValue)</param>
        /// <returns>送れるとき true</returns>
        public static bool WarekiCloudCheck(string era_, int year_, int month_, int day_, out DateTime date_)
        {
            date_ = DateTime.MinValue;
            // All zeros means no date, so this is checked before the range test that would reject
            // zeros.
            if (year_ == 0 && month_ == 0 && day_ == 0)
            {
                return true;
            }
            // The upper limit for the day is checked later, once the Gregorian year is known.
            if (year_ <= 0 || month_ < 1 || month_ > 12 || day_ < 1)
            {
                return false;
            }

            // Full-width spaces are also removed from inside the text, so "平 成" matches.
            string era = (era_ ?? string.Empty).Trim().Replace("　", string.Empty);
            int seireki = 0;
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MaxValue;
            // For the Western calendar, start and end stay at MinValue and MaxValue, so only the
            // future-date test applies.
            if (era == "西暦")
            {
                seireki = year_;
            }
            else
            {
                // An era that matches nothing leaves seireki at 0, which is rejected below.
                for (int i = 0; i < _WarekiName.Length; i++)
                {
                    if (era == _WarekiName[i] || string.Equals(era, _WarekiRyaku[i], StringComparison.OrdinalIgnoreCase) || era == _WarekiCode[i].ToString())
                    {
                        start = _WarekiStart[i];
                        // The newest era has no end.
                        end = i == 0 ? DateTime.MaxValue : _WarekiStart[i - 1];
                        // Year 1 is the start year itself, and year 3 is the start year + 2.
                        // Months in year 1 before the start are rejected below.
                        seireki = start.Year + year_ - 1;
                        break;
                    }
                }
            }
            // The upper year limit keeps DaysInMonth and the DateTime constructor from throwing.
            // DaysInMonth also handles leap years, so day 29 of month 2 in a common year returns
            // false.
            if (seireki < 1 || seireki > 9999 || day_ > DateTime.DaysInMonth(seireki, month_))
            {
                return false;
            }

            DateTime date = new DateTime(seireki, month_, day_);
            // The end is exclusive, so a date on the first day of the next era is rejected for the
            // older era.
            if (date < start || date >= end || date > DateTime.Today)
            {
                return false;
            }
            date_ = date;
            return true;
        }

        #endregion
    }
}
