/*
 * Sets up printing of a form from table S083S01 sorted by C10 and adds a zero check for paired
 * amount fields. The nested draw class hooks JyokenZero and DataRowNo. Its JyokenZero handler maps
 * each S083S0_D_1_C2xxx field to the C1xxx column with the same digits on the slot 0 row for the
 * current page (for example C2151 to C1151) and returns true only when that amount is nonzero.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// 相続財産明細
	/// </summary>
	class PrintS083S0 : Hand.Fendevio.Sozok29.Print.SozokuPrintClass
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="id_">ユーザID</param>
		/// <param name="dm_">データベースマネージャ</param>
		public PrintS083S0(string id_, Hand.Fendevio.Lambda.DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS083S0(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S083S01";
            this.SortCol = "C10";
        }

        /// <summary>
		/// 一部作りなおし
        /// </summary>
        private class DrawS083S0 : Hand.Fendevio.Sozok29.Print.SozokuDrawClass
        {
            public DrawS083S0(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJyokenZero += new Hand.Fendevio.Lambda.Print.DrawClass.JyokenZero(this.Exec_JyokenZero);
                // GetDataRowNo is the inherited handler, subscribed alongside the zero check.
                this.onDataRowNo += new Hand.Fendevio.Lambda.Print.DrawClass.DataRowNo(this.GetDataRowNo);
            }


            /// <summary>
            /// テキスト出力条件処理引数付き
            /// テキストにJyokenZeroを使えます。
            /// </summary>
            /// <param name="fieldname_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            /// <returns></returns>
            private bool Exec_JyokenZero(FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    // Field names outside the list fall through to false.
                    switch (fieldname_.ToString())
                    {
                        case "S083S0_D_1_C2101":
                            // CurPageNo − 1 picks the slot 0 row of the current page. A DBNull or
                            // non-decimal value makes the cast throw, and the catch turns that
                            // into false as well.
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0;
                        case "S083S0_D_1_C2121":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1121"] != 0;
                        case "S083S0_D_1_C2131":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1131"] != 0;
                        case "S083S0_D_1_C2151":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1151"] != 0;
                        case "S083S0_D_1_C2152":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1152"] != 0;
                        case "S083S0_D_1_C2201":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1201"] != 0;
                        case "S083S0_D_1_C2221":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1221"] != 0;
                        case "S083S0_D_1_C2231":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1231"] != 0;
                        case "S083S0_D_1_C2141":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1141"] != 0;
                        case "S083S0_D_1_C2241":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1241"] != 0;
                        case "S083S0_D_1_C2301":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1301"] != 0;
                        case "S083S0_D_1_C2321":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1321"] != 0;
                        case "S083S0_D_1_C2331":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1331"] != 0;
                        case "S083S0_D_1_C2341":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1341"] != 0;
                        case "S083S0_D_1_C2342":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1342"] != 0;
                        case "S083S0_D_1_C2343":
                            return (decimal)this.DataRows[0][this.CurPageNo - 1]["C1343"] != 0;
                    }
                }
                catch { }
                // Reached for unlisted fields and after any exception.
                return false;
            }
        }
    }
}
