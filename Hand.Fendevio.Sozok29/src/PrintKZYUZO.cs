/*
 * Builds the data for a print that shows KZYUZO1 records five to a page, each joined with up to
 * four KTOKUT1 rows. SetSelectedItems first calls MakeDataTable to get a blank KTOKUT1 row. It
 * then fills five parallel row sets per draw class: the KZYUZO1 rows sorted by C1, and one set for
 * each KTOKUT1 key suffix 1 to 4, using the blank row where no match exists. The draw class reads
 * these sets by record index when it formats the page number, the C93 flag and the C19 fields.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
	//----------------------------------------
	class PrintKZYUZO : Print.SozokuPrintClass
	{
		// ---
		static int ROWNUM_PERPAGE = 5; // 上段に印刷する行数
		
		/// <summary>
		/// An emptied copy of the KTOKUT1 table, used only to create the blank placeholder row.
		/// </summary>
		private DB.KTOKUT1DataTable _DataTableKTOKUT1;
		private DB.KTOKUT1Row _KTOKUT1EmptyRow;
		
		public PrintKZYUZO(string id_, DataManager dm_) : base(id_, dm_)
		{
			// 第一面
			drawClasses.Add(new DrawKZYUZO(id_, "SozokPrn29.dll", dm_));
			// 個別のデータクラス名を指定
			DBID = "KZYUZO1";
		}
		
		protected override void MakeDataTable()
		{
			// If anything here throws, both fields keep their earlier values, which are null on
			// the first call.
			try
			{
				_DataTableKTOKUT1 = (DB.KTOKUT1DataTable)DataManager.T.Tables["KTOKUT1"].Copy();
				_DataTableKTOKUT1.Rows.Clear();
				
				// NewRow is never added to the table, so the placeholder stays detached and one
				// instance fills every unmatched slot.
				_KTOKUT1EmptyRow = (DB.KTOKUT1Row)_DataTableKTOKUT1.NewRow();
				
			} catch {}
		}
		

		// Optioncontrolの選択結果
		public override void SetSelectedItems()
		{
			MakeDataTable();
			foreach (SozokuDrawClass dc1 in drawClasses)
			{
				// 第１面
				dc1.DataRows = new System.Data.DataRow[5][];
				dc1.DataRows[0] = DataManager.T.Tables["KZYUZO1"].Select("", "C1");
				
				DB.KTOKUT1Row[] rows = DataManager.T.Tables["KTOKUT1"].Select() as DB.KTOKUT1Row[];
				Dictionary<string, DB.KTOKUT1Row> kTOKUT1ForSearch = new Dictionary<string, DB.KTOKUT1Row>();
				foreach (DB.KTOKUT1Row row in rows)
				{
					// The key is C3 and C4 joined by an underscore; Add throws on a repeated key,
					// so each C3/C4 pair must be unique.
					kTOKUT1ForSearch.Add(row.C3 + "_" + row.C4, row);
				}
				
				List<System.Data.DataRow>[] printKTOKU1 = new List<System.Data.DataRow>[4];
				printKTOKU1[0] = new List<System.Data.DataRow>();
				printKTOKU1[1] = new List<System.Data.DataRow>();
				printKTOKU1[2] = new List<System.Data.DataRow>();
				printKTOKU1[3] = new List<System.Data.DataRow>();
				
				foreach (DB.KZYUZO1Row row in dc1.DataRows[0])
				{
					DB.KTOKUT1Row kk1 = null;
					for (int kk = 0; kk < 4; kk++)
					{
						// For a KZYUZO1 row whose C2 is "7", the keys tried are "7_1" to "7_4".
						// Every row adds one entry to each of the four lists, so DataRows[1] to
						// [4] stay index-aligned with DataRows[0].
						if (kTOKUT1ForSearch.TryGetValue(row.C2 + "_" + (kk + 1), out kk1))
						{
							printKTOKU1[kk].Add(kk1);
						}
						else
						{
							printKTOKU1[kk].Add(_KTOKUT1EmptyRow);
						}
					}
				}
				
				dc1.DataRows[1] = printKTOKU1[0].ToArray();
				dc1.DataRows[2] = printKTOKU1[1].ToArray();
				dc1.DataRows[3] = printKTOKU1[2].ToArray();
				dc1.DataRows[4] = printKTOKU1[3].ToArray();
				
				// Rows are split into pages of ROWNUM_PERPAGE, rounding up: 12 rows give (12+4)/5
				// = 3 pages, and no rows still give 1 page. The count is stored on the first draw
				// class.
				int maxPage = dc1.DataRows[0].Length;
				(DrawClasses[0] as Print.SozokuDrawClass).MaxPageNo = maxPage > 0 ? (maxPage + (ROWNUM_PERPAGE - 1)) / ROWNUM_PERPAGE : 1;
			}
		}
		
		//----------------------------------------
		private class DrawKZYUZO : Print.SozokuDrawClass
		{
			public DrawKZYUZO(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
			}
			
			private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				switch (outrec_.FieldName.ToString())
				{
					case "PRINT_PageNo":
						outrec_.Text[0] = this.CurPageNo.ToString();
						break;
					case "KZYUZO_D_1_C93":
						// Past the last KZYUZO1 row the flag is blanked; otherwise "1" prints as
						// applying and any other value as not applying.
						if (DataRows[0].Length > recno_)
						{
							if (outrec_.Text[0].ToString() == "1")
							{
								outrec_.Text[0] = "適用する";
							}
							else
							{
								outrec_.Text[0] = "適用しない";
							}
						}
						else
						{
							outrec_.Text[0] = string.Empty;
						}
						break;
					case "KTOKUT_D_2_C19":
					case "KTOKUT_D_3_C19":
					case "KTOKUT_D_4_C19":
					case "KTOKUT_D_5_C19":
						// The row set index is 要素１ parsed minus one, so a value of 2 reads
						// DataRows[1], the rows matched with suffix 1. A slot past the end, or one
						// with an empty C11, is not printed.
						System.Data.DataRow[] targetRows = DataRows[int.Parse(outrec_.FieldName.要素１) - 1];
						if (recno_ >= targetRows.Length || (string)targetRows[recno_]["C11"] == string.Empty)
						{
							outrec_.IsPrint = false;
						}
						break;
				}
			}
		}
	}
}
