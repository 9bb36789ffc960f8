/*
 * Builds the page-aligned row arrays for the S085S0 print and decides, per field and page, whether
 * a value is drawn. MeisaiSetting walks the matching S085S01 rows, gathers each row's S085S02 and
 * S085002 detail rows by matching C1, and gives the record a block of pages sized to the larger of
 * its two detail page counts. SetDBMeisai and SetDBMain append that block to the draw class's
 * DataRows[1], [2] and [0], padding with blank rows made from the schema copies built in
 * MakeDataTable, which therefore runs first. Bits ORed into C1 of the page rows then drive the
 * print conditions of the nested DrawS085S0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Shared.Print;
using Hand.Fendevio.Shared;

using System.Windows.Forms;

namespace Hand.Fendevio.Sozok29
{
	///CALLED-BY:CalcS085.Print
	///CALL:PrintS085S0.DrawS085S0
	///DEPEND-TBL:S085S01,S085S02,S085002
	internal class PrintS085S0 : SozokuPrintClass
	{
		#region Private定数
		/// <summary>
		/// Detail slots per page for S085002 (DataRows[2]); a record's S085002 block holds its page
		/// count times 5 slots.
		/// </summary>
		private const int PAGE_S085002  = 5;
		/// <summary>
		/// Detail slots per page for S085S02 (DataRows[1]).
		/// </summary>
		private const int PAGE_S085S02  = 3;
		#endregion
		#region Private変数
		/// <summary>
		/// Empty copy of the S085S01 schema; SetDBMain creates its page rows from it with NewRow.
		/// </summary>
		private DataTable _DataTableS085S01;
		/// <summary>
		/// Empty schema copies of S085002 and S085S02; SetDBMeisai creates blank filler rows from
		/// them so every page block has its full count of detail slots.
		/// </summary>
		private DataTable _DataTableS085002;
		private DataTable _DataTableS085S02;
		#endregion

		/// <summary>
		/// Registers the one draw class; MeisaiSetting fills every entry of drawClasses, so the
		/// arrays built there end up in this DrawS085S0.
		/// </summary>
		public PrintS085S0( string id_, DataManager dm_ )
			: base( id_, dm_ )
		{
			this.drawClasses.Add( new DrawS085S0( id_, "SozokPrn29.dll", dm_ ) );
		}

		/// <summary>
		/// Copies each table from DataManager.T and clears the copy's rows, keeping only the
		/// columns, so NewRow on a copy gives a detached row shaped like the source while the
		/// source tables keep their data. If a table is missing, the exception is swallowed and the
		/// copies after it are not made.
		/// </summary>
		protected override void MakeDataTable()
		{
			try
			{
				this._DataTableS085S01 = this.DataManager.T.Tables[ "S085S01" ].Copy();
				this._DataTableS085S01.Rows.Clear();

				this._DataTableS085002 = this.DataManager.T.Tables[ "S085002" ].Copy();
				this._DataTableS085002.Rows.Clear();

				this._DataTableS085S02 = this.DataManager.T.Tables[ "S085S02" ].Copy();
				this._DataTableS085S02.Rows.Clear();
			}
			catch
			{
			}
		}

		/// <summary>
		/// The filter is columnName_ and value_ joined with nothing between, so the name must
		/// already carry the operator, e.g. "C1=" and 3 give "C1=3".
		/// </summary>
		public override void SetSelectedItems( string columnName_, int value_ )
		{
			// Schema copies are remade on every call, before MeisaiSetting needs them for filler
			// rows.
			MakeDataTable();

			this.MeisaiSetting( columnName_ + value_.ToString() );
		}

		/// <summary>
		/// An empty filter selects every S085S01 row.
		/// </summary>
		public override void SetSelectedItems()
		{
			MakeDataTable();

			this.MeisaiSetting( string.Empty );
		}

		/// <summary>
		/// Fills DataRows with three arrays: [0] one S085S01 row per page, [1] three S085S02 slots
		/// per page and [2] five S085002 slots per page. Each record appends the same number of
		/// pages to all three, so the n-th page block of every array belongs to the same record,
		/// and the page total becomes the page count. Any exception ends the work silently, leaving
		/// the arrays as far as they got.
		/// </summary>
		private void MeisaiSetting( string Where_ )
		{
			// Page counts for the current record: its S085S02 section, its S085002 section, and
			// the larger of the two.
			int prn_1Hanrei = 1;
			int prn_2Hanrei = 1;
			int All_Hanrei = 1;
			// Running page total over all records; stays 0 when no S085S01 row matches.
			int PageAll = 0;
			DB.S085S01Row S085S01Row = null;
			DataRow[] an_disp1 = null;
			DataRow[] an_prn1 = null;
			DataRow[] an_prn2 = null;

			try
			{
				// For each S085S01 row (filtered by Where_, in C10 order), the S085S02 rows with
				// the same C1 are taken in C20 order and the S085002 rows with the same C1 and
				// C102 not 0 in C5 order; when none of the latter qualify, the row with C5=1 is
				// taken alone.
				foreach( SozokuDrawClass elem in this.drawClasses )
				{
					//1.S085S01の取得
					an_disp1 = this.DataManager.T.Tables[ "S085S01" ].Select( Where_, "C10" );

					//2.描画クラスの作成
					elem.DataRows = new DataRow[ 3 ][];

					//3.レコード数の採取
					for( int Loop1 = 0; Loop1 < an_disp1.Length ; Loop1++ )
					{
						//4.S085S01Rowの取得
						S085S01Row = an_disp1[ Loop1 ] as DB.S085S01Row;

						//5.1次の明細行の取得
						an_prn1 = this.DataManager.T.Tables[ "S085S02" ].Select( "C1=" + S085S01Row.C1.ToString(), "C20" );

						//6.2次の明細行の取得
						an_prn2 = this.DataManager.T.Tables[ "S085002" ].Select( "C1=" + S085S01Row.C1.ToString() + " AND C102<>0", "C5" );

						//If 0件 Then 1件目を抜き出し
						if ( an_prn2.Length == 0 ){ an_prn2 = this.DataManager.T.Tables[ "S085002" ].Select( "C1=" + S085S01Row.C1.ToString() + " AND C5=1" ); }

						//7. 1～2次の明細行の枚数を取得し描画する最大枚数を取得
						prn_1Hanrei = PrintSozokuCommonCls.PageHantei( PAGE_S085S02, an_prn1.Length );
						// PageHantei turns each detail count into a page count for the given slots
						// per page; the larger one is the page block for all three arrays, so the
						// shorter section is padded with blank rows.
						prn_2Hanrei = PrintSozokuCommonCls.PageHantei( PAGE_S085002, an_prn2.Length );
						All_Hanrei = SozokuUtility.Biggest( new int[] { prn_1Hanrei, prn_2Hanrei } );

						//8.S085S02の出力準備
						this.SetDBMeisai( an_prn1, elem, All_Hanrei, 1, PAGE_S085S02 );

						//9.S085002の出力準備
						this.SetDBMeisai( an_prn2, elem, All_Hanrei, 2, PAGE_S085002 );

						//10.S085S01の出力準備
						this.SetDBMain( S085S01Row, elem, 0, All_Hanrei, prn_1Hanrei, prn_2Hanrei );

						//11.頁数のチェック
						PageAll += All_Hanrei;
					}

					//12.Nullの配列は空の配列に置き換える

					if ( elem.DataRows[0] == null ){ elem.DataRows[0] = new DataRow[ 0 ]; }
					// When no S085S01 row matched, nothing was allocated, so the arrays become
					// empty rather than null and the page count falls back to 1.
					if ( elem.DataRows[1] == null ){ elem.DataRows[1] = new DataRow[ 0 ]; }
					if ( elem.DataRows[2] == null ){ elem.DataRows[2] = new DataRow[ 0 ]; }

					//13.SetMaxPageNoで頁数を設定する
					elem.SetMaxPageNo( PageAll == 0 ? 1 : PageAll );
				}

				//※データベースは[0]=S085S01、[1]=S085S02、[2]=S085002
			}
			catch
			{
			}
		}
		/// <summary>
		/// Appends MaxPage_ page rows to DataRows[DBID_] for one S085S01 record and marks them
		/// through C1 bits: 2 on the record's first page, 4 on the page given by MaxPage1_ and 8 on
		/// the page given by MaxPage2_. Example: MaxPage_ 3, MaxPage1_ 2 and MaxPage2_ 3 appended
		/// after 4 existing rows fill slots 4, 5 and 6 with bits 2, 4 and 8; when MaxPage1_ is 1
		/// the first slot carries 2|4=6.
		/// </summary>
		private void SetDBMain( DB.S085S01Row S085S01Row_, SozokuDrawClass dc_, int DBID_, int MaxPage_, int MaxPage1_, int MaxPage2_ )
		{
			int DataCount = 0;

			try
			{
				// First record: the array is sized to exactly its pages.
				if ( dc_.DataRows[ DBID_ ] == null ){ dc_.DataRows[ DBID_ ] = new DataRow[ MaxPage_ ]; }
				else
				{
					DataCount = dc_.DataRows[ DBID_ ].Length;
					// The old array is read as the CopyTo receiver before the assignment replaces
					// the slot with the larger array, so earlier records move to the front of the
					// new one and DataCount marks where this record starts.
					dc_.DataRows[ DBID_ ].CopyTo( dc_.DataRows[ DBID_ ] = new DataRow[ dc_.DataRows[ DBID_ ].Length + MaxPage_ ], 0 );
				}

				// Every new page slot starts as a blank S085S01-shaped row that carries only this
				// record's C12.
				for( int Loop12 = DataCount ; Loop12 < dc_.DataRows[ DBID_ ].Length ; Loop12++ )
				{
					dc_.DataRows[ DBID_ ][ Loop12 ] = this._DataTableS085S01.NewRow();
					dc_.DataRows[ DBID_ ][ Loop12 ][ "C12" ] = S085S01Row_.C12;
				}

				// The first page gets every column of the record; the cloned ItemArray keeps the
				// source row itself out of the page array.
				dc_.DataRows[ DBID_ ][ DataCount ].ItemArray = (object[])S085S01Row_.ItemArray.Clone();

				// From here on C1 is used as a bit set: it is cleared, then bit 2 marks the
				// record's first page, which the draw class tests before showing the header
				// fields.
				dc_.DataRows[ DBID_ ][ DataCount ][ "C1" ] = 0;
				dc_.DataRows[ DBID_ ][ DataCount ][ "C1" ] = (int)dc_.DataRows[ DBID_ ][ DataCount ][ "C1" ] | 2;
				 
				// Bit 4 and the S085S02 totals (C1101 and the 350/351/361/362 groups) go on the
				// page where the S085S02 section ends, where the draw class shows them only if bit
				// 4 is set.
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C1" ] = (int)dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C1" ] | 4;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C1101" ] = S085S01Row_.C1101;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C1350" ] = S085S01Row_.C1350;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C1351" ] = S085S01Row_.C1351;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C1361" ] = S085S01Row_.C1361;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C1362" ] = S085S01Row_.C1362;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C350" ] = S085S01Row_.C350;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C351" ] = S085S01Row_.C351;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C361" ] = S085S01Row_.C361;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C362" ] = S085S01Row_.C362;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C2350" ] = S085S01Row_.C2350;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C2351" ] = S085S01Row_.C2351;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C2361" ] = S085S01Row_.C2361;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage1_ - 1 ) ][ "C2362" ] = S085S01Row_.C2362;

				// Bit 8, C1101 and C201 go on the page where the S085002 section ends; C1101 is
				// copied to each marked page because the draw checks read it from the current page
				// row.
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage2_ - 1 ) ][ "C1" ] = (int)dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage2_ - 1 ) ][ "C1" ] | 8;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage2_ - 1 ) ][ "C1101" ] = S085S01Row_.C1101;
				dc_.DataRows[ DBID_ ][ DataCount + ( MaxPage2_ - 1 ) ][ "C201" ] = S085S01Row_.C201;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Appends MaxPage_ × PageMeisai_ detail slots to DataRows[DBID_], filled from the S085S02
		/// copy when DBID_ is 1 and from the S085002 copy otherwise, then places TargetRow_ at the
		/// front of the new block. Example: 7 rows, PageMeisai_ 5 and MaxPage_ 2 give 10 slots, 7
		/// real rows then 3 blanks.
		/// </summary>
		private void SetDBMeisai( DataRow[] TargetRow_, SozokuDrawClass dc_, int MaxPage_, int DBID_, int PageMeisai_ )
		{
			int DataCount = 0;
			try
			{
				if ( dc_.DataRows[ DBID_ ] == null ){ dc_.DataRows[ DBID_ ] = new DataRow[ MaxPage_ * PageMeisai_ ]; }
				else
				{
					DataCount = dc_.DataRows[ DBID_ ].Length;
					// Same growth as in SetDBMain: the old array is copied to the front of the
					// larger one and DataCount is the old length.
					dc_.DataRows[ DBID_ ].CopyTo( dc_.DataRows[ DBID_ ] = new DataRow[ dc_.DataRows[ DBID_ ].Length + MaxPage_ * PageMeisai_ ], 0 );
				}

				for( int Loop13 = DataCount; Loop13 < dc_.DataRows[ DBID_ ].Length; Loop13++ )
				{
					if ( DBID_ == 1 )
					{
						dc_.DataRows[ DBID_ ][ Loop13 ] = this._DataTableS085S02.NewRow();
						// The slot's values are replaced by those of another fresh NewRow, so a
						// filler holds only column defaults.
						dc_.DataRows[ DBID_ ][ Loop13 ].ItemArray = (object[])this._DataTableS085S02.NewRow().ItemArray.Clone();
					}
					else
					{
						dc_.DataRows[ DBID_ ][ Loop13 ] = this._DataTableS085002.NewRow();
						dc_.DataRows[ DBID_ ][ Loop13 ].ItemArray = (object[])this._DataTableS085002.NewRow().ItemArray.Clone();
					}
				}

				// Real rows overwrite filler from DataCount on; the loop stops at the end of
				// TargetRow_ or of the block, whichever comes first, and the rows returned by
				// Select are stored themselves.
				for( int Loop14 = 0; Loop14 < ( MaxPage_ * PageMeisai_ ); Loop14++ )
				{
					if ( TargetRow_.Length <= Loop14 ){ break; }
					dc_.DataRows[ DBID_ ][ DataCount ] = TargetRow_[ Loop14 ];
					DataCount++;
				}
			}
			catch
			{
			}
		}

		#region Private内部Class
		/// <summary>
		/// Draw class for S085S0; its handlers read the C1 bits and amounts of the page row
		/// DataRows[0][CurPageNo - 1] and the detail slots by recno_.
		/// </summary>
		private class DrawS085S0 : SozokuDrawClass
		{
			public DrawS085S0( string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_ )
				: base( id_, printdll_, dm_ )
			{
				// Hooks the zero-condition and print-condition checks into the base draw class's
				// events.
				this.onJyokenZero += new Hand.Fendevio.Lambda.Print.DrawClass.JyokenZero( Exec_JyokenZero );
				this.onJudgeJyoken += new Hand.Fendevio.Lambda.Print.DrawClass.judgeJyoken( Exec_judgeJyoken );
			}

			/// <summary>
			/// Fields whose 要素１ is "1" get record number CurPageNo - 1, matching the one S085S01
			/// row per page in DataRows[0]; other fields keep the record number they were given.
			/// </summary>
			public override void OnDataManager( ref OutRecClass outrec_, int recno_ )
			{
				//secno=1
				base.OnDataManager( ref outrec_,  ( outrec_.FieldName.要素１ == "1" ) ? base.CurPageNo - 1 : recno_ );
			}

			/// <summary>
			/// Section-1 fields return true only when the page row's C1 holds the named bit and,
			/// for many, a named amount on that row is not 0; the section-2 field tests its detail
			/// slot. Unlisted fields, failed tests and any exception (such as a DBNull amount) give
			/// false. The bit-2 switch is reached only when bit 2 is set, so its repeated bit test
			/// is always true there and the amount decides.
			/// </summary>
			public bool Exec_JyokenZero( FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_ )
			{
				try
				{
					///処理方法
					//処理方針
					///<0->2
					//    -------      C1showFlg.0=0の場合、「空白」を表示
					//    A.B.C.C101
					//    A.B.C.C102
					//    A.B.C.C104
					//    A.B.C.C111
					//    A.B.C.C121
					//    A.B.C.C131
					//    A.B.C.C301
					//    A.B.C.C311
					//    A.B.C.C313
					//    A.B.C.C331
					//    A.B.C.C332
					//    A.B.C.C341

					///<1->2
					//    -------      C1showFlg.0=0の場合、「空白」を表示
					//    A.B.C.C1102
					//    A.B.C.C1104
					//    A.B.C.C1111
					//    A.B.C.C1121
					//    A.B.C.C1131
					//    A.B.C.C1301
					//    A.B.C.C1311
					//    A.B.C.C1313
					//    A.B.C.C1331
					//    A.B.C.C1332
					//    A.B.C.C1341
					//    A.B.C.C2102
					//    A.B.C.C2104
					//    A.B.C.C2111
					//    A.B.C.C2121
					//    A.B.C.C2131
					//    A.B.C.C2301
					//    A.B.C.C2311
					//    A.B.C.C2313
					//    A.B.C.C2331
					//    A.B.C.C2332
					//    A.B.C.C2341

					///<1->3
					//    A.B.C.C2101
					if( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 )
					{
						switch( fieldname_.ToString() )
						{
							case "S085S0_D_1_C101": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C102": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C104": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C111": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C121": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C131": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C301": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C311": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C313": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C331": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C332": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							case "S085S0_D_1_C341": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 );
							// These fields also need a nonzero C1101 on the page row; on the first
							// page it comes from the cloned record.
							case "S085S0_D_1_C1102": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1104": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1111": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1121": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1131": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1301": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1311": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1313": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1331": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1332": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C1341": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2102": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2104": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2111": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2121": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2131": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2301": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2311": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2313": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2331": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2332": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2341": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							case "S085S0_D_1_C2101": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
							// These three test their own amount column instead of C1101: C1103,
							// C1122 and C1312.
							case "S085S0_D_1_C2103": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1103"] != 0 );
							case "S085S0_D_1_C2122": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1122"] != 0 );
							case "S085S0_D_1_C2312": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 2 ) == 2 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1312"] != 0 );
						}
					}

					///<1->4
					//    -------      C1showFlg.2=0の場合、「空白」を表示
					//    A.B.C.C350
					//    A.B.C.C1350
					//    A.B.C.C2350
					//    A.B.C.C2351
					//    A.B.C.C2361
					//    A.B.C.C2362
					switch( fieldname_.ToString() )
					{
						// Bit 4 marks the page where the S085S02 section ends; SetDBMain copies
						// C1101, C1351, C1361 and C1362 onto that page, which these checks read.
						case "S085S0_D_1_C350": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 4 ) == 4 );
						case "S085S0_D_1_C1350": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 4 ) == 4 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
						case "S085S0_D_1_C2350": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 4 ) == 4 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1101"] != 0 );
						case "S085S0_D_1_C2351": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 4 ) == 4 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1351"] != 0 );
						case "S085S0_D_1_C2361": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 4 ) == 4 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1361"] != 0 );
						case "S085S0_D_1_C2362": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 4 ) == 4 && (decimal)this.DataRows[0][this.CurPageNo - 1]["C1362"] != 0 );
					}

					///<1->8
					//    A.B.C.C201
					if( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 8 ) == 8 )
					{
						switch( fieldname_.ToString() )
						{
							// Bit 8 marks the page where the S085002 section ends.
							case "S085S0_D_1_C201": return( ( byte.Parse( this.DataRows[0][this.CurPageNo - 1]["C1"].ToString() ) & 8 ) == 8 );
						}
					}

					///<2->3
					//    -------      C102=0の場合、「空白」を表示
					//    A.C.B.C2101
					if( this.DataRows[1].Length > recno_ )
					{
						switch( fieldname_.ToString() )
						{
							// The length check above keeps recno_ inside DataRows[1].
							case "S085S0_D_2_C2101": return ( (decimal)this.DataRows[1][ recno_ ][ "C1101" ] != 0 );
						}
					}
				}
				catch
				{
				}
				// Reached for unlisted fields, failed tests and swallowed exceptions.
				return( false );
			}

			/// <summary>
			/// Clears IsPrint for fields whose condition fails and otherwise leaves it as the
			/// caller set it; a swallowed exception leaves it unchanged.
			/// </summary>
			private void Exec_judgeJyoken( ref OutRecClass outrec_, Hand.Fendevio.Lambda.DataManager dm_, int recno_ )
			{
				try
				{
					switch( outrec_.FieldName.ToString() )
					{
						// Acts only when the field's condition reports no entity; then the field
						// prints only if slot recno_ exists in DataRows[2] and C111 × C112 is not
						// 0.
						case "S085S0_D_3_C111":

							if ( !outrec_.Jyoken.実体なし) { break; }

							if ( this.DataRows[2].Length <= recno_ )
							{
								outrec_.IsPrint = false;
								break;
							}
							if( (decimal)this.DataRows[2][recno_]["C111"] * (decimal)this.DataRows[2][ recno_ ][ "C112" ] != 0 )break;
						
							outrec_.IsPrint = false;

							break;

						// No extra rule for this field.
						case "PRINT_HANTEI":
							break;

							///<0->2
							//    -------      C1showFlg.0=0の場合、「空白」を表示
							//    A.B.C.C101
							//    A.B.C.C102
							//    A.B.C.C104
							//    A.B.C.C111
							//    A.B.C.C121
							//    A.B.C.C131
							//    A.B.C.C301
							//    A.B.C.C311
							//    A.B.C.C313
							//    A.B.C.C331
							//    A.B.C.C332
							//    A.B.C.C341

							///<1->2
							//    -------      C1showFlg.0=0の場合、「空白」を表示
							//    A.B.C.C1102
							//    A.B.C.C1104
							//    A.B.C.C1111
							//    A.B.C.C1121
							//    A.B.C.C1131
							//    A.B.C.C1301
							//    A.B.C.C1311
							//    A.B.C.C1313
							//    A.B.C.C1331
							//    A.B.C.C1332
							//    A.B.C.C1341
							//    A.B.C.C2102
							//    A.B.C.C2104
							//    A.B.C.C2111
							//    A.B.C.C2121
							//    A.B.C.C2131
							//    A.B.C.C2301
							//    A.B.C.C2311
							//    A.B.C.C2313
							//    A.B.C.C2331
							//    A.B.C.C2332
							//    A.B.C.C2341

							///<1->3
							//    A.B.C.C2101
						case "S085S0_D_1_C1101":
						case "S085S0_D_1_C1102":
						case "S085S0_D_1_C1103":
						case "S085S0_D_1_C1104":
						case "S085S0_D_1_C1111":
						case "S085S0_D_1_C1121":
						case "S085S0_D_1_C1122":
						case "S085S0_D_1_C1131":
						case "S085S0_D_1_C101":
						case "S085S0_D_1_C102":
						case "S085S0_D_1_C103":
						case "S085S0_D_1_C104":
						case "S085S0_D_1_C111":
						case "S085S0_D_1_C121":
						case "S085S0_D_1_C122":
						case "S085S0_D_1_C131":
						case "S085S0_D_1_C2101":
						case "S085S0_D_1_C2102":
						case "S085S0_D_1_C2103":
						case "S085S0_D_1_C2104":
						case "S085S0_D_1_C2111":
						case "S085S0_D_1_C2121":
						case "S085S0_D_1_C2122":
						case "S085S0_D_1_C2131":
						case "S085S0_D_1_C1301":
						case "S085S0_D_1_C1311":
						case "S085S0_D_1_C1312":
						case "S085S0_D_1_C1313":
						case "S085S0_D_1_C1331":
						case "S085S0_D_1_C1332":
						case "S085S0_D_1_C1341":
						case "S085S0_D_1_C301":
						case "S085S0_D_1_C311":
						case "S085S0_D_1_C312":
						case "S085S0_D_1_C313":
						case "S085S0_D_1_C331":
						case "S085S0_D_1_C332":
						case "S085S0_D_1_C341":
						case "S085S0_D_1_C2301":
						case "S085S0_D_1_C2311":
						case "S085S0_D_1_C2312":
						case "S085S0_D_1_C2313":
						case "S085S0_D_1_C2331":
						case "S085S0_D_1_C2332":
						case "S085S0_D_1_C2341":

							// Header and S085S02 amount fields print only on a record's first page
							// (bit 2); this list is wider than the bit-2 group in Exec_JyokenZero,
							// adding e.g. C103, C122 and C312.
							if( !( ( byte.Parse( this.DataRows[ 0 ][ this.CurPageNo - 1 ][ "C1" ].ToString() ) & 2 ) == 2 ) )outrec_.IsPrint = false;

							break;

						///<1->4
						//    -------      C1showFlg.1=0の場合、「空白」を表示
						//    A.B.C.C350
						//    A.B.C.C1350
						//    A.B.C.C2350
						//    A.B.C.C2351
						//    A.B.C.C2361
						//    A.B.C.C2362
						case "S085S0_D_1_C1350":
						case "S085S0_D_1_C1351":
						case "S085S0_D_1_C1361":
						case "S085S0_D_1_C1362":
						case "S085S0_D_1_C350":
						case "S085S0_D_1_C351":
						case "S085S0_D_1_C361":
						case "S085S0_D_1_C362":
						case "S085S0_D_1_C2350":
						case "S085S0_D_1_C2351":
						case "S085S0_D_1_C2361":
						case "S085S0_D_1_C2362":

							// Total fields print only on the page where the S085S02 section ends
							// (bit 4).
							if( !( ( byte.Parse( this.DataRows[ 0 ][ this.CurPageNo - 1 ][ "C1" ].ToString() ) & 4 ) == 4 ) )outrec_.IsPrint = false;

							break;

						///<1->8
						//    A.B.C.C201
						case "S085S0_D_1_C201":

							// C201 prints only on the page where the S085002 section ends (bit 8).
							if( !( ( byte.Parse( this.DataRows[ 0 ][ this.CurPageNo - 1 ][ "C1" ].ToString() ) & 8 ) == 8 ) )outrec_.IsPrint = false;

							break;
					}
				}
				catch
				{
				}
			}
		}
		#endregion
	}
}
