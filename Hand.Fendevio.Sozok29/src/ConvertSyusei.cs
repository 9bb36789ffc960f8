/*
 * Turns return data into amended-return data by filling the before-amendment columns C(1000+n) of
 * each amended table. The values come either from the matching original-return table or from the
 * amended table's own after-amendment columns Cn. Both public methods copy with D.InvokeEvent off,
 * set the return type to 修正, mark the data modified and restore the flag in finally. Only after
 * that do they force a full recalculation, so the difference columns are computed from the new
 * before values. _SyuseiTables pairs each amended table (index 0) with its source table (index 1).
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 修正申告のデータを作ります (ConvertMain.Syusei)。
    /// 修正申告の表 (S010S01 など) は、列 Cn が修正後の額、C(1000+n) が修正前の額 (前に申告した額)、C(2000+n) がその差です。
    /// 前に申告した額を修正前の列に入れ、申告の区分 (X_SHINKOKUKUBUN) を「修正」にして計算し直します。
    /// </summary>
    public static class ConvertSyusei
    {
        #region 表

        /// <summary>
        /// 修正申告の表と、確定申告でその額を持つ表 (第1表・第3表・第8表・第8の2表・第8の3表・第8の4表)
        /// </summary>
        private static readonly string[,] _SyuseiTables = new string[,]
        {
            { "S010S01", "S010001" },
            { "S030S01", "S030001" },
            { "S080S01", "S080002" },
            { "S082S01", "S082001" },
            { "S082S02", "S082003" },
            { "S083S01", "S083001" },
            { "S085S01", "S085001" },
            { "S085S02", "S085003" },
        };

        /// <summary>
        /// 申告の区分の「修正」
        /// </summary>
        private const string SYUSEI = "修正";

        #endregion

        /// <summary>
        /// 確定申告のデータを修正申告のデータにします。
        /// 修正申告の表を確定申告の表の行から作り直し、確定申告の額を修正前の列に入れます。
        /// 合計の行 (C1=0) の第2表の額 (法定相続人の数・遺産に係る基礎控除額・相続税の総額など) とあん分割合の合計は確定申告の項目から入れます。
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="Ban_">データの版 ("29" など)</param>
        public static void Execute_Kakutei_To_Syusei(DataManager D, string Ban_)
        {
            // The caller's InvokeEvent value is restored in finally, so no intermediate copy
            // triggers calculation even if an exception is thrown.
            bool oldInvokeEvent = D.InvokeEvent;

            try
            {
                D.InvokeEvent = false;

                for (int i = 0; i < _SyuseiTables.GetLength(0); i++)
                {
                    // Each amended table is cleared and rebuilt from its paired source table, in
                    // the order listed. After that, the total rows of S010S01 and S030S01 are
                    // filled from screen items.
                    CopyKakuteiTable(D.T.Tables[_SyuseiTables[i, 1]], D.T.Tables[_SyuseiTables[i, 0]]);
                }

                // 第1表の合計の行: 第2表の額とあん分割合の合計
                SetTotalRow(D, "S010S01", new string[] { "C1201", "C1202", "C1203", "C1204" },
                    new decimal[] { D["S01000_T_1_2_1"].C, D["S01000_T_1_2_2"].C, D["S01000_T_1_2_3"].C, D["S01000_T_1_2_4"].C });

                // 第3表の合計の行: 期限内の相続税の総額と特別受益額 (農業相続人がいるときだけ)
                if (D.T.Tables["S030S01"].Rows.Count > 0)
                {
                    // S030S01 gets a total row only when the rebuild produced rows, so an empty
                    // table stays empty.
                    SetTotalRow(D, "S030S01", new string[] { "C1201", "C1204" },
                        new decimal[] { D["S03000_T_1_2_1"].C, D["S03000_T_1_2_4"].C });
                }

                // The return type is written before the forced recalculation below, which runs
                // against the amended data.
                D["X_SHINKOKUKUBUN"].SS = SYUSEI;
                D.Modified = true;
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }

            // This runs only after the copy finished without throwing, and with InvokeEvent
            // already restored.
            D.ForcedInvokeCalculate(string.Empty);
        }

        /// <summary>
        /// 修正申告のデータを、次の修正申告のデータにします。修正申告の表の修正後の額を修正前の列に入れます。
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="Ban_">データの版 ("29" など)</param>
        public static void Execute_Syusei_To_Syusei(DataManager D, string Ban_)
        {
            bool oldInvokeEvent = D.InvokeEvent;

            try
            {
                D.InvokeEvent = false;

                for (int i = 0; i < _SyuseiTables.GetLength(0); i++)
                {
                    DataTable table = D.T.Tables[_SyuseiTables[i, 0]];
                    // Each row is copied onto itself, so the after-amendment C101 = 5,000,000
                    // becomes the before-amendment C1101 = 5,000,000. The difference columns are
                    // left to the recalculation.
                    foreach (DataRow row in table.Select())
                    {
                        CopyToBeforeColumns(row, row);
                    }
                }

                D["X_SHINKOKUKUBUN"].SS = SYUSEI;
                D.Modified = true;
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }

            D.ForcedInvokeCalculate(string.Empty);
        }

        #region 写す

        /// <summary>
        /// 修正申告の表 syusei_ を、確定申告の表 kakutei_ の行から作り直します。
        /// 同じ名前の列は写し、確定申告の額 Cn は修正前の列 C(1000+n) にも入れます。
        /// </summary>
        private static void CopyKakuteiTable(DataTable kakutei_, DataTable syusei_)
        {
            // Existing amended rows are discarded, and new rows are added in the source's VIEWIDX
            // order.
            syusei_.Clear();
            foreach (DataRow kakuteiRow in kakutei_.Select(string.Empty, "VIEWIDX"))
            {
                DataRow syuseiRow = syusei_.NewRow();
                foreach (DataColumn column in kakutei_.Columns)
                {
                    // Only columns present in both tables with non-null values are copied; the
                    // rest keep the new row's defaults.
                    if (syusei_.Columns.Contains(column.ColumnName) && !(kakuteiRow[column] is DBNull))
                    {
                        syuseiRow[column.ColumnName] = kakuteiRow[column];
                    }
                }
                CopyToBeforeColumns(kakuteiRow, syuseiRow);
                syusei_.Rows.Add(syuseiRow);
            }
        }

        /// <summary>
        /// 行 from_ の額の列 Cn (n は 101～999) を、行 to_ の修正前の列 C(1000+n) に入れます (to_ にその列があるものだけ)。
        /// </summary>
        private static void CopyToBeforeColumns(DataRow from_, DataRow to_)
        {
            foreach (DataColumn column in from_.Table.Columns)
            {
                int n;
                // Only names of exactly four characters, C followed by a number of at least 101,
                // qualify, so C101 to C999. Names like C12 or C1101 are skipped, so before and
                // difference columns are never shifted again.
                if (column.ColumnName.Length != 4 || column.ColumnName[0] != 'C' || !int.TryParse(column.ColumnName.Substring(1), out n) || n < 101)
                {
                    continue;
                }
                string before = "C" + (1000 + n).ToString();
                // The target column must exist with the same data type and the source value must
                // be non-null; otherwise the before column keeps its value.
                if (to_.Table.Columns.Contains(before) && to_.Table.Columns[before].DataType == column.DataType && !(from_[column] is DBNull))
                {
                    to_[before] = from_[column];
                }
            }
        }

        /// <summary>
        /// 修正申告の表 tableName_ の合計の行 (C1=0、被相続人の行と同じ C2) に、修正前の額を入れます。行がなければ作ります。
        /// </summary>
        private static void SetTotalRow(DataManager D, string tableName_, string[] columns_, decimal[] values_)
        {
            DataTable table = D.T.Tables[tableName_];
            // When several C1=0 rows exist, only the first one receives the values.
            DataRow[] totalRows = table.Select("C1=0");
            DataRow total;
            if (totalRows.Length > 0)
            {
                total = totalRows[0];
            }
            else
            {
                // The new total row takes C2 from the C1=0 row of KSOZK11. Without that row, the
                // method returns and the given amounts are not written.
                DataRow[] kosekiRows = D.T.Tables["KSOZK11"].Select("C1=0");
                if (kosekiRows.Length == 0)
                {
                    return;
                }
                // MAX on an empty table returns DBNull, which gives VIEWIDX 1; a maximum of 7
                // gives 8. The unboxing cast requires VIEWIDX to hold int values.
                object maxViewIdx = table.Compute("MAX(VIEWIDX)", null);
                total = table.NewRow();
                total["VIEWIDX"] = maxViewIdx is DBNull ? 1 : (int)maxViewIdx + 1;
                total["C1"] = 0;
                total["C2"] = kosekiRows[0]["C2"];
                if (table.Columns.Contains("C3"))
                {
                    total["C3"] = "合　　計";
                }
                table.Rows.Add(total);
            }
            // Column names and values are paired by index, so both arrays must have the same
            // length.
            for (int i = 0; i < columns_.Length; i++)
            {
                total[columns_[i]] = values_[i];
            }
        }

        #endregion
    }
}
