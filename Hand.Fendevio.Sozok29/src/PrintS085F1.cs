using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 調書印刷クラス
    /// S085F1.rpt用
    /// 
    /// </summary>
	internal class PrintS085F1 : SozokuPrintClass
	{
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id_">帳票ID</param>
        /// <param name="dm_">データマネージャ</param>
        public PrintS085F1(string id_, Hand.Fendevio.Lambda.DataManager dm_)
            : base(id_, dm_)
        {
            // The rows are taken from S085F11 and printed ordered by C10 and then C20.
            drawClasses.Add(new DrawS085F1(id_, "SozokPrn29.dll", dm_));
            DBID = "S085F11";
            // The sort is given as a Select sort string, so C10 sets the main order and C20 breaks
            // ties.
            SortCol = "C10,C20";
        }

        /// <summary>
        /// 調書印刷クラス内の描画クラス
        /// </summary>
        private class DrawS085F1 : SozokuDrawClass
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="id_">帳票のID</param>
            /// <param name="printdll_">帳票印刷を行うdll</param>
            /// <param name="dm_">データマネージャ</param>
            public DrawS085F1(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                //通常の RecNo を削除し、共通ジェネリックのRecNoを使用するようにイベントハンドラ登録を行います
                this.onDataRowNo += new DrawClass.DataRowNo(GetDataRowNo);
            }
        }
    }
}
