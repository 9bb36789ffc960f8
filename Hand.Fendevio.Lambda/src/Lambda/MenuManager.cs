/*
 * Merges menu rows from one MainMenu table into another, matching items on the "ID_KUBUN" key
 * built by MenuKey. Destination rows are never changed; only items the destination lacks are
 * appended.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メニューのデータ (表 MainMenu、列は MainMenuDataSet) の管理。
    /// </summary>
    public static class MenuManager
    {
        /// <summary>
        /// メニューの表 src_ (プログラムの MenuData.xml) の項目のうち、dst_ (データの MainMenu) にない項目を dst_ に加えます。
        /// 項目は ID と KUBUN で見分け、dst_ にある項目はそのままにします。写すのは両方の表にある列で、
        /// dst_ にしかない列は既定値です。
        /// </summary>
        /// <param name="src_">加える元のメニューの表</param>
        /// <param name="dst_">加える先のメニューの表</param>
        public static void AddMenuData(DataTable src_, DataTable dst_)
        {
            // Deleted rows are skipped because reading their values throws.
            HashSet<string> keys = new HashSet<string>();
            foreach (DataRow row in dst_.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    keys.Add(MenuKey(row));
                }
            }

            foreach (DataRow srcRow in src_.Rows)
            {
                // HashSet.Add returns false for a key already present, so duplicates within src_
                // are dropped too. Of two source rows with ID "A" and KUBUN "KIHON", only the
                // first is added.
                if (srcRow.RowState == DataRowState.Deleted || !keys.Add(MenuKey(srcRow)))
                {
                    continue;
                }
                DataRow dstRow = dst_.NewRow();
                foreach (DataColumn column in src_.Columns)
                {
                    DataColumn dstColumn = dst_.Columns[column.ColumnName];
                    // Columns that dst_ lacks are ignored, and DBNull source values are not
                    // copied, so the destination column keeps its default.
                    if (dstColumn != null && !(srcRow[column] is DBNull))
                    {
                        dstRow[dstColumn] = srcRow[column];
                    }
                }
                dst_.Rows.Add(dstRow);
            }
        }

        /// <summary>
        /// メニューの項目のキー "ID_KUBUN"
        /// </summary>
        private static string MenuKey(DataRow row_)
        {
            return Text(row_, MainMenuDataSet.ID) + "_" + Text(row_, MainMenuDataSet.KUBUN);
        }

        private static string Text(DataRow row_, string column_)
        {
            // If a table lacks the column, that part of the key is empty; a row with ID "A" and no
            // KUBUN column gets the key "A_".
            return row_.Table.Columns.Contains(column_) ? row_[column_].ToString() : string.Empty;
        }
    }
}
