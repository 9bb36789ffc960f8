/*
 * Shows one S11F231 table row, its heir rows and the assets linked by C233. Heir rows are created
 * from the heirs the first time the table is opened.
 */
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第11・11の2表の付表2の3 の入力画面: 一覧で選んだ表 (S11F231 の C1) の1行、その表の相続人の行
    /// (S11F232 の C1。まだなければ CalculateDefault.MakeS11F232 で相続人から作る) と、その表の財産 (SZAIRI1 の C233。印刷と同じ)。
    /// </summary>
    public class Table_S11F23 : FormMDIBaseSozokBase
    {
        public Table_S11F23(DataManager D, int C1_)
            : base(D, "S11F23", "S11F231", "C1", C1_)
        {
            // Runs before the lists are added, so newly made heir rows appear in them.
            MakeHeirRows(D, C1_);
            this.AddPlainRecord("S11F231", "C1={0}");
            // Neither list allows adding rows; the heir rows come only from MakeHeirRows.
            this.AddPlainList("S11F232", "C1={0}", "C2").CanAdd = false;
            this.AddPlainList("SZAIRI1", "C233={0}", "C2,C3").CanAdd = false;
        }

        /// <summary>
        /// 表 C1_ の相続人の行がまだなければ作ります (作るだけで計算はしません。二度作ると重なるため)。
        /// </summary>
        private static void MakeHeirRows(DataManager D, int C1_)
        {
            DataTable table = D.T.Tables["S11F232"];
            // Nothing is made if the table is missing, the data is read-only, or any row with this
            // C1 exists. The existence check means rows are created once and never duplicated.
            if (table == null || D.IsReadOnly || table.Select("C1=" + C1_.ToString()).Length != 0)
            {
                return;
            }
            bool invokeEvent = D.InvokeEvent;
            try
            {
                // Events are off while the rows are made so no calculation runs; the finally block
                // restores the caller's setting.
                D.InvokeEvent = false;
                CalculateDefault.MakeS11F232(D, C1_);
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
        }
    }
}
