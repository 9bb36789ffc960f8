/*
 * Prints the HSANRI1 table in pages of 14 rows and can limit the output to the pages that hold
 * chosen rows. The parameterless SetSelectedItems loads the rows, drops empty ones judged by C1
 * and sets the page count. The overload calls it first, keeps only the whole pages that contain a
 * matching row and recounts the pages. The draw class hides the C232 and C233 fields when their
 * values are zero.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29.Print;
using System.Collections.Generic;

namespace Hand.Fendevio.Sozok29
{
    // 帳票印刷処理
    // 第13表　不動産の譲渡代金の明細

    internal class PrintHSANRI : SozokuPrintClass
    {
        /// <summary>
        /// One page size serves both counting pages and mapping a row index to its page, so both
        /// methods must read it from here.
        /// </summary>
        private int ROWNUM_PERPAGE = 14;
        public PrintHSANRI(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            drawClasses.Add(new DrawHSANRI(id_, "SozokPrn29.dll", dm_));
            base.DBID = "HSANRI1";
            base.SortCol = "VIEWIDX";
        }
        /// <summary>
        /// 帳票に表示する行数をページサイズで調整する
        /// </summary>
        public override void SetSelectedItems()
        {
            base.SetSelectedItems();
            // 空の行を除く
            int CountTrimRow = PrintSozokuCommonCls.TrimEmptyRow(ref ((SozokuDrawClass)DrawClasses[0]).DataRows[0]
                , DataManager.T.Tables[DBID], new string[] { "C1" });
            ((SozokuDrawClass)DrawClasses[0]).MaxPageNo =
                CountTrimRow > 0 ? ((CountTrimRow + (ROWNUM_PERPAGE - 1)) / ROWNUM_PERPAGE) : 1;
        }
        /// <summary>
        /// 項目の値から帳票の表示行を決定する
        /// </summary>
        /// <param name="columnNameList_">カラム名</param>
        /// <param name="valueList_">値</param>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // An empty column list returns before any rows are reloaded or filtered.
            if (columnNameList_.Count <= 0) return;
            SetSelectedItems();
            List<DB.HSANRI1Row> AllRows = new List<DB.HSANRI1Row>();
            foreach (DataRow Row in ((DrawClass)DrawClasses[0]).DataRows[0])
            {
                AllRows.Add(Row as DB.HSANRI1Row);
            }
            List<int> RowIndexList = new List<int>();
            // 指定されたカラム名・値を含んだ行のページ番号を得る
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                string ColumName = columnNameList_[i].ToString().Replace("=", "");
                // valueList_ is read by the same index, so it needs at least as many entries as
                // columnNameList_.
                int Value = valueList_[i];
                for (int j = 0; j < AllRows.Count; j++)
                {
                    // Only the first matching row of each pair counts, and its page is index / 14
                    // + 1, so row 16 is on page 2. The unboxing cast requires the stored value to
                    // be an int.
                    if ((int)AllRows[j][ColumName] == Value)
                    {
                        if (RowIndexList.IndexOf((j / ROWNUM_PERPAGE) + 1) >= 0) break; // 重複していたら無視
                        RowIndexList.Add((j / ROWNUM_PERPAGE) + 1);
                        break;
                    }
                }
            }
            // 指定された行を含まないページの行削除し、残りの行を帳票に表示する
            for (int page = ((SozokuDrawClass)DrawClasses[0]).MaxPageNo; page > 0; page--)
            {
                if (RowIndexList.IndexOf(page) < 0)
                {
                    for (int i = ROWNUM_PERPAGE - 1; i >= 0; i--)
                    {
                        // This skips positions past the end, which occur on a partly filled last
                        // page.
                        if (((page - 1) * ROWNUM_PERPAGE) + i < AllRows.Count)
                        {
                            AllRows.RemoveAt(((page - 1) * ROWNUM_PERPAGE) + i);
                        }
                    }
                }
            }
            ((SozokuDrawClass)DrawClasses[0]).DataRows[0] = AllRows.ToArray();
            // ページの再計算
            int RowCount = ((SozokuDrawClass)DrawClasses[0]).DataRows[0].Length;
            ((SozokuDrawClass)DrawClasses[0]).MaxPageNo =
                RowCount > 0 ? ((RowCount + (ROWNUM_PERPAGE - 1)) / ROWNUM_PERPAGE) : 1;
        }
        /************************************************/
        // 帳票・描画
        // 家屋
        class DrawHSANRI : SozokuDrawClass
        {
            public DrawHSANRI(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken = new judgeJyoken(JyokenPrint);
            }
            void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                DB.HSANRI1Row dr = (DB.HSANRI1Row)DataRows[0][recno_];
                switch (outrec_.FieldName.ToString())
                {
                    case "HSANRI_D_1_C232":
                    case "PRINT_C232":
                        if (dr.C232 == 0) outrec_.IsPrint = false;
                        break;
                    case "PRINT_C233":
                        if (SozokuUtility.StringToDecimal(dr.C233) == 0) outrec_.IsPrint = false;
                        break;
                }
            }
        }
    }
}
