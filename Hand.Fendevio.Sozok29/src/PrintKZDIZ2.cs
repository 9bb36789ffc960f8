/*
 * Prints a form from the same KZDIRZ1 table as PrintKZDIRZ, ordered by C1, through one DrawKZDIZ2
 * that attaches only the row-number handler and adds no field conditions.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Common;

namespace Hand.Fendevio.Sozok29
{
    class PrintKZDIZ2 : Print.SozokuPrintClass
    {
        public PrintKZDIZ2(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawKZDIZ2(id_,"SozokPrn29.dll", dm_));
            DBID = "KZDIRZ1";
            SortCol = "C1";
        }

        private class DrawKZDIZ2 : Print.SozokuDrawClass
        {
            public DrawKZDIZ2(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                base.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }

        }
    }
}
