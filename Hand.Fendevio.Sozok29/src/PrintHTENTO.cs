/*
 * Prints the HTENTO1 table in pages of 14 rows, optionally cutting the output down to the pages
 * that hold requested rows. SetSelectedItems without arguments loads the rows, removes empty ones
 * judged by column C1 and sets MaxPageNo. The overload reuses it and keeps the whole pages that
 * contain the first row matching each column/value pair. It then stores the surviving rows and
 * recounts the pages. The draw class hides the C18, C20 and C22 print flags on rows where that
 * column is zero.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29.Print;
using System.Collections.Generic;

namespace Hand.Fendevio.Sozok29 {
    // 帳票印刷処理
    // 第9表　贈与財産価額及び特定贈与財産価額の明細書
    internal class PrintHTENTO : SozokuPrintClass {
        public PrintHTENTO(string id_, DataManager dm_):base(id_, dm_) {
            drawClasses.Add(new DrawHTENTO(id_, "SozokPrn29.dll", dm_));
            base.DBID = "HTENTO1";
            base.SortCol = "VIEWIDX";
        }
        /// <summary>
        /// Because it is static, every instance shares one page size, used both to count pages and
        /// to find a row's page.
        /// </summary>
        public static int ROWNUM_PERPAGE = 14;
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
        public override void SetSelectedItems(List<string> columnNameList_ , List<int> valueList_)
        {
            if (columnNameList_.Count <= 0) return;
            // Reloading first makes AllRows match the MaxPageNo set there, which the removal loop
            // below relies on.
            SetSelectedItems();
            List<DB.HTENTO1Row> AllRows = new List<DB.HTENTO1Row>();
            foreach (DataRow Row in ((DrawClass)DrawClasses[0]).DataRows[0])
            {
                AllRows.Add(Row as DB.HTENTO1Row);
            }
            List<int> RowIndexList = new List<int>();
            // 指定されたカラム名・値を含んだ行のページ番号を得る
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                // Any "=" in the name is removed before it is used as the column name.
                string ColumName = columnNameList_[i].ToString().Replace("=", "");
                int Value = valueList_[i];
                for (int j = 0; j < AllRows.Count; j++)
                {
                    if ((int)AllRows[j][ColumName] == Value)
                    {
                        // Two pairs that land on the same page add it only once; for example, rows
                        // 3 and 10 both map to page 1.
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
        // 第9表
        class DrawHTENTO : SozokuDrawClass {
            public DrawHTENTO(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_) {
                    onJudgeJyoken = new judgeJyoken(JyokenPrint);
            }
            void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_) {
                DB.HTENTO1Row dr = (DB.HTENTO1Row)DataRows[0][recno_];
                switch (outrec_.FieldName.ToString()) {
                    case "PRINT_C18":
                        if (dr.C18 == 0) outrec_.IsPrint = false;
                        break;
                    case "PRINT_C20":
                        if (dr.C20 == 0) outrec_.IsPrint = false;
                        break;
                    case "PRINT_C22":
                        if (dr.C22 == 0) outrec_.IsPrint = false;
                        break;
                }
            }
        }
    }
}
