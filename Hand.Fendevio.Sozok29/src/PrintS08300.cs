/*
 * Sets up printing of one form from table S083001 sorted by C10. Row selection and paging are left
 * to the base SozokuPrintClass, since no method is overridden here.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 財産目録
    /// </summary>
    class PrintS08300 : Hand.Fendevio.Sozok29.Print.SozokuPrintClass
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="id_">ユーザID</param>
		/// <param name="dm_">データベースマネージャ</param>
        public PrintS08300(string id_, Hand.Fendevio.Lambda.DataManager dm_)
			: base(id_, dm_)
		{
            this.drawClasses.Add(new DrawS08300(id_, "SozokPrn29.dll", dm_));

            this.DBID = "S083001";
            this.SortCol = "C10";
		}

        /// <summary>
        /// 「SetDataManager」をフック
        /// </summary>
        private class DrawS08300 : Hand.Fendevio.Sozok29.Print.SozokuDrawClass
        {
            public DrawS08300(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // GetDataRowNo is inherited; this subscription is the only behaviour the nested
                // class adds.
                this.onDataRowNo += new Hand.Fendevio.Lambda.Print.DrawClass.DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
