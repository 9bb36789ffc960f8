/*
 * Defines two print jobs that pass a DataSet table to the print library: one prints the selected
 * folder together with its rows, and one prints a log list. Each outer PrintClass builds one
 * nested DrawClass and sets its TargetFlags to 1. That DrawClass derives the page count from the
 * row count and stores every row of the table as its single row set. It also hooks a per-field
 * handler that the library calls to fill in or adjust text. Neither job sets any header text, and
 * each footer prints the current and total page numbers, centred.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;


namespace Hand.Fendevio.Sozok29
{
    class PrintClassKanri
    {
        public PrintClassKanri()
        {
        }

        public class PrintDATLST : PrintClass
        {
            public DataSet datasetManager;

            public PrintDATLST(string id_, DataSet ds_)
                : base(id_, ds_)
            {
                // The draw class must be added first, because the next line reaches it as element
                // 0 of drawClasses.
                base.drawClasses.Add(new DrawDATLST(id_, "SozokPrn29.dll", ds_));
                ((DrawClass)base.drawClasses[0]).TargetFlags = 1;
            }

            private class DrawDATLST : DrawClass
            {
                public DrawDATLST(string id_, string printdll_, DataSet ds_)
                    : base(id_, printdll_, ds_)
                {
                    //1ページごとの印刷データ数を指定して、必要印刷ページ数を算出
                    int rowPerPage = 30;
                    // Rows come from the table named by id_. With 30 rows to a page the count
                    // rounds up, so 31 rows give (31 + 29) / 30 = 2 pages. With no rows, MaxPageNo
                    // keeps whatever value the base class gave it.
                    int nKosu = ds_.Tables[id_].Rows.Count;
                    if (nKosu > 0)
                    {
                        base.MaxPageNo = (nKosu + (rowPerPage - 1)) / (rowPerPage);
                    }

                    // There is a single row set, holding all rows of the table in table order,
                    // because Select() is called without a filter.
                    base.DataRows = new DataRow[1][];
                    base.DataRows[0] = ds_.Tables[id_].Select();

                    onJudgeJyoken += new judgeJyoken(JokenPrint);
                }

                private void JokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
                {
                    // Only the folder field is changed here. Every other field keeps the text the
                    // library supplied.
                    switch (outrec_.FieldName.ToString())
                    {
                        case "DATLST_Folder":
                            outrec_.Text[0] = Utility.GetEllipsisString(ConfigManager.GetInstance().Setting.SelectDirectory, 100);
                            // The font stretch depends on the Shift_JIS byte length of the
                            // shortened folder text: under 300 bytes gives 1.2, 300 to 399 bytes
                            // gives 1.0, and 400 or more gives 0.85.
                            int byteCount = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(outrec_.Text[0]);
                            if (byteCount < 300)
                            {
                                outrec_.Stretch = 1.2f;
                            }
                            else if (byteCount < 400)
                            {
                                outrec_.Stretch = 1f;
                            }
                            else
                            {
                                outrec_.Stretch = 0.85f;
                            }
                            break;
                        default:
                            break;
                    }
                }

                override protected bool DrawHeader(ref OutRecClass outrec_)
                {
                    // Returns false for every header record without setting any text, while the
                    // footer below sets its text and returns true.
                    return false;
                }

                override protected bool DrawFooter(ref OutRecClass outrec_)
                {
                    //フッター
                    outrec_.Position.Alignment |= StringAlignment.Center;
                    // The page number prints as current/total, so page 2 of 3 reads 2/3. It is
                    // centred by the alignment flag added on the line above.
                    outrec_.Text[0] = String.Format("{0}/{1}", CurPageNo, MaxPageNo);
                    return true;
                }
            }
        }

        public class PrintLOGLST : PrintClass
        {
            public DataSet datasetManager;

            public PrintLOGLST(string id_, DataSet ds_)
                : base(id_, ds_)
            {
                base.drawClasses.Add(new DrawLOGLST(id_, "SozokPrn29.dll", ds_));
                ((DrawClass)base.drawClasses[0]).TargetFlags = 1;
            }

            private class DrawLOGLST : DrawClass
            {
                public DrawLOGLST(string id_, string printdll_, DataSet ds_)
                    : base(id_, printdll_, ds_)
                {
                    //1ページごとの印刷データ数を指定して、必要印刷ページ数を算出
                    int rowPerPage = 20;
                    // ログの一覧はログのライブラリの頁 (表 "Log") のまま渡されます
                    DataTable log = ds_.Tables[id_] ?? ds_.Tables["Log"];
                    // The table named id_ is used when it exists, and the table "Log" otherwise.
                    // At 20 rows to a page, 45 rows give (45 + 19) / 20 = 3 pages.
                    int nKosu = log.Rows.Count;
                    if (nKosu > 0)
                    {
                        base.MaxPageNo = (nKosu + (rowPerPage - 1)) / (rowPerPage);
                    }

                    base.DataRows = new DataRow[1][];
                    // All rows of the chosen table, unfiltered, form the single row set that the
                    // INDEX case below checks recno_ against.
                    base.DataRows[0] = log.Select();

                    onJudgeJyoken += new judgeJyoken(JokenPrint);
                }

                private void JokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
                {
                    // Only the INDEX field is filled here. Unlike the other handlers, this switch
                    // is keyed on FieldName.要素１ rather than on FieldName.ToString().
                    switch (outrec_.FieldName.要素１)
                    {
                        case "INDEX":
                            // recno_ is zero-based, so the printed index starts at 1. Lines past the last row stay blank.
                            outrec_.Text[0] = recno_ < base.DataRows[0].Length ? (recno_ + 1).ToString() : string.Empty;
                            break;
                        default:
                            break;
                    }
                }

                override protected bool DrawHeader(ref OutRecClass outrec_)
                {
                    return false;
                }

                override protected bool DrawFooter(ref OutRecClass outrec_)
                {
                    //フッター
                    outrec_.Position.Alignment |= StringAlignment.Center;
                    // The footer works the same way as in the data list: the page is shown as
                    // current/total, for example 1/4, centred.
                    outrec_.Text[0] = String.Format("{0}/{1}", CurPageNo, MaxPageNo);
                    return true;
                }
            }
        }
    }
}
