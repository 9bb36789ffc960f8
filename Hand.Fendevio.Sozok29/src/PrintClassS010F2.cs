/*
 * Prints S010F21 rows four to a page, counting pages after empty rows are trimmed. The constructor
 * names the table and sort column, and SetSelectedItems() fills the rows through the base class
 * and sets MaxPageNo. The list overload keeps only the pages holding a match for each column/value
 * pair, then recounts. The nested DrawS010F2 shapes single fields: a hyphen for the C311 field,
 * the institution name chosen from C251 or C252, and forced printing of C251 for some categories.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 諸費（他金融機関）
    /// </summary>
    internal class PrintClassS010F2 : SozokuPrintClass
    {
        #region フィールド
        /// <summary>
        /// 一ページの行数
        /// </summary>
        private int ROWNUM_PERPAGE = 4;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 諸費（他金融機関）を取り扱います。
        /// </summary>
        /// <param name="id_">出力するフローシートのIDを指定。</param>
        /// <param name="dm_">印刷するデータが格納されているDataManager</param>
        public PrintClassS010F2(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // DLL印刷クラスを追加
            this.drawClasses.Add(new DrawS010F2(id_, "SozokPrn29.dll", dm_));

            // テーブルを指定
            this.DBID = "S010F21";
            // DBID also names the table passed to TrimEmptyRow in SetSelectedItems().
            this.SortCol = "VIEWIDX";
        }
        #endregion

        #region SetSelectedItems()
        /// <summary>
        /// スプレッドデータベースから印刷する際に、
        /// データベースの照合を行い印刷クラスにてデータベースを抽出する。
        /// 
        /// 設定内容は、以下の通り
        /// ・ページ数の算出
        /// </summary>
        public override void SetSelectedItems()
        {
            //親クラスを呼ぶ
            base.SetSelectedItems();

            //空白判定
            int _i = PrintSozokuCommonCls.TrimEmptyRow(
                ref ((SozokuDrawClass)this.DrawClasses[0]).DataRows[0]
                , this.DataManager.T.Tables[this.DBID]
                , new string[] { "C1" });

            //ページ判定
            int _p = 0;
            if (_i > 0)
            {
                // Ceiling division with a minimum of one page: 5 rows give (5 + 3) / 4 = 2 pages,
                // and 0 rows give 1.
                _p = (_i + (this.ROWNUM_PERPAGE - 1)) / this.ROWNUM_PERPAGE;
            }
            else
            {
                _p = 1;
            }
            ((SozokuDrawClass)base.DrawClasses[0]).MaxPageNo = _p;
        }
        #endregion

        #region SetSelectedItems( List )(string columnNameList_, int valueList_)
        /// <summary>
        /// スプレッドデータベースから印刷する際に、
        /// データベースの照合を行い印刷クラスにてデータベースを抽出する。
        /// 
        /// 設定内容は、以下の通り
        ///・条件に合致する明細のページ数をチェック
        /// </summary>
        /// <param name="columnNameList_">検索対象のカラム</param>
        /// <param name="valueList_">条件データ</param>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            //リストがない場合は、印刷なし
            if (columnNameList_.Count <= 0)
            {
                // No columns means the current rows and page count are left as they are.
                return;
            }

            //印刷内容更新
            this.SetSelectedItems();

            //印刷対象のレコードリスト
            List<DB.S010F21Row> _recList = new List<DB.S010F21Row>();
            // A row that is not a typed S010F21Row becomes a null entry through the as cast.
            foreach (DataRow dr in ((DrawClass)this.DrawClasses[0]).DataRows[0])
            {
                _recList.Add(dr as DB.S010F21Row);
            }

            //印刷対象のページリスト（印刷を行なうページ）
            List<int> _pageList = new List<int>();

            //すべて取得
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                // Any "=" is stripped from the column name, so "C1=" and "C1" select the same
                // column.
                string _col = ((string)columnNameList_[i]).Replace("=", "");
                int _val = (int)valueList_[i];

                //印刷データ一覧で回す
                for (int j = 0; j < _recList.Count; j++)
                {
                    // Only the first matching row per pair counts: its page j / 4 + 1 is recorded
                    // once, and the search stops there whether or not that page was already
                    // listed.
                    if ((int)_recList[j][_col] == _val)
                    {
                        //同一ページ対策（2以上あるとき）
                        if (_pageList.IndexOf((j / ROWNUM_PERPAGE) + 1) >= 0)
                        {
                            break;
                        }
                        //ページリストに[ページ]を追加
                        _pageList.Add((j / ROWNUM_PERPAGE) + 1);
                        break;
                    }
                }
            }

            //印刷対象外レコードの削除（条件外の明細削除処理）
            for (int i = ((SozokuDrawClass)base.DrawClasses[0]).MaxPageNo; i > 0; i--)
            {
                //条件外ページ
                if (_pageList.IndexOf(i) < 0)
                {
                    //該当ページのデータ削除
                    for (int j = ROWNUM_PERPAGE - 1; j >= 0; j--)
                    {
                        // Pages run from last to first and rows within a page from last to first,
                        // so removals never shift indexes still to be visited; indexes past the
                        // list end are skipped. With 10 rows and a match at index 5, indexes 9, 8
                        // and 3 to 0 go, leaving rows 4 to 7.
                        if ((i - 1) * ROWNUM_PERPAGE + j < _recList.Count)
                        {
                            _recList.RemoveAt((i - 1) * ROWNUM_PERPAGE + j);
                        }
                    }
                }
            }

            //データベース更新
            ((SozokuDrawClass)base.DrawClasses[0]).DataRows[0] = _recList.ToArray();

            //ページ判定
            int _count = ((SozokuDrawClass)base.DrawClasses[0]).DataRows[0].Length;
            int _p = 0;
            // Same ceiling rule as SetSelectedItems(), applied to the kept rows.
            if (_count > 0)
            {
                _p = (_count + (this.ROWNUM_PERPAGE - 1)) / this.ROWNUM_PERPAGE;
            }
            else
            {
                _p = 1;
            }
            //ページ数更新
            ((SozokuDrawClass)base.DrawClasses[0]).MaxPageNo = _p;


        }
        #endregion

        #region DrawS010F2
        /// <summary>
        /// 諸費（他金融機関）の印刷クラス
        /// </summary>
        private class DrawS010F2 : SozokuDrawClass
        {
            #region コンストラクタ
            /// <summary>
            /// 諸費（他金融機関）を印刷するための
            /// 印刷クラスのインスタンスを初期化します。
            /// 処理としては、印刷FWの印刷処理メソッドの読込を行います。
            /// </summary>
            /// <param name="id_">出力するフローシートのID。
            /// 例えば、印刷処理コードは"CX9100F"，印刷プログラムは"CX9100Fcls"の場合
            /// "CX9100F"と指定。</param>
            /// <param name="printdll_">固有印刷DLL</param>
            /// <param name="dm_">印刷DLLに渡されるデータが格納されているDataManager</param>
            public DrawS010F2(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                //諸費（他金融機関）の条件付印刷処理
                onJudgeJyoken += new judgeJyoken(JyokenPrint);
            }
            #endregion

            #region OnDataManager(ref OutRecClass outrec_, int recno_)
            /// <summary>
            /// 印字データをセットする。
            /// </summary>
            /// <param name="outrec_">印刷ファイル 1要素の情報</param>
            /// <param name="recno_">印刷するレコード番号</param>
            public override void OnDataManager(ref OutRecClass outrec_, int recno_)
            {
                // The base fills the field first, so the check below can only turn printing on.
                base.OnDataManager(ref outrec_, recno_);

                try
                {
                    //フィールドへの入り方は左上から右下となることを利用
                    //<取扱機関名>行を印刷後、 、次のフィールドに<その他区分＋口座番号>がきても印刷させる
                    if (outrec_.FieldName.ToString() == "S010F2_D_1_C251")
                    {
                        // For C251 with the "その他" condition, printing is forced when the row's
                        // C251 is one of the four listed categories.
                        if (outrec_.Jyoken.個別判定要素 == "その他")
                        {
                            DB.S010F21Row _row = (DB.S010F21Row)DataRows[0][recno_];
                            switch (_row.C251)
                            {
                                case "通知":
                                case "別段":
                                case "貯蓄":
                                case "その他":
                                    outrec_.IsPrint = true;
                                    break;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            #endregion

            #region JyokenPrint(ref OutRecClass outrec_, DataManager dm_,int recno_)
            /// <summary>
            /// 条件付印刷を設定する
            /// </summary>
            /// <param name="outrec_">印刷ファイル 1要素の情報</param>
            /// <param name="dm_">DataManagerのインスタンス</param>
            /// <param name="recno_">レコード番号</param>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                try
                {
                    // The record number indexes DataRows[0] directly; a row that is not S010F21Row
                    // throws and leaves the field as it was.
                    DB.S010F21Row _row = (DB.S010F21Row)DataRows[0][recno_];

                    //項目名の場合の分岐処理
                    switch (((string)outrec_.FieldName.ToString()))
                    {
                        //フリガナの印刷設定
                        #region FieldName.C311の設定
                        //貴行預金口座情報のフリガナ
                        case "S010F2_D_1_C311":
                            // Prints a single hyphen when C311 or C312 has text, and hides the
                            // field otherwise.
                            if (_row.C311 != string.Empty || _row.C312 != string.Empty)
                            {
                                outrec_.Text[0] = "-";
                            }
                            else
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        #endregion

                        //取扱機関名の設定
                        #region FieldName.C252の設定
                        case "S010F2_D_1_C252":
                            string _naiyou = "";
                            // The three fixed categories print their own name, "その他" prints the
                            // free text in C252, and any other value prints an empty string.
                            switch (_row.C251)
                            {
                                case "通知": _naiyou = _row.C251; break;
                                case "別段": _naiyou = _row.C251; break;
                                case "貯蓄": _naiyou = _row.C251; break;
                                case "その他": _naiyou = _row.C252; break;
                            }
                            outrec_.Text[0] = _naiyou;
                            break;
                        #endregion
                    }
                }
                catch { }
            }
            #endregion
        } //class DrawS010F2
        #endregion
    }
}
