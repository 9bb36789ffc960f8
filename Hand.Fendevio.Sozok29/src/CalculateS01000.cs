/*
 * Builds the detail lines and totals of one screen from the KSOZK11 work table, filling S010001
 * rows on every call and S010S01 rows as well when X_SHINKOKUKUBUN is not "確定". For each KSOZK11
 * line, four amounts are looked up through CalculateCommon by the line's C2 from S110001, S112002,
 * S130003 and S140002, and two derived columns are computed from them. The S010001 path first
 * calls ClearUserMeisai, which copies the current S010001 lines into the static ListS010001 and
 * resets surplus rows, then writes one row per line by VIEWIDX. The S010S01 path first calls
 * DeleteUserMeisai, then writes per-line rows and a C1 = 0 total row that takes the accumulated
 * sums.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
   /// <summary><para>01　　課税財産の明細</para></summary>
   /// <remarks>Sozok29.DLL — 01000.S01000</remarks>
   public class CalculateS01000 : Hand.Fendevio.Lambda.ICalculate
   {
      #region 構造体の宣言

      // ******************************************************************************
      // *     入力継続情報データの明細部の付加情報を纏める為の構造体                     * 
      // ******************************************************************************

      public struct StrS010001
      {

         /// <summary>
         /// Each field receives the same-named S010001 column when ClearUserMeisai copies a row.
         /// </summary>
         public int              C1;         // 種　類
         public int              C2;         // 細　目
         public byte           A_C204;       // Ａ／Ｂ／Ｃ
         public decimal         C204;        // 増減額
         public byte           A_C205;       // Ａ／Ｂ
         public decimal         C205;        // 加算金
      }

      #endregion

      #region 変数の定義

      /// <summary>
      /// Static, so it is shared by every instance. ClearUserMeisai sets it to null and rebuilds it
      /// on each call; it stays null when S010001 has no row with C1 other than 0.
      /// </summary>
      public static StrS010001[]    ListS010001;

      #endregion

      #region プロパティの定義

      /// <summary>62 集計対象画面名称</summary>
      public string FormName
      {
         // Fixed screen identifier returned regardless of data state.
         get { return "S01000"; }
      }

      #endregion
      #region メソッドの定義

      /// <summary><para>画面データの計算を行います</para></summary>
      /// <param name="D">画面のデータマネージャ</param>
      public void Calculate(DataManager D, System.EventArgs eventArgs_)
      {
         try
         {
            // **********************************************************************
            // *　確定画面は必ず最新のみなので、参照サイクル処理は不要。           * 
            // **********************************************************************

            if (D["X_SHINKOKUKUBUN"].S == "確定")
            {
               // In the "確定" case only the S010001 rows and the S01000_T_1_1_* totals are
               // produced.
               this.Calculate_Kakutei(D);
            }

            // **********************************************************************
            // *　修正画面の処理                                                      * 
            // **********************************************************************

            else
            { 
               // In every other case the S010001 rows are still rebuilt first, and then the
               // S010S01 rows are built by the next call.
               this.Calculate_Kakutei(D);
               this.Calculate_Syusei(D);

            }
         }
         catch ( System.Exception E_)
         {
            throw E_;
         }
      }

      /// <summary>確定の計算を行います</summary>
      private void Calculate_Kakutei(DataManager D)
      {
         try
         {
            // ******************************************************************************
            // *　S01000（課財　　入力ワーク）明細数分、計算データの作成　　　　　　       * 
            // ******************************************************************************

            // **********************************************************************
            // *  D............<< 課財　　計算ワーク >> 
            // *  S............<< 課財　　入力ワーク >>
            // **********************************************************************


            // ******************************************************************************
            // *　KSOZK11（課財　　計算ワーク）明細数分、入力データの作成　　　　　　       * 
            // ******************************************************************************

            object X_MAXVAL;
            // MAX runs over every KSOZK11 row, C1 = 0 included; on an empty table Compute yields
            // DBNull.
            X_MAXVAL = D.T.Tables["KSOZK11"].Compute("MAX(C1)", null);
            string X_STR;
            // With MAX(C1) = 5 the filter is "C1>5", so S010001 rows beyond the current line count
            // are reset; with DBNull every row with C1 > 0 matches.
            X_STR = X_MAXVAL is System.DBNull ? "C1>0" : "C1>" + X_MAXVAL.ToString();
            this.ClearUserMeisai(D, X_STR);

            // Running sums of the six columns over the detail lines, written to the screen totals
            // after the loop.
            decimal M_GK101, M_GK102, M_GK103, M_GK104, M_GK105, M_GK106;
            M_GK101 = M_GK102 = M_GK103 = M_GK104 = M_GK105 = M_GK106 = 0;

            DB.KSOZK11Row   L1;
            DB.S010001Row   L2;
            DataRow[]       DW_Meisai;

            // Only detail lines (C1 <> 0), ascending by C1, so the i-th line maps to VIEWIDX i +
            // 1.
            DW_Meisai = D.T.Tables["KSOZK11"].Select("C1<>0", "C1");
            for( int i =0; i <DW_Meisai.Length; i ++)
            {
               // ********************************************************************************
               // *  入力継続情報データの請求人明細部分の付加情報を作成している 　　　　　 * 
               // ********************************************************************************

               L1 = DW_Meisai[i] as DB.KSOZK11Row;
               // The third line (i = 2) is written to the S010001 row with VIEWIDX 3, which is
               // created if absent.
               L2 = this.IsS010001Row(D, i + 1);

               L2.C1          = L1.C1;
               L2.C2          = L1.C2;
               L2.C3          = L1.C11;
               // F1 is true exactly when C39 is zero.
               L2.F1          = L1.C39 == 0 ? true : false;

               // When a lookup returns null the amount is 0; each lookup is called a second time
               // to read the column.
               L2.C101        = CalculateCommon.IsS110001Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS110001Row(D, L1.C2).C13;
               L2.C102        = CalculateCommon.IsS112002Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS112002Row(D, L1.C2).C11;
               L2.C103        = CalculateCommon.IsS130003Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS130003Row(D, L1.C2).C19;
               // Example: 100 + 50 - 200 = -50 becomes 0, while 100 + 50 - 30 = 120 stays 120.
               L2.C104        = Utility.NegativeToZero(L2.C101 + L2.C102 - L2.C103);
               L2.C105        = CalculateCommon.IsS140002Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS140002Row(D, L1.C2).C11;
               // C106 is Utility.RoundDown of C104 + C105 with argument 3, computed per line; the
               // totals below add these per-line results.
               L2.C106        = Utility.RoundDown(L2.C104 + L2.C105, 3);

               M_GK101 += L2.C101;
               M_GK102 += L2.C102;
               M_GK103 += L2.C103;
               M_GK104 += L2.C104;
               M_GK105 += L2.C105;
               M_GK106 += L2.C106;
            }
            // Screen total items receive the sums of all detail lines; with no lines they receive
            // 0.
            D["S01000_T_1_1_1"].C = M_GK101;
            D["S01000_T_1_1_2"].C = M_GK102;
            D["S01000_T_1_1_3"].C = M_GK103;
            D["S01000_T_1_1_4"].C = M_GK104;
            D["S01000_T_1_1_5"].C = M_GK105;
            D["S01000_T_1_1_6"].C = M_GK106;
         }
         catch ( System.Exception E_)
         {
            throw E_;
         }
      }

      /// <summary>初期化データの返還処理を行ないます</summary>
      private void ClearUserMeisai(DataManager D, string Where_)
      {
         // Cleared before the try so a call that finds no rows leaves it null rather than holding
         // the previous copy.
         CalculateS01000.ListS010001 = null;

         try
         {
            // ******************************************************************************
            //  更新されるものかそうでないかで、行の更新情報を変更する
            // ******************************************************************************

            DB.S010001Row   L1;
            DataRow[]   DW_Meisai;

            // Snapshot of every S010001 row that has a C1 value, taken before any row is reset
            // below.
            DW_Meisai = D.T.Tables["S010001"].Select("C1<>0");
            foreach (DataRow W_Row1 in DW_Meisai)
            {
               // *************************************************************************
               // *　更新行については、ID配列変数に格納しておく                           * 
               // *************************************************************************

               L1 = W_Row1 as DB.S010001Row;
               if (CalculateS01000.ListS010001 == null)
               {
                  CalculateS01000.ListS010001 = new StrS010001[1];
               }
               else
               {
                  // The receiver is evaluated before the argument, so the old array's contents are
                  // copied into a new array one element longer, which then replaces it.
                  CalculateS01000.ListS010001.CopyTo(CalculateS01000.ListS010001 = new
                        StrS010001[CalculateS01000.ListS010001.Length + 1], 0);
               }

               // The last slot of the grown array is the one for the current row.
               CalculateS01000.ListS010001[CalculateS01000.ListS010001.Length -1].C1
                        = L1.C1;
               CalculateS01000.ListS010001[CalculateS01000.ListS010001.Length -1].C2
                        = L1.C2;

               CalculateS01000.ListS010001[CalculateS01000.ListS010001.Length -1].A_C204
                        = L1.A_C204;
               CalculateS01000.ListS010001[CalculateS01000.ListS010001.Length -1].C204
                        = L1.C204;
               CalculateS01000.ListS010001[CalculateS01000.ListS010001.Length -1].A_C205
                        = L1.A_C205;
               CalculateS01000.ListS010001[CalculateS01000.ListS010001.Length -1].C205
                        = L1.C205;
            }

            // ******************************************************************************
            // *　行情報を初期化する    　　　　　　　　　　　　　　　　　　　　　　　　　* 
            // ******************************************************************************

            DW_Meisai = D.T.Tables["S010001"].Select(Where_ + " OR C1=0");
            foreach (DataRow W_Row1 in DW_Meisai)
            {
               L1 = W_Row1 as DB.S010001Row;

               L1.C1          = 0;
               L1.C2          = 0;
               L1.C3          = string.Empty;

               L1.C101        = 0;
               L1.C102        = 0;
               L1.C103        = 0;
               L1.C104        = 0;
               L1.C105        = 0;
               L1.C106        = 0;

               // Both selector columns reset to 1 while every amount and count column resets to 0.
               L1.A_C204      = 1;
               L1.C204        = 0;
               L1.A_C205      = 1;
               L1.C205        = 0;

               L1.C206        = 0;
               L1.C211        = 0;

               L1.C301        = 0;
               L1.C302        = 0;
               L1.C303        = 0;
               L1.C304        = 0;
               L1.C305        = 0;
               L1.C306        = 0;
               L1.C311        = 0;

               L1.C401        = 0;

               L1.C501        = 0;
               L1.C502        = 0;
               L1.C511        = 0;

               L1.C601        = 0;
               L1.C602        = 0;
               L1.C604        = 0;

               L1.C701        = 0;
               L1.C702        = 0;

               // F1 returns to false for reset rows, unlike rows filled by Calculate_Kakutei where
               // it follows C39.
               L1.F1          = false;
            }
         }
         catch ( System.Exception E_)
         {
            throw E_;
         }
      }

      ///<summary>唯一無二の条件により、S010001データ行を返します</summary>
      ///<param name="D">画面のデータマネージャ</param>
      ///<param name="VIEWIDX_">明細の行No</param>
      private DB.S010001Row IsS010001Row(DataManager D, int VIEWIDX_)
      {
         // Returns the S010001 row with the given VIEWIDX, adding a new one to the table when none
         // exists.
         DB.S010001Row L1 = null;
         DataRow[] DW_S010001;

         // Any exception is swallowed, and the method returns whatever L1 holds at that point,
         // which may be null.
         try
         {
            // When several rows share the VIEWIDX, the first returned by Select is used.
            DW_S010001 = D.T.Tables["S010001"].Select("VIEWIDX=" + VIEWIDX_.ToString());
            if (DW_S010001.Length == 0)
            {
               L1 = D.T.Tables["S010001"].NewRow() as DB.S010001Row;
               // VIEWIDX is set before Rows.Add, so the row enters the table already keyed.
               L1.VIEWIDX = VIEWIDX_;
               D.T.Tables["S010001"].Rows.Add(L1);
            }
            else
            {
               L1 = DW_S010001[0] as DB.S010001Row;
            }
          }
          catch {}
          // The caller writes directly into the returned row.
          return L1;
      }


      /// <summary>修正合計の計算を行います</summary>
      private void Calculate_Syusei(DataManager D)
      {
         // Builds or updates one S010S01 row per KSOZK11 row, C1 = 0 included, keyed by C2 through
         // CalculateCommon.IsS010S01Row.
         try
         {
            // ******************************************************************************
            // *　S01000（課財　　入力ワーク）明細数分、計算データの作成　　　　　　       * 
            // ******************************************************************************

            // **********************************************************************
            // *  D............<< 課財　　計算ワーク >> 
            // *  S............<< 課財　　入力ワーク >>
            // **********************************************************************

            // *******************************************************************
            // *  過去、修正済の情報が消えてしまい、同じ報告書に対して複数の
            // *  区分を選んだ時は、余分なデータが出来てしまっていた問題の対策
            // *******************************************************************
            this.DeleteUserMeisai(D);

            // *****************************************************
            // *　S010S01（課財　　入力ワーク）明細数分、新規作成　
            // *****************************************************

            object X_MAXVAL;
            // KSOZK11 line currently being copied; L2 is its matching S010S01 row.
            DB.KSOZK11Row   L1;
            DB.S010S01Row   L2;

            // Sums over the lines with C1 other than 0, consumed when the C1 = 0 row is reached.
            decimal SU101, SU102, SU103, SU104, SU105, SU106;

            SU101 = SU102 = SU103 = SU104 = SU105 = SU106 = 0;

            // Descending C1 puts the C1 = 0 row after every line with a positive C1, so the sums
            // are complete when the total row is written.
            foreach (DataRow W_Row1 in D.T.Tables["KSOZK11"].Select(string.Empty, "C1 DESC"))
            {
               L1 = W_Row1 as DB.KSOZK11Row;

               // *******************************************************
               // *  S010S01データ列を返します
               // *******************************************************
               L2 = CalculateCommon.IsS010S01Row(D, L1.C2);
               // With no row for this C2, a new one gets VIEWIDX max + 1, or 1 on an empty table:
               // existing maximum 4 gives 5.
               if ( L2 == null)
               {
                  L2 = D.T.Tables["S010S01"].NewRow() as DB.S010S01Row;

                  X_MAXVAL = D.T.Tables["S010S01"].Compute("MAX(VIEWIDX)", null);
                  // The object returned by Compute is unboxed with an int cast.
                  L2.VIEWIDX = X_MAXVAL is System.DBNull ? 1 : (int)X_MAXVAL + 1;

                  D.T.Tables["S010S01"].Rows.Add(L2);
               }

               // *******************************************************
               // *　更新可能が修正フラグとなっています
               // *******************************************************
               L2.C1          = L1.C1;
               L2.C2          = L1.C2;
               // The C1 = 0 row is labelled with the fixed total caption instead of the KSOZK11
               // C11 text.
               L2.C3          = L1.C1 == 0 ? "合　　計" : L1.C11;
               L2.F1          = L1.C39 == 0 ? true : false;

               // The total row takes the sums; C104 is clamped again and C106 rounded again on the
               // summed values.
               if (L1.C1 == 0)
               {
                  L2.C101     = SU101;
                  L2.C102     = SU102;
                  L2.C103     = SU103;
                  L2.C104     = Utility.NegativeToZero(SU104);
                  L2.C105     = SU105;
                  L2.C106     = Utility.RoundDown(SU106, 3);

               }
               else
               {
                  // Same per-line derivation as in Calculate_Kakutei, so both tables agree line by
                  // line.
                  L2.C101        = CalculateCommon.IsS110001Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS110001Row(D, L1.C2).C13;
                  L2.C102        = CalculateCommon.IsS112002Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS112002Row(D, L1.C2).C11;
                  L2.C103        = CalculateCommon.IsS130003Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS130003Row(D, L1.C2).C19;
                  L2.C104        = Utility.NegativeToZero(L2.C101 + L2.C102 - L2.C103);
                  L2.C105        = CalculateCommon.IsS140002Row(D, L1.C2) == null ? 0 : CalculateCommon.IsS140002Row(D, L1.C2).C11;
                  L2.C106        = Utility.RoundDown(L2.C104 + L2.C105, 3);

                  // Only lines with C1 other than 0 are summed, so the total row never adds into
                  // itself.
                  SU101 += L2.C101;
                  SU102 += L2.C102;
                  SU103 += L2.C103;
                  SU104 += L2.C104;
                  SU105 += L2.C105;
                  SU106 += L2.C106;
               }
            }
         }
         catch ( System.Exception E_)
         {
            throw E_;
         }
      }


      /// <summary>合計用課財計算ワークに登録されている細目の情報を
      /// 入力ワーク（画面の状態に反映された）にあるかどうかをチェック</summary>
      private void DeleteUserMeisai(DataManager D)
      {
         // Builds a filter that matches S010S01 rows whose C2 is not present in any KSOZK11 line
         // and passes it on.
         try
         {
            // *******************************************************
            // *　課財計算ワークと入力ワークの行を照合する文字列を作る
            // *******************************************************

            string W_WHERE = "C1<>0";
            DB.KSOZK11Row L1 = null;

            DataRow[] DW_KSOZK11;
            // Only KSOZK11 lines with C1 other than 0 contribute C2 values to the filter.
            DW_KSOZK11 = D.T.Tables["KSOZK11"].Select("C1<>0");
            foreach (DataRow W_Row in DW_KSOZK11)
            {
               L1 = W_Row as DB.KSOZK11Row;
               // Example: lines with C2 = 3 and C2 = 7 give "C1<>0 AND C2<>3 AND C2<>7".
               W_WHERE += W_WHERE == string.Empty ? "C2<>" + L1.C2.ToString() : " AND C2<>" + L1.C2.ToString();
            }

            // The finished filter is handed to CalculateDefault.DeleteInitDBRows together with the
            // S010S01 table name.
            CalculateDefault.DeleteInitDBRows(D, "S010S01", W_WHERE);
         }
         catch (System.Exception E_)
         {
            throw E_;
         }
      }
      #endregion
   }
}
