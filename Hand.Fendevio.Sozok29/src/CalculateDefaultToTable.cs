/*
 * Copies values from work tables (WZAKYO1, WKYOFU1, WKYOIK1, WKYOIK2, WSELTB1) and from screen
 * items read through D["..."] into the stored tables of the typed DataSet DB held by a
 * DataManager: SZAIRI1, SZAKYO1, S130001, S130002, S130004 and the S082 and S085 families. Several
 * public methods save D.InvokeEvent, switch it off while writing, and restore it in finally.
 * Several also empty the work table they consumed on every exit path. New rows take VIEWIDX and
 * their key (C1 or C21) as the column maximum plus one, or 1 on an empty table. S082A0_POST and
 * S085A0_POST dispatch on a mode from 0 to 4 to add, update, delete or swap rows, and they mirror
 * the order column C20 into dependent tables that share the key C21. Most methods wrap their work
 * in an empty catch, so a failure ends the method silently and earlier writes stay in place.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// Holds only static methods and no state; each method works on the DataSet reached through the
	/// DataManager passed in.
	/// </summary>
	class CalculateDefaultToTable
	{
		/// <summary>
		/// 共同相続人画面計算（POST)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		public static void HISOZOK_POST(DataManager D)
		{
			// The caller's InvokeEvent value is remembered so finally can put back exactly that
			// value, keeping events off for a caller that had already disabled them.
			bool InvokeEventBef = D.InvokeEvent;
			DB.SZAIRI1Row SZAIRI1Row  = null;

			try
			{
				// イベント発生抑制
				D.InvokeEvent = false;
				// ----------------------------------------------
				// SZAIRI1: 相続人          1:SZAIRI_T_1_1_1
				// ----------------------------------------------
				SZAIRI1Row  = CalculateCommon.IsSZAIRI1Row(D,D["SZAIRI_T_1_1_1"].I);
				if(SZAIRI1Row != null)
				{
					// A column gets the item's C value as a string only when the item's text S is
					// non-empty; otherwise the column is blanked, so clearing the item on screen
					// clears the stored value instead of keeping the old one.
					if(D["SZAIRI_T_1_1_5"].S != string.Empty)
					{
						SZAIRI1Row.C171 = Convert.ToString(D["SZAIRI_T_1_1_5"].C);
					}
					else
					{
						SZAIRI1Row.C171 = string.Empty;
					}

					if(D["SZAIRI_T_1_1_6"].S != string.Empty)
					{
						SZAIRI1Row.C172 = Convert.ToString(D["SZAIRI_T_1_1_6"].C);
					}
					else
					{
						SZAIRI1Row.C172 = string.Empty;
					}

					// 共分表記載権区分
					SZAIRI1Row.A_C173 = (byte)D["SZAIRI_T_1_1_7"].A;
					// A_C173 always takes the item's A value cast to byte, while C173 follows the
					// same empty-text rule as C171 and C172.
					if(D["SZAIRI_T_1_1_7"].S != string.Empty)
					{
						SZAIRI1Row.C173 = Convert.ToString(D["SZAIRI_T_1_1_7"].C);
					}
					else
					{
						SZAIRI1Row.C173 = string.Empty;
					}
				}
			}
			catch
			{}
			finally
			{
				// イベント発生抑制
				D.InvokeEvent = InvokeEventBef;

				// Modified is raised in finally, so it is set even when no row matched or an
				// exception was swallowed.
				if(D.Modified == false)
				{
					D.Modified = true;
				}
			}
		}

		/// <summary>
		/// 相続人属性分与財産明細画面計算（POST)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="C1_">C1</param>
		/// <param name="Jyoken_">条件</param>
		public static void WZAKYO1_TO_SZAKYO1_POST(DataManager D,int C1_,string Jyoken_)
		{
			bool InvokeEventBef = D.InvokeEvent;
			DB.SZAIRI1Row SZAIRI1Row = null;
			DB.SZAKYO1Row SZAKYO1Row = null;
			DataRow[] WZAKYO1Rows = null;

			try
			{
				// イベント発生抑制
				D.InvokeEvent = false;

				// With "C" the method returns at once without touching SZAIRI1. The finally block
				// still runs: Clear_WZAKYO1 is called and events are restored, while the Jyoken_
				// != "C" test there leaves Modified unchanged.
				if(Jyoken_ == "C")
				{
					return;
				}

				// Any Jyoken_ other than "C" resets C151, C152 and C153 of the heir's row before a
				// pattern runs, and a value that is neither "A" nor "B" leaves only this reset. If
				// the lookup gives null, the first assignment throws and the empty catch ends the
				// work.
				SZAIRI1Row = CalculateCommon.IsSZAIRI1Row(D,C1_);

				// 計算結果退避
				SZAIRI1Row.C151 = 0;
				SZAIRI1Row.C152 = 0;
				SZAIRI1Row.C153 = string.Empty;

				// 穴埋め表相続人分与情報テープへ転送
				WZAKYO1Rows = D.T.Tables["WZAKYO1"].Select(string.Empty,"C2");

				// The empty filter returns every WZAKYO1 row, sorted by C2. Both patterns depend
				// on that order to decide which row counts as first.
				if(Jyoken_ == "A")
				{
					WZAKYO1_TO_SZAKYO1_POST_PatternA(D,SZAIRI1Row,WZAKYO1Rows);
				}
				else if(Jyoken_ == "B")
				{
					WZAKYO1_TO_SZAKYO1_POST_PatternB(D,SZAIRI1Row,WZAKYO1Rows);
				}
			}
			catch
			{}
			finally
			{
				// This runs on every exit path, including the early return and a swallowed
				// exception, so CalculateDefault.Clear_WZAKYO1 is always called after a post.
				CalculateDefault.Clear_WZAKYO1(D);
				
				// イベント発生抑制
				D.InvokeEvent = InvokeEventBef;

				if(Jyoken_ != "C" && D.Modified == false)
				{
					D.Modified = true;
				}
			}
		}

		/// <summary>
		/// パターンA(新規0件)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="SZAIRI1Row_">相続人テープ(単行)</param>
		/// <param name="rows_">穴埋め表相続人分与情報テープ配列</param>
		private static void WZAKYO1_TO_SZAKYO1_POST_PatternA(DataManager D,DB.SZAIRI1Row SZAIRI1Row_,DataRow[] rows_)
		{
			// i is the 1-based detail order written to C5, j is the next VIEWIDX, and k is the
			// next C1. All three advance only for rows that are actually transferred.
			int i = 1;
			int j = 0;
			int k = 0;
			object obj = null;
			DB.SZAKYO1Row SZAKYO1Row_ = null;
			DB.WZAKYO1Row WZAKYO1Row_ = null;
			DB.SZAKYO1DataTable SZAKYO1DataTable = null;

			try
			{
				SZAKYO1DataTable = ((DB)D.T).SZAKYO1;

				// 相続人属性分与財産明細テープの削除
				SZAKYO1_DELETE(D,"C2=" + SZAIRI1Row_.C1.ToString());

				// 相続人属性分与財産明細テープの初期表示番号に対してVIEWIDXの最大値+1
				obj = SZAKYO1DataTable.Compute("MAX(VIEWIDX)",null);
				// Compute returns DBNull on an empty table, so numbering starts at 1; if the
				// largest VIEWIDX is 12, the first new row gets 13. The heir's old rows were
				// removed just before this, so their values no longer count toward the maximum.
				j = (obj is System.DBNull) ? 1 : ((int)obj + 1);

				// 相続人属性分与財産明細テープのC1に最大値+1
				obj = SZAKYO1DataTable.Compute("MAX(C1)",null);
				k = (obj is System.DBNull) ? 1 : ((int)obj + 1);

				for(int c = 0;c<rows_.Length;c++)
				{
					// 穴埋め表相続人分与情報テープ
					WZAKYO1Row_ = rows_[c] as DB.WZAKYO1Row;

					// Rows with C101 equal to 0 are skipped and do not advance any counter.
					// Example with C101 values 0, 4 and 9 in C2 order: the row with 4 becomes C5=1
					// and feeds SZAIRI1, and the row with 9 becomes C5=2.
					if(WZAKYO1Row_.C101 != 0)
					{
						// 相続人属性分与財産明細テープへ転送
						SZAKYO1Row_ = SZAKYO1DataTable.NewSZAKYO1Row();
						// 相続人属性分与財産明細テープに転送
						SZAKYO1Row_.VIEWIDX = j;
						SZAKYO1Row_.C1 = k;
						SZAKYO1Row_.C2 = SZAIRI1Row_.C1;  // 相続人テープのC1
						SZAKYO1Row_.C3 = SZAIRI1Row_.C2;  // 相続人テープのC2
						SZAKYO1Row_.C4 = SZAIRI1Row_.C3;  // 相続人テープのC3
						SZAKYO1Row_.C5 = i;
						SZAKYO1Row_.C6 = SZAIRI1Row_.C101;
						SZAKYO1Row_.C101 = WZAKYO1Row_.C101;
						SZAKYO1Row_.C102 = WZAKYO1Row_.C102;
						SZAKYO1Row_.C111 = WZAKYO1Row_.C111;
						// C112 and C113 are kept only when C111 holds text; an empty C111 stores 0
						// in both.
						SZAKYO1Row_.C112 = (WZAKYO1Row_.C111 == string.Empty) ? 0 : WZAKYO1Row_.C112;
						SZAKYO1Row_.C113 = (WZAKYO1Row_.C111 == string.Empty) ? 0 : WZAKYO1Row_.C113;
						SZAKYO1Row_.C215 = WZAKYO1Row_.C215;
						SZAKYO1Row_.A_C215 = WZAKYO1Row_.A_C215;

						// Only the first transferred row (i still 1) is echoed into the heir's
						// C151, C152, C153 and C155. A_C155 becomes 3 when that row's A_C215 is 2
						// or 3, and 4 for any other value.
						if(i == 1) {
							// 計算結果退避
							SZAIRI1Row_.C151 = WZAKYO1Row_.C101;
							SZAIRI1Row_.C152 = WZAKYO1Row_.C102;
							SZAIRI1Row_.C153 = WZAKYO1Row_.C111;
							SZAIRI1Row_.C155 = WZAKYO1Row_.C215;

							if(WZAKYO1Row_.A_C215 == 2 || WZAKYO1Row_.A_C215 == 3)
							{
								SZAIRI1Row_.A_C155 = 3;
							}
							else
							{
								SZAIRI1Row_.A_C155 = 4;
							}
						}

						// 相続人属性分与財産明細_テープに行の追加
						SZAKYO1DataTable.AddSZAKYO1Row(SZAKYO1Row_);

						// The three counters move together, so within one call VIEWIDX and C1 rise
						// in step with C5.
						j ++;
						k ++;	
						i ++;
					}
				}
			}
			catch
			{}
		}

		/// <summary>
		/// パターンB(テープ上のものを使用する)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="SZAIRI1Row_">相続人テープ(単行)</param>
		/// <param name="rows_">穴埋め表相続人分与情報テープ配列</param>
		private static void WZAKYO1_TO_SZAKYO1_POST_PatternB(DataManager D,DB.SZAIRI1Row SZAIRI1Row_,DataRow[] rows_)
		{
			DB.SZAKYO1Row SZAKYO1Row_ = null;
			DB.WZAKYO1Row WZAKYO1Row_ = null;

			try
			{
				for(int c = 0; c<rows_.Length; c++)
				{
					// 穴埋め表相続人分与情報テープ
					WZAKYO1Row_ = rows_[c] as DB.WZAKYO1Row;

					if(WZAKYO1Row_.C101 != 0)
					{
						// Unlike pattern A, nothing is created or deleted: each work row with
						// non-zero C101 updates the SZAKYO1 detail that
						// CalculateCommon.IsSZAKYO1Row returns for its C1 and C2. Only C112, C113,
						// C215 and A_C215 change; the stored C101, C102 and C111 stay as they
						// were.
						SZAKYO1Row_ = CalculateCommon.IsSZAKYO1Row(D,WZAKYO1Row_.C1,WZAKYO1Row_.C2);

						// 相続人属性分与財産明細テープへ転送
						SZAKYO1Row_.C112 = (WZAKYO1Row_.C111 == string.Empty) ? 0 : WZAKYO1Row_.C112;
						SZAKYO1Row_.C113 = (WZAKYO1Row_.C111 == string.Empty) ? 0 : WZAKYO1Row_.C113;
						SZAKYO1Row_.C215 = WZAKYO1Row_.C215;
						SZAKYO1Row_.A_C215 = WZAKYO1Row_.A_C215;

						// The first detail is recognised by its stored C5 of 1, not by loop
						// position. A_C155 copies A_C215 except that 2 maps to 4: A_C215 3 gives
						// 3, and A_C215 2 gives 4, whereas pattern A would give 3 in both cases.
						if(SZAKYO1Row_.C5 == 1) {
							// 計算結果退避
							SZAIRI1Row_.C151 = WZAKYO1Row_.C101;
							SZAIRI1Row_.C152 = WZAKYO1Row_.C102;
							SZAIRI1Row_.C153 = WZAKYO1Row_.C111;
							SZAIRI1Row_.C155 = WZAKYO1Row_.C215;

							if(WZAKYO1Row_.A_C215 != 2)
							{
								SZAIRI1Row_.A_C155 = WZAKYO1Row_.A_C215;
							}
							else
							{
								SZAIRI1Row_.A_C155 = 4;
							}
						}
					}
				}
			}
			catch
			{}
		}

		/// <summary>
		/// 債務・葬式費用の明細テープへの転送(POST)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		public static void WKYOFU1_TO_S130004_POST(DataManager D,
			DB.S130001Row S130001Row_, DB.S130002Row S130002Row_)
		{
			DataRow[] WKYOFU1Rows = null;
			DB.WKYOFU1Row WKYOFU1Row_ = null;
			DB.S130004Row S130004Row_ = null;

			int i = 0;
			int j = 0;
			// k starts at 1, but it is replaced by MAX(C1)+1 before any detail is written.
			int k = 1;

			object obj;

			try
			{
				// CalculateMain.IsOnlyFlg stays true for the whole transfer and is set back to
				// false in finally on every path.
				CalculateMain.IsOnlyFlg = true;

				// Only work rows with non-zero C10 take part, ordered by C5. The first of them
				// supplies the summary values, and their count decides between the single form and
				// the shared form.
				WKYOFU1Rows = D.T.Tables["WKYOFU1"].Select("C10<>0","C5");

				//S130001(債務)
				if(S130001Row_ != null)
				{
					// レコードが無い場合
					if(WKYOFU1Rows.Length == 0)
					{
						// 債務明細テープの削除
						S130004_DELETE(D,"C2=" + S130001Row_.C1.ToString() + " AND " + "C3='" + S130001Row_.C2 + "'");

						// With no qualifying work rows, the details keyed by this summary row's C1
						// and C2 are removed. The summary is then reset: A_C24 and A_C26 to 2,
						// A_C28 to 1, amounts to 0 and texts to empty.
						S130001Row_.A_C24 = 2;
						S130001Row_.C24 = 0;
						S130001Row_.C25 = 0;

						S130001Row_.A_C26 = 2;
						S130001Row_.C26 = string.Empty;
						S130001Row_.C27 = string.Empty;

						S130001Row_.A_C28 = 1;
						S130001Row_.C28 = 0m;
					}
					else
					{
						/*********************
						 * SET 計算シートなど
						 *******************/
						WKYOFU1Row_ = WKYOFU1Rows[0] as DB.WKYOFU1Row;

						// One row fills C24 to C26 with flags 2 and blanks C27. Two or more rows
						// set the flags to 1, fill the values from the first row and put "共同負担" in
						// C27. A_C28 is set to 1 here, but the loop below overwrites it from the
						// first detail.
						if(WKYOFU1Rows.Length == 1)
						{
							S130001Row_.A_C24 = 2;
							S130001Row_.C24 = WKYOFU1Row_.C10;
							S130001Row_.C25 = WKYOFU1Row_.C11;

							S130001Row_.A_C26 = 2;
							S130001Row_.C26 = WKYOFU1Row_.C12;
							S130001Row_.C27 = string.Empty;
						}
						else
						{
							// レコードが複数の場合
							S130001Row_.A_C24 = 1;
							S130001Row_.C24 = WKYOFU1Row_.C10;
							S130001Row_.C25 = WKYOFU1Row_.C11;

							S130001Row_.A_C26 = 1;
							S130001Row_.C26 = WKYOFU1Row_.C12;
							S130001Row_.C27 = @"共同負担";

							S130001Row_.A_C28 = 1;
						}

						/*********************
						 * 債務明細テープ
						 *******************/
						for(i = 0;i<WKYOFU1Rows.Length;i++)
						{
							WKYOFU1Row_ = WKYOFU1Rows[i] as DB.WKYOFU1Row;

							// Old details are deleted once, keyed by the first work row's C2 and
							// C3, before numbering is read, so the new rows start at the largest
							// remaining VIEWIDX and C1 plus one.
							if(i == 0)
							{
								S130004_DELETE(D,"C2=" + WKYOFU1Row_.C2.ToString() + " AND " + "C3='" + WKYOFU1Row_.C3 + "'");

								obj = D.T.Tables["S130004"].Compute("Max(VIEWIDX)",null);
								j = (obj is System.DBNull) ? 1 : ((int)obj + 1);
								obj = D.T.Tables["S130004"].Compute("Max(C1)",null);
								k = (obj is System.DBNull) ? 1 : ((int)obj + 1);
							}

							// SET_S13004 adds the detail and hands it back through ref, so the
							// lines below adjust a row that is already in the table. C5 is the
							// 1-based position, so the third work row gets 3.
							SET_S13004(D,ref S130004Row_,WKYOFU1Row_,j,k,i+1);

							// For the first detail only, a work-row A_C15 of 2 is stored as 3 in
							// the detail. The detail's resulting A_C15 and C15 then go to the
							// summary's A_C28 and C28.
							if(i == 0)
							{
								// 控除余額
								if(WKYOFU1Row_.A_C15 == 2)
								{
									S130004Row_.A_C15 = 3;
								}

								S130001Row_.A_C28 = S130004Row_.A_C15;
								S130001Row_.C28 = S130004Row_.C15;
							}

							j += 1;
							k += 1;
						}
					}

					// C29 and C30 come from screen items after either path, so they are refreshed
					// even when every detail was removed.
					S130001Row_.C29 = D["S13000_T_5_1_6"].C;
					S130001Row_.C30 = D["S13000_T_5_1_7"].C;
				}

				//S130002(葬式費用)
				else if (S130002Row_ != null)
				{
					// レコードが無い場合
					if(WKYOFU1Rows.Length == 0)
					{
						// 葬式費用内訳テープの削除
						S130004_DELETE(D,"C2=" + S130002Row_.C1.ToString() + " AND " + "C3='" + S130002Row_.C2 + "'");

						// This is the same reset as the debt path, applied to the S130002 row.
						// When both summary rows are passed, only the S130001 path runs because of
						// the else-if.
						S130002Row_.A_C24 = 2;
						S130002Row_.C24 = 0;
						S130002Row_.C25 = 0;

						S130002Row_.A_C26 = 2;
						S130002Row_.C26 = string.Empty;
						S130002Row_.C27 = string.Empty;

						S130002Row_.A_C28 = 1;
						S130002Row_.C28 = 0m;
					}
					else
					{

						/*********************
						 * 葬式費用明細テープ
						 *******************/
						for(i = 0;i<WKYOFU1Rows.Length;i++)
						{
							WKYOFU1Row_ = WKYOFU1Rows[i] as DB.WKYOFU1Row;

							// In this path the summary is filled inside the loop: the first pass
							// writes the single form, and each later pass switches it to the
							// shared form.
							if(i == 0)
							{
								S130004_DELETE(D,"C2=" + WKYOFU1Row_.C2.ToString() + " AND " + "C3='" + WKYOFU1Row_.C3 + "'");

								obj = D.T.Tables["S130004"].Compute("Max(VIEWIDX)",null);
								j = (obj is System.DBNull) ? 1 : ((int)obj + 1);
								obj = D.T.Tables["S130004"].Compute("Max(C1)",null);
								k = (obj is System.DBNull) ? 1 : ((int)obj + 1);

								/*********************
								 * SET 計算シートなど
								 *******************/
								S130002Row_.A_C24 = 2;
								S130002Row_.C24 = WKYOFU1Row_.C10;
								S130002Row_.C25 = WKYOFU1Row_.C11;

								S130002Row_.A_C26 = 2;
								S130002Row_.C26 = WKYOFU1Row_.C12;
								S130002Row_.C27 = string.Empty;
							}
							#region 複数で無くす 2004.01.14
							else
							{
								// レコードが複数の場合
								S130002Row_.A_C24 = 1;

								// Later passes set A_C28 to 1 after the first pass copied the
								// detail's flag. With two or more rows A_C28 therefore ends at 1,
								// while C28 keeps the first detail's C15; a single row keeps the
								// detail's flag.
								S130002Row_.A_C26 = 1;
								S130002Row_.C27 = "共同負担";

								S130002Row_.A_C28 = 1;
							}
							#endregion

							SET_S13004(D,ref S130004Row_,WKYOFU1Row_,j,k,i+1);

							if(i == 0)
							{
								// 控除余額
								if(WKYOFU1Row_.A_C15 == 2)
								{
									S130004Row_.A_C15 = 3;
								}

								S130002Row_.A_C28 = S130004Row_.A_C15;
								S130002Row_.C28 = S130004Row_.C15;
							}

							j += 1;
							k += 1;
						}
					}

					S130002Row_.C29 = D["S13000_T_5_1_6"].C;
					S130002Row_.C30 = D["S13000_T_5_1_7"].C;
				}
			}
			catch
			{}
			finally
			{
				// テープの削除
				D.T.Tables["WKYOFU1"].Rows.Clear();

				// WKYOFU1 was emptied just above on every exit, so each call consumes its work
				// rows, and a second call without refilling sees none.
				CalculateMain.IsOnlyFlg = false;
			}
		}	
		/// <summary>
		/// S130004のセット
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="S130004Row_">債務・葬式費用明細行</param>
		/// <param name="WKYOFU1Row_">計算用テープ</param>
		/// <param name="VIEWIDX_">初期表示番号</param>
		/// <param name="C1_">明細キー</param>
		/// <param name="C5_">明細順番</param>
		private static void SET_S13004(DataManager D,ref DB.S130004Row S130004Row_,DB.WKYOFU1Row WKYOFU1Row_,int VIEWIDX_,int C1_,int C5_)
		{
			try
			{
				// Builds a new S130004 row from the work row using the caller's VIEWIDX, C1 and
				// order C5, then adds it to the table. A_C15 and C15 are copied as they stand, and
				// the caller makes any adjustment through the ref argument.
				S130004Row_	= D.T.Tables["S130004"].NewRow() as DB.S130004Row;

				S130004Row_.VIEWIDX	= VIEWIDX_;
				S130004Row_.C1		= C1_;
				S130004Row_.C2		= WKYOFU1Row_.C2;
				S130004Row_.C3		= WKYOFU1Row_.C3;
				S130004Row_.C5		= C5_;
				S130004Row_.C10		= WKYOFU1Row_.C10;
				S130004Row_.C11		= WKYOFU1Row_.C11;
				S130004Row_.C12		= WKYOFU1Row_.C12;
				S130004Row_.C13		= WKYOFU1Row_.C13;
				S130004Row_.C14		= WKYOFU1Row_.C14;
				S130004Row_.A_C15	= WKYOFU1Row_.A_C15;
				S130004Row_.C15		= WKYOFU1Row_.C15;

				D.T.Tables["S130004"].Rows.Add(S130004Row_);
			}
			catch
			{}
		}

		/// <summary>
		/// WKYOIK2_TO_S130004_POST(債務・葬式費用の明細テープへの転送)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		public static void WKYOIK2_TO_S130004_POST(DataManager D)
		{
			DataRow[] WKYOFU1Rows	= null;
			DataRow[] WKYOIK2Rows	= null;
			object obj				= null;

			int i = 0;
			int j = 0;
			int k = 1;

			DB.WKYOFU1Row WKYOFU1Row_	= null;
			DB.WKYOIK2Row WKYOIK2Row_	= null;
			DB.S130001Row S130001Row_	= null;
			DB.S130002Row S130002Row_	= null;
			DB.S130004Row S130004Row_	= null;

			DB.S130004DataTable S130004DataTable = null;

			try
			{
				CalculateMain.IsOnlyFlg = true;
				S130004DataTable = ((DB)D.T).S130004;

				// The same WKYOFU1 rows (non-zero C10, sorted by C5) are copied for every WKYOIK2
				// row selected below, so each selected summary receives an identical set of
				// details.
				WKYOFU1Rows = D.T.Tables["WKYOFU1"].Select("C10<>0",@"C5");

				// Only WKYOIK2 rows whose C4 is 1 are handled, in VIEWIDX order. Their C1 and C2
				// become the detail key in S130004 C2 and C3, and C2 also names the summary kind.
				WKYOIK2Rows	= D.T.Tables["WKYOIK2"].Select("C4=1","VIEWIDX");

				foreach(DataRow dr in WKYOIK2Rows)
				{
					WKYOIK2Row_ = dr as DB.WKYOIK2Row;
					S130001Row_ = null;
					S130002Row_ = null;
					// Both summary references are cleared for each WKYOIK2 row; the one that
					// matches C2 is fetched again at the first work row.
					k = 1;

					// 相続税申告書.債務の明細テープ(同じキーの明細を削除する)
					// 相続税申告書.葬式費用の明細テープ(同じキーの明細を削除する)
					S130004_DELETE(D,"C2=" + WKYOIK2Row_.C1.ToString() + " AND C3='" + WKYOIK2Row_.C2.ToString() + "'");

					// 計算テープにレコードが無い場合は、ここで終わる	
					if(WKYOFU1Rows.Length == 0)
					{
						// With no work rows, the summary matching C2 is reset after its details
						// were removed above, and the loop moves on. A_C28 and C28 are not touched
						// on this path, and a C2 other than "債務" or "葬式費用" only loses its details.
						switch(WKYOIK2Row_.C2)
						{
							case "債務":
								S130001Row_ = CalculateCommon.IsS130001Row(D,WKYOIK2Row_.C1);
								S130001Row_.A_C24 = 2;
								S130001Row_.C24 = 0;
								S130001Row_.C25 = 0;

								S130001Row_.A_C26 = 2;
								S130001Row_.C26 = string.Empty;
								S130001Row_.C27 = string.Empty;
								break;
							case "葬式費用":
								S130002Row_ = CalculateCommon.IsS130002Row(D, WKYOIK2Row_.C1);
								S130002Row_.A_C24 = 2;
								S130002Row_.C24 = 0;
								S130002Row_.C25 = 0;

								S130002Row_.A_C26 = 2;
								S130002Row_.C26 = string.Empty;
								S130002Row_.C27 = string.Empty;
								break;
						}
						continue;
					}	
				
					for(i = 0;i<WKYOFU1Rows.Length;i++)
					{
						WKYOFU1Row_ = WKYOFU1Rows[i] as DB.WKYOFU1Row;

						if(i == 0)
						{
							/*********************
							 * S130004(債務・葬式費用明細テープ)のVIEWIDX位置取得
							 *******************/
							obj = S130004DataTable.Compute("Max(VIEWIDX)",null);
							// Numbering is read after this key's old details were deleted; C1 is
							// numbered from the table maximum, and the k = 1 set above is always
							// overwritten here.
							j = (obj is System.DBNull) ? 1 : ((int)obj + 1);
							obj = S130004DataTable.Compute("Max(C1)",null);
							k = (obj is System.DBNull) ? 1 : ((int)obj + 1);

							// 相続税申告書.債務の計算テープ,葬式費用の計算テープ
							switch(WKYOIK2Row_.C2)
							{
								case "債務":
									S130001Row_ = CalculateCommon.IsS130001Row(D,WKYOIK2Row_.C1);
									S130001Row_.A_C24 = 2;
									S130001Row_.C24 = WKYOFU1Row_.C10;
									S130001Row_.C25 = WKYOFU1Row_.C11;

									S130001Row_.A_C26 = 2;
									S130001Row_.C26 = WKYOFU1Row_.C12;

									// An A_C28 of 3 becomes 4; any other value is left as it is.
									if(S130001Row_.A_C28 == 3)
									{
										S130001Row_.A_C28 = 4;
									}
									break;
								case "葬式費用":
									S130002Row_ = CalculateCommon.IsS130002Row(D,WKYOIK2Row_.C1);
									S130002Row_.A_C24 = 2;
									S130002Row_.C24 = WKYOFU1Row_.C10;
									S130002Row_.C25 = WKYOFU1Row_.C11;

									S130002Row_.A_C26 = 2;
									S130002Row_.C26 = WKYOFU1Row_.C12;

									if(S130002Row_.A_C28 == 3)
									{
										S130002Row_.A_C28 = 4;
									}
									break;
							}
						}
						else
						{
							#region 複数で無くす 2004.01.14
							// 相続税申告書.債務の計算テープ,葬式費用の計算テープ
							switch(WKYOIK2Row_.C2)
							{
								// Each later work row switches the summary to the shared form
								// (flags 1 and "共同負担" in C27), while C24 to C26 keep the first
								// row's values.
								case "債務":
									S130001Row_.A_C24 = 1;
									S130001Row_.A_C26 = 1;
									S130001Row_.C27 = "共同負担";
									break;
								case "葬式費用":
									S130002Row_.A_C24 = 1;
									S130002Row_.A_C26 = 1;
									S130002Row_.C27 = "共同負担";
									break;
							}
							#endregion
						}

						// 相続税申告書.債務の明細テープ,葬式費用の明細テープ
						S130004Row_ = S130004DataTable.NewS130004Row();
						S130004Row_.VIEWIDX = j;
						S130004Row_.C1 = k;
						S130004Row_.C2 = WKYOIK2Row_.C1;
						S130004Row_.C3 = WKYOIK2Row_.C2;
						S130004Row_.C5 = i+1;
						S130004Row_.C10 = WKYOFU1Row_.C10;
						S130004Row_.C11 = WKYOFU1Row_.C11;
						S130004Row_.C12 = WKYOFU1Row_.C12;
						S130004Row_.C13 = WKYOFU1Row_.C13;
						S130004Row_.C14 = WKYOFU1Row_.C14;

						// Only the first detail gets A_C15 set to 4. C15 is not copied in this
						// method, and later details keep whatever A_C15 the new row starts with.
						if(i == 0)
						{
							// 控除余額
							S130004Row_.A_C15 = 4;
						}

						// 債務明細テープに行の追加
						S130004DataTable.AddS130004Row(S130004Row_);

						j += 1;
						k += 1;
					}
				}
			}
			catch
			{}
			finally
			{
				// Both work tables are emptied on every exit, so these details are not applied
				// again by a later call.
				D.T.Tables["WKYOFU1"].Rows.Clear();
				D.T.Tables["WKYOIK2"].Rows.Clear();

				CalculateMain.IsOnlyFlg = false;
			}
		}

		/// <summary>
		/// SZAKYO1_DELETE
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="Where_">Where条件</param>
		private static void SZAKYO1_DELETE(DataManager D,string Where_)
		{
			DataRow[] Rows = null;

			try
			{
				// Select returns a separate array, so removing rows inside the loop does not
				// disturb the iteration. A filter that matches nothing removes nothing.
				Rows = D.T.Tables["SZAKYO1"].Select(Where_);
						
				for(int i = 0;i<Rows.Length;i++)
				{
					// 相続人属性分与財産明細
					D.T.Tables["SZAKYO1"].Rows.Remove(Rows[i]);
				}
			}
			catch
			{}
		}

		/// <summary>
		/// S130004_DELETE
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="Where_">Where条件</param>
		private static void S130004_DELETE(DataManager D,string Where_)
		{
			DataRow[] Rows = null;

			try
			{
				// Callers build Where_ as a numeric C2 and a quoted C3, for example C2=5 AND
				// C3='債務'.
				Rows = D.T.Tables["S130004"].Select(Where_);
						
				for(int i = 0;i<Rows.Length;i++)
				{
					// 債務明細
					D.T.Tables["S130004"].Rows.Remove(Rows[i]);
				}
			}
			catch
			{}
		}

		/// <summary>
		/// 相続人属性テープチェック(POST)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		public static void WKYOIK_POST(DataManager D)
		{
			DataRow[] WKYOIK1Rows = null;
			DataRow[] WZAKYO1Rows = null;
			DB.WKYOIK1Row WKYOIK1Row = null;
			bool InvokeEventBef = D.InvokeEvent;

			try
			{
				// イベント発生抑制
				D.InvokeEvent = false;

				// Only WKYOIK1 rows whose C4 is 1 are rebuilt. The WZAKYO1 list (non-zero C101,
				// sorted by C2) is read once and reused for every one of them.
				WKYOIK1Rows = D.T.Tables["WKYOIK1"].Select("C4=1");
				// SELECT 相続人属性分与財産 FROM WZAKYO1
				// WHERE C101<>0 ORDER BY C2

				WZAKYO1Rows = D.T.Tables["WZAKYO1"].Select("C101<>0","C2");

				// WKYOIK1Rowの項目数分ループ
				for(int i = 0;i<WKYOIK1Rows.Length;i++)
				{
					// 相続人属性テープ
					WKYOIK1Row = WKYOIK1Rows[i] as DB.WKYOIK1Row;

					// 相続人属性分与テープ・セクション<相続人属性分与財産明細>の項目が無いなら
					// 穴埋め表相続人分与情報からを転送
					SZAKYO_DELETE(D,WKYOIK1Row.C1);

					// SELECT
					// 穴埋め表相続人分与情報テープをC2の順にソートして選択
					//
					// WITH XSELECT
					// VIEWIDXの最大値、C1の最大値を取得して、VIEWIDXに+1、C1に+1した値で
					// 相続人属性分与財産明細テープをInsert
					WZAKYO1_TO_SZAKYO1_POST(D,WKYOIK1Row,WZAKYO1Rows);
				}
			}
			catch
			{}
			finally
			{
				// イベント発生抑制
				D.InvokeEvent = InvokeEventBef;

				// Modified is set even when no WKYOIK1 row qualified.
				if(D.Modified == false)
				{
					D.Modified = true;
				}
			}
		}

		/// <summary>
		/// SZAKYO_DELETE
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="C1_">C1</param>
		private static void SZAKYO_DELETE(DataManager D,int C1_)
		{
			DataRow[] Rows = null;

			try
			{
				// Removes every SZAKYO1 detail whose C2 equals the heir key, so the rebuild that
				// follows starts from no details for that heir.
				Rows = D.T.Tables["SZAKYO1"].Select("C2=" + C1_.ToString());
						
				if(Rows.Length != 0)
				{
					for(int k = 0;k<Rows.Length;k++)
					{
						// 相続人属性分与財産明細
						D.T.Tables["SZAKYO1"].Rows.Remove(Rows[k]);
					}
				}
			}
			catch
			{}
		}

		/// <summary>
		/// WZAKYO1_TO_SZAKYO1(POST)
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="WKYOIK1Row_">相続人属性テープ</param>
		/// <param name="WKYOIK1s_">穴埋め表相続人分与情報テープ行配列</param>
		private static void WZAKYO1_TO_SZAKYO1_POST(DataManager D,DB.WKYOIK1Row WKYOIK1Row_,DataRow[] WKYOIK1s_)
		{
			object obj = null;
			DB.WZAKYO1Row WZAKYO1Row_ = null;
			DB.SZAIRI1Row SZAIRI1Row_ = null;
			DB.SZAKYO1Row SZAKYO1Row_ = null;
			DB.SZAKYO1DataTable SZAKYO1DataTable = null;

			int i = 0;
			int j = 0;
			// i is the next VIEWIDX, j the next C1, and k the 1-based order C5. i and j come from
			// the table maximums after the caller removed this heir's rows.
			int k = 1;

			try
			{
				SZAKYO1DataTable = ((DB)D.T).SZAKYO1;

				/*********************
				 * SZAKYO1(相続人属性分与財産明細テープ)のVIEWIDX位置取得
				 *******************/
				obj = SZAKYO1DataTable.Compute("Max(VIEWIDX)",null);
				i = (obj is System.DBNull) ? 1 : ((int)obj + 1);
				obj = SZAKYO1DataTable.Compute("Max(C1)",null);
				j = (obj is System.DBNull) ? 1 : ((int)obj + 1);

				// With no work rows, the heir's C151 to C155 are cleared and A_C155 is set to 1.
				if(WKYOIK1s_.Length == 0)
				{
					SZAIRI1Row_ = CalculateCommon.IsSZAIRI1Row(D,WKYOIK1Row_.C1);
					SZAIRI1Row_.C151 = 0;
					SZAIRI1Row_.C152 = 0;
					SZAIRI1Row_.C153 = string.Empty;
					SZAIRI1Row_.C154 = string.Empty;
					SZAIRI1Row_.C155 = 0m;
					SZAIRI1Row_.A_C155 = 1;
				}
				else
				{
					// 複数レコード個数ループ
					for (int c = 0;c<WKYOIK1s_.Length;c++)
					{
						// 相続人属性分与財産明細テープへ転送
						WZAKYO1Row_ = WKYOIK1s_[c] as DB.WZAKYO1Row;

						// The array holds the WZAKYO1 rows passed by WKYOIK_POST. Each becomes a
						// new detail whose C2, C3, C4 and C6 take the heir's C1, C2, C3 and C101.
						SZAKYO1Row_ = SZAKYO1DataTable.NewSZAKYO1Row();

						// 相続人属性分与財産明細テープに転送
						SZAKYO1Row_.VIEWIDX = i;
						SZAKYO1Row_.C1 = j;
						SZAKYO1Row_.C2 = WKYOIK1Row_.C1;
						SZAKYO1Row_.C3 = WKYOIK1Row_.C2;
						SZAKYO1Row_.C4 = WKYOIK1Row_.C3;
						SZAKYO1Row_.C5 = k;
						SZAKYO1Row_.C6 = WKYOIK1Row_.C101;
						SZAKYO1Row_.C101 = WZAKYO1Row_.C101;
						SZAKYO1Row_.C102 = WZAKYO1Row_.C102;
						SZAKYO1Row_.C111 = WZAKYO1Row_.C111;
						SZAKYO1Row_.C112 = WZAKYO1Row_.C112;
						SZAKYO1Row_.C113 = WZAKYO1Row_.C113;

						// The first detail always gets A_C215 4. Later details get 4 only when
						// C112 times C113 is non-zero, and 2 otherwise; for example, C112 3 and
						// C113 0 give 0, so 2.
						if(k == 1)
						{
							SZAKYO1Row_.A_C215 = 4;
						}
						else
						{
							if((SZAKYO1Row_.C112 * SZAKYO1Row_.C113) != 0)
							{
								SZAKYO1Row_.A_C215 = 4;
							}
							else
							{
								SZAKYO1Row_.A_C215 = 2;
							}
						}
						
						SZAKYO1DataTable.AddSZAKYO1Row(SZAKYO1Row_);

						// Once the first detail is added, its C101, C102 and C111 go to the heir's
						// C151 to C153, and an A_C155 of 3 becomes 4. C154 and C155 keep their
						// values on this path.
						if(k == 1)
						{
							SZAIRI1Row_ = CalculateCommon.IsSZAIRI1Row(D,WKYOIK1Row_.C1);
							SZAIRI1Row_.C151 = WZAKYO1Row_.C101;
							SZAIRI1Row_.C152 = WZAKYO1Row_.C102;
							SZAIRI1Row_.C153 = WZAKYO1Row_.C111;

							if(SZAIRI1Row_.A_C155 == 3)
							{
								SZAIRI1Row_.A_C155 = 4;
							}
						}

						k ++;	
						j ++;
						i ++;
					}
				}
			}
			catch
			{}
		}

		/// <summary>
		/// WZAKYO1_TO_SZAKYO1_POST_C231
		/// </summary>
		/// <param name="D">DataManager</param>
		public static void WZAKYO1_TO_SZAKYO1_POST_C231(DataManager D)
		{
			DataRow[] WZAKYO1Rows = null;
			DB.SZAKYO1Row SZAKYO1Row_ = null;
			bool InvokeEventBef = D.InvokeEvent;

			try
			{
				// イベント発生抑制
				D.InvokeEvent = false;

				// SELECT * FROM WZAKYO1 ORDER BY C2
				WZAKYO1Rows = D.T.Tables["WZAKYO1"].Select(string.Empty,"C2");

				for(int i = 0; i < WZAKYO1Rows.Length; i++)
				{
					// 相続人属性分与テープ・セクション<相続人属性分与財産明細>の項目があるなら
					// 穴埋め表相続人分与情報からを転送
					SZAKYO1Row_ = CalculateCommon.IsSZAKYO1Row(D,(int)WZAKYO1Rows[i]["C1"],(int)WZAKYO1Rows[i]["C2"]);
					if(SZAKYO1Row_ != null)
					{
						// BeginEdit and EndEdit wrap the assignment so the row change is committed
						// as one edit.
						SZAKYO1Row_.BeginEdit();
						SZAKYO1Row_.C231 = (string)WZAKYO1Rows[i]["C231"];
						SZAKYO1Row_.EndEdit();
					}
				}
			}
			catch
			{}
			finally
			{
				// イベント発生抑制
				D.InvokeEvent = InvokeEventBef;
			}
		}

		/// <summary>
		/// WSELTB1_TO_SZAKYO1_POST(相続人属性分与財産明細)
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="C101_">相続人属性分与財産C101</param>
		public static void WSELTB1_TO_SZAKYO1_POST(DataManager D,int C101_)
		{
			DataRow[] WSELTB1Rows = null;
			DataRow[] SZAKYO1Rows = null;
			DB.SZAKYO1Row SZAKYO1Row_ = null;
			bool InvokeEventBef = D.InvokeEvent;

			try
			{
				// イベント発生抑制
				D.InvokeEvent = false;

				// SELECT * FROM WSELTB1
				WSELTB1Rows	= D.T.Tables["WSELTB1"].Select(string.Empty);

				foreach(DataRow dr in WSELTB1Rows)
				{
					DB.WSELTB1Row WSELTB1Row_ = dr as DB.WSELTB1Row;

					// 相続人属性分与財産明細.C2とWSELTB1.C1が一致
					// 相続人属性分与財産明細.C101とC101_が一致
					SZAKYO1Rows = 
						(DataRow[] )D.T.Tables["SZAKYO1"].Select("C2=" + WSELTB1Row_.C1.ToString() + " AND C101=" + C101_.ToString(),"C5");

					if(SZAKYO1Rows.Length != 0)
					{
						SZAKYO1Row_ = (DB.SZAKYO1Row)SZAKYO1Rows[0];

						SZAKYO1Row_.BeginEdit();
						SZAKYO1Row_.C1200 = WSELTB1Row_.C2; // 名称コード

						// 小規模宅地の適用がない場合
						if(WSELTB1Row_.C2 == 0)
						{
							SZAKYO1Row_.C1201 = string.Empty;
							SZAKYO1Row_.C1202 = string.Empty;
						}
							// 小規模宅地の適用がある場合
						else
						{
							SZAKYO1Row_.C1201 = WSELTB1Row_.C1201;
							SZAKYO1Row_.C1202 = WSELTB1Row_.C1202;
						}

						SZAKYO1Row_.EndEdit();

						// ExecuteSZAIRI runs once per updated detail, for that detail's heir.
						// ExecuteSZASUM and ExecuteS12000 run once after the loop, even when
						// nothing matched, and an exception earlier skips them.
						CalculateMain.ExecuteSZAIRI(D,SZAKYO1Row_.C2);
					}
				}

				CalculateMain.ExecuteSZASUM(D);
				CalculateMain.ExecuteS12000(D);
			}
			catch
			{}
			finally
			{
				// イベント発生抑制
				D.InvokeEvent = InvokeEventBef;
			}
		}

		/// <summary>
		/// F11Jyoho_POST(共通仮想テープから相続人属性テープ)
		/// </summary>
		/// <param name="D">DataManager</param>
		public static void F11Jyoho_POST(DataManager D)
		{
			DataRow[] SZAIRI1Rows = null;
			DB.WSELTB1Row WSELTB1Row_ = null;
			DB.SZAIRI1Row SZAIRI1Row_ = null;

			try
			{
				// 共通仮想テープの項目数分ループ
				foreach(DataRow dr in D.T.Tables["WSELTB1"].Select())
				{
					WSELTB1Row_ = dr as DB.WSELTB1Row;

					// 相続人属性テープのキー
					SZAIRI1Row_ = CalculateCommon.IsSZAIRI1Row(D,WSELTB1Row_.C1);

					SZAIRI1Row_.C202 = WSELTB1Row_.C202;

					SZAIRI1Row_.C204 = WSELTB1Row_.C204;
				}
			}
			catch
			{}
		}

		/// <summary>
		/// F11Jyoho_POST(穴埋め表相続人分与情報テープから相続人属性分与財産明細テープ)
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="C1_">キー</param>
		/// <remarks>
		/// F11Jyoho_POST
		///		相続人属性分与財産明細.C231 ← 穴埋め表相続人分与情報.C231
		/// </remarks>
		public static void F11Jyoho_POST(DataManager D,int C1_)
		{
			DataRow[] WZAKYO1Rows = null;

			DB.WZAKYO1Row WZAKYO1Row_ = null;
			DB.SZAKYO1Row SZAKYO1Row_ = null;

			try
			{
				// ----------------------------------------------
				// SZAKYO1:   相続人属性分与財産明細 2:相続人キー
				// ----------------------------------------------
				// 穴埋め表相続人分与情報テープからC1
				WZAKYO1Rows = D.T.Tables["WZAKYO1"].Select("C1=" + C1_.ToString(),"C2");

				for(int i = 0; i<WZAKYO1Rows.Length; i++)
				{
					WZAKYO1Row_ = WZAKYO1Rows[i] as DB.WZAKYO1Row;

					// 穴埋め表相続人分与情報テープからC2
					SZAKYO1Row_ = CalculateCommon.IsSZAKYO1Row(D,WZAKYO1Row_.C1,WZAKYO1Row_.C2);

					// 改正後の贈与財産有無
					SZAKYO1Row_.A_C231 = WZAKYO1Row_.A_C231;
					SZAKYO1Row_.C231 = WZAKYO1Row_.C231;
				}
			}
			catch
			{}
		}

		/// <summary>
		/// S082A0_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="BoolType_">メソッド種別</param>
		public static void S082A0_POST(DataManager D,int BoolType_,int C21_,int C20_)
		{
			bool InvokeEventBef = D.InvokeEvent;

			object obj = null;

			DataRow[] S082A01Rows = null;

			DB.S082A01Row S082A01Row1_ = null;
			DB.S082A01Row S082A01Row2_ = null;
			DB.S082A01Row S082A01Row_ = null;

			// The pre-update C11 and C57 are kept so that S082F_POST can find the old row in
			// S082F11, S082F21 or S082F31 and move it when the target changes.
			int BeforeC11_ = 0;
			string BeforeC57_ = string.Empty;

			D.InvokeEvent = false;

			try
			{
				// 保存テーブル情報更新
				switch(BoolType_)
				{
					// 計算保存テーブルに行の追加
					case 0:
						// Mode 0 adds a row. VIEWIDX and the key C21 are each the table maximum
						// plus one, while the order C20 is taken from screen item S082A0_T_1_1_1
						// instead of being computed.
						S082A01Row1_ = (DB.S082A01Row)D.T.Tables["S082A01"].NewRow();

						obj = D.T.Tables["S082A01"].Compute("MAX(VIEWIDX)",null);
						S082A01Row1_.VIEWIDX = (obj is System.DBNull) ? 1 : (int)obj + 1;

						S082A01Row1_.C10 = D["S082A0_T_1_1_9"].I;							// 振り分け額を・・・・
						S082A01Row1_.C11 = D["S082A0_T_1_1_10"].I;							// 割合式
						S082A01Row1_.C12 = D["S082A0_T_1_1_11"].S;							// メッセージ1

						S082A01Row1_.C20 = D["S082A0_T_1_1_1"].I;							// 初期表示番号

						obj = D.T.Tables["S082A01"].Compute("MAX(C21)",null);
						S082A01Row1_.C21 = (obj is System.DBNull) ? 1 : (int)obj + 1;

						S082A01Row1_.C22 = D["S082A0_T_1_1_2"].S;							// 相続人名

						S082A01Row1_.C51 = D["S082A0_T_1_1_3"].S;							// 案分方法
						S082A01Row1_.C52 = D["S082A0_T_1_1_4"].S;							// 計算方法1

						S082A01Row1_.C53 = D["S082A0_T_1_1_5"].S;							// 端数処理等分比の%以
						S082A01Row1_.C54 = Convert.ToDecimal(D["S082A0_T_1_1_6"].C);		// 案分比率又は換算個数A
						S082A01Row1_.C55 = Convert.ToDecimal(D["S082A0_T_1_1_7"].C);		// 適応対象既換算個数

						S082A01Row1_.C56 = D["S082A0_T_1_1_8"].I;							// 配分額による表示・非
						S082A01Row1_.C57 = D["S082A0_T_1_1_12"].S;							// メッセージ2
						S082A01Row1_.C58 = D["S082A0_T_1_1_13"].S;							// メッセージ3

						D.T.Tables["S082A01"].Rows.Add(S082A01Row1_);

						// The new row goes in with BeforeC11_ 0 and an empty BeforeC57_, so
						// S082F_POST_MAKE looks up by the new C11 and has no old target to clear.
						S082F_POST(D,S082A01Row1_,S082A01Row1_.C10,0,S082A01Row1_.C11,S082A01Row1_.C12,string.Empty,S082A01Row1_.C57,BoolType_);
						break;

						// 計算保存テーブルの行を更新
					case 1:
						// Mode 1 edits the row with key C21_, and a missing key does nothing. C11
						// and C57 are captured before the new values overwrite them.
						S082A01Rows = D.T.Tables["S082A01"].Select("C21=" + C21_.ToString());
						if (S082A01Rows.Length != 0)
						{
							S082A01Row1_ = S082A01Rows[0] as DB.S082A01Row;

							S082A01Row1_.BeginEdit();
							BeforeC11_ = S082A01Row1_.C11;
							BeforeC57_ = S082A01Row1_.C57;
							S082A01Row1_.C22 = D["S082A0_T_1_1_2"].S;							// 相続人名
							S082A01Row1_.C51 = D["S082A0_T_1_1_3"].S;							// 案分方法
							S082A01Row1_.C52 = D["S082A0_T_1_1_4"].S;							// 計算方法1
							S082A01Row1_.C53 = D["S082A0_T_1_1_5"].S;							// 端数処理等分比の%以
							S082A01Row1_.C54 = Convert.ToDecimal(D["S082A0_T_1_1_6"].C);		// 案分比率又は換算個数A
							S082A01Row1_.C55 = Convert.ToDecimal(D["S082A0_T_1_1_7"].C);		// 適応対象既換算個数
							S082A01Row1_.C56 = D["S082A0_T_1_1_8"].I;							// 配分額による表示・非
							S082A01Row1_.C10 = D["S082A0_T_1_1_9"].I;							// 振り分け額を・・・・
							S082A01Row1_.C11 = D["S082A0_T_1_1_10"].I;							// 割合式
							S082A01Row1_.C12 = D["S082A0_T_1_1_11"].S;							// メッセージ1
							S082A01Row1_.C57 = D["S082A0_T_1_1_12"].S;							// メッセージ2
							S082A01Row1_.C58 = D["S082A0_T_1_1_13"].S;							// メッセージ3
							S082A01Row1_.EndEdit();

							S082F_POST(D,S082A01Row1_,S082A01Row1_.C10,BeforeC11_,S082A01Row1_.C11,S082A01Row1_.C12,BeforeC57_,S082A01Row1_.C57,BoolType_);
							// S082003_POST then aligns the matching S082003 row's C20, C21 and C22
							// with the edited row.
							S082003_POST(D,S082A01Row1_);

						}
						break;
						
						// 計算保存テーブルの行を削除
					case 2:
					{
						S082A01Rows = D.T.Tables["S082A01"].Select("C21=" + C21_.ToString());
						// Mode 2 acts only when exactly one row has the key. It first removes the
						// dependent row from the table named by C57, then the S082A01 row, then
						// renumbers C20 so the gap closes.
						if (S082A01Rows.Length == 1)
						{
							S082A01Row1_ = S082A01Rows[0] as DB.S082A01Row;
							S082F_POST(D,S082A01Row1_,S082A01Row1_.C10,S082A01Row1_.C11,0,S082A01Row1_.C12,S082A01Row1_.C57,string.Empty,BoolType_);

							D.T.Tables["S082A01"].Rows.Remove(S082A01Row1_);

							S082F_POST(D);
						}
						break;
					}

						// 計算保存テーブルの行を上に持ってくる
					case 3:
						// Mode 3 swaps the row at C20_ with the one at C20_-1, and mode 4 swaps
						// C20_ with C20_+1. If either position has no row or more than one,
						// nothing changes; for example, mode 3 with C20_ 1 looks for C20 0 and,
						// finding none, changes nothing.
						S082A01Rows = D.T.Tables["S082A01"].Select("C20=" + (C20_ - 1).ToString());

						if (S082A01Rows.Length == 1)
						{
							S082A01Row1_ = S082A01Rows[0] as DB.S082A01Row;
						}

						S082A01Rows = D.T.Tables["S082A01"].Select("C20=" + C20_.ToString());

						if (S082A01Rows.Length == 1)
						{
							S082A01Row2_ = S082A01Rows[0] as DB.S082A01Row;
						}

						if (S082A01Row1_ != null && S082A01Row2_ != null)
						{
							S082F_POST(D,S082A01Row1_,S082A01Row2_);

						}
						break;

						// 計算保存テーブルの行を下に持ってくる
					case 4:
						S082A01Rows = D.T.Tables["S082A01"].Select("C20=" + C20_.ToString());

						if (S082A01Rows.Length == 1)
						{
							S082A01Row1_ = S082A01Rows[0] as DB.S082A01Row;
						}

						S082A01Rows = D.T.Tables["S082A01"].Select("C20=" + (C20_ + 1).ToString());

						if (S082A01Rows.Length == 1)
						{
							S082A01Row2_ = S082A01Rows[0] as DB.S082A01Row;
						}

						if (S082A01Row1_ != null && S082A01Row2_ != null)
						{
							S082F_POST(D,S082A01Row1_,S082A01Row2_);
						}

						break;

					default:
						break;
				}
			}
			catch
			{}
			finally
			{
				// イベント発生抑制
				D.InvokeEvent = InvokeEventBef;
			}
		}

		/// <summary>
		/// S082F_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		private static void S082F_POST(DataManager D)
		{
			DB.S082A01Row S082A01Row_ = null;

			DataRow[] Rows = null;
			DataRow[] Rows2 = null;

			int order = 1;
			string[] f = {"S082003","S082S02","S082F11","S082F21","S082F31"};

			try
			{
				// Walks S082A01 in C20 order and rewrites C20 as 1, 2, 3 and so on, copying each
				// value to the rows of the five listed tables that share the C21. After deleting
				// position 2 from 1, 2, 3, 4, the rows become 1, 2, 3. A listed table missing from
				// the DataSet throws, and the catch ends the renumbering part way.
				foreach(DataRow dr in D.T.Tables["S082A01"].Select(null,"C20"))
				{
					S082A01Row_ = dr as DB.S082A01Row;
					S082A01Row_.C20 = order;

					foreach(string myf in f)
					{
						foreach(DataRow myr in D.T.Tables[myf].Select("C21=" + S082A01Row_.C21.ToString()))
						{
							myr["C20"] = order;
						}
					}

					order ++;
				}
			}

			catch
			{}
		}

		/// <summary>
		/// S082F_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="US082A01Row_">上にもってくる行</param>
		/// <param name="DS082A01Row_">下にもってくる行</param>
		private static void S082F_POST(DataManager D,DB.S082A01Row US082A01Row_,DB.S082A01Row DS082A01Row_)
		{
			DataRow[] Rows = null;

			string[] f = {"S082003","S082S02","S082F11","S082F21","S082F31"};

			int US082A01Order = 0;
			int DS082A01Order = 0;

			try
			{
				// Both orders are read before either is written, which makes the exchange
				// possible. Each row's new C20 is then pushed to the dependents that share its
				// C21, so rows at 2 and 3 end at 3 and 2 together with their dependents.
				US082A01Order = US082A01Row_.C20;
				DS082A01Order = DS082A01Row_.C20;

				// 配分順位の入れ替え
				US082A01Row_.C20 = DS082A01Order;
				DS082A01Row_.C20 = US082A01Order;

				foreach(string myf in f)
				{
					foreach(DataRow myr in D.T.Tables[myf].Select("C21=" + US082A01Row_.C21.ToString()))
					{
						myr["C20"] = DS082A01Order;
					}
				}

				foreach(string myf in f)
				{
					foreach(DataRow myr in D.T.Tables[myf].Select("C21=" + DS082A01Row_.C21.ToString()))
					{
						myr["C20"] = US082A01Order;
					}
				}
			}

			catch
			{}
		}


		/// <summary>
		/// S082F_POST
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="C10_">割合式</param>
		/// <param name="BeforeC11_">配分比率の前の値</param>
		/// <param name="AfterC11_">配分比率の後 の値</param>
		/// <param name="C12_">メッセージ1</param>
		/// <param name="BeforeC57_">配分比率Xの前の値</param>
		/// <param name="AfterC57_">配分比率Xの後 の値</param>
		/// <param name="BoolType_">モード。新規：0、更新：1、削除：2</param>
		private static void S082F_POST(DataManager D,DB.S082A01Row S082A01Row_,int C10_,int BeforeC11_,int AfterC11_,string C12_,string BeforeC57_,string AfterC57_,int BoolType_)
		{
			DataRow [] CheckRows = null;
			// Modes 0 and 1 go to S082F_POST_MAKE. Mode 2 removes, from the table named by
			// BeforeC57_, the single row with this C21 and C11 equal to BeforeC11_. Any other mode
			// or name does nothing, and since this method has no try block, an exception reaches
			// the caller's catch.
			switch(BoolType_)
			{
				case 0:
				case 1:
					S082F_POST_MAKE(D,S082A01Row_,C10_,BeforeC11_,AfterC11_,C12_,BeforeC57_,AfterC57_);
					break;
				case 2:
					switch (BeforeC57_)
					{
							//付表１
						case "付表１":     

							CheckRows = D.T.Tables["S082F11"].Select("C21=" + S082A01Row_.C21.ToString() + " AND C11=" + BeforeC11_.ToString());

							if (CheckRows.Length == 1)
							{
								D.T.Tables["S082F11"].Rows.Remove(CheckRows[0]);
							}
							break;

							//付表２
						case "付表２":
							CheckRows = D.T.Tables["S082F21"].Select("C21=" + S082A01Row_.C21.ToString() + " AND C11=" + BeforeC11_.ToString());

							if (CheckRows.Length == 1)
							{
								D.T.Tables["S082F21"].Rows.Remove(CheckRows[0]);
							}
							break;

							//付表３
						case "付表３":
							CheckRows = D.T.Tables["S082F31"].Select("C21=" + S082A01Row_.C21.ToString() + " AND C11=" + BeforeC11_.ToString());

							if (CheckRows.Length == 1)
							{
								D.T.Tables["S082F31"].Rows.Remove(CheckRows[0]);
							}
							break;
					}
					break;
			}
			return;

		}

		/// <summary>
		/// S082F_POST_MAKE
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="C10_">割合式</param>
		/// <param name="BeforeC11_">配分比率の前の値</param>
		/// <param name="AfterC11_">配分比率の後 の値</param>
		/// <param name="C12_">メッセージ1</param>
		/// <param name="BeforeC57_">配分比率Xの前の値</param>
		/// <param name="AfterC57_">配分比率Xの後 の値</param>
		private static void S082F_POST_MAKE(DataManager D,DB.S082A01Row S082A01Row_,int C10_,int BeforeC11_,int AfterC11_,string C12_,string BeforeC57_,string AfterC57_)
		{
			bool boolNewRow = false;

			object obj = null;
			int RecordC11 = 0;

			DB.S082F11Row S082F11Row_ = null;
			DB.S082F21Row S082F21Row_ = null;
			DB.S082F31Row S082F31Row_ = null;

			try
			{
				// 前の値が0の場合は後の値を利用する
				if(BeforeC11_ != 0)
				{
					RecordC11 = BeforeC11_;
				}
				else
				{
					RecordC11 = AfterC11_;
				}

				// ------------------------------------
				// 比率表示をする場合
				// ------------------------------------
				switch(AfterC57_)
				{
					// AfterC57_ picks the target table. An existing row found by RecordC11 and C21
					// is reused; otherwise a row with VIEWIDX maximum plus one is added first and
					// then filled from the saved row and the C10 to C12 arguments.
					case "付表１":
						S082F11Row_ = CalculateCommon.IsS082F11Row(D,RecordC11,S082A01Row_.C21);
						if(S082F11Row_ == null)
						{
							S082F11Row_ = (DB.S082F11Row)D.T.Tables["S082F11"].NewRow();

							obj = D.T.Tables["S082F11"].Compute("MAX(VIEWIDX)",null);
							S082F11Row_.VIEWIDX = (obj is System.DBNull) ? 1 : (int)obj + 1;

							D.T.Tables["S082F11"].Rows.Add(S082F11Row_);
						}

						S082F11Row_.C10 = C10_;
						S082F11Row_.C11 = AfterC11_;
						S082F11Row_.C12 = C12_;
						S082F11Row_.C20 = S082A01Row_.C20;
						S082F11Row_.C21 = S082A01Row_.C21;
						S082F11Row_.C22 = S082A01Row_.C22;
						S082F11Row_.C51 = S082A01Row_.C51;
						S082F11Row_.C52 = S082A01Row_.C52;
						S082F11Row_.C53 = S082A01Row_.C53;
						S082F11Row_.C54 = S082A01Row_.C54;
						S082F11Row_.C55 = S082A01Row_.C55;
						S082F11Row_.C56 = S082A01Row_.C56;
						S082F11Row_.C58 = S082A01Row_.C58;
						break;

					case "付表２":
						S082F21Row_ = CalculateCommon.IsS082F21Row(D,RecordC11,S082A01Row_.C21);
						if(S082F21Row_ == null)
						{
							S082F21Row_ = (DB.S082F21Row)D.T.Tables["S082F21"].NewRow();

							obj = D.T.Tables["S082F21"].Compute("MAX(VIEWIDX)",null);
							S082F21Row_.VIEWIDX = (obj is System.DBNull) ? 1 : (int)obj + 1;

							D.T.Tables["S082F21"].Rows.Add(S082F21Row_);
						}

						S082F21Row_.C10 = C10_;
						S082F21Row_.C11 = AfterC11_;
						S082F21Row_.C12 = C12_;
						S082F21Row_.C20 = S082A01Row_.C20;
						S082F21Row_.C21 = S082A01Row_.C21;
						S082F21Row_.C22 = S082A01Row_.C22;
						S082F21Row_.C51 = S082A01Row_.C51;
						S082F21Row_.C52 = S082A01Row_.C52;
						S082F21Row_.C53 = S082A01Row_.C53;
						S082F21Row_.C54 = S082A01Row_.C54;
						S082F21Row_.C55 = S082A01Row_.C55;
						S082F21Row_.C56 = S082A01Row_.C56;
						S082F21Row_.C58 = S082A01Row_.C58;
						break;

					case "付表３":
						S082F31Row_ = CalculateCommon.IsS082F31Row (D,RecordC11,S082A01Row_.C21);
						if(S082F31Row_ == null)
						{
							S082F31Row_ = (DB.S082F31Row)D.T.Tables["S082F31"].NewRow();

							obj = D.T.Tables["S082F31"].Compute("MAX(VIEWIDX)",null);
							S082F31Row_.VIEWIDX = (obj is System.DBNull) ? 1 : (int)obj + 1;

							D.T.Tables["S082F31"].Rows.Add(S082F31Row_);
						}

						S082F31Row_.C10 = C10_;
						S082F31Row_.C11 = AfterC11_;
						S082F31Row_.C12 = C12_;
						S082F31Row_.C20 = S082A01Row_.C20;
						S082F31Row_.C21 = S082A01Row_.C21;
						S082F31Row_.C22 = S082A01Row_.C22;
						S082F31Row_.C51 = S082A01Row_.C51;
						S082F31Row_.C52 = S082A01Row_.C52;
						S082F31Row_.C53 = S082A01Row_.C53;
						S082F31Row_.C54 = S082A01Row_.C54;
						S082F31Row_.C55 = S082A01Row_.C55;
						S082F31Row_.C56 = S082A01Row_.C56;
						S082F31Row_.C58 = S082A01Row_.C58;

						break;
					// An empty target writes nothing and only marks that the row in the previous
					// table must be removed.
					case "":
						boolNewRow = true;
						
						break;
				}


				// ------------------------------------
				// 以前のほうには表示をやめる
				// ------------------------------------
				if (BeforeC57_ != string.Empty && BeforeC57_ != AfterC57_ || boolNewRow == true)
				{
					
					// && binds tighter than ||, so removal runs when the old name is non-empty and
					// differs from the new one, or when the new name is empty. A change from "付表１"
					// to "付表２" fills S082F21 above and removes the S082F11 row here, while an
					// unchanged name removes nothing.
					switch(BeforeC57_)
					{
						case "付表１":
							S082F11Row_ = CalculateCommon.IsS082F11Row(D,RecordC11,S082A01Row_.C21);
							if(S082F11Row_ != null)
							{
								D.T.Tables["S082F11"].Rows.Remove(S082F11Row_);
							}
							break;

						case "付表２":
							S082F21Row_ = CalculateCommon.IsS082F21Row(D,RecordC11,S082A01Row_.C21);
							if(S082F21Row_ != null)
							{
								D.T.Tables["S082F21"].Rows.Remove(S082F21Row_);
							}
							break;

						case "付表３":
							S082F31Row_ = CalculateCommon.IsS082F31Row(D,RecordC11,S082A01Row_.C21);
							if(S082F31Row_ != null)
							{
								D.T.Tables["S082F31"].Rows.Remove(S082F31Row_);
							}
							break;
					}
				}
			}

			catch
			{}
		}

		/// <summary>
		/// S082003_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		private static void S082003_POST(DataManager D,DB.S082A01Row S082A01Row_)
		{
			DataRow[] Rows = null;
			DB.S082001Row S082001Row_ = null;
			DB.S082003Row S082003Row_ = null;
			try
			{
				// The S082001 row is found from C11, and its C1 together with the saved row's C21
				// selects the S082003 row. The first match gets C20, C21 and C22; if no S082001
				// row is returned, the catch ends the method without change.
				S082001Row_ = CalculateCommon.IsS082001Row(D,S082A01Row_.C11);
				Rows = (DataRow[])D.T.Tables["S082003"].Select("C1=" + S082001Row_.C1.ToString() + " AND C21=" + S082A01Row_.C21.ToString());
				if (Rows.Length != 0)
				{
					S082003Row_ = (DB.S082003Row)Rows[0];
				}
				if (S082003Row_ != null)
				{
					S082003Row_.C20 = S082A01Row_.C20;
					S082003Row_.C21 = S082A01Row_.C21;
					S082003Row_.C22 = S082A01Row_.C22;

				}
			}
			catch
			{

			}

		}


		/// <summary>
		/// S085A0_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="BoolType_">mode種別</param>
		public static void S085A0_POST(DataManager D,int BoolType_,int C21_,int C20_)
		{
			bool InvokeEventBef = D.InvokeEvent;

			object obj = null;

			DataRow[] S085A01Rows = null;

			DB.S085A01Row S085A01Row1_ = null;
			DB.S085A01Row S085A01Row2_ = null;
			DB.S085A01Row S085A01Row_ = null;

			D.InvokeEvent = false;

			try
			{
				// 保存テーブル情報更新
				switch(BoolType_)
				{
					// 計算保存テーブルに行の追加
					case 0:

						S085A01Row1_ = (DB.S085A01Row)D.T.Tables["S085A01"].NewRow();

						obj = D.T.Tables["S085A01"].Compute("MAX(VIEWIDX)",null);
						S085A01Row1_.VIEWIDX = (obj is System.DBNull) ? 1 : (int)obj + 1;

						// Mode 0 mirrors S082A0_POST: VIEWIDX and the key C21 are the maximum plus
						// one, and C20 comes from screen item S085A0_T_1_1_20.
						S085A01Row1_.C10 = D["S085A0_T_1_1_10"].I;					// 放棄しない
						S085A01Row1_.C11 = D["S085A0_T_1_1_11"].I;					// 割合式
						S085A01Row1_.C12 = D["S085A0_T_1_1_12"].S;					// メッセージ1

						S085A01Row1_.C20 = D["S085A0_T_1_1_20"].I;					// 初期表示番号

						obj = D.T.Tables["S085A01"].Compute("MAX(C21)",null);
						S085A01Row1_.C21 = (obj is System.DBNull) ? 1 : (int)obj + 1;

						S085A01Row1_.C22 = D["S085A0_T_1_1_22"].S;					// 相続人名

						S085A01Row1_.C51 = D["S085A0_T_1_1_51"].S;					// 案分方法
						S085A01Row1_.C52 = D["S085A0_T_1_1_52"].S;					// 計算方法1

						S085A01Row1_.C23 = (byte)D["S085A0_T_1_1_23"].I;			// 相続税の放棄区分選択

						// C24 is text derived from C23: 1 gives "全て放棄", 2 gives "一部放棄", and any
						// other value, 0 included, gives "納税猶予".
						if(D["S085A0_T_1_1_23"].I == 1)
						{
							S085A01Row1_.C24 = "全て放棄";
						}
						else if(D["S085A0_T_1_1_23"].I == 2)
						{
							S085A01Row1_.C24 = "一部放棄";
						}
						else
						{
							S085A01Row1_.C24 = "納税猶予";
						}

						D.T.Tables["S085A01"].Rows.Add(S085A01Row1_);

						// A matching S085F11 row is always added, with no choice of target table
						// as in the S082 flow.
						S085F_POST_NEW(D,S085A01Row1_);

						break;

						// 計算保存テーブルの行を更新
					case 1:
						// 計算データテーブル
						S085A01Row_ = CalculateCommon.IsS085A01Row(D,C21_);

						// Mode 1 keeps the old C11 so that S085F_POST_CHANGE can find the S085F11
						// row under it. A missing key returns at once, and finally still restores
						// InvokeEvent.
						if(S085A01Row_ != null)
						{
							S085A01Row_.BeginEdit();
							S085A01Row_.C10 = D["S085A0_T_1_1_10"].I;				// 放棄しない
							int BeforC11_ = S085A01Row_.C11;
							S085A01Row_.C11 = D["S085A0_T_1_1_11"].I;				// 割合式
							S085A01Row_.C12 = D["S085A0_T_1_1_12"].S;				// メッセージ1
							S085A01Row_.C22 = D["S085A0_T_1_1_22"].S;				// 相続人名
							S085A01Row_.C51 = D["S085A0_T_1_1_51"].S;				// 案分方法
							S085A01Row_.C52 = D["S085A0_T_1_1_52"].S;				// 計算方法1

							S085A01Row_.C23 = (byte)D["S085A0_T_1_1_23"].I;			// 相続税の放棄区分選択

							if(D["S085A0_T_1_1_23"].I == 1)
							{
								S085A01Row_.C24 = "全て放棄";
							}
							else if(D["S085A0_T_1_1_23"].I == 2)
							{
								S085A01Row_.C24 = "一部放棄";
							}
							else
							{
								S085A01Row_.C24 = "納税猶予";
							}

							S085A01Row_.EndEdit();

							S085F_POST_CHANGE(D,S085A01Row_,BeforC11_);
							break;
						}
						else
						{
							return;
						}

						// 計算保存テーブルの行を削除
					case 2:

						// Mode 2 removes the S085F11 row, looked up with the still-current C11,
						// before removing the S085A01 row, then renumbers C20.
						S085A01Row_ = CalculateCommon.IsS085A01Row(D,C21_);

						if(S085A01Row_ != null)
						{
							// S085F更新
							S085F_POST_DELETE(D,S085A01Row_);

							D.T.Tables["S085A01"].Rows.Remove(S085A01Row_);

							S085F_POST(D);
						}

						break;

						// 計算保存テーブルの行を上に持ってくる
					case 3:
						// Modes 3 and 4 swap neighbouring C20 positions as in S082A0_POST, and the
						// swap reaches S085003, S085S02 and S085F11.
						S085A01Rows = D.T.Tables["S085A01"].Select("C20=" + (C20_ - 1).ToString());

						if (S085A01Rows.Length == 1)
						{
							S085A01Row1_ = S085A01Rows[0] as DB.S085A01Row;
						}

						S085A01Rows = D.T.Tables["S085A01"].Select("C20=" + C20_.ToString());

						if (S085A01Rows.Length == 1)
						{
							S085A01Row2_ = S085A01Rows[0] as DB.S085A01Row;
						}

						if (S085A01Row1_ != null && S085A01Row2_ != null)
						{
							S085F_POST(D,S085A01Row1_,S085A01Row2_);

						}
						break;

						// 計算保存テーブルの行を下に持ってくる
					case 4:
						S085A01Rows = D.T.Tables["S085A01"].Select("C20=" + C20_.ToString());

						if (S085A01Rows.Length == 1)
						{
							S085A01Row1_ = S085A01Rows[0] as DB.S085A01Row;
						}

						S085A01Rows = D.T.Tables["S085A01"].Select("C20=" + (C20_ + 1).ToString());

						if (S085A01Rows.Length == 1)
						{
							S085A01Row2_ = S085A01Rows[0] as DB.S085A01Row;
						}

						if (S085A01Row1_ != null && S085A01Row2_ != null)
						{
							S085F_POST(D,S085A01Row1_,S085A01Row2_);
						}
						break;

					default:
						break;
				}
			}
			catch
			{}
			finally
			{
				// イベント発生抑制
				D.InvokeEvent = InvokeEventBef;
			}
		}

		/// <summary>
		/// S085F_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		private static void S085F_POST(DataManager D)
		{
			DB.S085A01Row S085A01Row_ = null;

			DataRow[] Rows = null;
			DataRow[] Rows2 = null;

			int order = 1;
			string[] f = {"S085003","S085S02","S085F11"};

			try
			{
				// This is the same 1-based renumbering as the S082 version, applied over three
				// dependent tables.
				foreach(DataRow dr in D.T.Tables["S085A01"].Select(null,"C20"))
				{
					S085A01Row_ = dr as DB.S085A01Row;
					S085A01Row_.C20 = order;

					foreach(string myf in f)
					{
						foreach(DataRow myr in D.T.Tables[myf].Select("C21=" + S085A01Row_.C21.ToString()))
						{
							myr["C20"] = order;
						}
					}

					order ++;
				}
			}

			catch
			{}
		}

		/// <summary>
		/// S085F_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		/// <param name="US085A01Row_">上にもってくる行</param>
		/// <param name="DS085A01Row_">下にもってくる行</param>
		private static void S085F_POST(DataManager D,DB.S085A01Row US085A01Row_,DB.S085A01Row DS085A01Row_)
		{
			DataRow[] Rows = null;

			string[] f = {"S085003","S085S02","S085F11"};

			int US085A01Order = 0;
			int DS085A01Order = 0;

			try
			{
				// This is the same exchange as the S082 swap, limited to S085003, S085S02 and
				// S085F11.
				US085A01Order = US085A01Row_.C20;
				DS085A01Order = DS085A01Row_.C20;

				// 配分順位の入れ替え
				US085A01Row_.C20 = DS085A01Order;
				DS085A01Row_.C20 = US085A01Order;

				foreach(string myf in f)
				{
					foreach(DataRow myr in D.T.Tables[myf].Select("C21=" + US085A01Row_.C21.ToString()))
					{
						myr["C20"] = DS085A01Order;
					}
				}

				foreach(string myf in f)
				{
					foreach(DataRow myr in D.T.Tables[myf].Select("C21=" + DS085A01Row_.C21.ToString()))
					{
						myr["C20"] = US085A01Order;
					}
				}
			}

			catch
			{}
		}


		/// <summary>
		/// S085F_POST_NEW
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="S085A01Row_">相続人総括テープ行</param>
		private static void S085F_POST_NEW(DataManager D,DB.S085A01Row S085A01Row_)
		{
			object obj = null;

			DB.S085F11Row S085F11Row_ = null;

			try
			{
				S085F11Row_ = (DB.S085F11Row)D.T.Tables["S085F11"].NewRow();

				// An empty filter string counts every row, so VIEWIDX is the table maximum plus
				// one, or 1 when the table is empty.
				obj = D.T.Tables["S085F11"].Compute("MAX(VIEWIDX)",string.Empty);
				S085F11Row_.VIEWIDX = (obj is System.DBNull) ? 1 : (int)obj + 1;

				// C10 to C12 and C20 to C23 are copied; C24, C51 and C52 of the saved row are not
				// carried into S085F11.
				S085F11Row_.C10 = S085A01Row_.C10;

				S085F11Row_.C11 = S085A01Row_.C11;
				S085F11Row_.C12 = S085A01Row_.C12;

				S085F11Row_.C20 = S085A01Row_.C20;
				S085F11Row_.C21 = S085A01Row_.C21;
				S085F11Row_.C22 = S085A01Row_.C22;
				S085F11Row_.C23 = S085A01Row_.C23;

				D.T.Tables["S085F11"].Rows.Add(S085F11Row_);

			}
			catch
			{}
		}


		/// <summary>
		/// S085F_POST_CHANGE
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="S085A01Row_">相続人総括テープ行</param>
		private static void S085F_POST_CHANGE(DataManager D,DB.S085A01Row S085A01Row_,int BeforC11_)
		{
			DB.S085F11Row S085F11Row_ = null;

			try
			{
				// The lookup uses the old C11 and C21 because the saved row already holds the new
				// C11. C20 and C21 are not rewritten, and a missing row means no change.
				S085F11Row_ = CalculateCommon.IsS085F11Row(D,BeforC11_,S085A01Row_.C21);
				if(S085F11Row_!= null)
				{
					S085F11Row_.BeginEdit();

					S085F11Row_.C10 = S085A01Row_.C10;
					S085F11Row_.C11 = S085A01Row_.C11;
					S085F11Row_.C12 = S085A01Row_.C12;

					S085F11Row_.C22 = S085A01Row_.C22;
					S085F11Row_.C23 = S085A01Row_.C23;

					S085F11Row_.EndEdit();
				}

			}
			catch
			{}
		}


		/// <summary>
		/// S085F_POST_DELETE
		/// </summary>
		/// <param name="D">DataManager</param>
		/// <param name="S085A01Row_">相続人総括テープ行</param>
		private static void S085F_POST_DELETE(DataManager D,DB.S085A01Row S085A01Row_)
		{
			string Where = string.Empty;

			DataRow[] Rows = null;
			DB.S085F11Row S085F11Row_ = null;

			try
			{
				// Removes the S085F11 row matching the saved row's current C11 and C21, if there
				// is one.
				S085F11Row_ = CalculateCommon.IsS085F11Row(D,S085A01Row_.C11,S085A01Row_.C21);
				if(S085F11Row_ != null)
				{
					D.T.Tables["S085F11"].Rows.Remove(S085F11Row_);
				}
			}
			catch
			{}
		}

		/// <summary>
		/// S085003_POST
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		private static void S085003_POST(DataManager D,DB.S085A01Row S085A01Row_)
		{
			DataRow[] Rows = null;
			DB.S085001Row S085001Row_ = null;
			DB.S085003Row S085003Row_ = null;
			try
			{
				// Works as S082003_POST does, but on S085001 and S085003.
				S085001Row_ = CalculateCommon.IsS085001Row(D,S085A01Row_.C11);
				Rows = (DataRow[])D.T.Tables["S085003"].Select("C1=" + S085001Row_.C1.ToString() + " AND C21=" + S085A01Row_.C21.ToString());
				if (Rows.Length != 0)
				{
					S085003Row_ = (DB.S085003Row)Rows[0];
				}
				if (S085003Row_ != null)
				{
					S085003Row_.C20 = S085A01Row_.C20;
					S085003Row_.C21 = S085A01Row_.C21;
					S085003Row_.C22 = S085A01Row_.C22;

				}
			}
			catch
			{

			}

		}

		/// <summary>
		/// 同財産の人数を数えます
		/// </summary>
		/// <param name="D">DataManagerオブジェクト</param>
		private static int EnableSameSozoku(DataManager D, int C11_)
		{
			try
			{ 
				// SELECT COUNT(VIEWIDX)
				//	FROM S082A01 
				//	WHERE C11 = C11_
				object ret = D.T.Tables["S082A01"].Compute("COUNT(VIEWIDX)","C11=" + C11_.ToString());
				// Counts S082A01 rows whose C11 equals C11_; three rows with C11 4 give 3. A
				// DBNull result or any exception gives 0.
				return (ret is System.DBNull)? 0 : (int)ret;
			}
			catch
			{}
			return 0;

		}
	}
}
