/*
 * Builds the print pages for the gift-property statement (table A) and its companion forms for
 * each selected TEZ02K1 base row. SetSelectedItems clears the template tables, picks the base
 * rows, and calls MeisaiSetting. MeisaiSetting adds one nested draw class for each create flag
 * (C101–C106) that equals 1, then fills that draw class's DataRows arrays. For TEZ028 and TEZ091
 * it pads the detail lists to whole pages and writes a page-flag value into C1 of each main row.
 * The draw classes read that value back while printing to decide which fields appear on each page.
 */
#region 参照
using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Lambda.Util;
using Hand.Fendevio.Sozok29;
using Hand.Fendevio.Sozok29.Print;
#endregion

namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// 受贈財産明細書(Ａ表)印刷クラス
	/// </summary>
	class PrintTEZ020 : SozokuPrintClass
	{
		#region 定数定義
		/// <summary>物件明細の1ページ単位の行数</summary>
		private const int PAGE_TEZ0282 = 5;
		/// <summary>利用区分明細の1ページ単位の行数</summary>
		private const int PAGE_TEZ0283 = 3;

		/// <summary>物件明細の1ページ単位の行数</summary>
		private const int PAGE_TEZ0902 = 5;

		/// <summary>物件明細の1ページ単位の行数</summary>
		private const int PAGE_TEZ0912 = 5;
		/// <summary>利用区分明細の1ページ単位の行数</summary>
		private const int PAGE_TEZ0913 = 3;
		#endregion
		#region メンバ定義
		/// <summary>
		/// The six tables are copies with their rows cleared by MakeDataTable, so they keep only
		/// the source schema; they are used only to create blank padding rows with NewRow.
		/// </summary>
		private System.Data.DataTable _DataTableTEZ0281;		//受贈財産明細書(Ａ表)相続開始前3年以内・・・行のデータテーブル
		private System.Data.DataTable _DataTableTEZ0282;		//受贈財産明細書(Ａ表)相続開始前7年以内・・・行のデータテーブル
		private System.Data.DataTable _DataTableTEZ0283;		//受贈財産明細書(Ａ表)相続開始前7年以内・・・(２)居住用財産の利用区分・・・行のデータテーブル
		private System.Data.DataTable _DataTableTEZ0911;		//受贈財産明細書(Ａ表)相続開始前3年以内・・・行のデータテーブル
		private System.Data.DataTable _DataTableTEZ0912;		//受贈財産明細書(Ａ表)相続開始前7年を超えて相続開始前10年以内・・・行のデータテーブル
		private System.Data.DataTable _DataTableTEZ0913;		//受贈財産明細書(Ａ表)相続開始前7年を超えて相続開始前10年以内・・・(２)居住用財産の利用区分・・・行のデータテーブル
		/// <summary>
		/// Static, so every instance and the nested draw classes share one value, and the last
		/// constructed PrintTEZ020 sets it; DrawTEZ021 reads _C39 to choose between alternative
		/// texts and formatting.
		/// </summary>
		private static bool _C39;
		private static bool _C49;
		#endregion
		#region コンストラクタ
		/// <summary>
		/// Counts KSOZK11 rows whose C39 (then C49) equals 0, and sets each flag true when that
		/// count is at least one.
		/// </summary>
		public PrintTEZ020(string id_, DataManager dm_) : base(id_, dm_)
		{
			object ans = null;
			// 遺言書が無い場合
			ans = base.DataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)",
				"C39=0");
			// Compute returns DBNull when it has no result, so the flag falls back to false
			// instead of failing on the int cast.
			if (!(ans is DBNull))
			{
				_C39 = (int)ans >= 1;
			}
			else
			{
				_C39 = false;
			}

			ans = base.DataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)",
				"C49=0");
			// 遺言書が無い場合
			if (!(ans is DBNull))
			{
				_C49 = (int)ans >= 1;
			}
			else
			{
				_C49 = false;
			}
		}
		#endregion
		#region 受贈番号からデータテーブル作成
		/// <summary>受贈番号からデータテーブル作成</summary>
		/// <remarks>受贈番号からデータテーブル作成</remarks>
		protected override void MakeDataTable()
		{
			try
			{
				// Copy then Rows.Clear keeps the column layout but no data, so each NewRow later
				// gets the right columns and defaults; any missing table is silently swallowed by
				// the empty catch.
				_DataTableTEZ0281 = base.DataManager.T.Tables["TEZ0281"].Copy();
				_DataTableTEZ0281.Rows.Clear();
				_DataTableTEZ0282 = base.DataManager.T.Tables["TEZ0282"].Copy();
				_DataTableTEZ0282.Rows.Clear();
				_DataTableTEZ0283 = base.DataManager.T.Tables["TEZ0283"].Copy();
				_DataTableTEZ0283.Rows.Clear();
				_DataTableTEZ0911 = base.DataManager.T.Tables["TEZ0911"].Copy();
				_DataTableTEZ0911.Rows.Clear();
				_DataTableTEZ0912 = base.DataManager.T.Tables["TEZ0912"].Copy();
				_DataTableTEZ0912.Rows.Clear();
				_DataTableTEZ0913 = base.DataManager.T.Tables["TEZ0913"].Copy();
				_DataTableTEZ0913.Rows.Clear();
			}
			catch { }
		}
		#endregion
		#region 単票印刷
		/// <summary>単票印刷</summary>
		/// <remarks>単票印刷</remarks>
		public override void SetSelectedItems(string columnName_, int value_)
		{
			// The column name is not used; value_ alone picks the TEZ02K1 row, which is printed as
			// a one-element batch through the same path as multiple printing.
			try
			{
				// データテーブル作成
				MakeDataTable();

				// 値の取得
				DB.TEZ02K1Row dr = CalculateCommon.IsTEZ02K1Row(this.DataManager, value_);	// 受贈明細書(Ａ表)基礎Row

				// 印刷
				MeisaiSetting(new System.Data.DataRow[] { dr });
			}
			catch { }
		}
		#endregion
		#region 複数印刷
		/// <summary>複数印刷</summary>
		/// <remarks>複数印刷</remarks>
		public override void SetSelectedItems(System.Collections.Generic.List<string> columnNameList_, System.Collections.Generic.List<int> valueList_, string sort_)
		{
			// An empty filter makes Select return every TEZ02K1 row, which is what happens when
			// either list is null.
			string where = string.Empty;
			try
			{
				MakeDataTable();

				//WHERE句
				if (columnNameList_ != null && valueList_ != null)
				{
					// Each column name is joined straight to its value with no operator, so the
					// name must carry it; for example names "C1=", "C1=" with values 3, 5 give
					// "C1=3 OR C1=5". A values list shorter than the names list throws, and the
					// catch then prints nothing.
					for (int i = 0; i < columnNameList_.Count; i++)
					{
						if (where != string.Empty)
						{
							where += " OR ";
						}
						where += columnNameList_[i] + valueList_[i].ToString();
					}
				}
				// Rows are ordered by C1, so pages are queued in that order.
				System.Data.DataRow[] TargetRows = base.DataManager.T.Tables["TEZ02K1"].Select(where, "C1");

				MeisaiSetting(TargetRows);
			}
			catch { }
		}
		#endregion
		#region 帳票明細設定
		/// <summary>帳票明細設定</summary>
		/// <remarks>帳票明細設定</remarks>
		private void MeisaiSetting(System.Data.DataRow[] TargetRows_)
		{
			DB.TEZ02K1Row TEZ02K1Row = null;
			try
			{
				// Each base row can add up to six draw classes, always in the order TEZ020, 021,
				// 022, 028, 090, 091, and rows are handled in array order.
				for (int i = 0; i < TargetRows_.Length; i++)
				{
					TEZ02K1Row = TargetRows_[i] as DB.TEZ02K1Row;				// 受贈明細書(Ａ表)基礎Row
					// Only a flag value of exactly 1 creates the form. A row that is not a
					// TEZ02K1Row gives null here, the property read throws, and the catch stops
					// every remaining row.
					if (TEZ02K1Row.C101 == 1)									// 受贈明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
					{
						drawClasses.Add(new DrawTEZ020("TEZ020", "SozokPrn29.dll", base.DataManager));
						// The draw class just added is always the last one in drawClasses, so it
						// is fetched back by index to be filled.
						MeisaiSetting(TEZ02K1Row, drawClasses[drawClasses.Count - 1] as SozokuDrawClass);
					}
					if (TEZ02K1Row.C102 == 1)									// 受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
					{
						drawClasses.Add(new DrawTEZ021("TEZ021", "SozokPrn29.dll", base.DataManager));
						MeisaiSetting(TEZ02K1Row, drawClasses[drawClasses.Count - 1] as SozokuDrawClass);
					}
					if (TEZ02K1Row.C103 == 1)									// 受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
					{
						drawClasses.Add(new DrawTEZ022("TEZ022", "SozokPrn29.dll", base.DataManager));
						MeisaiSetting(TEZ02K1Row, drawClasses[drawClasses.Count - 1] as SozokuDrawClass);
					}
					if (TEZ02K1Row.C104 == 1)									// 受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
					{
						drawClasses.Add(new DrawTEZ028("TEZ028", "SozokPrn29.dll", base.DataManager));
						MeisaiSetting(TEZ02K1Row, drawClasses[drawClasses.Count - 1] as SozokuDrawClass);
					}
					if (TEZ02K1Row.C105 == 1)									// 受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
					{
						drawClasses.Add(new DrawTEZ090("TEZ090", "SozokPrn29.dll", base.DataManager));
						MeisaiSetting(TEZ02K1Row, drawClasses[drawClasses.Count - 1] as SozokuDrawClass);
					}
					if (TEZ02K1Row.C106 == 1)									// 受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
					{
						drawClasses.Add(new DrawTEZ091("TEZ091", "SozokPrn29.dll", base.DataManager));
						MeisaiSetting(TEZ02K1Row, drawClasses[drawClasses.Count - 1] as SozokuDrawClass);
					}
				}
			}
			catch { }
		}
		#endregion
		#region 帳票明細設定
		/// <summary>帳票明細設定</summary>
		/// <remarks>帳票明細設定</remarks>
		private void MeisaiSetting(DB.TEZ02K1Row TEZ02K1Row_, SozokuDrawClass dc_)
		{
			int MaxPage = 1, MaxPage1 = 1, MaxPage2 = 1;
			System.Data.DataRow[] TEZ0282Rows = null;								// 受贈明細書(Ａ表)相続開始前7年以内・・・基礎行TableAdapter（物件明細書）
			System.Data.DataRow[] TEZ0283Rows = null;								// 受贈明細書(Ａ表)相続開始前7年以内・・・基礎行TableAdapter（利用区分明細書）
			DB.TEZ0281Row TEZ0281Row = null;								// 受贈財産明細書(Ａ表)相続開始前7年以内・・・基礎行TableAdapter
			DB.TEZ0911Row TEZ0911Row = null;								// 受贈財産明細書(Ａ表)相続開始前3年以内・・・基礎行TableAdapter
			try
			{
				switch (dc_.ID)
				{
					case "TEZ020":	//受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
						// Slot 0 holds the matching TEZ0201 rows, and slot 1 holds the single
						// KSOZK11 row for C2; the page count equals the number of slot-0 rows.
						dc_.DataRows = new System.Data.DataRow[2][];
						dc_.DataRows[0] = dc_.DataRows[0] = base.DataManager.T.Tables[dc_.ID + "1"].Select("C3=" + TEZ02K1Row_.C3.ToString(), string.Empty);
						dc_.DataRows[1] = new System.Data.DataRow[] { CalculateCommon.IsKSOZK11Row(this.DataManager, TEZ02K1Row_.C2) };
						dc_.SetMaxPageNo(dc_.DataRows[0].Length);
						break;

					case "TEZ021":	//受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
						// TEZ021 and TEZ022 have only one data slot; they take the rows of their
						// own "1" table with the same C3 and print one page for each row.
						dc_.DataRows = new System.Data.DataRow[1][];
						dc_.DataRows[0] = dc_.DataRows[0] = base.DataManager.T.Tables[dc_.ID + "1"].Select("C3=" + TEZ02K1Row_.C3.ToString(), string.Empty);
						dc_.SetMaxPageNo(dc_.DataRows[0].Length);
						break;

					case "TEZ022":	//受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
						dc_.DataRows = new System.Data.DataRow[1][];
						dc_.DataRows[0] = dc_.DataRows[0] = base.DataManager.T.Tables[dc_.ID + "1"].Select("C3=" + TEZ02K1Row_.C3.ToString(), string.Empty);
						dc_.SetMaxPageNo(dc_.DataRows[0].Length);
						break;

					case "TEZ028":	//受贈財産明細書(Ａ表)相続開始前7年以内・・・作成要チェックフラグ
						// Slot 0 is the per-page main row, slot 1 is the property list, and slot 2
						// is the usage-division list; SetDBMain and SetDBMeisai fill them.
						dc_.DataRows = new System.Data.DataRow[3][];
						TEZ0281Row = CalculateCommon.IsTEZ0281Row(this.DataManager, TEZ02K1Row_.C3);										// 受贈財産明細書(Ａ表)相続開始前7年以内・・・Rows
						// Property rows for this C4 are taken first where C102 is nonzero, ordered
						// by C5.
						TEZ0282Rows = base.DataManager.T.Tables["TEZ0282"].Select("C4=" + TEZ02K1Row_.C4.ToString() + " AND C102<>0", "C5");        // 受贈財産明細書(Ａ表)相続開始前7年以内の物件明細書・・・Rows
						if (TEZ0282Rows.Length == 0)
						{
							// Only when none match does it fall back to rows where any of
							// C113–C116 is nonzero.
							TEZ0282Rows = base.DataManager.T.Tables["TEZ0282"].Select("C4=" + TEZ02K1Row_.C4.ToString() + " AND (C113<>0 OR C114<>0 OR C115<>0 OR C116<>0)", "C5");
						}
						TEZ0283Rows = base.DataManager.T.Tables["TEZ0283"].Select("C4=" + TEZ02K1Row_.C4.ToString() + " AND C21<>0", "C20");          // 受贈財産明細書(Ａ表)相続開始前7年以内の利用区分明細書・・・Rows
						// Each list gets its own page count from its rows-per-page constant; the
						// larger count, MaxPage2, sizes all three slots, so the shorter list is
						// padded with blank rows.
						MaxPage = PrintSozokuCommonCls.PageHantei(PAGE_TEZ0282, TEZ0282Rows.Length);                                         // 物件明細書・・・Page数を決める
						MaxPage1 = PrintSozokuCommonCls.PageHantei(PAGE_TEZ0283, TEZ0283Rows.Length);                                        // 利用区分明細書・・・Page数を決める
						MaxPage2 = SozokuUtility.Biggest(MaxPage, MaxPage1);                                                                 // それぞれのPage数の大きい方を取得
						SetDBMeisai(TEZ0282Rows, dc_, MaxPage2, 1, PAGE_TEZ0282);                                                              // 印刷イメージRowsの物件明細書を作る
						SetDBMeisai(TEZ0283Rows, dc_, MaxPage2, 2, PAGE_TEZ0283);                                                              // 印刷イメージRowsの利用区分明細書を作る
						// The named arguments pass the property page count as MaxPage1_ and the
						// usage page count as MaxPage2_; SetDBMain uses them to place the
						// end-of-list flags.
						SetDBMain(TEZ0281Row, dc_, DBID_: 0, MaxPage_: MaxPage2, MaxPage1_: MaxPage, MaxPage2_: MaxPage1);                                // 印刷イメージRowsの受贈財産明細書(Ａ表)相続開始前7年以内を作る
						// If a helper threw before it allocated its slot, the slot is set to an
						// empty array so the draw class never sees a null slot.
						if (dc_.DataRows[0] == null)
						{
							dc_.DataRows[0] = new System.Data.DataRow[0];
						}
						if (dc_.DataRows[1] == null)
						{
							dc_.DataRows[1] = new System.Data.DataRow[0];
						}
						if (dc_.DataRows[2] == null)
						{
							dc_.DataRows[2] = new System.Data.DataRow[0];
						}
						dc_.SetMaxPageNo(MaxPage2);
						break;

					case "TEZ090":	//受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
						// TEZ090 has no usage list, so its page count comes only from the property
						// rows in slot 1.
						dc_.DataRows = new System.Data.DataRow[2][];
						dc_.DataRows[0] = dc_.DataRows[0] = base.DataManager.T.Tables[dc_.ID + "1"].Select("C3=" + TEZ02K1Row_.C3.ToString(), string.Empty);
						// The property filter matches C4 against the base row's C5, not its C4,
						// with the same C102-then-C113–C116 fallback as TEZ028.
						dc_.DataRows[1] = dc_.DataRows[1] = base.DataManager.T.Tables[dc_.ID + "2"].Select("C4=" + TEZ02K1Row_.C5.ToString() + " AND C102<>0", "C5");
						if (dc_.DataRows[1].Length == 0)
						{
							dc_.DataRows[1] = base.DataManager.T.Tables[dc_.ID + "2"].Select("C4=" + TEZ02K1Row_.C5.ToString() + " AND (C113<>0 OR C114<>0 OR C115<>0 OR C116<>0)", "C5");
						}
						dc_.SetMaxPageNo(PrintSozokuCommonCls.PageHantei(PAGE_TEZ0902, dc_.DataRows[1].Length));
						break;

					case "TEZ091":	//受贈財産明細書(Ａ表)相続開始前3年以内・・・作成要チェックフラグ
						// Built like TEZ028 from TEZ0911, TEZ0912 and TEZ0913; the local names
						// TEZ0282Rows and TEZ0283Rows are reused here.
						dc_.DataRows = new System.Data.DataRow[3][];
						TEZ0911Row = CalculateCommon.IsTEZ0911Row(this.DataManager, TEZ02K1Row_.C3);										// 受贈財産明細書(Ａ表)相続開始前3年以内・・・Rows
						TEZ0282Rows = base.DataManager.T.Tables["TEZ0912"].Select("C4=" + TEZ02K1Row_.C4.ToString() + " AND C102<>0", "C5");        // 受贈財産明細書(Ａ表)相続開始前7年以内の物件明細書・・・Rows
						if (TEZ0282Rows.Length == 0)
						{
							// Unlike TEZ028, the fallback checks only C113 and C114.
							TEZ0282Rows = base.DataManager.T.Tables["TEZ0912"].Select("C4=" + TEZ02K1Row_.C4.ToString() + " AND (C113<>0 OR C114<>0)", "C5");
						}
						TEZ0283Rows = base.DataManager.T.Tables["TEZ0913"].Select("C4=" + TEZ02K1Row_.C4.ToString() + " AND C21<>0", "C20");          // 受贈財産明細書(Ａ表)相続開始前7年以内の利用区分明細書・・・Rows
						MaxPage = PrintSozokuCommonCls.PageHantei(PAGE_TEZ0912, TEZ0282Rows.Length);                                         // 物件明細書・・・Page数を決める
						MaxPage1 = PrintSozokuCommonCls.PageHantei(PAGE_TEZ0913, TEZ0283Rows.Length);                                        // 利用区分明細書・・・Page数を決める
						MaxPage2 = SozokuUtility.Biggest(MaxPage, MaxPage1);                                                                 // それぞれのPage数の大きい方を取得
						SetDBMeisai(TEZ0282Rows, dc_, MaxPage2, 1, PAGE_TEZ0912);                                                              // 印刷イメージRowsの物件明細書を作る
						SetDBMeisai(TEZ0283Rows, dc_, MaxPage2, 2, PAGE_TEZ0913);                                                              // 印刷イメージRowsの利用区分明細書を作る
						SetDBMain(TEZ0911Row, dc_, DBID_: 0, MaxPage_: MaxPage2, MaxPage1_: MaxPage, MaxPage2_: MaxPage1);                                // 印刷イメージRowsの受贈財産明細書(Ａ表)相続開始前7年以内を作る
						if (dc_.DataRows[0] == null)
						{
							dc_.DataRows[0] = new System.Data.DataRow[0];
						}
						if (dc_.DataRows[1] == null)
						{
							dc_.DataRows[1] = new System.Data.DataRow[0];
						}
						if (dc_.DataRows[2] == null)
						{
							dc_.DataRows[2] = new System.Data.DataRow[0];
						}
						dc_.SetMaxPageNo(MaxPage2);
						break;
				}
			}
			catch { }
		}
		#endregion
		#region 印刷イメージRowsのデータを作る
		/// <summary>印刷イメージRowsのデータを作る</summary>
		/// <remarks>印刷イメージRowsのデータを作る</remarks>
		private void SetDBMain(System.Data.DataRow TargetRow_, SozokuDrawClass dc_, int DBID_, int MaxPage_, int MaxPage1_, int MaxPage2_)
		{
			// index is where this call's new rows start, so a slot that already holds rows is
			// extended instead of overwritten.
			int index = 0;
			DB.TEZ0281Row TEZ0281Row = null;		// 受贈財産明細書(Ａ表)相続開始前7年以内・・・基礎行TableAdapter
			DB.TEZ0911Row TEZ0911Row = null;		// 受贈財産明細書(Ａ表)相続開始前3年以内・・・基礎行TableAdapter
			switch (dc_.ID)
			{
				case "TEZ028":	// 受贈財産明細書(Ａ表)相続開始前7年以内
					try
					{
						TEZ0281Row = TargetRow_ as DB.TEZ0281Row;
						// A null slot gets exactly MaxPage_ rows, one per page.
						if (dc_.DataRows[DBID_] == null)
						{
							dc_.DataRows[DBID_] = new System.Data.DataRow[MaxPage_];
						}
						else
						{
							// When the slot is not empty, a larger array is made, the old rows are
							// copied to its front, and the new rows start at the old length.
							index = dc_.DataRows[DBID_].Length;
							dc_.DataRows[DBID_].CopyTo(dc_.DataRows[DBID_] = new System.Data.DataRow[dc_.DataRows[DBID_].Length + MaxPage_], 0);
						}
						for (int i = index; i < dc_.DataRows[DBID_].Length; i++)
						{
							// Every new page row starts blank from the TEZ0281 schema, so later
							// pages carry no main-row data.
							dc_.DataRows[DBID_][i] = _DataTableTEZ0281.NewRow();
						}
						// Only the first new row gets the main row's values, so fields read from
						// later pages come from blank rows.
						dc_.DataRows[DBID_][index].ItemArray = (object[])TargetRow_.ItemArray.Clone();
						// C1 is cleared and reused as a page-flag value: 2 marks the first page, 4
						// marks the last property page, and 8 marks the last usage page.
						dc_.DataRows[DBID_][index]["C1"] = 0;
						dc_.DataRows[DBID_][index]["C1"] = (int)dc_.DataRows[DBID_][index]["C1"] | 2;
						// Flags are combined with OR, so one row can hold several; with one page
						// of each list, row index gets 2|4|8 = 14. With 3 property pages and 1
						// usage page, the first row gets 2|8 = 10 and the third row gets 4.
						dc_.DataRows[DBID_][index + MaxPage1_ - 1]["C1"] = (int)dc_.DataRows[DBID_][index + MaxPage1_ - 1]["C1"] | 4;
						dc_.DataRows[DBID_][index + MaxPage1_ - 1]["C201"] = TEZ0281Row.C201;
						dc_.DataRows[DBID_][index + MaxPage1_ - 1]["C202"] = TEZ0281Row.C202;
						// The totals in C351 and C1351 are put only on the page that closes the
						// usage list, so they print once.
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1"] = (int)dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1"] | 8;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C351"] = TEZ0281Row.C351;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1351"] = TEZ0281Row.C1351;
					}
					catch { }
					break;
				case "TEZ091":	// 受贈財産明細書(Ａ表)相続開始前3年以内
					try
					{
						TEZ0911Row = TargetRow_ as DB.TEZ0911Row;
						// Same layout as TEZ028, but from the TEZ0911 schema and with its own set
						// of total columns.
						if (dc_.DataRows[DBID_] == null)
						{
							dc_.DataRows[DBID_] = new System.Data.DataRow[MaxPage_];
						}
						else
						{
							index = dc_.DataRows[DBID_].Length;
							dc_.DataRows[DBID_].CopyTo(dc_.DataRows[DBID_] = new System.Data.DataRow[dc_.DataRows[DBID_].Length + MaxPage_], 0);
						}
						for (int i = index; i < dc_.DataRows[DBID_].Length; i++)
						{
							dc_.DataRows[DBID_][i] = _DataTableTEZ0911.NewRow();
						}
						dc_.DataRows[DBID_][index].ItemArray = (object[])TargetRow_.ItemArray.Clone();
						dc_.DataRows[DBID_][index]["C1"] = 0;
						dc_.DataRows[DBID_][index]["C1"] = (int)dc_.DataRows[DBID_][index]["C1"] | 2;
						dc_.DataRows[DBID_][index + MaxPage1_ - 1]["C1"] = (int)dc_.DataRows[DBID_][index + MaxPage1_ - 1]["C1"] | 4;
						dc_.DataRows[DBID_][index + MaxPage1_ - 1]["C201"] = TEZ0911Row.C201;
						// TEZ091 carries four total pairs (C350, C351, C361, C362 and their 1xxx
						// forms) on the last usage page.
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1"] = (int)dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1"] | 8;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C350"] = TEZ0911Row.C350;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C351"] = TEZ0911Row.C351;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C361"] = TEZ0911Row.C361;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C362"] = TEZ0911Row.C362;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1350"] = TEZ0911Row.C1350;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1351"] = TEZ0911Row.C1351;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1361"] = TEZ0911Row.C1361;
						dc_.DataRows[DBID_][index + MaxPage2_ - 1]["C1362"] = TEZ0911Row.C1362;
					}
					catch { }
					break;
			}
		}
		#endregion
		#region 印刷イメージRowsの明細データを作る
		/// <summary>印刷イメージRowsの明細データを作る</summary>
		/// <remarks>印刷イメージRowsの明細データを作る</remarks>
		private void SetDBMeisai(System.Data.DataRow[] TargetRow_, SozokuDrawClass dc_, int MaxPage_, int DBID_, int PageMeisai_)
		{
			int index = 0;
			try
			{
				// The slot is sized to whole pages, MaxPage_ times rows per page; for example 2
				// pages of 5 give 10 slots.
				if (dc_.DataRows[DBID_] == null)
				{
					dc_.DataRows[DBID_] = new System.Data.DataRow[MaxPage_ * PageMeisai_];
				}
				else
				{
					index = dc_.DataRows[DBID_].Length;
					// An existing slot is extended the same way as in SetDBMain, and index marks
					// where the new rows begin.
					dc_.DataRows[DBID_].CopyTo(dc_.DataRows[DBID_] = new System.Data.DataRow[dc_.DataRows[DBID_].Length + (MaxPage_ * PageMeisai_)], 0);
				}
				for (int i = index; i < dc_.DataRows[DBID_].Length; i++)
				{
					switch (dc_.ID)
					{
						case "TEZ028":
							// Slot 1 uses the property schema and slot 2 uses the usage-division
							// schema; any other form ID leaves the new slots null.
							dc_.DataRows[DBID_][i] = DBID_ == 1 ? _DataTableTEZ0282.NewRow() : _DataTableTEZ0283.NewRow();
							dc_.DataRows[DBID_][i].ItemArray = DBID_ == 1 ? (object[])_DataTableTEZ0282.NewRow().ItemArray.Clone() : (object[])_DataTableTEZ0283.NewRow().ItemArray.Clone();
							break;
						case "TEZ091":
							dc_.DataRows[DBID_][i] = DBID_ == 1 ? _DataTableTEZ0912.NewRow() : _DataTableTEZ0913.NewRow();
							dc_.DataRows[DBID_][i].ItemArray = DBID_ == 1 ? (object[])_DataTableTEZ0912.NewRow().ItemArray.Clone() : (object[])_DataTableTEZ0913.NewRow().ItemArray.Clone();
							break;
					}
				}
				// Real rows fill the new slots from index onward; with 10 slots and 7 rows, slots
				// 0–6 hold the selected rows and 7–9 stay blank.
				for (int i = 0; i < MaxPage_ * PageMeisai_; i++)
				{
					if (TargetRow_.Length <= i)
					{
						break;
					}
					// The selected DataRow objects themselves are stored here, replacing the blank
					// rows.
					dc_.DataRows[DBID_][index] = TargetRow_[i];
					index++;
				}
			}
			catch { }
		}
		#endregion

		/// <summary>
		/// Draw class for TEZ020; it decides when tax-accountant fields print and builds the
		/// address text.
		/// </summary>
		private class DrawTEZ020 : SozokuDrawClass
		{
			private bool _IsTP1_2_2;
			private bool _IsTP1_2_3;
			private bool _IsTP1_2_4;
			private bool _IsTP1_2_5;

			public DrawTEZ020(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				// Row numbers come from the base class's default lookup, and My Number data comes
				// from the shared common helper.
				onDataRowNo += new DataRowNo(base.GetDataRowNo);
				onJudgeJyoken += new judgeJyoken(Exec_judgeJyoken);
				onGetMynumber += new InvokeGetMynumber(PrintSozokuCommonCls.GetMyNumber_Sozok);
			}

			private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				try
				{
					switch (outrec_.FieldName.ToString())
					{
						// Settings are read only when this field is handled on page 1, so the
						// _IsTP flags stay false until then and any field judged earlier sees
						// false.
						case "PRINT_HANTEI":
							if (base.CurPageNo != 1)
							{
								break;
							}
							ConfigSet();
							break;
						case "X_ZEIRISHINM":
						case "X_ZEIRISHITYOKUSETUZYUNIN":
						case "X_ZEIRISHIKATAGAKI":
						case "X_ZEIRISHIJIMUSYONM":
							outrec_.IsPrint = PrintSozokuCommonCls.IsPrintZeirishi(outrec_, false, PrintSozokuCommonCls.GetZeirishiPrintPattern_1or2or34());
							break;
						case "X_ZEIRISHITELtel1":
						case "X_ZEIRISHITELtel2":
						case "X_ZEIRISHITELtel3":
							// 印字設定が１，２の場合に該当財務の税理士情報を印刷する
							outrec_.IsPrint = _IsTP1_2_5;
							if (_IsTP1_2_5 == true && outrec_.FieldName.ToString() == "X_ZEIRISHITELtel2" && base.DataManager["X_ZEIRISHITELtel2"].S == string.Empty && outrec_.Jyoken.実体なし)
							{
								outrec_.IsPrint = false;
							}
							break;
						case "PRINT_ADDER":
							// The address text is C18 followed by C19 of the first row in slot 0,
							// the TEZ0201 rows.
							outrec_.Text[0] = (string)base.DataRows[0][0]["C18"] + (string)base.DataRows[0][0]["C19"];
							break;
					}
				}
				catch { }
			}



			#region ConfigFileから設定取得
			/// <summary>
			/// Config.icsファイルから設定取得
			/// </summary>
			/// <remarks>
			/// 記載なし
			/// </remarks>
			private void ConfigSet()
			{
				// The flags are a snapshot taken at page 1; later changes to the settings do not
				// affect this print run.
				Hand.Fendevio.FendevioCommon2.ConfigSettingSozok configSetting = ConfigManager.GetInstance().Setting.SozokSetting;
				_IsTP1_2_2 = configSetting.IsTP1_2_2;
				_IsTP1_2_3 = configSetting.IsTP1_2_3;
				_IsTP1_2_4 = configSetting.IsTP1_2_4;
				_IsTP1_2_5 = configSetting.IsTP1_2_5;
			}
			#endregion

			#region マイナンバーの印刷判定
			/// <summary>
			/// The decision is passed to the common helper along with this form's ID and the repeat
			/// count.
			/// </summary>
			protected override void onMyNumberPrintIsPrintSetting(ref OutRecClass outrec_, string str_, int recno_)
			{
				PrintSozokuCommonCls.MyNumberPrintIsPrintSetting(this.ID, ref outrec_, str_, recno_, RepeatCount);
			}
			#endregion
		}

		/// <summary>
		/// Draw class for TEZ021; _C39 picks between the alternative text pairs and controls how
		/// the 204 fields are formatted.
		/// </summary>
		private class DrawTEZ021 : SozokuDrawClass
		{
			public DrawTEZ021(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				onJyokenZero += new JyokenZero(Exec_JyokenZero);
				onJudgeJyoken += new judgeJyoken(Exec_judgeJyoken);
				onDataRowNo += new DataRowNo(base.GetDataRowNo);
			}
			#region 条件せりふ
			/// <summary>条件せりふ</summary>
			/// <remarks>分割の相続開始前３年以内に贈与を取得している場合はせりふを変え、ない場合はせりふを表示しない</remarks>
			/// <param name="fieldname_">フィールド情報</param>
			/// <param name="dm_">データマネージャ</param>
			/// <param name="recno_">行数</param>
			/// <returns>印刷する場合はTrue、印刷しいない場合はFalse</returns>
			public bool Exec_JyokenZero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				object ans = null;
				// Only fixed-digit items are judged here; every other kind falls through to false.
				switch (fieldname_._データ種類)
				{
					case DataKind.固定桁数アイテム:	// 各属性への展開
						switch (fieldname_.要素３)
						{
							// 205/1205 and 206/1206 test opposite values of _C39, so exactly one
							// text of each pair prints.
							case "1205":
							case "205":
								// 遺言書が無い場合
								if (PrintTEZ020._C39 == false)
								{
									return true;
								}
								break;
							case "1206":
							case "206":
								// 遺言書が無い場合
								if (PrintTEZ020._C39 == true)
								{
									return true;
								}
								break;
							case "1502":
							case "502":
								try
								{
									// Counts S085A01 rows whose C11 equals this row's C2 and whose
									// C23 is 1 or 2; the text prints when at least one exists, and
									// a failed lookup returns false.
									ans = base.DataManager.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)",
										"C11=" + base.DataRows[0][recno_]["C2"].ToString() + " AND (" +
										"C23=1 OR " +
										"C23=2)");
									return ((ans is DBNull) ? 0 : ((int)ans < 1) ? 0 : 1) != 0;
								}
								catch { }
								break;
							// The 1xxx code checks C1511 and the plain code checks C511; the text
							// prints when the value is zero or more.
							case "1701":
								if ((decimal)base.DataRows[0][recno_]["C1511"] >= 0)
								{
									return true;
								}
								break;
							case "701":
								if ((decimal)base.DataRows[0][recno_]["C511"] >= 0)
								{
									return true;
								}
								break;
						}
						break;
				}
				return false;
			}
			#endregion
			#region 条件判定
			/// <summary>条件判定</summary>
			/// <remarks>配偶者でC3が1以上で遺言書ありの場合Cの値を−1倍にする</remarks>
			private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				try
				{
					switch (outrec_.FieldName._データ種類)
					{
						case DataKind.固定桁数アイテム:	// 各属性への展開
							switch (outrec_.FieldName.要素３)
							{
								// Both forms of field 204 go through StringWariai with
								// KKIHON_T_1_1_2; only the last argument changes with _C39.
								case "1204":
								case "204":
									if (PrintTEZ020._C39 == false)
									{
										outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], base.DataManager["KKIHON_T_1_1_2"].I, true);
									}
									else
									{
										outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], base.DataManager["KKIHON_T_1_1_2"].I, false);
									}

									break;
							}
							break;
					}
				}
				catch { }
			}
			#endregion
		}

		/// <summary>
		/// Draw class for TEZ022; it formats the C202 amounts and shows the 104/106 texts only when
		/// their amounts are nonzero.
		/// </summary>
		private class DrawTEZ022 : SozokuDrawClass
		{
			public DrawTEZ022(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				onJyokenZero += new JyokenZero(Exec_JyokenZero);
				onJudgeJyoken += new judgeJyoken(Exec_judgeJyoken);
				onDataRowNo += new DataRowNo(base.GetDataRowNo);
			}
			#region 条件判定
			/// <summary>条件判定</summary>
			/// <remarks>配偶者でC3が1以上で遺言書ありの場合Cの値を−1倍にする</remarks>
			private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				// This handler has no try/catch, so a failure in StringWariai reaches the caller.
				switch (outrec_.FieldName.ToString())
				{
					case "TEZ022_D_1_C202":
					case "TEZ022_D_1_C1202":
						outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], base.DataManager["KKIHON_T_1_1_2"].I, true);
						break;
				}
			}
			#endregion
			#region 条件せりふ
			/// <summary>条件せりふ</summary>
			/// <remarks>分割の相続開始前３年以内に贈与を取得している場合はせりふを変え、ない場合はせりふを表示しない</remarks>
			/// <param name="fieldname_">フィールド情報</param>
			/// <param name="dm_">データマネージャ</param>
			/// <param name="recno_">行数</param>
			/// <returns>印刷する場合はTrue、印刷しいない場合はFalse</returns>
			public bool Exec_JyokenZero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				try
				{
					switch (fieldname_._データ種類)
					{
						case DataKind.固定桁数アイテム:	// 各属性への展開
							switch (fieldname_.要素３)
							{
								// The text prints when the two amounts add up to something other
								// than zero; for example 100 and -100 add to 0 and hide it.
								case "1104":
								case "1106":
									if ((decimal)base.DataRows[0][recno_]["C1101"] + (decimal)base.DataRows[0][recno_]["C1102"] != 0)
									{
										return true;
									}
									break;
								case "104":
								case "106":
									if ((decimal)base.DataRows[0][recno_]["C101"] + (decimal)base.DataRows[0][recno_]["C102"] != 0)
									{
										return true;
									}
									break;
							}
							break;
					}
				}
				catch { }
				return false;
			}
			#endregion
		}

		/// <summary>
		/// Draw class for TEZ028; it prints the main fields page by page using the C1 flags set by
		/// SetDBMain.
		/// </summary>
		private class DrawTEZ028 : SozokuDrawClass
		{
			public DrawTEZ028(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				onJyokenZero += new JyokenZero(Exec_JyokenZero);
				onJudgeJyoken += new judgeJyoken(Exec_judgeJyoken);
				onDataRowNo += new DataRowNo(base.GetDataRowNo);
			}
			public override void OnDataManager(ref OutRecClass outrec_, int recno_)
			{
				// Fields with first element "1" read main row CurPageNo-1, one per page; others
				// use the usual row number for detail lines.
				base.OnDataManager(ref outrec_, outrec_.FieldName.要素１ == "1" ? base.CurPageNo - 1 : recno_);
			}
			#region 条件せりふ
			/// <summary>条件せりふ</summary>
			/// <remarks>なし</remarks>
			/// <param name="fieldname_">フィールド情報</param>
			/// <param name="dm_">データマネージャ</param>
			/// <param name="recno_">行数</param>
			/// <returns>印刷する場合はTrue、印刷しいない場合はFalse</returns>
			public bool Exec_JyokenZero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				try
				{
					// Reads the current page's C1 flag value; if C1 cannot be parsed, the catch
					// makes every field return false.
					byte maxPage = byte.Parse(base.DataRows[0][base.CurPageNo - 1]["C1"].ToString());
					switch (fieldname_._データ種類)
					{
						case DataKind.固定桁数アイテム:	// 各属性への展開
							switch (fieldname_.要素３)
							{
								case "101":
								case "102":
								case "104":
								case "111":
								case "112":
								case "121":
								case "131":
								case "132":
								case "301":
								case "311":
								case "313":
								case "321":
								case "323":
								case "331":
								case "332":
								case "341":
									// These fields print only on the page that carries flag 2, the
									// first page, which is the only one holding the main-row
									// values.
									return (maxPage & 2) == 2;
								case "1102":
								case "1104":
								case "1111":
								case "1112":
								case "1121":
								case "1131":
								case "1132":
								case "1301":
								case "1311":
								case "1313":
								case "1321":
								case "1323":
								case "1331":
								case "1332":
								case "1341":
									// The 1xxx forms also need C1101 nonzero on that same
									// first-page row.
									if ((maxPage & 2) == 2)
									{
										return (decimal)base.DataRows[0][base.CurPageNo - 1]["C1101"] != 0;
									}
									break;
								case "201":
								case "202":
									return (maxPage & 4) == 4;
								case "1351":
									if ((maxPage & 8) == 8)
									{
										// C1101 is read from row 0 because the flag-8 page may be
										// a later, blank row; row 0 holds the copied main values.
										return (decimal)base.DataRows[0][0]["C1101"] != 0;
									}
									break;
								case "351":
									return (maxPage & 8) == 8;
							}
							break;
					}
				}
				catch { }
				return false;
			}
			#endregion
			#region 条件判定
			/// <summary>条件判定</summary>
			/// <remarks>なし</remarks>
			private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				try
				{
					byte maxPage = byte.Parse(base.DataRows[0][base.CurPageNo - 1]["C1"].ToString());
					switch (outrec_.FieldName.ToString())
					{
						case "TEZ028_D_2_C111":
							// For detail-block fields marked 実体なし, a row past the end of slot 1 or
							// a row with empty C103 is hidden.
							if (outrec_.Jyoken.実体なし == true)
							{
								if (base.DataRows[1].Length - 1 < recno_)
								{
									outrec_.IsPrint = false;
									break;
								}
								if ((string)base.DataRows[1][recno_]["C103"] == string.Empty)
								{
									outrec_.IsPrint = false;
								}
							}
							break;
						case "TEZ028_D_1_C1102":
						case "TEZ028_D_1_C1104":
						case "TEZ028_D_1_C1111":
						case "TEZ028_D_1_C1112":
						case "TEZ028_D_1_C1121":
						case "TEZ028_D_1_C1131":
						case "TEZ028_D_1_C1132":
						case "TEZ028_D_1_C1301":
						case "TEZ028_D_1_C1311":
						case "TEZ028_D_1_C1313":
						case "TEZ028_D_1_C1321":
						case "TEZ028_D_1_C1323":
						case "TEZ028_D_1_C1331":
						case "TEZ028_D_1_C1332":
						case "TEZ028_D_1_C1341":
							// These IsPrint settings repeat the flag checks in Exec_JyokenZero, so
							// both the text condition and the value follow the same page flags.
							outrec_.IsPrint = (maxPage & 2) == 2;
							break;
						case "TEZ028_D_1_C201":
						case "TEZ028_D_1_C202":
							outrec_.IsPrint = (maxPage & 4) == 4;
							break;
						case "TEZ028_D_1_C351":
						case "TEZ028_D_1_C1351":
							outrec_.IsPrint = (maxPage & 8) == 8;
							break;
					}
				}
				catch { }
			}
			#endregion
		}

		/// <summary>
		/// Draw class for TEZ090; it registers no row-number handler and has no flag values, so it
		/// binds main fields to pages directly.
		/// </summary>
		private class DrawTEZ090 : SozokuDrawClass
		{
			public DrawTEZ090(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				onJyokenZero += new JyokenZero(Exec_JyokenZero);
				onJudgeJyoken += new judgeJyoken(Exec_judgeJyoken);
			}
			#region データ行設定
			/// <summary>データ行設定</summary>
			/// <remarks>なし</remarks>
			/// <param name="outrec_">フィールド情報</param>
			/// <param name="recno_">行数</param>
			public override void OnDataManager(ref OutRecClass outrec_, int recno_)
			{
				// On a single page every field uses the usual row number.
				if (base.MaxPageNo != 1)
				{
					if (outrec_.FieldName._データ種類 == DataKind.固定桁数アイテム && outrec_.FieldName.要素１ == "1")
					{
						switch (outrec_.FieldName.ToString())
						{
							// C201 and C202 always come from main row 0; other block-1 fields use
							// the row for the current page.
							case "TEZ090_D_1_C201":
							case "TEZ090_D_1_C202":
								base.OnDataManager(ref outrec_, 0);
								break;
							default:
								base.OnDataManager(ref outrec_, base.CurPageNo - 1);
								break;
						}
					}
					else
					{
						base.OnDataManager(ref outrec_, recno_);
					}
				}
				else
				{
					base.OnDataManager(ref outrec_, recno_);
				}
			}
			#endregion
			#region 条件せりふ
			/// <summary>条件せりふ</summary>
			/// <remarks>なし</remarks>
			/// <param name="fieldname_">フィールド情報</param>
			/// <param name="dm_">データマネージャ</param>
			/// <param name="recno_">行数</param>
			/// <returns>印刷する場合はTrue、印刷しいない場合はFalse</returns>
			public bool Exec_JyokenZero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				try
				{
					// Only block-1 fixed-digit fields are judged; everything else returns false.
					if (fieldname_._データ種類 == DataKind.固定桁数アイテム && fieldname_.要素１ == "1")
					{
						switch (fieldname_.要素３)
						{
							case "1102":
							case "1104":
							case "1111":
							case "1112":
							case "1121":
							case "1131":
							case "1132":
							case "1301":
							case "1311":
							case "1313":
							case "1321":
							case "1323":
							case "1331":
							case "1332":
							case "1341":
								// A row number past the end of slot 0 returns false instead of
								// throwing.
								if (base.DataRows[0].Length <= recno_)
								{
									break;
								}
								// 贈与１回目
								if ((decimal)base.DataRows[0][recno_]["C1101"] != 0)
								{
									return true;
								}
								break;
						}
					}
				}
				catch { }
				return false;
			}
			#endregion
			#region 条件判定
			/// <summary>条件判定</summary>
			/// <remarks>なし</remarks>
			private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				try
				{
					switch (outrec_.FieldName.ToString())
					{
						case "TEZ090_D_2_C111":
							if (outrec_.Jyoken.実体なし == true)
							{
								if (base.DataRows[1].Length - 1 < recno_)
								{
									outrec_.IsPrint = false;
									break;
								}
								if ((string)base.DataRows[1][recno_]["C103"] == string.Empty)
								{
									outrec_.IsPrint = false;
								}
							}
							break;
					}
				}
				catch { }
			}
			#endregion
		}

		/// <summary>
		/// Draw class for TEZ091; it works like DrawTEZ028 with TEZ091's field set and flag values
		/// from SetDBMain.
		/// </summary>
		private class DrawTEZ091 : SozokuDrawClass
		{
			public DrawTEZ091(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				onJyokenZero += new JyokenZero(Exec_JyokenZero);
				onJudgeJyoken += new judgeJyoken(Exec_judgeJyoken);
				onDataRowNo += new DataRowNo(base.GetDataRowNo);
			}

			public override void OnDataManager(ref OutRecClass outrec_, int recno_)
			{
				//　フィールドの第1要素=1以外は標準で行Noを設定する
				base.OnDataManager(ref outrec_, outrec_.FieldName.要素１ == "1" ? base.CurPageNo - 1 : recno_);
			}
			#region 条件せりふ
			/// <summary>条件せりふ</summary>
			/// <remarks>なし</remarks>
			/// <param name="fieldname_">フィールド情報</param>
			/// <param name="dm_">データマネージャ</param>
			/// <param name="recno_">行数</param>
			/// <returns>印刷する場合はTrue、印刷しいない場合はFalse</returns>
			public bool Exec_JyokenZero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				try
				{
					// Same page-flag decode as DrawTEZ028; a value that fails to parse makes every
					// field return false.
					byte maxPage = byte.Parse(base.DataRows[0][base.CurPageNo - 1]["C1"].ToString());
					switch (fieldname_._データ種類)
					{
						case DataKind.固定桁数アイテム:	// 各属性への展開
							switch (fieldname_.要素３)
							{
								case "101":
								case "102":
								case "104":
								case "111":
								case "121":
								case "131":
								case "301":
								case "311":
								case "313":
								case "331":
								case "332":
								case "341":
									return (maxPage & 2) == 2;
								case "1102":
								case "1104":
								case "1111":
								case "1121":
								case "1131":
								case "1301":
								case "1311":
								case "1313":
								case "1331":
								case "1332":
								case "1341":
									if ((maxPage & 2) == 2)
									{
										return (decimal)base.DataRows[0][base.CurPageNo - 1]["C1101"] != 0;
									}
									break;
								case "201":
									return (maxPage & 4) == 4;
								// 1350 and 350 play the part that 1351 and 351 play in TEZ028; the
								// 1xxx form also needs C1101 of row 0 to be nonzero.
								case "1350":
									if ((maxPage & 8) == 8)
									{
										return (decimal)base.DataRows[0][0]["C1101"] != 0;
									}
									break;
								case "350":
									return (maxPage & 8) == 8;
							}
							break;
					}
				}
				catch { }
				return false;
			}
			#endregion
			#region 条件判定
			/// <summary>条件判定</summary>
			/// <remarks>なし</remarks>
			private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				try
				{
					// Parsed again here because this handler runs separately from Exec_JyokenZero.
					byte maxPage = byte.Parse(base.DataRows[0][base.CurPageNo - 1]["C1"].ToString());
					switch (outrec_.FieldName.ToString())
					{
						case "TEZ091_D_2_C111":
							if (outrec_.Jyoken.実体なし == true)
							{
								if (base.DataRows[1].Length - 1 < recno_)
								{
									outrec_.IsPrint = false;
									break;
								}
								if ((string)base.DataRows[1][recno_]["C103"] == string.Empty)
								{
									outrec_.IsPrint = false;
								}
							}
							break;
						case "TEZ091_D_1_C1102":
						case "TEZ091_D_1_C1104":
						case "TEZ091_D_1_C1111":
						case "TEZ091_D_1_C1121":
						case "TEZ091_D_1_C1131":
						case "TEZ091_D_1_C1301":
						case "TEZ091_D_1_C1311":
						case "TEZ091_D_1_C1313":
						case "TEZ091_D_1_C1331":
						case "TEZ091_D_1_C1332":
						case "TEZ091_D_1_C1341":
							outrec_.IsPrint = (maxPage & 2) == 2;
							break;
						case "TEZ091_D_1_C201":
							outrec_.IsPrint = (maxPage & 4) == 4;
							break;
						case "TEZ091_D_1_C350":
						case "TEZ091_D_1_C351":
						case "TEZ091_D_1_C361":
						case "TEZ091_D_1_C362":
						case "TEZ091_D_1_C1350":
						case "TEZ091_D_1_C1351":
						case "TEZ091_D_1_C1361":
						case "TEZ091_D_1_C1362":
							// All eight total fields follow flag 8, matching the columns that
							// SetDBMain writes only on the last usage page.
							outrec_.IsPrint = (maxPage & 8) == 8;
							break;
					}
				}
				catch { }
			}
			#endregion
		}
	}
}
