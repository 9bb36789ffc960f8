/*
 * Gives form HHZ012 a draw class whose only logic is the pattern step. A HANTEI field passes C1 of
 * an HHZ0101 row to HyokaPatternHantei, and PATTERN1 and PATTERN2 fields print only when
 * _PatternNum is 1 or 2.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    class PrintHHZ012 : SozokuPrintClass
    {
        public PrintHHZ012(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawHHZ012("HHZ012", "SozokPrn29.dll", dm_));
            this.DBID = "HHZ0121";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            base.SetSelectedItems(columnName_, value_);
            SetSelectedItems_Append(columnName_, value_, "C10", "HHZ0101", this.drawClasses[0]);
        }

        private class DrawHHZ012 : SozokuDrawClass
        {
            public DrawHHZ012(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                try
                {
                    switch (outrec_.Jyoken.個別判定要素)
                    {
                        case "HANTEI":
                            // The HHZ0101 row is read from DataRows[1], not DataRows[0]. Any
                            // exception here, such as a failed cast, is caught and leaves the
                            // record unchanged.
                            DB.HHZ0101Row row = (DB.HHZ0101Row)DataRows[1][recno_];
                            HyokaPatternHantei(row.C1);
                            break;
                        case "PATTERN1":
                            outrec_.IsPrint = (this._PatternNum == 1);
                            break;
                        case "PATTERN2":
                            outrec_.IsPrint = (this._PatternNum == 2);
                            break;
                    }
                }
                catch { }
            }
        }
    }
}
