/*
 * Prints a form for each individual heir that is marked for creation. The constructor registers a
 * single DrawKSB010 and sets DBID to KSB0101. SetSelectedItems runs each selected filter against
 * KTOKUT1 rows whose C19 is '作成する'. For each match it builds a pair of conditions and hands the
 * pairs to the base SetSelectedItems with C4 as the sort key. The draw class rewrites
 * tax-accountant, heir-number and setting-dependent fields as each one is printed.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DB = Hand.Fendevio.Sozok29.DB;
using Hand.Fendevio.Sozok29;
using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 税理士事務所（KSB010　税理士法第33条の２の書面）
    /// </summary>
    class PrintKSB010 : SozokuPrintClass
    {
        /// <summary>
        /// PrintKSB010クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="id_">DrawClass ID</param>
        /// <param name="dm_">DataManager</param>
        public PrintKSB010(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            drawClasses.Add(new DrawKSB010(id_, "SozokPrn29.dll", dm_));
            DBID = "KSB0101";
        }

        /// <summary>
        /// 印刷対象の選択リストを設定します。
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            //KTOKUT1とKSB0101リストを作る
            List<string> NameList1 = new List<string>();
            // The four lists are parallel: at each index, "C2=" with a KTOKUT1 C3 is paired with
            // "C3=" with the same row's C2.
            List<int> ValueList1 = new List<int>();
            List<string> NameList2 = new List<string>();
            List<int> ValueList2 = new List<int>();

            // For example, a KTOKUT1 row with C2=4 and C3=1 adds "C2=" with 1 and "C3=" with 4.
            MakeTargetList(columnNameList_, valueList_,
                ref NameList1, ref ValueList1, ref NameList2, ref ValueList2);

            // When no KTOKUT1 row matches, the base method is not called, and no records are
            // selected.
            if (NameList1.Count > 0)
            {
                //帳票処理クラスで追加
                base.SetSelectedItems(NameList1, ValueList1, NameList2, ValueList2, "C4");
            }
        }

        /// <summary>
        /// 作成する個別人のみ印刷するための処理
        /// </summary>
        /// <param name="columnNameList_">対象のカラム</param>
        /// <param name="valueList_">対象の列のC2値集合</param>
        /// <param name="NameList1_">条件カラム名（"C2="）</param>
        /// <param name="ValueList1_">KTOKUT1のC3値</param>
        /// <param name="NameList2_">条件カラム名（"C3="）</param>
        /// <param name="ValueList2_">KTOKUT1のC2値</param>
        private void MakeTargetList(List<string> columnNameList_, List<int> valueList_, 
            ref List<string> NameList1_, ref List<int> ValueList1_, ref List<string> NameList2_, ref List<int> ValueList2_)
        {
            // An exception ends the loop silently. Entries added before it stay in the lists and
            // are still printed.
            try
            {
                for (int i = 0; i < columnNameList_.Count; i++)
                {
                    // The caller's column name must carry its operator, because it is joined to
                    // the value and to the C19 condition, e.g. "C3=1 AND C19='作成する'".
                    DB.KTOKUT1Row[] rows = (DB.KTOKUT1Row[])DataManager.T.Tables["KTOKUT1"].Select(columnNameList_[i] + valueList_[i] + " AND C19='作成する'");

                    //個別ワーキング作成C2のリスト
                    foreach (DB.KTOKUT1Row row in rows)
                    {
                        NameList1_.Add("C2=");
                        ValueList1_.Add(row.C3);
                        NameList2_.Add("C3=");
                        ValueList2_.Add(row.C2);
                    }
                }
            }
            catch { }
        }

        // binding招く（他所で利用するかどうかわからないが一応競合させません）
        private class DrawKSB010 : SozokuDrawClass
        {
            /// <summary>
            /// DrawKSB010 クラスのインスタンスを初期化します
            /// </summary>
            /// <param name="id_">呼出しID</param>
            /// <param name="printdll_">使用帳票DLL名</param>
            /// <param name="dm_">MHLDataManager</param>
            public DrawKSB010(string id_, string printdll_, Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // 印刷条件判定
                onJudgeJyoken += new DrawClass.judgeJyoken(JyokenPrint);
                // 行番号取得
                onDataRowNo += new DataRowNo(GetDataRowNo);
            }

            /// 印刷条件有り時の項目印字前処理を定義
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                try
                {
                    string wkstring = outrec_.FieldName.ToString();

                    switch (outrec_.FieldName.ToString())
                    {
                        case "X_ZEIRISHINM": //税理士の氏名
                        case "X_ZEIRISHITYOKUSETUZYUNIN":
                        case "X_ZEIRISHIKATAGAKI":
                        case "X_ZEIRISHIJIMUSYONM": //事務所名
                            // The visibility of the name and office fields is whatever
                            // PrintSozokuCommonCls.IsPrintZeirishi returns for the Zouyo print
                            // pattern.
                            outrec_.IsPrint = PrintSozokuCommonCls.IsPrintZeirishi(outrec_, true, PrintSozokuCommonCls.GetZeirishiPrintPattern_1or2or34_Zouyo());
                            break;
                        case "X_ZEIRISHITELtel1":
                        case "X_ZEIRISHITELtel2":
                        case "X_ZEIRISHITELtel3":
                            outrec_.IsPrint = PrintSozokuCommonCls.IsPrintZeirishi(outrec_, true, PrintSozokuCommonCls.GetZeirishiPrintPattern_1or2or34_Zouyo());
                            // The middle part of the phone number is hidden even when allowed if
                            // its DataManager value is empty and the field's condition marks it as
                            // having no entity.
                            if (outrec_.IsPrint && wkstring == "X_ZEIRISHITELtel2" && this.DataManager["X_ZEIRISHITELtel2"].S == string.Empty &&
                                outrec_.Jyoken.実体なし)
                            {
                                outrec_.IsPrint = false;    //空欄
                            }

                            break;

                        case "KSB010_D_1_C113": // 相続人番号
                            // The current record's C114 is appended to the text already in the
                            // field, not substituted for it.
                            outrec_.Text[0] += ((DB.KSB0101Row)this.DataRows[0][recno_]).C114;
                            break;

                        case "KSB010_D_1_C16":
                        case "KSB010_D_1_C17":
                            //設定により印字しない
                            if (!ConfigManager.GetInstance().Setting.SozokSetting.IsTPZ1_1_2)
                            {
                                outrec_.IsPrint = false;    //空欄
                            }
                            break;
                    }
                }
                catch { }
            }
        }
    }
}
