using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 専用の画面も自分の表もない帳票 id_ の入力画面: 表 tables_ の、条件 where_ に合う行を1表1一覧で並べます (行は足しません)。
    /// 最初の表の行に入ると、その行の列 keyColumn_ を選んでいる番号にします (Table_PlainKeyed。空なら選びません)。
    /// </summary>
    public class Table_PlainLists : Table_PlainKeyed
    {
        public Table_PlainLists(DataManager D, string id_, string where_, string keyColumn_, params string[] tables_)
            : base(D, id_, tables_[0], keyColumn_)
        {
            foreach (string table in tables_) this.AddPlainList(table, where_, string.Empty).CanAdd = false;
        }
    }
}
