/*
 * Prints the WSELTB1 rows whose C202 is not empty, in VIEWIDX order, 16 to a page, ignoring any
 * selection conditions. The draw class hides the mark on blank records and formats or hides the
 * C173 value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続税の申告書の第２１表３～５枚目のリストの印刷クラス
    /// </summary>
    class PrintS11F2X : SozokuPrintClass
    {
        #region 定数
        /// <summary>1ページに印刷する行数</summary>
        public static int ROWNUM_PERPAGE = 16;
        #endregion

        /// <summary>
        /// 相続税の申告書の第２１表３～５枚目のリストの印刷クラス
        /// </summary>
        /// <param name="id_"></param>
        /// <param name="dm_"></param>
        public PrintS11F2X(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            drawClasses.Add(new DrawS11F2X(id_, "SozokPrn29.dll", dm_));
            this.DBID = "WSELTB1";
        }

        /// <summary>
        /// 全件を印刷対象とする処理
        /// </summary>
        public override void SetSelectedItems()
        {
            SozokuDrawClass dc = (SozokuDrawClass)drawClasses[0];
            dc.DataRows = new DataRow[1][];
            dc.DataRows[0] = DataManager.T.Tables["WSELTB1"].Select("C202<>''", "VIEWIDX");
            // The page count is rounded up with at least one page. For example, 17 rows give (17 +
            // 15) / 16 = 2 pages, and 0 rows give 1.
            dc.MaxPageNo = dc.DataRows[0].Length > 0 ? (dc.DataRows[0].Length + (ROWNUM_PERPAGE - 1)) / ROWNUM_PERPAGE : 1;
        }

        /// <summary>
        /// 条件を印刷対象とする処理
        /// </summary>
        /// <param name="columnNameList"></param>
        /// <param name="valueList"></param>
        public override void SetSelectedItems(List<string> columnNameList, List<int> valueList)
        {
            // The column and value lists are ignored, and all qualifying rows are printed.
            SetSelectedItems();
        }

        /// <summary>印刷クラス</summary>
        private class DrawS11F2X : SozokuDrawClass
        {
            /// <summary>印刷：相続税の申告書の第２１表３～５枚目のリストの印刷クラス</summary>
            /// <param name="id_"></param>
            /// <param name="printdll_"></param>
            /// <param name="dm_"></param>
            public DrawS11F2X(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken += new DrawClass.judgeJyoken(JyokenPrint);
            }

            /// <summary>フィールド調整処理</summary>
            /// <param name="outrec_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                string sFieldName = outrec_.FieldName.ToString(); //フィールド名

                switch (sFieldName)
                {
                    case "PRINT_Kigou":
                        // The mark prints only on records backed by a row, so the unused lines on
                        // the last page stay blank.
                        outrec_.IsPrint = base.DataRows[0].Length > recno_;
                        break;
                    case "SZAIRI_D_1_C173":
                        // Zero values are hidden, and other values are formatted by StringWariai.
                        if (SozokuUtility.StringToDecimal(outrec_.Text[0]) == 0)
                        {
                            outrec_.IsPrint = false;
                            break;
                        }
                        
                        outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                        break;
                }
            }
        }
    }
}
