/*
 * Builds the print job for the HTOTI11 table by turning each selected record into its own set of
 * sheets. The base selection first loads the rows into the placeholder DrawHTOTI1 made in the
 * constructor. SetSelectedItems then replaces it with per-record draw objects: a DrawHTOTI1 for
 * every record, a DrawHTOTI2 unless blank-paper printing finds it empty, and a DrawHTOTI3 when
 * C211 is 1. Each draw object holds just that one row. At print time, callbacks hooked in each
 * draw object's constructor hide fields or rewrite their text by field name from that row's own
 * columns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Hand.Fendevio;
using Hand.Fendevio.MPS;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Utility;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;


namespace Hand.Fendevio.Sozok29
{
    class PrintHTOTI1 : SozokuPrintClass
    {
        public PrintHTOTI1(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // The base SetSelectedItems loads the selected rows into this object's DataRows, which
            // the override below then splits per record.
            this.drawClasses.Add(new DrawHTOTI1("HTOTI1", "SozokPrn29.dll", dm_));
            this.DBID = "HTOTI11";
            // Rows are ordered by C10, where the other forms here sort by VIEWIDX.
            this.SortCol = "C10"; //特例用のソートキー
        }
        /// <summary>
        /// Null gives false; otherwise true when any listed number is nonzero, when any listed
        /// string is non-empty, or when any of C331, C341, C351, C361, C371, C381 and C431 is zero.
        /// A row with every number zero therefore still returns true, so false needs all seven of
        /// those to be nonzero.
        /// </summary>
        public static bool HTOTI2DataExists(DB.HTOTI11Row dr_)
        {
            if (dr_ == null) return false;
            if (dr_.C302 != 0 || dr_.C305 != 0 || dr_.C312 != 0 ||
               dr_.C314 != 0 || dr_.C322 != 0 || dr_.C323 != 0 ||
               dr_.C391 != string.Empty || dr_.C401 != string.Empty || dr_.C411 != string.Empty ||
               dr_.C421 != string.Empty || dr_.C441 != string.Empty || dr_.C451 != string.Empty ||
               dr_.C461 != string.Empty || dr_.C462 != string.Empty || dr_.C463 != string.Empty ||
               dr_.C464 != string.Empty || dr_.C465 != string.Empty ||
               dr_.C331 == 0 || dr_.C341 == 0 || dr_.C351 == 0 || dr_.C361 == 0 ||
               dr_.C371 == 0 || dr_.C381 == 0 || dr_.C431 == 0) return true;
            return false;
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // The base call fills drawClasses[0].DataRows[0] with the selected rows, and the loop
            // below reads them from there, so it must run first.
            base.SetSelectedItems(columnNameList_, valueList_);

            // Sheets are appended record by record as 1, then 2 if added, then 3 if added, so each
            // record's sheets print together.
            ArrayList list_ = new ArrayList();

            DrawHTOTI2 dtchtoti2 = null;
            for (int recnum_ = 0; recnum_ < ((SozokuDrawClass)this.drawClasses[0]).DataRows[0].Length; recnum_++)
            {
                DB.HTOTI11Row dr_ = ((SozokuDrawClass)this.drawClasses[0]).DataRows[0][recnum_] as DB.HTOTI11Row;
                DrawHTOTI1 dtchtoti1 = null;
                DrawHTOTI3 dtchtoti3 = null;
                // Each draw object gets one section holding one row, so its callbacks'
                // DataRows[0][recno_] lookup can only reach this record.
                list_.Add(dtchtoti1 = new DrawHTOTI1("HTOTI1", "SozokPrn29.dll", this.DataManager)); dtchtoti1.DataRows = new DataRow[1][];
                dtchtoti1.DataRows[0] = new DataRow[] { dr_ };
                // Outside blank-paper printing, HTOTI2 is always added, even if it would be
                // blank.
                if (this.PrintBy != PrintByFormType.白紙印刷 ||
                    (this.PrintBy == PrintByFormType.白紙印刷 && HTOTI2DataExists(dr_)))
                {
                    list_.Add(dtchtoti2 = new DrawHTOTI2("HTOTI2", "SozokPrn29.dll", this.DataManager)); dtchtoti2.DataRows = new DataRow[1][];
                    dtchtoti2.DataRows[0] = new DataRow[] { dr_ };
                }
                // The third sheet needs C211 to be exactly 1; 0 or any other value leaves the
                // record without it.
                if (dr_.C211 == 1)
                {
                    list_.Add(dtchtoti3 = new DrawHTOTI3("HTOTI3", "SozokPrn29.dll", this.DataManager)); dtchtoti3.DataRows = new DataRow[1][];
                    dtchtoti3.DataRows[0] = new DataRow[] { dr_ };
                }
            }
            // The constructor's placeholder is dropped here, and from now on drawClasses holds
            // only the per-record objects; an empty selection leaves it empty.
            this.drawClasses.Clear();
            this.drawClasses = list_;
        }

        private class DrawHTOTI1 : SozokuDrawClass
        {
            public DrawHTOTI1(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // JyokenPrint decides visibility and text per output field, and Zero answers the
                // zero-condition query per field name.
                this.onJudgeJyoken += new DrawClass.judgeJyoken(this.JyokenPrint);
                this.onJyokenZero += new DrawClass.JyokenZero(this.Zero);
            }
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                DB.HTOTI11Row rec = (DB.HTOTI11Row)this.DataRows[0][recno_];
                switch (outrec_.FieldName.ToString())
                {
                    //被相続人が敷地権を所有していない……
                    case "PRINT_C117":
                        //敷地権の状態 又は賃借権等が設定されている敷地権の面積 が入力されているか 
                    case "HTOTI1_D_1_C117":
                        //又は賃借権等が設定されている敷地権の面積 
                    case "HTOTI1_D_1_C118":
                        // The product is zero when either value is zero, so all three fields print
                        // only when both C117 and C118 are set; for example, C117 = 5 and C118 = 0
                        // hides them.
                        if (rec.C117 * rec.C118 == 0) outrec_.IsPrint = false;
                        break;
                    //被相続人が敷地権を所有していない……
                    case "PRINT_C127":
                        //敷地権の状態 又は（賃借権等が設定されている敷地権の面積 又は 宅地等の面積）
                    case "HTOTI1_D_1_C127":
                        //宅地等の面積 
                    case "HTOTI1_D_1_C128":
                        // Same rule as above, applied to C127 and C128.
                        if (rec.C127 * rec.C128 == 0) outrec_.IsPrint = false;
                        break;
                    //被相続人が敷地権を所有していない……
                    case "PRINT_C137":
                        //敷地権の割合
                    case "HTOTI1_D_1_C137":
                        //共有持分に係る宅地等の面積 
                    case "HTOTI1_D_1_C138":
                        // Same rule again, applied to C137 and C138.
                        if (rec.C137 * rec.C138 == 0) outrec_.IsPrint = false;
                        break;
                    
                    //側に路線価併記
                    case "HTOTI1_D_1_C112":
                        // With "側方", the field prints only when C112 is "側方路線価" and C111 is not 2.
                        // With "二方", it is hidden when C112 is "側方路線価" and C111 is 0 or 1, or when
                        // C112 is empty. Any other 個別判定要素 leaves IsPrint as it was.
                        if (outrec_.Jyoken.個別判定要素 == "側方") //側方路線価併記
                        {
                            if (rec.C112 == "側方路線価")
                            {
                                if (rec.C111 == 2) outrec_.IsPrint = false;
                            }
                            else outrec_.IsPrint = false;
                        }
                        else if (outrec_.Jyoken.個別判定要素 == "二方") //二方路線価併記
                        {
                            if (rec.C112 == "側方路線価") //二方路線価
                            {
                                if (rec.C111 == 0 || rec.C111 == 1) outrec_.IsPrint = false;
                            }
                            else if (rec.C112 == string.Empty) outrec_.IsPrint = false;
                        }
                        break;
                    //奥に路線価併記
                    case "HTOTI1_D_1_C122":
                        // Same selection as for C112, driven by C122 and C121.
                        if (outrec_.Jyoken.個別判定要素 == "側方") //側方路線価併記
                        {
                            if (rec.C122 == "側方路線価")
                            {
                                if (rec.C121 == 2) outrec_.IsPrint = false;
                            }
                            else outrec_.IsPrint = false;
                        }
                        else if (outrec_.Jyoken.個別判定要素 == "二方") //二方路線価併記
                        {
                            if (rec.C122 == "側方路線価") //二方路線価
                            {
                                if (rec.C121 == 0 || rec.C121 == 1) outrec_.IsPrint = false;
                            }
                            else if (rec.C122 == string.Empty) outrec_.IsPrint = false;
                        }
                        break;
                    //一部地積データを「Ｂ」で算定した場合……
                    case "HTOTI1_D_1_C155":
                        // Non-empty text is reparsed as a decimal and shown with separators and
                        // two to four decimals, so 1234.5 becomes 1,234.50; empty text stays
                        // empty.
                        if (outrec_.Text[0] != string.Empty) outrec_.Text[0] = SozokuUtility.StringToDecimal(outrec_.Text[0]).ToString("###,##0.00##");
                        break;
                    //その他適用額が０である場合は印刷しない
                    case "HTOTI1_D_1_C181":
                        // The visibility of C181 follows the value held in C182.
                        if (rec.C182 == 0) outrec_.IsPrint = false;
                        break;
                    #region 雑種地の具体的な状況等
                    //私道として使用している（以外を塗潰し）
                    case "PRINT_J1":
                    case "HTOTI1_D_1_C201":
                    case "HTOTI1_D_1_C202":
                        // Across the J1, J2 and J3 groups exactly one prints per record. J3 prints
                        // when any of C221 to C225 is set; otherwise J2 prints when any of C212,
                        // C213 or C216 is set; otherwise J1 prints. For example, C221 = "x" hides
                        // J1 and J2 whatever C212 holds.
                        bool allblank_ = (rec.C221 == string.Empty && rec.C222 == string.Empty && rec.C223 == string.Empty && rec.C224 == string.Empty && rec.C225 == 0);
                        if (!allblank_) outrec_.IsPrint = false;
                        else if (rec.C212 != string.Empty || rec.C213 != string.Empty || rec.C216 != 0) outrec_.IsPrint = false;
                        break;
                    case "PRINT_J2":
                    case "HTOTI1_D_1_C212":
                    case "HTOTI1_D_1_C213":
                    case "HTOTI1_D_1_C214":
                    case "HTOTI1_D_1_C215":
                    case "HTOTI1_D_1_C216":
                        // allblank_ is scoped to the whole switch block, so this section reuses
                        // the variable declared under J1 but must assign it again before reading
                        // it.
                        allblank_ = (rec.C221 == string.Empty && rec.C222 == string.Empty && rec.C223 == string.Empty && rec.C224 == string.Empty && rec.C225 == 0);
                        if (!allblank_) outrec_.IsPrint = false;
                        else if (rec.C212 == string.Empty && rec.C213 == string.Empty && rec.C216 == 0) outrec_.IsPrint = false;
                        break;
                    case "PRINT_J3":
                    case "HTOTI1_D_1_C221":
                    case "HTOTI1_D_1_C222":
                    case "HTOTI1_D_1_C223":
                    case "HTOTI1_D_1_C224":
                    case "HTOTI1_D_1_C225":
                        if (rec.C221 == string.Empty && rec.C222 == string.Empty && rec.C223 == string.Empty && rec.C224 == string.Empty && rec.C225 == 0) 
                            outrec_.IsPrint = false;
                        break;
                #endregion

                    case "PRINT_C234":
                    case "HTOTI1_D_1_C234":
                    case "HTOTI1_D_1_C235":
                        //他が割合表示ならそろえる(0だと公信で0になってしまう（表示されない）ので)
                        
                        if (SozokuUtility.StringToDecimal(rec.C234) * SozokuUtility.StringToDecimal(rec.C235) == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        else
                        {
                            // PRINT_C234 gets only the visibility test above, while this inner
                            // switch rewrites the text of the two data fields through
                            // StringWariai.
                            switch (outrec_.FieldName.ToString())
                            {
                                case "HTOTI1_D_1_C234":
                                case "HTOTI1_D_1_C235":
                                    outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                                    break;
                            }                     
                        }                
                        break;

                    default:
                        break;
                }
            }
            /// <summary>
            /// Answers the JyokenZero callback for this record by field name; unlisted fields and
            /// every break fall through to false.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                DB.HTOTI11Row rec = (DB.HTOTI11Row)this.DataRows[0][recno_];

                switch (fieldname_.ToString())
                {
                    case "HTOTI1_D_1_C202":
                        // True only when C37 matches this exact 私道 label, full-width spaces
                        // included; any other text falls through to false.
                        if (rec.C37 == "私\u3000\u3000\u3000\u3000道") return true;//私道
                        break;
                    case "HTOTI1_D_1_C232":
                    case "HTOTI1_D_1_C237":
                        // Returns false when any of C221 to C225 is set. When all of them are
                        // blank, it returns true if any of C212, C213 or C216 is set, and
                        // otherwise true only for the 私道 label in C37. This mirrors the J1/J2/J3
                        // split in JyokenPrint.
                        bool allblank_ = (rec.C221 == string.Empty && rec.C222 == string.Empty && rec.C223 == string.Empty && rec.C224 == string.Empty && rec.C225 == 0);
                        if (!allblank_) break;
                        else if (rec.C212 != string.Empty || rec.C213 != string.Empty || rec.C216 != 0)
                        {
                            return true;
                        }
                        else
                        {
                            if (rec.C37 == "私\u3000\u3000\u3000\u3000道") return true;//私道
                            break;
                        }
                    case "HTOTI1_D_1_C216":
                        // True when any of C212, C213 or C216 is set.
                        if (rec.C212 != string.Empty || rec.C213 != string.Empty || rec.C216 != 0) return true;
                        break;
                    default:
                        break;
                }
                return false;
            }
        }
        private class DrawHTOTI2 : SozokuDrawClass
        {
            public DrawHTOTI2(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // Only the print callback is hooked, so this sheet has no JyokenZero handler.
                this.onJudgeJyoken += new DrawClass.judgeJyoken(this.JyokenPrint);
            }
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                DB.HTOTI11Row rec = (DB.HTOTI11Row)this.DataRows[0][recno_];
                // Starts false, so any 個別判定要素 not listed below hides the field.
                bool IsPrint = false;
                switch (outrec_.FieldName.ToString())
                {
                    //補正係数印刷項目
                    case "PRINT_WariaiTitle":
                    case "PRINT_WariaiData":
                        // Each code has its own gate: C304 needs C302 nonzero, C335 needs C331
                        // zero, and C345 needs C341 zero.
                        switch (outrec_.Jyoken.個別判定要素)
                        {
                            case "C304":
                                IsPrint = rec.C302 != 0; break;
                            case "C335":
                                IsPrint = rec.C331 == 0; break;
                            case "C345":
                                IsPrint = rec.C341 == 0; break;
                        }
                        if (IsPrint)
                        {
                            // Both C29 and C30 must parse to nonzero decimals. The title then
                            // simply stays visible, while the data field's text becomes the two
                            // values, each passed through StringWariai and joined by a full-width
                            // slash.
                            if (SozokuUtility.StringToDecimal(rec.C29) * SozokuUtility.StringToDecimal(rec.C30) != 0)
                            {
                                if (outrec_.FieldName.ToString() == "PRINT_WariaiData")
                                {
                                    //筆数が１つでも割合を表示させる
                                    outrec_.Text[0] = SozokuUtility.StringWariai(rec.C29) + "／" + SozokuUtility.StringWariai(rec.C30);
                                }
                            }
                            else outrec_.IsPrint = false;                          
                        }
                        else outrec_.IsPrint = false;
                        break;
                    case "HTOTI2_D_1_C372":
                    case "HTOTI2_D_1_C432":
                        // The text of C372 and C432 goes through ConvertForTategaki before
                        // printing; other fields keep their text.
                        outrec_.Text[0] = PrintSozokuCommonCls.ConvertForTategaki(outrec_.Text[0]);
                        break;
                    default:
                        break;
                }
            }
        }
        private class DrawHTOTI3 : SozokuDrawClass
        {
            public DrawHTOTI3(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJudgeJyoken += new DrawClass.judgeJyoken(this.JyokenPrint);
            }
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                decimal money;
                switch (outrec_.FieldName.ToString())
                {
                    //被相続人の持分に相当する金額
                    case "HTOTI3_D_1_C643":
                    case "HTOTI3_D_1_C644":
                    case "HTOTI3_D_1_C653":
                    case "HTOTI3_D_1_C654":
                        // The value is read from the row by the field's column and unboxed as
                        // decimal. Zero leaves the text untouched; nonzero gets separators and two
                        // to four decimals, so 1234567.5 prints as 1,234,567.50.
                        money = (decimal)this.DataRows[0][recno_][outrec_.FieldName.Column];
                        if (money != 0) outrec_.Text[0] = ((decimal)this.DataRows[0][recno_][outrec_.FieldName.Column]).ToString("##,###,##0.00##");
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
