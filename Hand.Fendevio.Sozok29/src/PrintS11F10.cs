/*
 * Prints the names of the consenting persons from S11F101 rows whose C10 is not empty, in VIEWIDX
 * order, 12 lines per page. Every SetSelectedItems overload ends in the parameterless one, so
 * filters are ignored. The draw class turns a flag field into a mark.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第11表の付表1 (別表) (S11F10)。限度額の計算 (S11F10_T_…) と、特例の適用に同意する者の氏名
    /// (S11F101 の C10、1行に2人分の文字) を1ページに 12 行印字します。
    /// </summary>
    internal class PrintS11F10 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 12;

        public PrintS11F10(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS11F10(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S11F101";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems()
        {
            // ISNULL(C10,'') treats a null C10 like an empty one, so both are left out.
            DataRow[] rows = this.DataManager.T.Tables[this.DBID].Select("ISNULL(C10,'')<>''", this.SortCol);
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][] { rows };
                // Math.Max keeps at least one page when no names are entered, so the calculation
                // items still print.
                dc.SetMaxPageNo(Math.Max(1, PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, rows.Length)));
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS11F10 : SozokuDrawClass
        {
            public DrawS11F10(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
                this.onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            /// <summary>
            /// 同意する者の一覧を付けるか (FLAG) は 1 のとき "○" にします。
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                if (outrec_.Jyoken.個別判定要素 == "FLAG")
                {
                    // A null value hides the mark without being converted, and only a value of
                    // exactly 1 shows it.
                    outrec_.IsPrint = outrec_.Value != null && Convert.ToInt32(outrec_.Value) == 1;
                    outrec_.Text[0] = "○";
                }
            }
        }
    }
}
