/*
 * Prepares two row arrays for the S10000 print and hides page-bound fields. SetSelectedItems takes
 * the S100001 rows whose VIEWIDX is at most the HanteiVIEWIDX limit, in VIEWIDX order, and the
 * S100002 rows with F1 true, in C10 order. Each section's row count becomes a page count through
 * PageHantei; the larger sets the page count, and the S100002 count is also stored on the draw
 * class for its page checks.
 */
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Shared.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
	/// CALLED-BY:S10000.Print
	/// CALL:
	/// DEPEND-TBL:S100001,S100002

	#region Printクラス
	internal class PrintS10000 : SozokuPrintClass
	{
		#region private 定数
		/// <summary>
		/// Rows per page for each section when counting pages.
		/// </summary>
		private const int PAGE_S100001 = 5;
		private const int PAGE_S100002 = 5;
		#endregion

		public PrintS10000( string id_, Lambda.DataManager dm_ )
			: base( id_, dm_ )
		{
			this.drawClasses.Add( new DrawS10000( id_, "SozokPrn29.dll", dm_ ) );
			this.DBID = "S100001";
		}

		public override void SetSelectedItems()
		{
			int an_Max = 0;
			int[] PrnMaxPage = new int[ 2 ];

			foreach( SozokuDrawClass elem in this.drawClasses )
			{
				elem.DataRows = new System.Data.DataRow[ 2 ][];

				//matrix右側項目
				an_Max = this.HanteiVIEWIDX( "S100001" );
				elem.DataRows[ 0 ] = this.DataManager.T.Tables[ "S100001" ].Select( "VIEWIDX<=" + an_Max.ToString(), "VIEWIDX" );

				//Matrix左側項目
				PrnMaxPage[ 0 ] = PrintSozokuCommonCls.PageHantei( PAGE_S100001, elem.DataRows[ 0 ].Length );

				//配分明細
				elem.DataRows[ 1 ] = this.DataManager.T.Tables[ "S100002" ].Select( "F1=true", "C10" );
				PrnMaxPage[ 1 ] = PrintSozokuCommonCls.PageHantei( PAGE_S100002, elem.DataRows[ 1 ].Length );
				( (DrawS10000)elem ).MaxPage_S100002 = PrnMaxPage[ 1 ];

				elem.SetMaxPageNo( SozokuUtility.Biggest( PrnMaxPage ) );
			}
		}


		private class DrawS10000 : SozokuDrawClass
		{
			/// <summary>
			/// S100002 page count set by SetSelectedItems; stays 1 before that call.
			/// </summary>
			public int MaxPage_S100002 = 1;

			public DrawS10000( string id_, string printdll_, Lambda.DataManager dm_ )
				: base( id_, printdll_, dm_ )
			{
				this.onJyokenZero += new Hand.Fendevio.Lambda.Print.DrawClass.JyokenZero( Exec_JyokenZero );
				this.onJudgeJyoken += new Hand.Fendevio.Lambda.Print.DrawClass.judgeJyoken( Exec_judgeJyoken );
			}

			/// <summary>
			/// Title fields T_1_1_1 and T_1_1_2 are dropped on pages beyond the S100002 section;
			/// the T_2 fields appear only on its last page, so with 3 S100002 pages and 4 in all
			/// they print on page 3 alone.
			/// </summary>
			private void Exec_judgeJyoken( ref OutRecClass outrec_, Hand.Fendevio.Lambda.DataManager dm_, int recno_ )
			{
				switch( outrec_.FieldName.ToString() )
				{
					case "S10000_T_1_1_1":
						if( this.CurPageNo > this.MaxPage_S100002 )
						{
							outrec_.IsPrint = false;
							return;
						}

						break;

					case "S10000_T_1_1_2":
						if( this.CurPageNo > this.MaxPage_S100002 )
						{
							outrec_.IsPrint = false;
							return;
						}

						break;

					case "S10000_T_2_1_1":
					case "S10000_T_2_2_1":
					case "S10000_T_2_3_1":
						if( this.CurPageNo != this.MaxPage_S100002 ) outrec_.IsPrint = false;
						break;

				}
			}

			/// <summary>
			/// True when S100002 detail row recno_ has a nonzero C13, or when S10000_T_2_1_1 in dm_
			/// has a nonzero C; anything else, including an exception, gives false.
			/// </summary>
			private bool Exec_JyokenZero( Hand.Fendevio.Lambda.Print.FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_ )
			{
				try
				{
					switch( fieldname_.ToString() )
					{
						///<0->3
						//     ---A.C.Aテーブル.C13
						case "S10000_D_2_C15":
							if( (decimal)this.DataRows[ 1 ][ recno_ ][ "C13" ] != 0 )return true;

							break;
						case "S10000_T_2_3_1":
							if( dm_[ "S10000_T_2_1_1" ].C != 0 )return true;
							break;
					}
				}
				catch
				{
				}
				return( false );

			}
		}

	}
	#endregion
}
