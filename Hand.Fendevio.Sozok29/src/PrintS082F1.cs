using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第8の2表の付表1 (S082F1)。S082F11 の行 (相続人 C11 と会社 C21 の組、C10・C20 の順) を1ページに1行印字します。
    /// 行は基底の選択 (条件 "C21=" などと DBID/SortCol) で選びます。
    /// </summary>
    internal class PrintS082F1 : SozokuPrintClass
    {
        public PrintS082F1(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS082F1(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S082F11";
            this.SortCol = "C10,C20";
        }

        private class DrawS082F1 : SozokuDrawClass
        {
            public DrawS082F1(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
