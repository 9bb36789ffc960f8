/*
 * Sets the attribute fields of each S010F21 row from three flags, C201, C301 and C401, and empties
 * the values of fields whose attribute becomes 1. The flags are treated as exclusive: while one of
 * them is 1, the other two get attribute 5 and are set to 0. The page 2 fields follow C201, the
 * page 3 fields C301 and the page 4 field C401; no amounts are computed.
 */
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DBInterface;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateS010F2 : ICalculate
    {

        #region ICalculate メンバ

        public string FormName
        {
            get { return "S010F2"; }
        }

        public void Calculate(DataManager D, System.EventArgs eventArgs_)
        {
            DataRow[] SortRow = null;
            DB.S010F21Row S010F21Row = null;
            
            try
            {
                foreach (System.Data.DataRow item in D.T.Tables["S010F21"].Select(string.Empty, "VIEWIDX"))
                {
                    S010F21Row = item as DB.S010F21Row;

                    // The three checks run in order and see values zeroed by earlier ones.
                    // Example: C201 1 and C301 1 give C201 0 with A_C201 5 here, then A_C301 2
                    // because C201 is now 0, then C401 0 with A_C401 5, so only C301 stays set.
                    if (S010F21Row.C301 == 1 || S010F21Row.C401 == 1)
                    {
                        S010F21Row.A_C201 = 5;
                        S010F21Row.C201 = 0;
                    }
                    else
                    {
                        S010F21Row.A_C201 = 2;
                    }
                    if (S010F21Row.C201 == 1 || S010F21Row.C401 == 1)
                    {
                        S010F21Row.A_C301 = 5;
                        S010F21Row.C301 = 0;
                    }
                    else
                    {
                        S010F21Row.A_C301 = 2;
                    }
                    if (S010F21Row.C201 == 1 || S010F21Row.C301 == 1)
                    {
                        S010F21Row.A_C401 = 5;
                        S010F21Row.C401 = 0;
                    }
                    else
                    {
                        S010F21Row.A_C401 = 2;
                    }
                    //ページ2
                    if (S010F21Row.C201 == 1)
                    {
                        // The five page 2 fields get attribute 2 only when C201 is 1; otherwise
                        // they get 1 and their values are emptied.
                        S010F21Row.A_C211 = 2;
                        S010F21Row.A_C221 = 2;
                        S010F21Row.A_C231 = 2;
                        S010F21Row.A_C241 = 2;
                        S010F21Row.A_C251 = 2;
                    }
                    else
                    {
                        S010F21Row.A_C211 = 1;
                        S010F21Row.A_C221 = 1;
                        S010F21Row.A_C231 = 1;
                        S010F21Row.A_C241 = 1;
                        S010F21Row.A_C251 = 1;
                        S010F21Row.C211 = string.Empty;
                        S010F21Row.C221 = string.Empty;
                        S010F21Row.C231 = string.Empty;
                        S010F21Row.C241 = string.Empty;
                        S010F21Row.C251 = string.Empty;
                    }
                    // Only the exact text "その他" in C251 keeps C252; because C251 was emptied above
                    // whenever C201 is not 1, C252 is cleared in that case too.
                    if (S010F21Row.C251 == "その他")
                    {
                        S010F21Row.A_C252 = 2;
                    }
                    else
                    {
                        S010F21Row.A_C252 = 1;
                        S010F21Row.C252 = string.Empty;
                    }
                    // C261 follows C201 in the same way as the other page 2 fields.
                    if (S010F21Row.C201 == 1)
                    {
                        S010F21Row.A_C261 = 2;
                    }
                    else
                    {
                        S010F21Row.A_C261 = 1;
                        S010F21Row.C261 = string.Empty;
                    }

                    //ページ3
                    if (S010F21Row.C301 == 1)
                    {
                        // The page 3 fields C311 and C312 depend only on C301 as it stands after
                        // the exclusivity checks above.
                        S010F21Row.A_C311 = 2;
                        S010F21Row.A_C312 = 2;
                    }
                    else
                    {
                        S010F21Row.A_C311 = 1;
                        S010F21Row.A_C312 = 1;
                        S010F21Row.C311 = string.Empty;
                        S010F21Row.C312 = string.Empty;
                    }

                    //ページ4
                    if (S010F21Row.C401 == 1)
                    {
                        // C411 depends only on C401, likewise after the exclusivity checks.
                        S010F21Row.A_C411 = 2;
                    }
                    else
                    {
                        S010F21Row.A_C411 = 1;
                        S010F21Row.C411 = string.Empty;
                    }

                }
            }
            catch { }
        }

        #endregion
    }
}
