/*
 * Prints sheet 11 and its continuation sheet 11-2 from HSYAK11 rows sorted by C10, one set of
 * pages per row. After the base selection has run, SetSelectedItems takes the rows held by the
 * first drawer and rebuilds the drawer list. Each row gets its own DrawHSYAK1 and, unless
 * blank-paper printing finds no continuation data, its own DrawHSYAK2, both holding just that row.
 * HSYAK2DataExists is the test for that continuation data. Both drawer classes register per-field
 * handlers: JyokenPrint hides or rewrites field text, and Zero returns true for fields tied to C37
 * or C311.
 */
using System.Data;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29.Print;
using System.Collections;
using System.Collections.Generic;

namespace Hand.Fendevio.Sozok29
{
    // 帳票印刷処理
    // 第11表　相続時精算課税分の贈与財産価額及び特定贈与財産価額の明細書
    // 第11の2表　相続時精算課税分の贈与財産価額及び特定贈与財産価額の明細書（続）
    internal class PrintHSYAK1 : SozokuPrintClass
    {
        public PrintHSYAK1(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // The drawer is given the fixed id "HSYAK1" whatever id_ is passed, matching the id
            // used for the per-row sheet 11 drawers built later.
            drawClasses.Add(new DrawHSYAK1("HSYAK1", "SozokPrn29.dll", dm_));
            base.DBID = "HSYAK11";
            base.SortCol = "C10";
        }
        /// <summary>
        /// 表示対象のデータが有るかどうかを取得する
        /// </summary>
        /// <param name="dr_">データ行</param>
        /// <returns>データが有ればTrue、無ければFalse</returns>
        public static bool HSYAK2DataExists(DB.HSYAK11Row dr_)
        {
            // A null row counts as having no continuation data; it can arrive here from the
            // as-cast in SetSelectedItems when a row is not an HSYAK11Row.
            if (dr_ == null) return false;
            // C311 is also the field whose non-zero value makes DrawHSYAK2.Zero return true for
            // C305, C306, C312 and C314.
            if (dr_.C305 != 0 || dr_.C306 != 0 || dr_.C311 != 0 || dr_.C314 != 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 項目の値から帳票の表示行を決定する
        /// </summary>
        /// <param name="columnNameList_">カラム名</param>
        /// <param name="valueList_">値</param>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // The base call runs first, so the rows read from the first drawer below are whatever
            // it leaves there.
            base.SetSelectedItems(columnNameList_, valueList_);
   
            // Holds the new drawers in print order: for rows A and B it ends as A's sheet 11, A's
            // 11-2, B's sheet 11, B's 11-2, with an 11-2 left out where the test below fails. With
            // no rows it stays empty, and so does the drawer list.
            ArrayList drawclsAll = new ArrayList();
            foreach (DataRow dr in ((SozokuDrawClass)drawClasses[0]).DataRows[0])
            {
                DB.HSYAK11Row dr11 = dr as DB.HSYAK11Row;
                PrintHSYAK1.DrawHSYAK1 drawcls1 = null;
                PrintHSYAK1.DrawHSYAK2 drawcls2 = null;
                drawclsAll.Add(drawcls1 = new PrintHSYAK1.DrawHSYAK1("HSYAK1", "SozokPrn29.dll", base.DataManager));
                // Each drawer gets a one-row array, so recno_ inside its handlers refers to that
                // single row.
                drawcls1.DataRows = new DataRow[1][];
                drawcls1.DataRows[0] = new DataRow[] { dr11 };
                // The test reduces to adding the continuation unless printing on blank paper with
                // no continuation data; for example, in blank-paper mode a row whose C305, C306,
                // C311 and C314 are all zero gets only sheet 11.
                if (PrintBy != PrintByFormType.白紙印刷 || (PrintBy == PrintByFormType.白紙印刷 && HSYAK2DataExists(dr11)))
                {
                    drawclsAll.Add(drawcls2 = new PrintHSYAK1.DrawHSYAK2("HSYAK2", "SozokPrn29.dll", base.DataManager));
                    drawcls2.DataRows = new DataRow[1][];
                    drawcls2.DataRows[0] = new DataRow[] { dr11 };
                }
            }
            // The combined list replaces the original drawers, so pages print row by row as sheet
            // 11 and then its continuation.
            drawClasses.Clear();
            // After this, drawClasses[0] is the first row's DrawHSYAK1 holding one row, not the
            // drawer that held all rows.
            drawClasses = drawclsAll;
        }

        /************************************************/
        // 帳票・描画
        // 第11表
        class DrawHSYAK1 : SozokuDrawClass
        {
            public DrawHSYAK1(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken = new judgeJyoken(JyokenPrint);
                onJyokenZero = new JyokenZero(Zero);
            }
            /// <summary>
            /// Called for each output field, with recno_ indexing the drawer's single row; every
            /// case either turns printing off or replaces the first text entry, and other fields
            /// are left untouched.
            /// </summary>
            void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                DB.HSYAK11Row dr = (DB.HSYAK11Row)DataRows[0][recno_];
                switch (outrec_.FieldName.ToString())
                {
                    case "HSYAK1_D_1_C22":
                    // C22 and C23 look like a year and month: the year field and its label are
                    // hidden when the month is zero.
                    case "PRINT_Nen1":
                        if (dr.C23 == 0) outrec_.IsPrint = false;
                        break;
                    case "HSYAK1_D_1_C23":
                        // With no month, the year is printed in the month box, followed by "年" in
                        // place of the month label; if the year is also zero, nothing prints.
                        if (dr.C23 == 0)
                        {
                            // For example, C22 = 5 with C23 = 0 prints "5" in the month box,
                            // followed by "年".
                            if (dr.C22 != 0) outrec_.Text[0] = dr.C22.ToString();
                            else outrec_.IsPrint = false;
                        }
                        break;
                    case "PRINT_Tsuki1":
                        if (dr.C23 == 0) outrec_.Text[0] = "年";
                        break;
                    case "HSYAK1_D_1_C29":
                    // C29 and C30 follow the same year and month rule as C22 and C23.
                    case "PRINT_Nen2":
                        if (dr.C30 == 0) outrec_.IsPrint = false;
                        break;
                    case "HSYAK1_D_1_C30":
                        if (dr.C30 == 0)
                        {
                            if (dr.C29 != 0) outrec_.Text[0] = dr.C29.ToString();
                            else outrec_.IsPrint = false;
                        }
                        break;
                    case "PRINT_Tsuki2":
                        if (dr.C30 == 0) outrec_.Text[0] = "年";
                        break;
                    case "HSYAK1_D_1_C113":
                        // Non-zero rates are printed with up to three decimals and a percent sign,
                        // e.g. 12.5 becomes "12.5％"; zero is left as the template formats it.
                        if (dr.C113 != 0) outrec_.Text[0] = dr.C113.ToString("##0.###％");
                        break;
                    case "HSYAK1_D_1_C142":
                        // These ratios are held as strings, so they are parsed first and, when
                        // non-zero, reformatted through StringWariai; the same rule covers C144,
                        // C162, C164, C192 and C194.
                        if (SozokuUtility.StringToDecimal(dr.C142) != 0) outrec_.Text[0] = SozokuUtility.StringWariai(dr.C142);
                        break;
                    case "HSYAK1_D_1_C144":
                        if (SozokuUtility.StringToDecimal(dr.C144) != 0) outrec_.Text[0] = SozokuUtility.StringWariai(dr.C144);
                        break;
                    case "HSYAK1_D_1_C162":
                        if (SozokuUtility.StringToDecimal(dr.C162) != 0) outrec_.Text[0] = SozokuUtility.StringWariai(dr.C162);
                        break;
                    case "HSYAK1_D_1_C164":
                        if (SozokuUtility.StringToDecimal(dr.C164) != 0) outrec_.Text[0] = SozokuUtility.StringWariai(dr.C164);
                        break;
                    case "HSYAK1_D_1_C192":
                        if (SozokuUtility.StringToDecimal(dr.C192) != 0) outrec_.Text[0] = SozokuUtility.StringWariai(dr.C192);
                        break;
                    case "HSYAK1_D_1_C194":
                        if (SozokuUtility.StringToDecimal(dr.C194) != 0) outrec_.Text[0] = SozokuUtility.StringWariai(dr.C194);
                        break;
                    case "HSYAK1_D_1_C152":
                        // C152 and C181 use the same percent format as C113.
                        if (dr.C152 != 0) outrec_.Text[0] = dr.C152.ToString("##0.###％");
                        break;
                    case "HSYAK1_D_1_C181":
                        if (dr.C181 != 0) outrec_.Text[0] = dr.C181.ToString("##0.###％");
                        break;
                }
            }
            /// <summary>
            /// 印刷しない場合は非印刷にする
            /// </summary>
            /// <param name="fieldname_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            /// <returns></returns>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                // Returns true for C124, C132 and C145 when C37 holds either of the two listed
                // texts, and for C172 only with the second text; every other field and case
                // returns false.
                DB.HSYAK11Row dr = (DB.HSYAK11Row)DataRows[0][recno_];
                switch (fieldname_.ToString())
                {
                    case "HSYAK1_D_1_C124":
                    case "HSYAK1_D_1_C132":
                    case "HSYAK1_D_1_C145":
                        if (dr.C37 == "定期借地権等" || dr.C37 == "上記以外の定期借地権等の目的となっている宅地") return true;
                        break;
                    case "HSYAK1_D_1_C172":
                        if (dr.C37 == "上記以外の定期借地権等の目的となっている宅地") return true;
                        break;

                }
                return false;
            }
        }
        /// <summary>
        /// Continuation sheet 11-2 drawer; it registers only a Zero handler, so no field text is
        /// rewritten here.
        /// </summary>
        class DrawHSYAK2 : SozokuDrawClass
        {
            public DrawHSYAK2(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJyokenZero = new JyokenZero(Zero);
            }
            /// <summary>
            /// 印刷しない場合は非印刷にする
            /// </summary>
            /// <param name="fieldname_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            /// <returns></returns>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                // Returns true for C305, C306, C312 and C314 whenever C311 is non-zero, and false
                // otherwise; in blank-paper mode a non-zero C311 alone is enough for
                // HSYAK2DataExists to add this drawer.
                DB.HSYAK11Row dr = (DB.HSYAK11Row)DataRows[0][recno_];

                    switch (fieldname_.ToString())
                    {
                        case "HSYAK1_D_1_C305":
                        case "HSYAK1_D_1_C306":
                        case "HSYAK1_D_1_C312":
                        case "HSYAK1_D_1_C314":
                            if (dr.C311 != 0) return true;
                            break;
                    }

                return false;
            }
        }
    }
}
