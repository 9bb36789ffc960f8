/*
 * Prints the amended Table 15 with a single S150S0 layout that takes every person, totals first,
 * two per page. It reuses Persons and SetPersons from PrintS15000 and never splits the persons
 * over a second layout.
 */
using System.Collections.Generic;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第15表 (修正申告用) (S150S0)。第15表と同じ列 (各人の合計と相続人、1ページに2人) を、1つのレイアウトで印字します。
    /// </summary>
    internal class PrintS150S0 : SozokuPrintClass
    {
        public PrintS150S0(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new PrintS15000.DrawS15000("S150S0", "SozokPrn29.dll", dm_));
            this.DBID = "SZASUM1";
            this.SortCol = "C2,C1";
        }

        public override void SetSelectedItems()
        {
            // The cast relies on the constructor having put a DrawS15000 at index 0.
            PrintS15000.SetPersons((PrintS15000.DrawS15000)this.drawClasses[0], this.DataManager, PrintS15000.Persons(this.DataManager));
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }
    }
}
