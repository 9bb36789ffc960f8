/*
 * Gives screens that show every row of one table a base that passes only the table name, with an
 * empty field name and a key of 0.
 */
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 1つの明細の表を、キーで絞らずに全ての行を入力する画面の基底 (第2表の還付金の受取場所 Table_S010F2)。
    /// 行の操作 (挿入・貼付け・削除・追加) は画面が上書きします。
    /// </summary>
    public class FormMDIBaseSozok3 : FormMDIBaseSozokBase
    {
        public FormMDIBaseSozok3()
        {
        }

        protected FormMDIBaseSozok3(DataManager D_, string id_, string tableName_)
            : base(D_, id_, tableName_, string.Empty, 0)
        {
        }
    }
}
