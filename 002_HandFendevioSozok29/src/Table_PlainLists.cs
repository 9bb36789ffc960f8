using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 専用の画面も自分の表もない帳票 id_ の入力画面: 表 tables_ の、条件 where_ に合う行を1表1一覧で並べます (行は足しません)。
    /// </summary>
    public class Table_PlainLists : FormMDIBaseSozokBase
    {
        public Table_PlainLists(DataManager D, string id_, string where_, params string[] tables_)
            : base(D, id_, string.Empty, string.Empty, 0)
        {
            foreach (string table in tables_) this.AddPlainList(table, where_, string.Empty).CanAdd = false;
        }
    }
}
