/*
 * Base for the inheritance-tax print classes. Each SetSelectedItems overload builds a
 * DataTable.Select filter and passes it, with a sort, to SetRows. SetRows gives every draw class
 * one row set and sets the page count to that set's row count. Each condition is a column name
 * that already ends in its operator, followed by an int: "C2=" and 3 give "C2=3". Subclasses that
 * need a related table call a base overload first and then extend DataRows through MatchRows or
 * SetSelectedItems_Append. HanteiVIEWIDX uses PrintSozokuCommonCls.IsEmptyRow to find the last row
 * with input.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29.Print
{
    /// <summary>
    /// 相続税の印刷クラスの基底。
    /// 行の選択 (SetSelectedItems) の既定は、表 DBID の行を条件で選んで SortCol の順に並べ、
    /// すべての描画クラスの DataRows[0] にして、その行数をページ数 (SetMaxPageNo) にします。
    /// </summary>
    public class SozokuPrintClass : PrintClass
    {
        #region コンストラクタ

        /// <summary>
        /// With DBID left empty, SetRows returns without selecting, so a subclass must set DBID, or
        /// select rows itself, before any rows print.
        /// </summary>
        public SozokuPrintClass(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.DBID = string.Empty;
            this.SortCol = string.Empty;
            this.PrintBy = PrintByFormType.その他;
        }

        #endregion

        #region プロパティ

        /// <summary>既定の選択で使う表</summary>
        public string DBID { get; set; }

        /// <summary>既定の選択の並び ("C10"、"C10,C20" など)</summary>
        public string SortCol { get; set; }

        /// <summary>印刷区分 (プレビュー・白紙印刷)</summary>
        public PrintByFormType PrintBy { get; set; }

        #endregion

        #region 行の選択

        /// <summary>
        /// 表 DBID の全行を印刷します。
        /// </summary>
        public virtual void SetSelectedItems()
        {
            // An empty filter selects every row of DBID.
            this.SetRows(string.Empty, this.SortCol);
        }

        /// <summary>
        /// 列の条件 (演算子付きの列名 "C1=" と値) に合う行を印刷します。
        /// </summary>
        public virtual void SetSelectedItems(string columnName_, int value_)
        {
            // The name and value are joined with no space, so the operator must be part of the
            // name: ("C2=", 3) gives "C2=3", while a bare "C2" would give "C23".
            this.SetRows(columnName_ + value_, this.SortCol);
        }

        /// <summary>
        /// 2つの列の条件の両方に合う行を印刷します。
        /// </summary>
        public void SetSelectedItems(string columnName1_, int value1_, string columnName2_, int value2_)
        {
            // ("C1=", 1, "C2=", 5) gives "C1=1 AND C2=5".
            this.SetRows(columnName1_ + value1_ + " AND " + columnName2_ + value2_, this.SortCol);
        }

        /// <summary>
        /// 列の条件のどれかに合う行を印刷します (SortCol の順)。
        /// </summary>
        public virtual void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            this.SetSelectedItems(columnNameList_, valueList_, this.SortCol);
        }

        /// <summary>
        /// 列の条件のどれかに合う行を sort_ の順に印刷します。
        /// </summary>
        public virtual void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            // Empty or null lists give an empty filter, which prints every row, not none.
            this.SetRows(this.MakeConditionStringFromList(columnNameList_, valueList_), sort_);
        }

        /// <summary>
        /// 2つの列の条件の組 (i 番目どうしを AND) のどれかに合う行を sort_ の順に印刷します。
        /// </summary>
        public void SetSelectedItems(List<string> columnNameList1_, List<int> valueList1_, List<string> columnNameList2_, List<int> valueList2_, string sort_)
        {
            StringBuilder filter = new StringBuilder();
            // The pair count comes from the first name list alone. Null first lists give an empty
            // filter and so every row.
            int count = columnNameList1_ == null || valueList1_ == null ? 0 : columnNameList1_.Count;
            for (int i = 0; i < count; i++)
            {
                if (filter.Length > 0)
                {
                    filter.Append(" OR ");
                }
                filter.Append("(").Append(columnNameList1_[i]).Append(valueList1_[i]);
                // When the second lists are shorter, the remaining groups carry only their first
                // condition: names ["C1=", "C1="] with values [1, 2], and second lists ["C2="]
                // with [5], give "(C1=1 AND C2=5) OR (C1=2)".
                if (columnNameList2_ != null && valueList2_ != null && i < columnNameList2_.Count)
                {
                    filter.Append(" AND ").Append(columnNameList2_[i]).Append(valueList2_[i]);
                }
                filter.Append(")");
            }
            this.SetRows(filter.ToString(), sort_);
        }

        /// <summary>
        /// 表 tableId_ の行のうち、列の条件に合う行を joinColumn_ の順に選んで、描画クラス drawClass_ のデータ行の
        /// 次の組 (DataRows の最後に1つ足したもの) にします。
        /// </summary>
        public void SetSelectedItems_Append(string columnName_, int value_, string joinColumn_, string tableId_, object drawClass_)
        {
            DrawClass dc = (DrawClass)drawClass_;
            // The filter has the same name-plus-value form, and joinColumn_ serves as the sort
            // order.
            DataRow[] rows = this.DataManager.T.Tables[tableId_].Select(columnName_ + value_, joinColumn_);
            // A draw class with no sets yet gets this selection as its first set.
            DataRow[][] sets = dc.DataRows ?? new DataRow[0][];
            // Copies the existing sets and adds the new one last. SetMaxPageNo is not called, so
            // the page count still comes from the earlier selection.
            DataRow[][] appended = new DataRow[sets.Length + 1][];
            sets.CopyTo(appended, 0);
            appended[sets.Length] = rows;
            dc.DataRows = appended;
        }

        /// <summary>
        /// 印刷用の表を作ります (既定は何もしない)。
        /// </summary>
        protected virtual void MakeDataTable()
        {
        }

        /// <summary>
        /// 列の条件 (演算子付きの列名と値) を OR でつないだ Select の条件にします。リストが空なら空。
        /// </summary>
        public string MakeConditionStringFromList(List<string> columnNameList_, List<int> valueList_)
        {
            StringBuilder filter = new StringBuilder();
            if (columnNameList_ == null || valueList_ == null)
            {
                return string.Empty;
            }
            // The loop follows the name list, so ["C2=", "C2="] with [1, 3] gives "C2=1 OR C2=3".
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                if (filter.Length > 0)
                {
                    filter.Append(" OR ");
                }
                filter.Append(columnNameList_[i]).Append(valueList_[i]);
            }
            return filter.ToString();
        }

        /// <summary>
        /// 表 tableId_ の入力のある最後の行の VIEWIDX (入力のある行がなければ 0)。
        /// </summary>
        public int HanteiVIEWIDX(string tableId_)
        {
            return this.HanteiVIEWIDX(tableId_, null);
        }

        /// <summary>
        /// 表 tableId_ の入力のある最後の行の VIEWIDX。exclusionColumns_ の列 (と VIEWIDX・属性の列) は入力とみなしません。
        /// </summary>
        public int HanteiVIEWIDX(string tableId_, string[] exclusionColumns_)
        {
            DataTable table = this.DataManager.T.Tables[tableId_];
            int last = 0;
            // Sorted by VIEWIDX ascending, so the last row with input wins. With VIEWIDX 1 filled,
            // 2 blank, 3 filled and 4 blank, the result is 3.
            foreach (DataRow row in table.Select(string.Empty, "VIEWIDX"))
            {
                if (!PrintSozokuCommonCls.IsEmptyRow(row, table, exclusionColumns_))
                {
                    last = System.Convert.ToInt32(row["VIEWIDX"]);
                }
            }
            return last;
        }

        /// <summary>
        /// rows_ の行ごとに、表 tableId_ のうち keyColumn_ が行の rowKeyColumn_ と同じ最初の行を、rows_ と同じ並びで返します
        /// (見つからない行と、rows_ の null の行の位置は null)。相続人コードから相続人 (KSOZK11 の C2) を引くときなどに使います。
        /// </summary>
        protected DataRow[] MatchRows(DataRow[] rows_, string rowKeyColumn_, string tableId_, string keyColumn_)
        {
            DataTable table = this.DataManager.T.Tables[tableId_];
            DataRow[] matched = new DataRow[rows_.Length];
            for (int i = 0; i < rows_.Length; i++)
            {
                if (rows_[i] == null)
                {
                    continue;
                }
                // The key is put into the filter without quotes, using invariant formatting, so a
                // numeric key 5 gives "C2=5".
                string key = System.Convert.ToString(rows_[i][rowKeyColumn_], System.Globalization.CultureInfo.InvariantCulture);
                DataRow[] found = table.Select(keyColumn_ + "=" + key);
                // Only the first match is used, and a position with no match is left null, so the
                // result stays in step with rows_.
                matched[i] = found.Length > 0 ? found[0] : null;
            }
            return matched;
        }

        /// <summary>
        /// 表 DBID の条件に合う行を、すべての描画クラスのデータ行にします。
        /// </summary>
        private void SetRows(string filter_, string sort_)
        {
            if (string.IsNullOrEmpty(this.DBID)) return; // 表を選ばない印刷クラス (KSA020 など) は自分の重ね定義で選びます
            // A null filter or sort becomes "", which means every row in table order.
            DataRow[] rows = this.DataManager.T.Tables[this.DBID].Select(filter_ ?? string.Empty, sort_ ?? string.Empty);
            foreach (DrawClass dc in this.drawClasses)
            {
                // Replaces any sets added earlier, for example by SetSelectedItems_Append, so
                // extra sets must be added after this call.
                dc.DataRows = new DataRow[][] { rows };
                dc.SetMaxPageNo(rows.Length);
            }
        }

        #endregion
    }
}
