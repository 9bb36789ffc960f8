/*
 * Prints HHZ0101 company rows in C1 order through the base selection, one page per company. The
 * draw class uses the print class's id_ as its layout and registers GetDataRowNo to pick each
 * page's row.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 取引相場のない株式（出資）の評価明細書の会社の明細 (HHZ0C1)。会社 (HHZ0101 の行、C1 が会社の番号) を1ページに1社、
    /// その列をそのまま印字します。行は基底の選択 ("C1=" など) です。
    /// </summary>
    internal class PrintHHZ0C1 : SozokuPrintClass
    {
        public PrintHHZ0C1(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawHHZ0C1(id_, "SozokPrn29.dll", dm_));
            this.DBID = "HHZ0101";
            this.SortCol = "C1";
        }

        private class DrawHHZ0C1 : SozokuDrawClass
        {
            public DrawHHZ0C1(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
