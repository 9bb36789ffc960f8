/*
 * Works out the S08500 figures inside the shared DataManager, in one of two modes chosen by
 * X_SHINKOKUKUBUN. When that value equals 確定, the code uses the S085001 header table, the S085003
 * detail table and S010001/S030001 links; otherwise it uses S085S01, S085S02 and S010S01/S030S01.
 * Calculate first calls MakeDefult, which removes out-of-date headers, creates or resets one
 * header per KSOZK11 row, and rebuilds the detail rows from S085A01. It then recomputes each
 * header in C10 order. Both modes write the per-person breakdown into S085002, keyed by the
 * header's C1 and a sequence C5. Any value whose A_ flag is 3 is kept; each value that is
 * recomputed gets flag 4.
 */
using System;
using System.Collections.Generic;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// Has no fields, so every call reads and writes only the tables reached through the
	/// DataManager it is given.
	/// </summary>
	public class CalculateS08500 : ICalculate
	{
		public string FormName
		{
			get { return "S08500"; }
		}

		/// <summary>
		/// Entry point. The helpers it calls catch their own exceptions, so a helper that fails
		/// leaves its tables partly updated rather than stopping the run.
		/// </summary>
		public void Calculate(DataManager D, EventArgs eventArgs_)
		{
			// Exact string match: any other value, including an empty one, selects the S085S01
			// path.
			bool Kakutei_ = D["X_SHINKOKUKUBUN"].S == "確定" ? true : false;
			System.Data.DataRow[] dr = null;
			try
			{
				// Must run before the loops below, so that every header they visit exists and its
				// breakdown and detail rows are ready.
				MakeDefult(D, Kakutei_);
				if (Kakutei_ == true)
				{
					// Headers are visited in C10 order, which MakeDefult copies from KSOZK11.C1.
					// Each header's C11 is passed as the key.
					dr = D.T.Tables["S085001"].Select(string.Empty, "C10");
					for (int i = 0; i < dr.Length; i++)
					{
						RowCalculate_Kakutei(D, eventArgs_, (int)dr[i]["C11"]);
					}
				}
				else
				{
					dr = D.T.Tables["S085S01"].Select(string.Empty, "C10");
					for (int i = 0; i < dr.Length; i++)
					{
						RowCalculate_Syusei(D, eventArgs_, (int)dr[i]["C11"]);
					}
				}
			}
			catch (Exception er_)
			{
				throw er_;
			}
		}

		/// <summary>
		/// Recomputes one S085001 header found by its C11, fills its S085002 breakdown rows and
		/// spreads the result over its S085003 detail rows.
		/// </summary>
		public void RowCalculate_Kakutei(DataManager D, EventArgs eventArgs_, int Key_)
		{
			object ret = null;
			bool isTatera_ = false;
			System.Data.DataRow[] dr = null;
			System.Data.DataRow[] dr2 = null;
			string sTgt_ = string.Empty;
			decimal cKiso_ = 0;
			decimal cShuuchi_ = 0;
			int iShuuchi_ = 0;
			DB.S085001Row row1_ = null;
			DB.S085002Row row2_ = null;
			DB.S085003Row row3_ = null;
			DB.KSOZK11Row linkRow1_ = null;
			DB.KSOZK11Row linkrow2_ = null;
			DB.S010001Row linkrow3_ = null;
			DB.S030001Row linkrow4_ = null;
			DB.S085F11Row linkrow5_ = null;

			try
			{
				// isTatera_ is true when at least one KSOZK11 row has C39=0. It switches the C103
				// and C121 sources from S010001 to S030001.
				ret = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
				isTatera_ = ret is System.DBNull ? false : (int)ret >= 1 ? true : false;
				// A null result means no header has this key, and the whole calculation is
				// skipped.
				row1_ = CalculateCommon.IsS085001Row(D, Key_);
				if (row1_ != null)
				{
					linkrow2_ = CalculateCommon.IsKSOZK11Row(D, row1_.C11);
					linkrow3_ = CalculateCommon.IsS010001Row(D, row1_.C11);
					linkrow4_ = CalculateCommon.IsS030001Row(D, row1_.C11);
					// C101 is the total of S085F11.C201 for this C11, or 0 when there are no such
					// rows. An A_C101 of 3 keeps the stored C101.
					ret = D.T.Tables["S085F11"].Compute("SUM(C201)", "C11=" + row1_.C11.ToString());
					if (row1_.A_C101 != 3)
					{
						row1_.C101 = ret is System.DBNull ? 0 : (decimal)ret;
					}
					row1_.C102 = linkrow3_ != null ? linkrow3_.C103 : 0;
					row1_.C103 = isTatera_ == false ?
						(linkrow3_ != null ? linkrow3_.C101 + linkrow3_.C102 : 0) :
						(linkrow4_ != null ? linkrow4_.C101 + linkrow4_.C102 : 0);
					// Example: C101=5000, C102=200, C103=1000 gives C104=4200 and then C111=800.
					// Both results are floored at 0, and C111 is rounded down to 3 places.
					row1_.C104 = Utility.NegativeToZero(row1_.C101 + row1_.C102 - row1_.C103);
					row1_.C111 = Utility.NegativeToZero(Utility.RoundDown(row1_.C101 - row1_.C104, 3));

					if (isTatera_ == false)
					{
						// C121 adds up C106 for every other key, that is rows whose C2 differs
						// from this header's C11.
						ret = D.T.Tables["S010001"].Compute("SUM(C106)", "C2<>" + row1_.C11.ToString());
						row1_.C121 = ret is System.DBNull ? 0 : (decimal)ret;
					}
					else
					{
						ret = D.T.Tables["S030001"].Compute("SUM(C106)", "C2<>" + row1_.C11.ToString());
						row1_.C121 = ret is System.DBNull ? 0 : (decimal)ret;
					}
					// C131 = max(0, C111 + C121 − C122), where C122 is the S02000_T_1_2_4 value
					// times 10000.
					row1_.C122 = D["S02000_T_1_2_4"].C * 10000;
					row1_.C131 = Utility.NegativeToZero(row1_.C111 + row1_.C121 - row1_.C122);

					// Each KSOZK11 row with C1<>0 and F2 true gets breakdown row i+1, in C1 order.
					// When there are none, row 1 alone takes all of C131. Rows with higher numbers
					// keep the zeros that MeisaiClear wrote into them during MakeDefult.
					dr = D.T.Tables["KSOZK11"].Select("C1<>0 AND F2=true", "C1");
					if (dr.Length == 0)
					{
						row2_ = IsS085002Row(D, row1_.C1, 1);
						row2_.C113 = row1_.C131;
						row2_.C114 = SozokCommonCls.基となる税額一般(row2_.C113, D["X_SOZOKUDAYyy"].I);
						cKiso_ = row2_.C114;
					}
					else
					{
						for (int i = 0; i < dr.Length; i++)
						{
							linkRow1_ = dr[i] as DB.KSOZK11Row;
							row2_ = IsS085002Row(D, row1_.C1, i + 1);
							row2_.C102 = linkRow1_.C2;
							row2_.C101 = linkRow1_.C1;
							row2_.C103 = linkRow1_.C11;
							row2_.C5 = i + 1;

							row2_.C111 = linkRow1_.C30;
							row2_.C112 = linkRow1_.C31;
							// Share of C131 is C30/C31, rounded down to 3 places, and 0 when C31
							// is 0. Example: C131=9000, C30=1, C31=3 gives 3000.
							row2_.C113 = (decimal)row2_.C112 == 0 ? 0 : Utility.RoundDown(row1_.C131 * (decimal)row2_.C111 / (decimal)row2_.C112, 3);
							row2_.C114 = SozokCommonCls.基となる税額一般(row2_.C113, D["X_SOZOKUDAYyy"].I);

							// cKiso_ adds up each person's figure from 基となる税額一般; C201 below is
							// that total rounded down to 2 places.
							cKiso_ += row2_.C114;
						}
					}
					row1_.C201 = Utility.RoundDown(cKiso_, 2);
					// Taken from the linked S010001 row as C311 + C501 − C301, or 0 when there is
					// no such row.
					row1_.C301 = linkrow3_ != null ? linkrow3_.C311 + linkrow3_.C501 - linkrow3_.C301 : 0;
					// Prorates C201 by C111/(C111+C121), rounded down to a whole number. Example:
					// C201=600, C111=800, C121=400 gives 400. The result is 0 when the denominator
					// is 0.
					row1_.C311 = (row1_.C111 + row1_.C121 == 0 ? 0
										: Utility.RoundDown(row1_.C201 * row1_.C111 / (row1_.C111 + row1_.C121), 0));
					// Adds 20% of C311, rounded down, only when the linked KSOZK11 row has C36
					// equal to 0.
					row1_.C312 = linkrow2_.C36 == 0 ? Utility.RoundDown(row1_.C311 * 0.2m, 0) : 0;
					row1_.C313 = Utility.NegativeToZero(row1_.C311 + row1_.C312 - (linkrow3_ != null ? linkrow3_.C301 : 0));
					row1_.C331 = Utility.NegativeToZero(linkrow3_ != null ? linkrow3_.C205 + linkrow3_.C206 + linkrow3_.C211 - linkrow3_.C301 : 0); ;
					// C332 = max(0, C301 + C313 − C331), and C341 below is whatever remains of
					// C313 after C332, floored at 0.
					row1_.C332 = Utility.NegativeToZero(row1_.C301 + row1_.C313 - row1_.C331);
					row1_.C341 = Utility.NegativeToZero(row1_.C313 - row1_.C332);

					// Spreads C341 over the detail rows in C20 order, in proportion to each
					// matching S085F11.C201 out of C101, rounded down to 2 places. Example:
					// C341=1000, C201=300, C101=1200 gives 250. Non-zero shares are counted.
					dr = D.T.Tables["S085003"].Select("C1=" + row1_.C1.ToString() + " AND C11=" + row1_.C11.ToString(), "C20");
					for (int i = 0; i < dr.Length; i++)
					{
						row3_ = dr[i] as DB.S085003Row;
						linkrow5_ = CalculateCommon.IsS085F11Row(D, row3_.C11, row3_.C21);
						row3_.C101 = row1_.C101 != 0 ? Utility.RoundDown(row1_.C341 * (linkrow5_ != null ? linkrow5_.C201 : 0) / row1_.C101, 2) : 0;
						if (row3_.C101 != 0)
						{
							iShuuchi_++;
						}
						cShuuchi_ += row3_.C101;
					}
					// F1 is set only when two or more detail rows received a non-zero share.
					row1_.F1 = iShuuchi_ >= 2 ? true : false;
					if (row1_.F1 == false)
					{
						// With one or no shares, C349 comes from C23 of the S085F11 row with the
						// lowest C20 for this key. It is 0 when there is no such row.
						ret = D.T.Tables["S085F11"].Compute("MIN(C20)", "C11=" + row1_.C11.ToString());
						if (ret is System.DBNull)
						{
							row1_.C349 = 0;
						}
						else
						{
							linkrow5_ = CalculateCommon.IsS085F11Row(D, row1_.C11, (int)ret, 0);
							row1_.C349 = linkrow5_ == null ? 0 : (int)linkrow5_.C23; ;
						}
					}
					else
					{
						row1_.C349 = 0;
					}
					// From here on, an A_ flag of 3 keeps the stored value. Otherwise the flag
					// becomes 4 and the value is recomputed, either as a detail total (F1) or from
					// C341.
					if (row1_.A_C350 != 3)
					{
						row1_.A_C350 = 4;
						if (row1_.F1 == true)
						{
							// This sum filters on C1 only, so it covers every S085003 row of this
							// header.
							ret = D.T.Tables["S085003"].Compute("SUM(C101)", "C1=" + row1_.C1.ToString());
							row1_.C350 = ret is System.DBNull ? 0 : (decimal)ret;
						}
						else
						{
							row1_.C350 = Utility.RoundDown(row1_.C341, 2);
						}
					}
					if (row1_.A_C351 != 3)
					{
						row1_.A_C351 = 4;
						if (row1_.F1 == true)
						{
							ret = D.T.Tables["S085003"].Compute("SUM(C101)", "C1=" + row1_.C1.ToString() + " AND C23=0");
							row1_.C351 = ret is System.DBNull ? 0 : (decimal)ret;
						}
						else
						{
							// In the single case, all of C350 goes to C351 or C361 depending on
							// whether C349 is 0 or 1. Any other C349 leaves both at 0.
							row1_.C351 = row1_.C349 == 0 ? row1_.C350 : 0;
						}
					}
					if (row1_.A_C361 != 3)
					{
						row1_.A_C361 = 4;
						if (row1_.F1 == true)
						{
							ret = D.T.Tables["S085003"].Compute("SUM(C101)", "C1=" + row1_.C1.ToString() + " AND C23=1");
							row1_.C361 = ret is System.DBNull ? 0 : (decimal)ret;
						}
						else
						{
							row1_.C361 = row1_.C349 == 1 ? row1_.C350 : 0;
						}
					}
					if (row1_.A_C362 != 3)
					{
						row1_.A_C362 = 4;
						// C362 is the total of S085F11.C505 for this key.
						ret = D.T.Tables["S085F11"].Compute("SUM(C505)", "C11=" + row1_.C11.ToString());
						row1_.C362 = ret is System.DBNull ? 0 : (decimal)ret;
					}

				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Does the same calculation as RowCalculate_Kakutei, using S085S01, S010S01, S030S01 and
		/// S085S02. It also caps values against the stored C1xxx columns and writes each C2xxx
		/// column as the current value minus its C1xxx value. The breakdown still goes to S085002.
		/// </summary>
		public void RowCalculate_Syusei(DataManager D, EventArgs eventArgs_, int Key_)
		{
			object ret = null;
			bool isTatera_ = false;
			System.Data.DataRow[] dr = null;
			System.Data.DataRow[] dr2 = null;
			string sTgt_ = string.Empty;
			decimal cKiso_ = 0;
			decimal cShuuchi_ = 0;
			decimal cShuuchiKazei_ = 0;
			decimal cShuuchiFudo_ = 0;
			int iShuuchiBunsan = 0;
			int iShuuchiBunsan1 = 0;
			DB.S085S01Row row1_ = null;
			DB.KSOZK11Row linkRow1_ = null;
			DB.KSOZK11Row linkrow2_ = null;
			DB.S010S01Row linkrow3_ = null;
			DB.S030S01Row linkrow4_ = null;
			DB.S085002Row row3_ = null;
			DB.S085S02Row row2_ = null;
			DB.S085F11Row linkrow5_ = null;
			try
			{
				ret = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
				isTatera_ = ret is System.DBNull ? false : (int)ret >= 1 ? true : false;
				row1_ = CalculateCommon.IsS085S01Row(D, Key_);
				if (row1_ != null)
				{
					linkRow1_ = CalculateCommon.IsKSOZK11Row(D, row1_.C11);
					linkrow3_ = CalculateCommon.IsS010S01Row(D, row1_.C11);
					linkrow4_ = CalculateCommon.IsS030S01Row(D, row1_.C11);
					ret = D.T.Tables["S085F11"].Compute("SUM(C201)", "C11=" + row1_.C11.ToString());
					if (row1_.A_C101 != 3)
					{
						row1_.C101 = ret is System.DBNull ? 0 : (decimal)ret;
					}
					row1_.C102 = linkrow3_ != null ? linkrow3_.C103 : 0;
					row1_.C103 = isTatera_ == false ?
						(linkrow3_ != null ? linkrow3_.C101 + linkrow3_.C102 : 0) :
						(linkrow4_ != null ? linkrow4_.C101 + linkrow4_.C102 : 0);
					row1_.C104 = Utility.NegativeToZero(row1_.C101 + row1_.C102 - row1_.C103);
					row1_.C111 = Utility.NegativeToZero(Utility.RoundDown(row1_.C101 - row1_.C104, 3));

					if (isTatera_ == false)
					{
						// Unlike the other mode, rows with C1 equal to 0 are also left out of
						// C121.
						ret = D.T.Tables["S010S01"].Compute("SUM(C106)", "C2<>" + row1_.C11.ToString() + " AND C1<>0");
						row1_.C121 = ret is System.DBNull ? 0 : (decimal)ret;
					}
					else
					{
						ret = D.T.Tables["S030S01"].Compute("SUM(C106)", "C2<>" + row1_.C11.ToString() + " AND C1<>0");
						row1_.C121 = ret is System.DBNull ? 0 : (decimal)ret;
					}
					row1_.C122 = D["S02000_T_1_2_4"].C * 10000;
					row1_.C131 = Utility.NegativeToZero(row1_.C111 + row1_.C121 - row1_.C122);

					dr = D.T.Tables["KSOZK11"].Select("C1<>0 AND F2=true", "C1");
					if (dr.Length == 0)
					{
						row3_ = IsS085002Row(D, row1_.C1, 1);
						row3_.C113 = row1_.C131;
						row3_.C114 = SozokCommonCls.基となる税額一般(row3_.C113, D["X_SOZOKUDAYyy"].I);
						cKiso_ = row3_.C114;
					}
					else
					{
						for (int i = 0; i < dr.Length; i++)
						{
							linkrow2_ = dr[i] as DB.KSOZK11Row;
							row3_ = IsS085002Row(D, row1_.C1, i + 1);
							row3_.C102 = linkrow2_.C2;
							row3_.C101 = linkrow2_.C1;
							row3_.C103 = linkrow2_.C11;
							row3_.C5 = i + 1;

							row3_.C111 = linkrow2_.C30;
							row3_.C112 = linkrow2_.C31;
							row3_.C113 = (decimal)row3_.C112 == 0 ? 0 : Utility.RoundDown(row1_.C131 * (decimal)row3_.C111 / (decimal)row3_.C112, 3);
							row3_.C114 = SozokCommonCls.基となる税額一般(row3_.C113, D["X_SOZOKUDAYyy"].I);

							cKiso_ += row3_.C114;
						}
					}
					row1_.C201 = Utility.RoundDown(cKiso_, 2);
					row1_.C301 = linkrow3_ != null ? linkrow3_.C311 + linkrow3_.C501 - linkrow3_.C301 : 0;
					row1_.C311 = (row1_.C111 + row1_.C121 == 0 ? 0
										: Utility.RoundDown(row1_.C201 * row1_.C111 / (row1_.C111 + row1_.C121), 0));
					row1_.C312 = linkRow1_.C36 == 0 ? Utility.RoundDown(row1_.C311 * 0.2m, 0) : 0;
					row1_.C313 = Utility.NegativeToZero(row1_.C311 + row1_.C312 - (linkrow3_ != null ? linkrow3_.C301 : 0));
					row1_.C331 = linkrow3_ != null ? Utility.NegativeToZero(linkrow3_.C205 + linkrow3_.C206 + linkrow3_.C211 - linkrow3_.C301) : 0;
					row1_.C332 = Utility.NegativeToZero(row1_.C301 + row1_.C313 - row1_.C331);
					// Capped at C1341 unless A_C341 is 3. Example: a computed value of 700 with
					// C1341=500 stores 500.
					if (row1_.A_C341 != 3)
					{
						row1_.C341 = Utility.NegativeToZero(row1_.C313 - row1_.C332) > row1_.C1341 ? row1_.C1341 : Utility.NegativeToZero(row1_.C313 - row1_.C332);
					}

					dr = D.T.Tables["S085S02"].Select("C1=" + row1_.C1.ToString() + " AND C11=" + row1_.C11.ToString(), "C20");
					for (int i = 0; i < dr.Length; i++)
					{
						row2_ = dr[i] as DB.S085S02Row;
						linkrow5_ = CalculateCommon.IsS085F11Row(D, row2_.C11, row2_.C21);
						if (row2_.A_C101 != 3)
						{
							// The proportional share matches the other mode but is 0 when there is
							// no S085F11 row. It is then capped at C1101 rounded down to 2 places.
							decimal val1_ = linkrow5_ != null ? row1_.C101 != 0 ? Utility.RoundDown(row1_.C341 * linkrow5_.C201 / row1_.C101, 2) : 0 : 0m;
							row2_.C101 = val1_ > row2_.C1101 ? Utility.RoundDown(row2_.C1101, 2) : val1_;
						}
						// A kept value (A_C101 of 3) still counts toward every total and counter
						// below.
						cShuuchi_ += row2_.C101;
						row2_.C2101 = row2_.C101 - row2_.C1101;
						if (row2_.C101 != 0)
						{
							iShuuchiBunsan++;
						}
						if (row2_.C1101 != 0)
						{
							iShuuchiBunsan1++;
						}
						// Totals are kept per C23 so that C351 and C361 can use them directly
						// without another query.
						if (row2_.C23 == 0)
						{
							cShuuchiKazei_ += row2_.C101;
						}
						if (row2_.C23 == 1)
						{
							cShuuchiFudo_ += row2_.C101;
						}
					}
					// F1 is true with two or more non-zero shares. It is also true with one
					// non-zero share when at least two detail rows have a non-zero C1101.
					row1_.F1 = (iShuuchiBunsan >= 2 || (iShuuchiBunsan >= 1 && iShuuchiBunsan1 >= 2)) ? true : false;
					if (row1_.F1 == false)
					{
						ret = D.T.Tables["S085F11"].Compute("MIN(C20)", "C11=" + row1_.C11.ToString());
						if (ret is System.DBNull)
						{
							row1_.C349 = 0;
						}
						else
						{
							linkrow5_ = CalculateCommon.IsS085F11Row(D, row1_.C11, (int)ret, 0);
							row1_.C349 = linkrow5_ != null ? linkrow5_.C23 : (byte)0;
						}
					}
					else
					{
						row1_.C349 = 0;
					}
					if (row1_.A_C350 != 3)
					{
						row1_.A_C350 = 4;
						// In the F1 case the loop total is used, so any stored detail values kept
						// by flag 3 flow into C350.
						row1_.C350 = row1_.F1 == true ? cShuuchi_ : Utility.RoundDown(row1_.C341, 2);
					}
					if (row1_.A_C351 != 3)
					{
						row1_.A_C351 = 4;
						row1_.C351 = row1_.F1 == true ? cShuuchiKazei_ : row1_.C349 == 0 ? row1_.C350 : 0;
					}
					if (row1_.A_C361 != 3)
					{
						row1_.A_C361 = 4;
						row1_.C361 = row1_.F1 == true ? cShuuchiFudo_ : row1_.C349 == 1 ? row1_.C350 : 0;
					}
					if (row1_.A_C362 != 3)
					{
						row1_.A_C362 = 4;
						ret = D.T.Tables["S085F11"].Compute("SUM(C505)", "C11=" + row1_.C11.ToString());
						row1_.C362 = ret is System.DBNull ? 0 : (decimal)ret;
					}
					// These differences run after every override, so they compare the values
					// finally stored against the C1xxx columns.
					row1_.C2101 = row1_.C101 - row1_.C1101;
					row1_.C2102 = row1_.C102 - row1_.C1102;
					row1_.C2103 = row1_.C103 - row1_.C1103;
					row1_.C2104 = row1_.C104 - row1_.C1104;
					row1_.C2111 = row1_.C111 - row1_.C1111;
					row1_.C2121 = row1_.C121 - row1_.C1121;
					row1_.C2122 = row1_.C122 - row1_.C1122;
					row1_.C2131 = row1_.C131 - row1_.C1131;
					row1_.C2301 = row1_.C301 - row1_.C1301;
					row1_.C2311 = row1_.C311 - row1_.C1311;
					row1_.C2312 = row1_.C312 - row1_.C1312;
					row1_.C2313 = row1_.C313 - row1_.C1313;
					row1_.C2331 = row1_.C331 - row1_.C1331;
					row1_.C2332 = row1_.C332 - row1_.C1332;
					row1_.C2341 = row1_.C341 - row1_.C1341;
					row1_.C2350 = row1_.C350 - row1_.C1350;
					row1_.C2351 = row1_.C351 - row1_.C1351;
					row1_.C2361 = row1_.C361 - row1_.C1361;
					row1_.C2362 = row1_.C362 - row1_.C1362;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Brings headers in line with KSOZK11: first removes headers for people no longer listed,
		/// then creates or resets one header per KSOZK11 row with C1&lt;&gt;0 and C49=0.
		/// </summary>
		private void MakeDefult(DataManager D, bool Kakutei_)
		{
			object ret = null;
			System.Data.DataRow[] dr = null;
			string sTgt_ = string.Empty;
			DB.KSOZK11Row linkRow1_ = null;
			DB.S085001Row row1_ = null;
			DB.S085S01Row row2_ = null;
			try
			{
				ClearUserMeisai(D, Kakutei_);
				// ClearUserMeisai keeps headers for every row with C49=0, including rows with
				// C1=0. Such a header survives but is not refreshed here.
				dr = D.T.Tables["KSOZK11"].Select("C1<>0 AND C49=0", "C1");
				for (int i = 0; i < dr.Length; i++)
				{
					linkRow1_ = dr[i] as DB.KSOZK11Row;
					sTgt_ += sTgt_ == string.Empty ? "C11<>" + linkRow1_.C2.ToString() : " AND C11<>" + linkRow1_.C2.ToString();
					if (Kakutei_ == true)
					{
						row1_ = CalculateCommon.IsS085001Row(D, linkRow1_.C2);
						if (row1_ == null)
						{
							// A new header gets VIEWIDX and C1 one above the current maximum, or 1
							// for an empty table, and then its breakdown rows. An existing header
							// has its breakdown values zeroed instead.
							row1_ = D.T.Tables["S085001"].NewRow() as DB.S085001Row;
							ret = D.T.Tables["S085001"].Compute("MAX(VIEWIDX)", null);
							row1_.VIEWIDX = ret is System.DBNull ? 1 : (int)ret + 1;
							ret = D.T.Tables["S085001"].Compute("MAX(C1)", null);
							row1_.C1 = ret is System.DBNull ? 1 : (int)ret + 1;
							D.T.Tables["S085001"].Rows.Add(row1_);
							MakeDefult_S085002(D, row1_.C1);
						}
						else
						{
							MeisaiClear(D, row1_.C1);
						}
						// Copies KSOZK11.C1, C2 and C11 into C10, C11 and C12. This is why
						// Calculate's C10 order follows KSOZK11.C1.
						row1_.C10 = linkRow1_.C1;
						row1_.C11 = linkRow1_.C2;
						row1_.C12 = linkRow1_.C11;
						// C23 becomes 1 when any S085A01 row for this person has C23=0. C24
						// becomes 1 when any has C23 of 1 or 2.
						ret = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + linkRow1_.C2.ToString() + " AND C23=0");
						row1_.C23 = ret is System.DBNull ? 0 : (int)ret >= 1 ? 1 : 0;
						ret = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + linkRow1_.C2.ToString() + " AND (C23=1 OR C23=2)");
						row1_.C24 = ret is System.DBNull ? 0 : (int)ret >= 1 ? 1 : 0;
						MakeDefult_S085003(D, row1_.C1, row1_.C11);
					}
					else
					{
						row2_ = CalculateCommon.IsS085S01Row(D, linkRow1_.C2);
						if (row2_ == null)
						{
							row2_ = D.T.Tables["S085S01"].NewRow() as DB.S085S01Row;
							ret = D.T.Tables["S085S01"].Compute("MAX(VIEWIDX)", null);
							row2_.VIEWIDX = ret is System.DBNull ? 1 : (int)ret + 1;
							ret = D.T.Tables["S085S01"].Compute("MAX(C1)", null);
							row2_.C1 = ret is System.DBNull ? 1 : (int)ret + 1;
							D.T.Tables["S085S01"].Rows.Add(row2_);
							MakeDefult_S085002(D, row2_.C1);
						}
						else
						{
							MeisaiClear(D, row2_.C1);
						}
						row2_.C10 = linkRow1_.C1;
						row2_.C11 = linkRow1_.C2;
						row2_.C12 = linkRow1_.C11;
						ret = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + linkRow1_.C2.ToString() + " AND C23=0");
						row2_.C23 = ret is System.DBNull ? 0 : (int)ret >= 1 ? 1 : 0;
						ret = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + linkRow1_.C2.ToString() + " AND (C23=1 OR C23=2)");
						row2_.C24 = ret is System.DBNull ? 0 : (int)ret >= 1 ? 1 : 0;

						// Unlike S085003, the S085S02 rebuild brings back the stored values of
						// matching detail rows.
						MakeDefult_S085S02(D, row2_.C1, row2_.C11);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Deletes every header whose C11 matches no C2 of a KSOZK11 row with C49=0, along with its
		/// breakdown and detail rows. Example: C2 values 3 and 7 give the filter "C11&lt;&gt;3 AND
		/// C11&lt;&gt;7".
		/// </summary>
		private void ClearUserMeisai(DataManager D, bool Kakutei_)
		{
			string sTgt_ = string.Empty;
			System.Data.DataRow[] dr = null;
			System.Data.DataRow[] dr2 = null;
			DB.KSOZK11Row row1_ = null;
			DB.S085001Row row2_ = null;
			DB.S085S01Row row3_ = null;
			try
			{
				dr = D.T.Tables["KSOZK11"].Select("C49=0", "C1");
				for (int i = 0; i < dr.Length; i++)
				{
					row1_ = dr[i] as DB.KSOZK11Row;
					sTgt_ += sTgt_ == string.Empty ? "C11<>" + row1_.C2.ToString() : " AND C11<>" + row1_.C2.ToString();
				}
				if (Kakutei_ == true)
				{
					dr = D.T.Tables["S085001"].Select(sTgt_, "C10");
					for (int i = 0; i < dr.Length; i++)
					{
						row2_ = dr[i] as DB.S085001Row;
						dr2 = D.T.Tables["S085002"].Select("C1=" + row2_.C1.ToString());
						for (int x = 0; x < dr2.Length; x++)
						{
							// Child rows are removed before their header so that no breakdown or
							// detail row is left with a C1 that no longer exists.
							D.T.Tables["S085002"].Rows.Remove(dr2[x]);
						}
						dr2 = D.T.Tables["S085003"].Select("C1=" + row2_.C1.ToString());
						for (int x = 0; x < dr2.Length; x++)
						{
							D.T.Tables["S085003"].Rows.Remove(dr2[x]);
						}
						D.T.Tables["S085001"].Rows.Remove(row2_);
					}
				}
				else
				{
					dr = D.T.Tables["S085S01"].Select(sTgt_, "C10");
					for (int i = 0; i < dr.Length; i++)
					{
						row3_ = dr[i] as DB.S085S01Row;
						dr2 = D.T.Tables["S085002"].Select("C1=" + row3_.C1.ToString());
						for (int x = 0; x < dr2.Length; x++)
						{
							D.T.Tables["S085002"].Rows.Remove(dr2[x]);
						}
						dr2 = D.T.Tables["S085S02"].Select("C1=" + row3_.C1.ToString());
						for (int x = 0; x < dr2.Length; x++)
						{
							D.T.Tables["S085S02"].Rows.Remove(dr2[x]);
						}
						D.T.Tables["S085S01"].Rows.Remove(row3_);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates 15 breakdown rows with C5 from 1 to 15 when this C1 has none; otherwise only
		/// zeroes the existing ones. IsS085002Row adds any further rows on demand.
		/// </summary>
		private void MakeDefult_S085002(DataManager D, int C1_)
		{
			object ret = null;
			string sTgt_ = string.Empty;
			DB.S085002Row row_ = null;
			try
			{
				ret = D.T.Tables["S085002"].Compute("COUNT(VIEWIDX)", "C1=" + C1_.ToString());
				if (ret is System.DBNull || (int)ret == 0)
				{
					for (int i = 0; i < 15; i++)
					{
						row_ = D.T.Tables["S085002"].NewRow() as DB.S085002Row;
						// The maximum is queried again on each pass because every added row raises
						// it.
						ret = D.T.Tables["S085002"].Compute("MAX(VIEWIDX)", null);
						row_.VIEWIDX = ret is System.DBNull ? 1 : (int)ret + 1;
						row_.C1 = C1_;
						row_.C5 = i + 1;
						D.T.Tables["S085002"].Rows.Add(row_);
					}
				}
				else
				{
					MeisaiClear(D, C1_);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Replaces this header's detail rows with one copy per S085A01 row for the person, but
		/// only when there are at least two. With fewer, no detail rows exist and F1 stays false.
		/// </summary>
		private void MakeDefult_S085003(DataManager D, int C1_, int C11_)
		{
			object ret = null;
			System.Data.DataRow[] dr = null;
			DB.S085A01Row linkrow1_ = null;
			DB.S085003Row row1_ = null;

			try
			{
				CalculateDefault.DeleteInitDBRows(D, "S085003", "C1=" + C1_.ToString());
				ret = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + C11_.ToString());
				if (ret is System.DBNull ? false : (int)ret >= 2 ? true : false)
				{
					dr = D.T.Tables["S085A01"].Select("C11=" + C11_.ToString(), string.Empty);
					for (int i = 0; i < dr.Length; i++)
					{
						linkrow1_ = dr[i] as DB.S085A01Row;
						row1_ = D.T.Tables["S085003"].NewRow() as DB.S085003Row;
						ret = D.T.Tables["S085003"].Compute("MAX(VIEWIDX)", null);
						row1_.VIEWIDX = ret is System.DBNull ? 1 : (int)ret + 1;
						row1_.C1 = C1_;
						row1_.C10 = linkrow1_.C10;
						row1_.C11 = linkrow1_.C11;
						row1_.C12 = linkrow1_.C12;
						row1_.C20 = linkrow1_.C20;
						row1_.C21 = linkrow1_.C21;
						row1_.C22 = linkrow1_.C22;
						row1_.C23 = linkrow1_.C23;
						D.T.Tables["S085003"].Rows.Add(row1_);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Saves C21, A_C101, C101 and C1101 of each S085S02 row for this C1 and then deletes those
		/// rows. The list stays null when there are none.
		/// </summary>
		private void ItemClear(DataManager D, int C1_, ref StrS085S02[] ListStrS085S02_)
		{
			System.Data.DataRow[] dr = null;
			DB.S085S02Row row2_ = null;
			try
			{
				dr = D.T.Tables["S085S02"].Select("C1=" + C1_.ToString(), "C20");
				for (int i = 0; i < dr.Length; i++)
				{
					row2_ = dr[i] as DB.S085S02Row;
					if (ListStrS085S02_ == null)
					{
						ListStrS085S02_ = new StrS085S02[1];
					}
					else
					{
						// The receiver is evaluated before the argument, so the old array is
						// copied into the new, one-longer array, which the assignment also stores.
						ListStrS085S02_.CopyTo(ListStrS085S02_ = new StrS085S02[ListStrS085S02_.Length + 1], 0);
					}
					ListStrS085S02_[ListStrS085S02_.Length - 1] = new StrS085S02();
					ListStrS085S02_[ListStrS085S02_.Length - 1].C21 = row2_.C21;
					ListStrS085S02_[ListStrS085S02_.Length - 1].A_C101 = row2_.A_C101;
					ListStrS085S02_[ListStrS085S02_.Length - 1].C101 = row2_.C101;
					ListStrS085S02_[ListStrS085S02_.Length - 1].C1101 = row2_.C1101;
				}
				CalculateDefault.DeleteInitDBRows(D, "S085S02", "C1=" + C1_.ToString());
			}
			catch
			{
			}
		}

		/// <summary>
		/// Linear search by C21. When there is no match or the list is null, the result is a
		/// default struct with C21 of 0, which the caller treats as not found.
		/// </summary>
		private StrS085S02 SearchS085S02(int C21_, StrS085S02[] ListStrS085S02_)
		{
			StrS085S02 ret_;
			ret_ = new StrS085S02();
			try
			{
				foreach (StrS085S02 c in ListStrS085S02_)
				{
					if (c.C21 == C21_)
					{
						ret_ = c;
						break;
					}
				}
			}
			catch
			{
			}
			return ret_;
		}
		/// <summary>
		/// Rebuilds S085S02 from S085A01 when there are two or more source rows. Each new row
		/// matched by C21 gets back its saved A_C101, C101 and C1101, so kept and earlier amounts
		/// survive the rebuild.
		/// </summary>
		private void MakeDefult_S085S02(DataManager D, int C1_, int C11_)
		{
			object ret = null;
			System.Data.DataRow[] dr = null;
			StrS085S02[] ListStrS085S02_ = null;
			StrS085S02 strs085s02_;
			strs085s02_ = new StrS085S02();
			DB.S085A01Row linkrow1_ = null;
			DB.S085S02Row row1_ = null;

			try
			{
				ItemClear(D, C1_, ref ListStrS085S02_);
				ret = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + C11_.ToString());
				if (ret is System.DBNull ? false : (int)ret >= 2 ? true : false)
				{
					dr = D.T.Tables["S085A01"].Select("C11=" + C11_.ToString(), string.Empty);
					for (int i = 0; i < dr.Length; i++)
					{
						linkrow1_ = dr[i] as DB.S085A01Row;
						row1_ = D.T.Tables["S085S02"].NewRow() as DB.S085S02Row;
						ret = D.T.Tables["S085S02"].Compute("MAX(VIEWIDX)", null);
						row1_.VIEWIDX = ret is System.DBNull ? 1 : (int)ret + 1;
						row1_.C1 = C1_;
						row1_.C10 = linkrow1_.C10;
						row1_.C11 = linkrow1_.C11;
						row1_.C12 = linkrow1_.C12;
						row1_.C20 = linkrow1_.C20;
						row1_.C21 = linkrow1_.C21;
						row1_.C22 = linkrow1_.C22;
						row1_.C23 = linkrow1_.C23;
						D.T.Tables["S085S02"].Rows.Add(row1_);
						strs085s02_ = SearchS085S02(row1_.C21, ListStrS085S02_);
						if (strs085s02_.C21 != 0)
						{
							row1_.A_C101 = strs085s02_.A_C101;
							row1_.C101 = strs085s02_.C101;
							row1_.A_C1101 = 1;
							row1_.C1101 = strs085s02_.C1101;
							row1_.A_C1101 = 2;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Zeroes the breakdown figures of every S085002 row for this C1. The rows themselves and
		/// their C5 numbers stay.
		/// </summary>
		private void MeisaiClear(DataManager D, int C1_)
		{
			System.Data.DataRow[] dr = null;
			DB.S085002Row row_ = null;
			try
			{
				dr = D.T.Tables["S085002"].Select("C1=" + C1_.ToString(), string.Empty);
				for (int i = 0; i < dr.Length; i++)
				{
					row_ = dr[i] as DB.S085002Row;
					row_.C101 = 0;
					row_.C102 = 0;
					row_.C103 = string.Empty;
					row_.C111 = 0;
					row_.C112 = 0;
					row_.C113 = 0m;
					row_.C114 = 0m;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Finds the breakdown row for C1 and C5, or creates and adds one with the next VIEWIDX.
		/// Null comes back only if the lookup or the insert throws.
		/// </summary>
		private DB.S085002Row IsS085002Row(DataManager D, int C1_, int C5_)
		{
			object ret = null;
			DB.S085002Row ret_ = null;
			System.Data.DataRow[] dr = null;
			try
			{
				dr = D.T.Tables["S085002"].Select("C1=" + C1_.ToString() + " AND C5=" + C5_.ToString());
				if (dr.Length != 0)
				{
					ret_ = dr[0] as DB.S085002Row;
				}
				else
				{
					ret_ = D.T.Tables["S085002"].NewRow() as DB.S085002Row;
					ret = D.T.Tables["S085002"].Compute("MAX(VIEWIDX)", null);
					ret_.VIEWIDX = ret is System.DBNull ? 1 : (int)ret + 1;
					ret_.C1 = C1_;
					ret_.C5 = C5_;
					D.T.Tables["S085002"].Rows.Add(ret_);
				}
			}
			catch
			{
			}

			return ret_;
		}

		/// <summary>
		/// Holds the four S085S02 values that MakeDefult_S085S02 carries across the delete and
		/// rebuild.
		/// </summary>
		private struct StrS085S02
		{
			public int C21;
			public decimal C101;
			public byte A_C101;
			public decimal C1101;
		}
	}
}
