/*
 * Fills the per-heir rows of the S110001 table from KSOZK11 and totals them into the S11000 form
 * fields. Calculate first blanks S110001 rows whose C1 lies above the largest KSOZK11 C1. It then
 * settles a three-way choice among the T_1_1, T_1_2 and T_1_3 field groups. Finally it walks
 * KSOZK11 in C1 order, placing the n-th heir in the S110001 row with VIEWIDX n, and sums that
 * row's SZASUM1 amounts into the T_2 totals.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// S11000 : 相続人等別財産の取得割合表 CalculateS11000 の概要の説明です。
	/// </summary>
	public class CalculateS11000 : ICalculate
	{
		//****************************************************************
		// [プロパティ]
		//****************************************************************
		public string FormName
		{
			get { return "S11000"; }
		}
		
		//****************************************************************
		//[FORM計 ] 
		//****************************************************************
		public void Calculate(DataManager D, EventArgs eventArgs_)
		{
			object Compute_Object = null;
			string Where_ = string.Empty;		// Where句

			decimal Amount1_ = 0;
			decimal Amount2_ = 0;

			DataRow[] Rows_ = null;

			DB.KSOZK11Row KSOZK11Row_ = null;
			DB.S110001Row S110001Row_ = null;

			try
			{
				// MAX over an empty table or an all-null C1 gives DBNull, so the filter falls back
				// to C1>0 and every S110001 row with a positive C1 is blanked; with a maximum of 4
				// the filter is C1>4.
				Compute_Object = D.T.Tables["KSOZK11"].Compute("MAX(C1)", null);
				Where_ = (Compute_Object is System.DBNull) ? "C1>0" : "C1>" + Compute_Object.ToString();
				ClearUserMeisai(D, Where_);
				
				//ポイント
				//--------
				if (D["S11000_T_1_1_1"].I == 1)
				{
					D["S11000_T_1_1_1"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_1_2"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_1_3"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_1_4"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_2_1"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_2"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_3"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_4"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_1"].I		= 0;
					D["S11000_T_1_2_2"].I		= 0;
					D["S11000_T_1_2_3"].I		= 0;
					D["S11000_T_1_2_4"].I		= 0;
					D["S11000_T_1_3_1"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_3_1"].I		= 0;
				}
				else if (D["S11000_T_1_2_1"].I == 1)
				{
					D["S11000_T_1_1_1"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_2"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_3"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_4"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_1"].I		= 0;
					D["S11000_T_1_1_2"].I		= 0;
					D["S11000_T_1_1_3"].I		= 0;
					D["S11000_T_1_1_4"].I		= 0;
					D["S11000_T_1_2_1"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_2_2"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_2_3"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_2_4"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_3_1"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_3_1"].I		= 0;
				}
				else if (D["S11000_T_1_3_1"].I == 1)
				{
					D["S11000_T_1_1_1"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_2"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_3"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_4"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_1"].I		= 0;
					D["S11000_T_1_1_2"].I		= 0;
					D["S11000_T_1_1_3"].I		= 0;
					D["S11000_T_1_2_1"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_2"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_3"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_4"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_1"].I		= 0;
					D["S11000_T_1_2_2"].I		= 0;
					D["S11000_T_1_2_3"].I		= 0;
					D["S11000_T_1_2_4"].I		= 0;
					D["S11000_T_1_1_4"].I		= 0;
				}
				else
				{
					D["S11000_T_1_1_1"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_2_1"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_3_1"].A		= FieldAttribute.READONLY;
					D["S11000_T_1_1_2"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_3"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_4"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_2"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_3"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_2_4"].A		= FieldAttribute.ENABLED;
					D["S11000_T_1_1_1"].I		= 0;
					D["S11000_T_1_1_2"].I		= 0;
					D["S11000_T_1_1_3"].I		= 0;
					D["S11000_T_1_1_4"].I		= 0;
					D["S11000_T_1_2_1"].I		= 0;
					D["S11000_T_1_2_2"].I		= 0;
					D["S11000_T_1_2_3"].I		= 0;
					D["S11000_T_1_2_4"].I		= 0;
					D["S11000_T_1_1_4"].I		= 0;
				}

				// Rows with C1 of 0 are skipped, and after sorting it is the position i, not C1,
				// that picks the target row: heirs with C1 of 1, 3 and 7 land in VIEWIDX 1, 2 and
				// 3.
				Rows_ = D.T.Tables["KSOZK11"].Select("C1<>0", "C1");
				for (int i = 0; i < Rows_.Length; i++)
				{
					KSOZK11Row_ = Rows_[i] as DB.KSOZK11Row;
					S110001Row_ = IsS110001Row(D, i + 1);

					
					S110001Row_.C1			= KSOZK11Row_.C1;
					S110001Row_.C2			= KSOZK11Row_.C2;
					S110001Row_.C10			= KSOZK11Row_.C11;
					// Each sum counts only SZASUM1 rows whose C3 holds the fixed label and whose
					// C6 equals this heir's C2.
					S110001Row_.C11			= SozokCommonCls.IsCompute(D, "SZASUM1", "SUM(C11)", "C3 = '全\u3000\u3000\u3000\u3000て' AND C6=" + KSOZK11Row_.C2.ToString());
					S110001Row_.C12			= SozokCommonCls.IsCompute(D, "SZASUM1", "SUM(C12)", "C3 = '全\u3000\u3000\u3000\u3000て' AND C6=" + KSOZK11Row_.C2.ToString());
					S110001Row_.C13			= S110001Row_.C11 + S110001Row_.C12;

					Amount1_ += S110001Row_.C11;
					Amount2_ += S110001Row_.C12;
				}

				// Two heirs with C11 of 100 and 200 and C12 of 20 and 30 give 300, 50 and 350.
				D["S11000_T_2_1_1"].C = Amount1_;
				D["S11000_T_2_2_1"].C = Amount2_;
				D["S11000_T_2_3_1"].C = D["S11000_T_2_1_1"].C + D["S11000_T_2_2_1"].C;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		//****************************************************************
		// [個人情報]
		//****************************************************************
		private DB.S110001Row IsS110001Row(DataManager D, int VIEWIDX_)
		{
			// Returns the first S110001 row with the given VIEWIDX, or adds a new row carrying
			// that VIEWIDX; an exception is swallowed, and whatever was assigned so far, possibly
			// null, is returned.
			DataRow[] Rows_ = null;
			DB.S110001Row Row_ = null;

			try
			{
				Rows_ = D.T.Tables["S110001"].Select("VIEWIDX=" + VIEWIDX_.ToString());
				if (Rows_.Length != 0)
					Row_ = Rows_[0] as DB.S110001Row;
				else
				{
					Row_ = D.T.Tables["S110001"].NewRow() as DB.S110001Row;
					Row_.VIEWIDX = VIEWIDX_;
					D.T.Tables["S110001"].Rows.Add(Row_);
				}
			}
			catch{}

			return Row_;
		}

		/// <summary>
		/// Resets the heir key, name and amounts of each matching row but keeps the row and its
		/// VIEWIDX, so IsS110001Row can reuse it.
		/// </summary>
		private void ClearUserMeisai(DataManager D, string Where_)
		{
			DB.S110001Row Row_ = null;
			DataRow[] Rows_ = null;

			try
			{
				foreach (DataRow Row__ in D.T.Tables["S110001"].Select(Where_))
				{
					Row_ = Row__ as DB.S110001Row;

					Row_.C1			= 0;
					Row_.C2			= 0;
					Row_.C10		= string.Empty;
					Row_.C11		= 0;
					Row_.C12		= 0;
					Row_.C13		= 0;
				}
			}
			catch{}
		}
	}
}
