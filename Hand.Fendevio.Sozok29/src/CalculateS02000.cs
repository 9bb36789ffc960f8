/*
 * Fills the S02000 cells and the S020001 detail rows. Calculate copies one amount from
 * S01000_T_1_1_6 or S010S01.C106, and a second from S03000_T_1_1_6 or S030S01.C106, depending on
 * X_SHINKOKUKUBUN; it reads S03000_T_1_1_6 as CalculateS03000 last left it. It subtracts a figure
 * based on the count of KSOZK11 rows with F1 true from each amount. It then shares each remainder
 * over the KSOZK11 rows with F2 true by the ratio C30 over C31, storing the shares in S020001 rows
 * found or created by VIEWIDX. Each share goes through SozokCommonCls.基となる税額一般, and the results
 * are totalled.
 */
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DBInterface;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateS02000 : ICalculate
    {

        #region ICalculate メンバ

        public string FormName
        {
            get { return "S02000"; }
        }

        public void Calculate(DataManager D, System.EventArgs eventArgs_)
        {
            object Compute_ = null;
            int ListCount = 0;
            decimal TOTAL_C14 = 0;
            decimal TOTAL_C15 = 0;
            DB.KSOZK11Row KSOZK11Row_ = null;
            DB.S020001Row S020001Row_ = null;
            DataRow[] RowList_ = null;  
           
            try
            {
                Compute_ = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
                // ListCount is the number of KSOZK11 rows with C39=0; when it is 0 the second
                // amount below is forced to 0.
                ListCount = (Compute_ is System.DBNull) ? 0 : (int)Compute_;

                //相続開始を「１１／相続財産」へコピー
                D["S02000_T_1_1_1"].C = D["X_SHINKOKUKUBUN"].S == "確定" ? D["S01000_T_1_1_6"].C : CalculateCommon.IsS010S01Row(D) == null ? 0 : CalculateCommon.IsS010S01Row(D).C106;

                //修正の相続開始を「１１／相続財産」へコピー （２つ目のテーブルを使っている -No.459-）
                D["S02000_T_1_1_2"].C = ListCount == 0 ? 0 : D["X_SHINKOKUKUBUN"].S == "確定" ? D["S03000_T_1_1_6"].C : CalculateCommon.IsS030S01Row(D) == null ? 0 : CalculateCommon.IsS030S01Row(D).C106;

                D["S02000_T_1_2_1"].C = 3000;
                D["S02000_T_1_2_2"].C = 600;
                Compute_ = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "F1=true");
                D["S02000_T_1_2_3"].I = (Compute_ is System.DBNull) ? 0 : (int)Compute_;
                // Example: with 3 KSOZK11 rows having F1 true, T_1_2_4 is 3000 + 600 × 3 = 4800.
                D["S02000_T_1_2_4"].C = D["S02000_T_1_2_1"].C + (D["S02000_T_1_2_2"].C * D["S02000_T_1_2_3"].C);
                // The product with 10000 is subtracted; e.g. 50,000,000 − 4800 × 10000 =
                // 2,000,000, which is then passed through Utility.NegativeToZero.
                D["S02000_T_1_3_1"].C = Utility.NegativeToZero(D["S02000_T_1_1_1"].C - (D["S02000_T_1_2_4"].C * 10000));
                D["S02000_T_1_3_2"].C = Utility.NegativeToZero(D["S02000_T_1_1_2"].C - (D["S02000_T_1_2_4"].C * 10000));

                // Existing rows are zeroed but not removed; the rows below are reused by VIEWIDX,
                // so rows beyond the current count remain as zeroed rows.
                ClearUserMeisai(D);

                RowList_ = D.T.Tables["KSOZK11"].Select("C1<>0 AND F2=true", "C1");//機能０を除く
                // With no KSOZK11 row having C1<>0 and F2 true, a single row at VIEWIDX 1 takes
                // the whole first amount and the second side is 0.
                if (RowList_.Length == 0)
                {
                    S020001Row_ = IsS020001Row(D, 1);
                    S020001Row_.C1 = 0;
                    S020001Row_.C2 = 0;
                    S020001Row_.C3 = string.Empty;
                    S020001Row_.C10 = string.Empty;
                    S020001Row_.C11 = 0;
                    S020001Row_.C12 = 0;

                    S020001Row_.C13 = D["S02000_T_1_3_1"].C; //・基となる税額（Ａ）
                    S020001Row_.C14 = SozokCommonCls.基となる税額一般(S020001Row_.C13, D["X_SOZOKUDAYyy"].I);
                    TOTAL_C14 = S020001Row_.C14;

                    S020001Row_.C15 = 0; //・基となる税額（Ｂ）
                    S020001Row_.C16 = 0;
                    TOTAL_C15 = 0;
                }
                else
                {
                  
                    for (int I = 0; I < RowList_.Length; I++)
                    {
                        KSOZK11Row_ = RowList_[I] as DB.KSOZK11Row;

                        // Rows are numbered 1 to n in VIEWIDX following the C1 order of the
                        // selection.
                        S020001Row_ = IsS020001Row(D, I + 1);
                        S020001Row_.C1 = KSOZK11Row_.C1;
                        S020001Row_.C2 = KSOZK11Row_.C2;
                        S020001Row_.C3 = KSOZK11Row_.C11;
                        S020001Row_.C10 = KSOZK11Row_.C26;
                        S020001Row_.C11 = KSOZK11Row_.C30;
                        // C11 over C12 is the share used next; e.g. T_1_3_1 2,000,000 with C11 1
                        // and C12 2 gives 1,000,000 before Utility.RoundDown with 3, and a C12 of
                        // 0 gives 0 without dividing.
                        S020001Row_.C12 = KSOZK11Row_.C31;

                        //・基となる税額（Ａ）
                        S020001Row_.C13 = (S020001Row_.C12 == 0) ? 0 :
                            Utility.RoundDown(D["S02000_T_1_3_1"].C * S020001Row_.C11 / S020001Row_.C12, 3);
                        S020001Row_.C14 = SozokCommonCls.基となる税額一般(S020001Row_.C13, D["X_SOZOKUDAYyy"].I);
                        //・基となる税額（Ｂ）
                        S020001Row_.C15 = (S020001Row_.C12 == 0) ? 0 :
                            Utility.RoundDown(D["S02000_T_1_3_2"].C * S020001Row_.C11 / S020001Row_.C12, 3);
                        S020001Row_.C16 = SozokCommonCls.基となる税額一般(S020001Row_.C15, D["X_SOZOKUDAYyy"].I);

                        // The totals add C14 and C16, the values returned by 基となる税額一般, not the
                        // shares C13 and C15.
                        TOTAL_C14 += S020001Row_.C14;
                        TOTAL_C15 += S020001Row_.C16;
                    }
                }
                D["S02000_T_2_1_1"].C = Utility.RoundDown(TOTAL_C14, 2);
                D["S02000_T_2_1_2"].C = Utility.RoundDown(TOTAL_C15, 2);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        #endregion

        private void ClearUserMeisai(DataManager D)
        {
            DB.S020001Row SExRow = null;
            DataRow[] Dr = null;

            try
            {
                // Only rows with C2<>0 are reset; a row whose C2 is 0 keeps its values until it is
                // reused.
                foreach (System.Data.DataRow item in D.T.Tables["S020001"].Select("C2<>0"))//、機能０を除く
                {
                    SExRow = item as DB.S020001Row;
                    SExRow.C1 = 0;
                    SExRow.C2 = 0;
                    SExRow.C3 = string.Empty;
                    SExRow.C10 = string.Empty;
                    SExRow.C11 = 0;
                    SExRow.C12 = 0;
                    SExRow.C13 = 0;
                    SExRow.C14 = 0;
                    SExRow.C15 = 0;
                    SExRow.C16 = 0;
                }


            }
            catch { }
        }

        private DB.S020001Row IsS020001Row(DataManager D, int VIEWIDX_)
        {
            DataRow[] Dr = null;
            DB.S020001Row S020001Row_ = null;

            try
            {
                // The first row with a matching VIEWIDX is reused; otherwise a new row carrying
                // only VIEWIDX is added. Null is returned only when this lookup or the add throws.
                Dr = D.T.Tables["S020001"].Select("VIEWIDX=" + VIEWIDX_.ToString());
                if (Dr.Length == 0)
                {
                    S020001Row_ = D.T.Tables["S020001"].NewRow() as DB.S020001Row;
                    S020001Row_.VIEWIDX = VIEWIDX_;
                    D.T.Tables["S020001"].Rows.Add(S020001Row_);
                }
                else
                {
                    S020001Row_ = Dr[0] as DB.S020001Row;
                }

            }
            catch { }

            return S020001Row_;
        }

    }
}
