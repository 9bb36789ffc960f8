/*
 * Rebuilds the S112001 table from the S112003 detail rows, with one row for each heir and each
 * distinct C11, then totals it per heir into S112002 and into the S11200 form fields. Calculate
 * blanks stale S112003 rows and all S112002 rows, refreshes heir columns from KSOZK11, snapshots
 * the hand-entered C12, C14 and C15 with BackUp, and wipes S112001. Only then does it regroup the
 * details, and Set_S112001 restores the snapshot by matching heir C1 and C11. The S112001 column
 * C10 is a number assigned when a row is created and is copied into every S112003 row grouped into
 * that row.
 */
using System;
using System.Data;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.Lambda;
namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// S11200 : 相続人等別財産の取得割合表（小規模宅地等の課税価格の計算の明細書の付表） CalculateS11200 の概要の説明です。
	/// </summary>
	public class CalculateS11200 : ICalculate
	{
		// [プロパティ]
		public string FormName { get { return "S11200"; } }

		//ローカル構造体
		private struct S112001
		{
			/// <summary>
			/// One snapshot of an S112001 row; C1 and C11 form the lookup key in SearchS112001, and
			/// the other fields hold the values that get restored.
			/// </summary>
			public int C1;
			public int C11;
			public string C12;
			public decimal C14;
			public decimal C15;
		}

		//****************************************************************
		// [FORM計 ] 
		//****************************************************************
		public void Calculate(DataManager D, EventArgs eventArgs_)
		{
			DataRow[] Rows_ = null;
			DataRow[] Rows2_ = null;
			DataTable Table_ = null;

			DB.S112001Row Row_ = null;
			DB.S112003Row Row3_ = null;

			CalculateS11200.S112001[]	StrS112001_ = null;

			int GenkaRow_ = 1;
			int C1_		= 0;
			int C11_	= 0;

			string MusouWhere_	= string.Empty;

			try
			{
				// （１）計処理
				//--------------------------------------
				ClearUserMeisai(D);
				// ChangeUser runs before BackUp so each snapshot's C1 is the heir's current
				// KSOZK11 C1, matching the C1 later read from the refreshed S112003 rows.
				ChangeUser(D);

				// The snapshot must come before S112001_Clear, which erases C12, C14 and C15.
				StrS112001_ = BackUp(D);

				S112001_Clear(D);

				Rows_ = D.T.Tables["S112003"].Select(string.Empty, "VIEWIDX");
				for(int i = 0; i < Rows_.Length; i++)
				{
					// Set_S112001 copies this C9 into S112001, so grouped rows follow the same
					// rule.
					Rows_[i]["C9"] = ((int)Rows_[i]["C11"] == 0) ? string.Empty : CalculateCommon.NowNewNengo();
				}

				Table_ = D.T.Tables["S112003"].DefaultView.ToTable(true, "C1");
				foreach(DataRow Row__ in Table_.Select("C1<>0", "C1"))
				{
					C1_		= (int)Row__["C1"];
					C11_	= 0;

					// Sorting by C11 puts equal values side by side, so each run fills one S112001
					// row: an heir with C11 values 10, 10 and 20, starting at GenkaRow_ 1, fills
					// VIEWIDX 1 (two details summed) and 2, and the next heir starts at 3.
					Rows2_ = D.T.Tables["S112003"].Select("C1=" + C1_.ToString() + " AND C11<>0", "C11");
					for(int i = 0; i < Rows2_.Length; i++)
					{
						Row3_ = Rows2_[i] as DB.S112003Row;

						//今回の減価割合
						if(C11_ == 0)
						{
							C11_ = Row3_.C11;
							Row_ = IsS112001Row(D, GenkaRow_);
						}
						//今回の減価割合が変わった場合
						else if(C11_ != Row3_.C11)
						{
							C11_ = Row3_.C11;
							GenkaRow_++;
							Row_ = IsS112001Row(D, GenkaRow_);
						}
						Set_S112001(D, Row_, Row3_, GenkaRow_, C1_, C11_, StrS112001_);
					}

					//最後のレコードがあった場合
					if(Rows2_.Length != 0)
						GenkaRow_++;
				}

				// Must run after the regrouping, since it reads the rebuilt S112001 amounts.
				RowCalculate_S112002(D, eventArgs_);
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Blanks every S112001 row in place but keeps VIEWIDX and C10, so IsS112001Row can reuse
		/// the row and its number; rows that are not refilled stay blank.
		/// </summary>
		private void S112001_Clear(DataManager D)
		{
			DB.S112001Row Row_ = null;
			DataRow[] Rows_ = null;

			try
			{
				foreach(DataRow Row__ in D.T.Tables["S112001"].Select())
				{
					Row_ = Row__ as DB.S112001Row;

					Row_.C1			= 0;
					Row_.C2			= 0;
					Row_.C3			= string.Empty;
					Row_.C9			= CalculateCommon.NowNewNengo();
					Row_.C11		= 0;
					Row_.C12		= string.Empty;
					Row_.C13		= 0;
					Row_.C14		= 0;
					Row_.C15		= 0;
					Row_.A_C12		= (int)FieldAttribute.ENABLED;
					Row_.A_C14		= (int)FieldAttribute.ENABLED;
					Row_.A_C15		= (int)FieldAttribute.ENABLED;
				}
			}
			catch{}
		}

		//****************************************************************
		// [個人情報]
		//****************************************************************
		private CalculateS11200.S112001[] BackUp(DataManager D)
		{
			// Returns null when no row has both an heir C1 and a C11.
			CalculateS11200.S112001[]	StrS112001_ = null;
			DB.S112001Row				Row_		= null;							
			DataRow[]					Rows_		= null;

			try
			{
				Rows_ = D.T.Tables["S112001"].Select("C1<>0 AND C11<>0", "VIEWIDX");
				foreach(DataRow Row__ in Rows_)
				{
					Row_ = Row__ as DB.S112001Row;
					if(StrS112001_ == null)
					{
						StrS112001_ = new CalculateS11200.S112001[1];
					}
					else
					{
						// The receiver is evaluated before the argument, so the old array is
						// copied into a new one that is one slot longer; with 2 entries, a 3-slot
						// array results and the new row goes into index 2.
						StrS112001_.CopyTo(StrS112001_ = new CalculateS11200.S112001[StrS112001_.Length + 1], 0);
					}
					
					StrS112001_[StrS112001_.Length - 1].C1		= Row_.C1;
					StrS112001_[StrS112001_.Length - 1].C11		= Row_.C11;
					StrS112001_[StrS112001_.Length - 1].C12		= Row_.C12;
					StrS112001_[StrS112001_.Length - 1].C14		= Row_.C14;
					StrS112001_[StrS112001_.Length - 1].C15		= Row_.C15;
				}
			}
			catch{}

			return StrS112001_;
		}

		private CalculateS11200.S112001 SearchS112001(int C1_, int C11_, CalculateS11200.S112001[] S112001_)
		{
			// When nothing matches, a zeroed entry is returned and callers test C1 != 0; a null
			// array, which BackUp returns when it finds no rows, ends in the catch with the same
			// zeroed result.
			CalculateS11200.S112001	Str_ = new S112001();
				
			Str_.C1		= 0;
			Str_.C11	= 0;
			Str_.C12	= string.Empty;
			Str_.C14	= 0;
			Str_.C15	= 0;

			try
			{
				foreach(CalculateS11200.S112001 Str__ in S112001_)
				{
					// If two snapshots share C1 and C11, the first one wins.
					if(Str__.C1 == C1_ && Str__.C11 == C11_)
					{
						Str_ = Str__;
						break;
					}
				}
			}
			catch{}

			return Str_;
		}

		/// <summary>
		/// The row is found by heir C2 through CalculateCommon.IsS112002Row, and its heir columns
		/// are filled only while its C1 is still 0; the amounts are written to any row found.
		/// </summary>
		private void Set_S112002(DataManager D, int C2_, decimal C13_, decimal C14_, decimal C15_)
		{
			DB.KSOZK11Row KSOZK11Row_ = null;
			DB.S112002Row S112002Row_ = null;

			try
			{
				S112002Row_ = CalculateCommon.IsS112002Row(D, C2_);
				if(S112002Row_ != null)
				{
					if(S112002Row_.C1 == 0)
					{
						KSOZK11Row_ = CalculateCommon.IsKSOZK11Row(D, C2_);
						if(KSOZK11Row_ != null)
						{
							S112002Row_.C1	= KSOZK11Row_.C1;
							S112002Row_.C2	= KSOZK11Row_.C2;
							S112002Row_.C3	= KSOZK11Row_.C11;
						}
					}
					S112002Row_.C11	= C13_;
					S112002Row_.C12	= C14_;
					S112002Row_.C13	= C15_;
				}
			}
			catch{}
		}

		/// <summary>
		/// Unlike the other overload, this one picks the row by VIEWIDX, creating it if missing,
		/// and overwrites its heir columns whenever KSOZK11 has the heir.
		/// </summary>
		private void Set_S112002(DataManager D, int VIEWIDX_, int C2_, decimal C13_, decimal C14_, decimal C15_)
		{
			DB.KSOZK11Row KSOZK11Row_ = null;
			DB.S112002Row S112002Row_ = null;

			try
			{
				S112002Row_ = IsS112002Row(D, VIEWIDX_);
				if(S112002Row_ != null)
				{
					KSOZK11Row_ = CalculateCommon.IsKSOZK11Row(D, C2_);
					if(KSOZK11Row_ != null)
					{
						S112002Row_.C1	= KSOZK11Row_.C1;
						S112002Row_.C2	= KSOZK11Row_.C2;
						S112002Row_.C3	= KSOZK11Row_.C11;
					}
					S112002Row_.C11	= C13_;
					S112002Row_.C12	= C14_;
					S112002Row_.C13	= C15_;
				}
			}
			catch{}
		}

		private void RowCalculate_S112002(DataManager D, EventArgs eventArgs_)
		{
			// VIEWIDX_ advances only when a KSOZK11 row is found, so the S112002 rows written stay
			// contiguous from 1.
			int VIEWIDX_		= 1;

			decimal Amount1_	= 0;
			decimal Amount2_	= 0;
			decimal Amount3_	= 0;

			decimal Amount11_	= 0;
			decimal Amount12_	= 0;
			decimal Amount13_	= 0;

			DataRow[] Rows_		= null;
			DataTable Table_	= null;

			DB.KSOZK11Row KSOZK11Row_ = null;

			try
			{
				// （１）計処理
				//---------------
				Table_ = D.T.Tables["S112001"].DefaultView.ToTable(true, "C1");
				Rows_ = Table_.Select("C1<>0","C1");
				for(int i = 0; i < Rows_.Length; i++)
				{
					KSOZK11Row_ = CalculateCommon.IsKSOZK11Row(D, (int)Rows_[i]["C1"], 0);
					if(KSOZK11Row_ != null)
					{
						// The sums filter by the heir's C2 rather than C1; two rows with C13 of
						// 300 and 200 give Amount11_ of 500.
						Amount11_	= SozokCommonCls.IsCompute(D, "S112001", "SUM(C13)", "C2=" + KSOZK11Row_.C2.ToString());
						Amount12_	= SozokCommonCls.IsCompute(D, "S112001", "SUM(C14)", "C2=" + KSOZK11Row_.C2.ToString());
						Amount13_	= SozokCommonCls.IsCompute(D, "S112001", "SUM(C15)", "C2=" + KSOZK11Row_.C2.ToString());
						Amount1_	= Amount1_ + Amount11_;
						Amount2_	= Amount2_ + Amount12_;
						Amount3_	= Amount3_ + Amount13_;
						Set_S112002(D, VIEWIDX_, KSOZK11Row_.C2, Amount11_, Amount12_, Amount13_);
						VIEWIDX_++;
					}
				}

				D["S11200_T_1_1_1"].C	= Amount1_;
				D["S11200_T_1_2_1"].C	= Amount2_;
				D["S11200_T_1_3_1"].C	= Amount3_;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Produces the same totals as RowCalculate_S112002, but groups by the distinct nonzero C2
		/// values of S112001 and writes through the C2-keyed Set_S112002 overload.
		/// </summary>
		public void RowCalculate(DataManager D, EventArgs eventArgs_)
		{
			int VIEWIDX_ = 1;

			decimal Amount1_ = 0;
			decimal Amount2_ = 0;
			decimal Amount3_ = 0;
			decimal Amount11_ = 0;
			decimal Amount12_ = 0;
			decimal Amount13_ = 0;

			DataRow[] Rows_ = null;
			System.Data.DataTable Table_ = null;

			try
			{
				// （１）計処理
				//---------------
				Table_ = D.T.Tables["S112001"].DefaultView.ToTable(true, "C2");
				Rows_ = Table_.Select("C2<>0","C2");
				for(int i = 0; i < Rows_.Length; i++)
				{
					Amount11_ = SozokCommonCls.IsCompute(D, "S112001", "SUM(C13)", "C2=" + Rows_[i]["C2"].ToString());
					Amount12_ = SozokCommonCls.IsCompute(D, "S112001", "SUM(C14)", "C2=" + Rows_[i]["C2"].ToString());
					Amount13_ = SozokCommonCls.IsCompute(D, "S112001", "SUM(C15)", "C2=" + Rows_[i]["C2"].ToString());
					Amount1_ = Amount1_ + Amount11_;
					Amount2_ = Amount2_ + Amount12_;
					Amount3_ = Amount3_ + Amount13_;
					Set_S112002(D, (int)Rows_[i]["C2"], Amount11_, Amount12_, Amount13_);
					VIEWIDX_++;
				}

				D["S11200_T_1_1_1"].C = Amount1_;
				D["S11200_T_1_2_1"].C = Amount2_;
				D["S11200_T_1_3_1"].C = Amount3_;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		//個人情報設定
		private void Set_S112001(DataManager D, DB.S112001Row S112001Row_, DB.S112003Row S112003Row_, int VIEWIDX_, int C1_, int C11_, CalculateS11200.S112001[] StrS112001_)
		{
			CalculateS11200.S112001	Str_  = new S112001();

			try
			{
				Str_ = SearchS112001(C1_, C11_, StrS112001_);

				//（２）個人情報
				if(S112001Row_ != null)
				{
					S112001Row_.C1		= S112003Row_.C1;
					S112001Row_.C2		= S112003Row_.C2;
					S112001Row_.C3		= S112003Row_.C3;
					S112001Row_.C9		= S112003Row_.C9;
					S112001Row_.C11		= C11_;
					// C13 accumulates the C23 of each detail grouped here; IsS112001Row zeroes it
					// on a reused row before the first detail is added.
					S112001Row_.C13		= S112001Row_.C13 + S112003Row_.C23;

					// Copying C10 back links each detail to the S112001 row it was grouped into.
					S112003Row_.C10		= S112001Row_.C10;
					
					// Values entered earlier by hand for the same heir and rate are put back. Once
					// rebuilt, the row stays editable so they can be entered or corrected.
					if(Str_.C1 != 0)
					{
						S112001Row_.C12	= Str_.C12;
						S112001Row_.C14	= Str_.C14;
						S112001Row_.C15	= Str_.C15;
					}

					S112001Row_.A_C12	= (int)FieldAttribute.ENABLED;
					S112001Row_.A_C14	= (int)FieldAttribute.ENABLED;
					S112001Row_.A_C15	= (int)FieldAttribute.ENABLED;
				}
			}
			catch{}
		}

		private DB.S112001Row IsS112001Row(DataManager D, int VIEWIDX_)
		{
			object Compute_Object = null;
			DataRow[] Rows_ = null;
			DB.S112001Row Row_ = null;

			try
			{
				Rows_ = D.T.Tables["S112001"].Select("VIEWIDX=" + VIEWIDX_.ToString());
				if (Rows_.Length != 0)
				{
					Row_		= Rows_[0] as DB.S112001Row;
					Row_.C1		= 0;
					Row_.C2		= 0;
					Row_.C3		= string.Empty;
					Row_.C9		= CalculateCommon.NowNewNengo();
					Row_.C11	= 0;
					Row_.C12	= string.Empty;
					Row_.C13	= 0;
					Row_.C14	= 0;
					Row_.C15	= 0;
				}
				else
				{
					Row_ = D.T.Tables["S112001"].NewRow() as DB.S112001Row;
					Row_.VIEWIDX = VIEWIDX_;

					Compute_Object = D.T.Tables["S112001"].Compute("MAX(C10)", null);
					Row_.C9		= CalculateCommon.NowNewNengo();
					// A new row gets one more than the largest C10, or 1 if none exists; with C10
					// values of 1, 2 and 5, the next is 6.
					Row_.C10	= (Compute_Object is System.DBNull) ? 1 : (int)Compute_Object + 1;

					D.T.Tables["S112001"].Rows.Add(Row_);
				}
			}
			catch{}
			return Row_;
		}

		/// <summary>
		/// Passes out the C12, C14 and C15 of the first row with the given C2 and C11 through the
		/// ref parameters and blanks that row; if no such row exists, the ref values stay as
		/// passed. The row returned is the one at VIEWIDX_, created if missing, and it may be the
		/// row just blanked.
		/// </summary>
		private DB.S112001Row IsS112001Row(DataManager D, int VIEWIDX_, int C2_, int C11_, ref string C12_, ref decimal C14_, ref decimal C15_)
		{
			object Compute_Object = null;
			DataRow[] Rows_ = null;
			DB.S112001Row Row_ = null;
			DB.S112001Row Row2_ = null;

			try
			{
				//Ｃ２、Ｃ１１が同じならば、そのレコードを探す。あったならば、初期化する前に取得しておく。
				Rows_ = D.T.Tables["S112001"].Select("C2=" + C2_.ToString() + " AND C11=" + C11_.ToString());
				if(Rows_.Length != 0)
					Row_ = Rows_[0] as DB.S112001Row;

				//--
				Rows_ = D.T.Tables["S112001"].Select("VIEWIDX=" + VIEWIDX_.ToString());
				if (Rows_.Length != 0)
					Row2_ = Rows_[0] as DB.S112001Row;
				else
				{
					Row2_ = D.T.Tables["S112001"].NewRow() as DB.S112001Row;
					Row2_.VIEWIDX = VIEWIDX_;

					Compute_Object = D.T.Tables["S112001"].Compute("MAX(C10)", null);
					Row2_.C9	= CalculateCommon.NowNewNengo();
					Row2_.C10	= (Compute_Object is System.DBNull) ? 1 : (int)Compute_Object + 1;

					D.T.Tables["S112001"].Rows.Add(Row2_);
				}

				//--
				if (Row_ != null)
				{
					C12_						= Row_.C12;
					C14_						= Row_.C14;
					C15_						= Row_.C15;

					Row_.C1						= 0;
					Row_.C2						= 0;
					Row_.C3						= string.Empty;
					Row_.C11					= 0;
					Row_.C12					= string.Empty;
					Row_.C13					= 0;
					Row_.C14					= 0;
					Row_.C15					= 0;
				}
			}
			catch{}

			return Row2_;
		}

		//手入力削除
		private void ClearUserMeisai(DataManager D)
		{
			string Where_ = string.Empty;
			DB.KSOZK11Row Row_ = null;
			DB.S112002Row Row2_ = null;
			DB.S112003Row Row3_ = null;
			DataRow[] Rows_ = null;

			try
			{
				#region S112003
				//法定相続人と遺留分権利者
				foreach(DataRow Row__ in D.T.Tables["KSOZK11"].Select("C1<>0 AND C48=1"))
				{
					Row_ = Row__ as DB.KSOZK11Row;
					// Heirs with C2 of 3 and 5 give the filter C2<>3 AND C2<>5 AND C2<>0; with no
					// heirs it is just C2<>0.
					Where_ = Where_ == string.Empty ? "C2<>" + Row_.C2.ToString() : Where_ + " AND C2<>" + Row_.C2.ToString();
				}
				Where_ = Where_ != string.Empty ? Where_ + " AND C2<>0" : "C2<>0"; 
					

				// Details belonging to anyone outside those heirs lose their heir columns and
				// their C10 link.
				foreach(DataRow Row__ in D.T.Tables["S112003"].Select(Where_))
				{
					Row3_ = Row__ as DB.S112003Row;
					Row3_.C1 = 0;
					Row3_.C2 = 0;
					Row3_.C3 = string.Empty;
					Row3_.C10 = 0;
				}

				// Details without a C1 or a C11 are never grouped, so their C10 link is dropped.
				foreach (DataRow Row__ in D.T.Tables["S112003"].Select("C1=0 OR C11=0"))
				{
					Row3_ = Row__ as DB.S112003Row;
					Row3_.C10 = 0;
				}
				#endregion

				#region S112002
				// RowCalculate_S112002 later refills the rows for heirs that are still present.
				foreach(DataRow Row__ in D.T.Tables["S112002"].Select())
				{
					Row2_ = Row__ as DB.S112002Row;
					Row2_.C1 = 0;
					Row2_.C2 = 0;
					Row2_.C3 = string.Empty;
					Row2_.C11 = 0;
					Row2_.C12 = 0;
					Row2_.C13 = 0;
				}
				#endregion
			}
			catch{}
		}

		private DB.S112002Row IsS112002Row(DataManager D, int VIEWIDX_)
		{
			DataRow[] Rows_ = null;
			DB.S112002Row Row_ = null;

			try
			{
				Rows_ = D.T.Tables["S112002"].Select("VIEWIDX=" + VIEWIDX_.ToString());
				if(Rows_.Length != 0)
					Row_ = Rows_[0] as DB.S112002Row;
				else
				{
					// If this fails, the message is shown and the row is returned as it stands,
					// possibly null, which Set_S112002 checks.
					Row_ = (D.T as DB).S112002.NewS112002Row();
					Row_.BeginEdit();
					Row_.VIEWIDX = VIEWIDX_;
					Row_.EndEdit();
					(D.T as DB).S112002.AddS112002Row(Row_);
				}
			}
			catch(Exception Ex_)
			{
				MessageManager.SimpleMessageShow(string.Empty, Ex_.Message, string.Empty, string.Empty, MessageIconType.ERROR);
			}

			return Row_;
		}
		
		//異動チェック
		private void ChangeUser(DataManager D)
		{
			// S112001 and S112002 rows with an unknown heir are left unchanged, whereas an S112003
			// row with no matching heir is blanked.
			DataRow[] Rows_ = null;
			DB.KSOZK11Row Row11_ = null;
			DB.S112001Row Row1_ = null;
			DB.S112002Row Row2_ = null;
			DB.S112003Row Row3_ = null;

			try
			{
				#region S112001
				foreach(DataRow Row__ in D.T.Tables["S112001"].Select("C2<>0"))
				{
					Row1_ = Row__ as DB.S112001Row;
					Row11_ = CalculateCommon.IsKSOZK11Row(D, Row1_.C2);
					if(Row11_ != null)
					{
						Row1_.C1 = Row11_.C1;
						Row1_.C2 = Row11_.C2;
						Row1_.C3 = Row11_.C11;
					}
				}
				#endregion
				
				#region S112002
				foreach(DataRow Row__ in D.T.Tables["S112002"].Select("C2<>0"))
				{
					Row2_ = Row__ as DB.S112002Row;
					Row11_ = CalculateCommon.IsKSOZK11Row(D, Row2_.C2);
					if(Row11_ != null)
					{
						Row2_.C1 = Row11_.C1;
						Row2_.C2 = Row11_.C2;
						Row2_.C3 = Row11_.C11;
					}
				}
				#endregion

				#region S112003
				foreach(DataRow Row__ in D.T.Tables["S112003"].Select())
				{
					Row3_ = Row__ as DB.S112003Row;
					Row11_ = CalculateCommon.IsKSOZK11Row(D, Row3_.C2);
					if(Row11_ != null)
					{
						Row3_.C1 = Row11_.C1;
						Row3_.C2 = Row11_.C2;
						Row3_.C3 = Row11_.C11;
					}
					else
					{
						Row3_.C1 = 0;
						Row3_.C2 = 0;
						Row3_.C3 = string.Empty;
					}
				}
				#endregion
			}
			catch{}
		}
	}
}
