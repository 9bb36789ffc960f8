/*
 * Builds a combined print job from rows of the HHZ0KN1 table. The caller's column/value pairs are
 * turned into a filter that selects rows, sorted by C10. For each row, the flag columns C21
 * through C29 choose which other print classes run for that row's C1 key. Each chosen class fills
 * its own draw list, which is appended to drawClasses ordered first by row and then by flag.
 */
namespace Hand.Fendevio.Sozok29
{
    using static Hand.Fendevio.Sozok29.DB;
    using Hand.Fendevio.Lambda;
    using Hand.Fendevio.Sozok29.Print;
    using System;
    using System.Collections.Generic;

    internal class PrintHHZ0KN : Hand.Fendevio.Sozok29.Print.SozokuPrintClass
    {
        public PrintHHZ0KN(string id_, Hand.Fendevio.Lambda.DataManager dm_) : base(id_, dm_)
        {
        }

        /// <summary>
        /// Each name in columnNameList_ must carry its own comparison operator, and valueList_
        /// needs at least as many entries as columnNameList_, since values are read by the same
        /// index.
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            HHZ0KN1Row[] rowArray;
            Hand.Fendevio.Sozok29.Print.SozokuPrintClass class2;
            int num;
            string filterExpression = "";
            // If either list is null, the filter stays empty, and DataTable.Select then returns
            // every row of the table.
            if ((columnNameList_ != null) && (valueList_ != null))
            {
                num = 0;
                while (num < columnNameList_.Count)
                {
                    // The separator is added only between terms, so the expression never starts
                    // with OR.
                    if (filterExpression != string.Empty)
                    {
                        filterExpression = filterExpression + " OR ";
                    }
                    // For example, names "C1=" and "C1=" with values 5 and 7 give "C1=5 OR C1=7".
                    filterExpression = filterExpression + columnNameList_[num] + valueList_[num].ToString();
                    num++;
                }
            }
            rowArray = (HHZ0KN1Row[]) base.DataManager.T.Tables["HHZ0KN1"].Select(filterExpression, "C10");
            foreach (HHZ0KN1Row row in rowArray)
            {
                // Only a flag value of exactly 1 adds output, and several flags can be set on one
                // row, so a row can add output from up to nine report types.
                if (row.C21 == 1)
                {
                    // A fresh instance is made for each row and flag, sharing this DataManager and
                    // filtered by "C1=" plus the row's C1 key.
                    class2 = new PrintHHZ010("HHZ010", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C22 == 1)
                {
                    class2 = new PrintHHZ012("HHZ012", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C23 == 1)
                {
                    class2 = new PrintHHZ020("HHZ020", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C24 == 1)
                {
                    class2 = new PrintHHZ030("HHZ030", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C25 == 1)
                {
                    class2 = new PrintHHZ040("HHZ040", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C26 == 1)
                {
                    class2 = new PrintHHZ050("HHZ050", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C27 == 1)
                {
                    class2 = new PrintHHZ060("HHZ060", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C28 == 1)
                {
                    class2 = new PrintHHZ070("HHZ070", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
                if (row.C29 == 1)
                {
                    class2 = new PrintHHZ080("HHZ080", base.DataManager);
                    class2.SetSelectedItems("C1=", row.C1);
                    base.drawClasses.AddRange(class2.DrawClasses);
                }
            }
        }
    }
}
