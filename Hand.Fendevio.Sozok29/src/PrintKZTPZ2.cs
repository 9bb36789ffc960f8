/*
 * Prints a multi-page form from the KZTPZ21 table. Three fixed layouts draw the selected rows, and
 * a fourth, KZTZ24, is added when the first row has text in C62 to C75. All layouts get the same
 * rows and a page count equal to the row count. DrawKZTPZ2 only puts 平成 into C24 and hides that
 * field when its value is zero.
 */
using System.Collections.Generic;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using System.Data;
using Hand.Fendevio.Common;

namespace Hand.Fendevio.Sozok29
{
    class PrintKZTPZ2 : Print.SozokuPrintClass
    {
        public PrintKZTPZ2(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // The layouts use fixed ids, and id_ goes only to the base printer.
            this.drawClasses.Add(new DrawKZTPZ2("KZTPZ2", "SozokPrn29.dll", dm_));
            this.drawClasses.Add(new DrawKZTPZ2("KZTZ22", "SozokPrn29.dll", dm_));
            this.drawClasses.Add(new DrawKZTPZ2("KZTZ23", "SozokPrn29.dll", dm_));
            DBID = "KZTPZ21";
            SortCol = "C1";
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            string cond = MakeConditionStringFromList(columnNameList_, valueList_);
            // Rows come from the DBID table, filtered by the caller's lists and sorted by C1. An
            // empty result adds no layout and sets zero pages everywhere.
            DataRow[] drs = this.DataManager.T.Tables[DBID].Select(cond, SortCol);

            if (drs.Length > 0)
            {
                DB.KZTPZ21Row dbr = (DB.KZTPZ21Row)drs[0];
                // Only the first row counts: one non-empty column from C62 to C75 adds KZTZ24. The
                // cast requires typed KZTPZ21Row rows.
                if (dbr.C62 != string.Empty || dbr.C63 != string.Empty ||
                    dbr.C64 != string.Empty || dbr.C65 != string.Empty ||
                    dbr.C66 != string.Empty || dbr.C67 != string.Empty ||
                    dbr.C68 != string.Empty || dbr.C69 != string.Empty ||
                    dbr.C70 != string.Empty || dbr.C71 != string.Empty ||
                    dbr.C72 != string.Empty || dbr.C73 != string.Empty ||
                    dbr.C74 != string.Empty || dbr.C75 != string.Empty)
                {
                    this.drawClasses.Add(new DrawKZTPZ2("KZTZ24", "SozokPrn29.dll", this.DataManager));
                }
            }

            // Running this loop after the addition gives KZTZ24 the shared row array and its page
            // count as well.
            foreach (Print.SozokuDrawClass cu in this.drawClasses)
            {
                cu.DataRows = new DataRow[1][];
                cu.DataRows[0] = drs;
                cu.SetMaxPageNo(cu.DataRows[0].Length);
            }
        }

        private class DrawKZTPZ2 : Print.SozokuDrawClass
        {
            public DrawKZTPZ2(string id_,string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                base.onDataRowNo += new DataRowNo(this.GetDataRowNo);
                base.onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {



                if (outrec_.Jyoken.個別判定要素 == "平成")
                {
                    switch (outrec_.FieldName.ToString())
                    {
                        // C24 prints the literal 平成 in its first text slot only when the column is
                        // non-zero.
                        case "KZTPZ2_D_1_C24":
                            outrec_.Text[0] = "平成";
                            outrec_.IsPrint = ((int)base.DataRows[0][recno_]["C24"] == 0) ? false : true;
                            break;

                    }
                }
            }

        }
    }
}
