using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 取引相場のない株式 (出資) の評価明細書の入力画面: 評価の一覧で選んだ会社 (各表の C1 が会社の番号。印刷と同じ) の
    /// 第1表 (HHZ0101、まだなければ作る) と、第1表の2から第8表・株価の一覧の行。HHZ010・HHZ050 の項目も並べます。
    /// </summary>
    public class Table_HHZ000 : FormMDIBaseSozokBase
    {
        /// <summary>会社ごとに1行の表 (会社を作るときに一緒に作ります)</summary>
        private static readonly string[] camelSheetTables =
        {
            "HHZ0KN1", "HHZ0121", "HHZ0201", "HHZ0301", "HHZ0401", "HHZ0501", "HHZ0601", "HHZ0701", "HHZ0801",
        };

        private static readonly string[] camelDetailTables = { "HHZ0102", "HHZ0502", "HHZ0503" };

        public Table_HHZ000(DataManager D, int C1_)
            : base(D, "HHZ000", "HHZ0101", "C1", C1_)
        {
            bool invokeEvent = D.InvokeEvent;
            D.InvokeEvent = false;
            try
            {
                if (!D.IsReadOnly) D["HHZ010_T_0_0_0"].I = C1_;
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
            this.AddPlainItems("HHZ010");
            this.EnsurePlainRecord(this.AddPlainRecord("HHZ0101", "C1={0}"));
            this.AddPlainItems("HHZ050");
            foreach (string table in camelSheetTables)
            {
                this.EnsurePlainRecord(this.AddPlainRecord(table, "C1={0}"));
            }
            foreach (string table in camelDetailTables)
            {
                this.AddPlainList(table, "C1={0}", string.Empty);
            }
        }
    }
}
