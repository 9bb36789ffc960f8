/*
 * Prints CRZ3101 rows in C1 order through the base selection, one per page. The draw class always
 * uses layout "CRZ310", whatever id_ the print class received, so several form ids share one
 * layout.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続時精算課税分の贈与税額控除額の計算 (CRZ310。CRZ310_H・CRZ991・RISIZE も同じレイアウト CRZ310)。
    /// CRZ3101 の行 (相続人ごと、C2 が相続人コード、C1 の順) を1ページに1人印字します。行は基底の選択 ("C2=" など) です。
    /// </summary>
    internal class PrintCRZ310 : SozokuPrintClass
    {
        public PrintCRZ310(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawCRZ310("CRZ310", "SozokPrn29.dll", dm_));
            this.DBID = "CRZ3101";
            this.SortCol = "C1";
        }

        private class DrawCRZ310 : SozokuDrawClass
        {
            public DrawCRZ310(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
