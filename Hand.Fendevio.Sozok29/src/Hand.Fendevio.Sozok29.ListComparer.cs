/*
 * Orders AnbunLst entries for sorting: higher YukoSuMinus1 first, ties broken by ascending No_,
 * and a pair whose comparison throws counts as equal.
 */
using System.Collections;
using System.Collections.Generic;
using static Hand.Fendevio.SozokCommonCls;

namespace Hand.Fendevio.Sozok29
{
    public class ListComparer : IComparer<AnbunLst>
    {
        public int Compare(AnbunLst x, AnbunLst y)
        {
            try
            {
                // Returning 1 for the smaller YukoSuMinus1 puts x after y, so 5 sorts before 3.
                if (x.YukoSuMinus1 < y.YukoSuMinus1)
                {
                    return 1;
                }
                else if (x.YukoSuMinus1 == y.YukoSuMinus1)
                {
                    // For ties, No_ 2 sorts before No_ 7.
                    if (x.No_ > y.No_)
                    {
                        return 1;
                    }
                    else if (x.No_ == y.No_)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
            }
            return 0;
        }
    }
}
