/*
 * Prints a form from the same KZDIRS1 table as PrintKZDIRS, ordered by C1, through one DrawKZDIS2
 * that attaches only the row-number handler, so it adds no field conditions of its own.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Common;

namespace Hand.Fendevio.Sozok29
{
    class PrintKZDIS2 : Print.SozokuPrintClass
    {
        public PrintKZDIS2(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawKZDIS2(id_,"SozokPrn29.dll", dm_));
            DBID = "KZDIRS1";
            SortCol = "C1";
        }

        private class DrawKZDIS2 : Print.SozokuDrawClass
        {
            public DrawKZDIS2(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                base.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }

        }
    }
}
