/*
 * Prepares and formats the MUL010 print: a main face, an optional second face for MUL0102 rows
 * whose C5 exceeds PAGE_MUL010, and a copy face. Each SetSelectedItems overload adds the draw
 * classes and fills their row sets from MUL0101 and MUL0102, filtered by C2 and ordered by C5. The
 * list overload repeats this for each value. The three draw classes share the static _PageCounter:
 * the main face resets it, the second face advances it, and the copy face prints it, so the copy's
 * number depends on the faces drawn before it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// MUL010　別表９　申告書
	/// </summary>
	//----------------------------------------
	class PrintMUL010 : Print.SozokuPrintClass
	{
		/// <summary>
		/// 合算用
		/// </summary>
		public static int _PageCounter = 1;
		/// <summary>
		/// 合算用
		/// </summary>
		public static int _Anbun = 2;

		/// <summary>
		/// MUL0102 rows with C5 up to this value go on the main face; rows from C5 4 upward go on
		/// the second face.
		/// </summary>
		private const int PAGE_MUL010 = 3;
		private const int PAGE_MUL011 = 4;

		public PrintMUL010(string id_, DataManager dm_)
			: base(id_, dm_)
		{
			// 個別のデータクラス名を指定
			DBID = "MUL0101";
		}

		/// <summary>
		/// OptionControllerへ渡すデータを設定する処理をオーバーライドする
		/// </summary>
		/// <param name="columnName_"></param>
		/// <param name="value_"></param>
		public override void SetSelectedItems(string columnName_, int value_)
		{
			System.Data.DataRow[] dataRows = null;
			object tmp = null;
			// Any exception ends setup silently, which can leave faces that are already added
			// without rows.
			try
			{
				_PageCounter = 1;
				// 第1面 および 合算用第１面
				drawClasses.Add(new DrawMUL010("MUL010", "SozokPrn29.dll", DataManager));
				// 合算用第２面
				tmp = ((DB)DataManager.T).MUL0102.Compute("COUNT(VIEWIDX)", "C2=" + value_);
				// The second face is considered only when more than PAGE_MUL010 MUL0102 rows match
				// C2. It is added only if TrimEmptyRow still reports rows with C5 of 4 or more.
				if (!(tmp is System.DBNull) && (int)tmp > PAGE_MUL010)
				{
					dataRows = ((DB)DataManager.T).MUL0102.Select("C2=" + value_ + " AND C5>=" + (PAGE_MUL010 + 1), "C5");
					if (PrintSozokuCommonCls.TrimEmptyRow(ref dataRows, ((DB)DataManager.T).MUL0102, new string[] { "VIEWIDX", "C2", "C5" }) > 0)
					{
						drawClasses.Add(new DrawMUL011("MUL011", "SozokPrn29.dll", DataManager));
					}
				}
				// 控用
				drawClasses.Add(new DrawMUL012("MUL012", "SozokPrn29.dll", DataManager));

				// Faces are filled after all of them are added, matched by ID.
				for (int ii = 0; ii < drawClasses.Count; ii++)
				{
					Print.SozokuDrawClass dc1 = drawClasses[ii] as Print.SozokuDrawClass;
					switch (dc1.ID)
					{
						case "MUL010":
							dc1.DataRows = new System.Data.DataRow[2][];

							dc1.DataRows[0] = ((DB)DataManager.T).MUL0101.Select("C2=" + value_);
							dc1.DataRows[1] = ((DB)DataManager.T).MUL0102.Select("C2=" + value_ + " AND C5<=" + PAGE_MUL010, "C5");
							PrintSozokuCommonCls.TrimEmptyRow(ref (dc1.DataRows[1]), ((DB)DataManager.T).MUL0102, new string[] { "VIEWIDX", "C2", "C5" });
							dc1.SetMaxPageNo(1);
							break;
						case "MUL011":
							dc1.DataRows = new System.Data.DataRow[2][];
							dc1.DataRows[0] = ((DB)DataManager.T).MUL0101.Select("C2=" + value_);
							dataRows = ((DB)DataManager.T).MUL0102.Select("C2=" + value_ + " AND C5>=" + (PAGE_MUL010 + 1), "C5");
							tmp = PrintSozokuCommonCls.TrimEmptyRow(ref dataRows, ((DB)DataManager.T).MUL0102, new string[] { "VIEWIDX", "C2", "C5" });
							// TrimEmptyRow's result minus one indexes the last row it kept. That
							// row's C5 caps a fresh select, so kept C5 values 4, 5 and 7 give the
							// filter C5>=4 AND C5<=7.
							dc1.DataRows[1] = ((DB)DataManager.T).MUL0102.Select("C2=" + value_ + " AND C5>=" + (PAGE_MUL010 + 1) + " AND C5<=" + dataRows[(int)tmp - 1]["C5"], "C5");
							// ページ数を決めるためにレコード数を算出する
							dc1.SetMaxPageNo(PrintSozokuCommonCls.PageHantei(4, dc1.DataRows[1].Length));
							break;
						case "MUL012":
							dc1.DataRows = new System.Data.DataRow[1][];
							dc1.DataRows[0] = ((DB)DataManager.T).MUL0101.Select("C2=" + value_);
							dc1.SetMaxPageNo(1);
							break;
						default:
							break;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// OptionControllerへ渡すデータを設定する処理をオーバーライドする
		/// </summary>
		/// <param name="columnNameList">raginateCountで埋められたViView1.C0を受け取るので、C2のlistを受け取ること</param>
		/// <param name="valueList"></param>
		public override void SetSelectedItems(List<string> columnNameList, List<int> valueList)
		{
			object tmp = null;
			System.Data.DataRow[] dataRows = null;
			Print.SozokuDrawClass dc2 = null;
			// Unlike the single-value overload, this one neither resets _PageCounter nor catches
			// exceptions. Each face gets its rows as soon as it is created, and each value adds
			// its main, optional second and copy faces in sequence.
			foreach (int value in valueList)
			{
				// 第1面 および 合算用第１面
				dc2 = new DrawMUL010("MUL010", "SozokPrn29.dll", DataManager);
				drawClasses.Add(dc2);
				dc2.DataRows = new System.Data.DataRow[2][];
				dc2.DataRows[0] = ((DB)DataManager.T).MUL0101.Select("C2=" + value);
				dc2.DataRows[1] = ((DB)DataManager.T).MUL0102.Select("C2=" + value + " AND C5<=" + PAGE_MUL010, "C5");
				PrintSozokuCommonCls.TrimEmptyRow(ref (dc2.DataRows[1]), ((DB)DataManager.T).MUL0102, new string[] { "VIEWIDX", "C2", "C5" });
				dc2.SetMaxPageNo(1);
				// 合算用第２面
				tmp = ((DB)DataManager.T).MUL0102.Compute("COUNT(VIEWIDX)", "C2=" + value);
				if (!(tmp is System.DBNull) && (int)tmp > PAGE_MUL010)
				{
					dataRows = ((DB)DataManager.T).MUL0102.Select("C2=" + value + " AND C5>=" + (PAGE_MUL010 + 1), "C5");
					if (PrintSozokuCommonCls.TrimEmptyRow(ref dataRows, ((DB)DataManager.T).MUL0102, new string[] { "VIEWIDX", "C2", "C5" }) > 0)
					{
						dc2 = new DrawMUL011("MUL011", "SozokPrn29.dll", DataManager);
						drawClasses.Add(dc2);
						dc2.DataRows = new System.Data.DataRow[2][];
						dc2.DataRows[0] = ((DB)DataManager.T).MUL0101.Select("C2=" + value);
						dataRows = ((DB)DataManager.T).MUL0102.Select("C2=" + value + " AND C5>=" + (PAGE_MUL010 + 1), "C5");
						tmp = PrintSozokuCommonCls.TrimEmptyRow(ref dataRows, ((DB)DataManager.T).MUL0102, new string[] { "VIEWIDX", "C2", "C5" });
						dc2.DataRows[1] = ((DB)DataManager.T).MUL0102.Select("C2=" + value + " AND C5>=" + (PAGE_MUL010 + 1) + " AND C5<=" + dataRows[(int)tmp - 1]["C5"], "C5");
						// ページ数を決めるためにレコード数を算出する
						dc2.SetMaxPageNo(PrintSozokuCommonCls.PageHantei(4, dc2.DataRows[1].Length));
					}
				}
				// 控用
				dc2 = new DrawMUL012("MUL012", "SozokPrn29.dll", DataManager);
				drawClasses.Add(dc2);
				dc2.DataRows = new System.Data.DataRow[1][];
				dc2.DataRows[0] = ((DB)DataManager.T).MUL0101.Select("C2=" + value);
				dc2.SetMaxPageNo(1);
			}
		}

		//----------------------------------------
		//　申告書メイン
		//----------------------------------------
		private class DrawMUL010 : Print.SozokuDrawClass
		{
			/// <summary>
			/// Set by the "下段" C704 case and read by the "一段" C704 case and by C801. The "下段" case
			/// must therefore run first for each row; otherwise the value left from an earlier row
			/// is used.
			/// </summary>
			bool IsOtherPrint;
			public DrawMUL010(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
				this.onJyokenZero += new JyokenZero(Zero);
			}

			private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				int anbunWariai = 0;
				int mkeyNo = 0;
				bool isGokei = false;
				decimal koketuAmt = 0;
				// Cast or index errors in any case are swallowed, and the field keeps whatever
				// this handler had set by then.
				try
				{
					bool isNotZero;
					string strIntPart, strSyoPart, strNew;
					int ii;
					char[] tempArray;
					decimal dValue = 0;
					switch (outrec_.FieldName.ToString())
					{
						case "PRINT_PageNo":
							// 印刷するページ
							_PageCounter = 1;
							// The main face restarts numbering at 1, stores the first MUL0101
							// row's C10031 in _Anbun, and leaves _PageCounter at 2 for the faces
							// that follow.
							_Anbun = (int)DataRows[0][0]["C10031"];

							outrec_.Text[0] = this.CurPageNo.ToString();
							_PageCounter++;
							break;
						case "MUL010_D_2_C704":
							if (outrec_.Jyoken.個別判定要素 == "下段")
							{
								// 印刷するマーク
								IsOtherPrint = (decimal)DataRows[1][recno_]["C801"] != 0 ? true : false;
								outrec_.IsPrint = IsOtherPrint;
							}
							else if (outrec_.Jyoken.個別判定要素 == "一段")
							{
								outrec_.IsPrint = !IsOtherPrint;
							}
							break;
						case "MUL010_D_2_C801":
							outrec_.IsPrint = IsOtherPrint;
							break;
						case "MUL010_D_1_C10030":
							isNotZero = false;
							// Trailing zeros after the dot are dropped by scanning from the end:
							// "1.2500" collects "52", which is reversed to "25", giving "1.25";
							// "3.000" collects nothing and becomes "3". Text without exactly one
							// dot is left unchanged.
							if (outrec_.Text[0].Split('.').Length == 2)
							{
								strIntPart = (outrec_.Text[0].Split('.')[0]); // 整数部分
								strSyoPart = (outrec_.Text[0].Split('.')[1]); // 小数部分
								strNew = string.Empty;
								#region 小数点以下最後の0を削除する処理 ここから
								for (ii = (strSyoPart.Length - 1); ii >= 0; --ii)
								{
									if (strSyoPart.Substring(ii, 1) != "0" || isNotZero)
									{
										isNotZero = true;
										strNew = strNew + strSyoPart.Substring(ii, 1);
									}
								}
								if (strNew != string.Empty)
								{
									tempArray = strNew.ToCharArray();
									Array.Reverse(tempArray);
									strNew = new string(tempArray);
								}
								#endregion
								outrec_.Text[0] = strIntPart + (strNew != string.Empty ? "." + strNew : string.Empty);
							}
							dValue = 0;
							// The field is hidden when the result parses as zero; text that fails
							// to parse keeps its print setting.
							if (decimal.TryParse(outrec_.Text[0], out dValue))
							{
								outrec_.IsPrint = (dValue == 0) ? false : true;
							}
							break;
						case "MUL010_D_1_C10204":
							anbunWariai = (int)DataRows[0][0]["C10031"];
							mkeyNo = 0;
							int.TryParse(outrec_.FieldName.要素１, out mkeyNo);
							// mkeyNo from 要素１ picks the row set. If 要素１ fails to parse, mkeyNo
							// stays 0, the index is -1, and the catch leaves the field unchanged.
							koketuAmt = (decimal)DataRows[mkeyNo - 1][recno_]["C10204"];
							// 1 複数配偶者の場合
							if ((decimal)DataRows[0][0]["C1011"] != 0
							 || (decimal)DataRows[0][0]["C3001"] != 0)
							{
								isGokei = true;
							}
							PrintSozokuCommonCls.AnbunWariai(ref outrec_, dm_, recno_, anbunWariai, isGokei, koketuAmt);
							break;
						case "MUL010_D_2_C10204":
							anbunWariai = (int)DataRows[0][0]["C10031"];
							mkeyNo = 0;
							int.TryParse(outrec_.FieldName.要素１, out mkeyNo);
							koketuAmt = (decimal)DataRows[mkeyNo - 1][recno_]["C10204"];
							// 2 複数相続人の場合
							if ((decimal)DataRows[1][recno_]["C1011"] != 0
							 || (decimal)DataRows[1][recno_]["C3001"] != 0
							 || (decimal)DataRows[1][recno_]["C801"] < 0)
							{
								isGokei = true;
							}
							PrintSozokuCommonCls.AnbunWariai(ref outrec_, dm_, recno_, anbunWariai, isGokei, koketuAmt);
							break;
					}
				}
				catch
				{
				}
			}

			//「0」の場合印刷しない
			private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				try
				{
					switch (fieldname_.ToString())
					{
						// 1 複数配偶者の場合
						case "MUL010_D_1_C6011":
						case "MUL010_D_1_C8011":
						case "MUL010_D_1_C10203":
						case "MUL010_D_1_C10205":
						case "MUL010_D_1_C10401":
						case "MUL010_D_1_C10511":
							// Returns true for these fields only when the first MUL0101 row has a
							// nonzero C1011 or C3001; any error returns false.
							if ((decimal)DataRows[0][0]["C1011"] != 0
							 || (decimal)DataRows[0][0]["C3001"] != 0)
							{
								return true;
							}
							break;
						// 2 複数相続人の場合
						case "MUL010_D_2_C6011":
						case "MUL010_D_2_C8011":
						case "MUL010_D_2_C10205":
						case "MUL010_D_2_C10401":
						case "MUL010_D_2_C10511":
							// Same test on the MUL0102 row at recno_, with a negative C801 also
							// returning true.
							if ((decimal)DataRows[1][recno_]["C1011"] != 0
							 || (decimal)DataRows[1][recno_]["C3001"] != 0
							 || (decimal)DataRows[1][recno_]["C801"] < 0)
							{
								return true;
							}
							break;
					}
				}
				catch
				{
				}
				return false;
			}
		}

		/// <summary>
		/// 合算用第２面
		/// </summary>
		//----------------------------------------
		private class DrawMUL011 : Print.SozokuDrawClass
		{
			bool IsOtherPrint;
			public DrawMUL011(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
				this.onJyokenZero += new JyokenZero(Zero);
			}

			private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				int anbunWariai = 0;
				int mkeyNo = 0;
				decimal koketuAmt = 0;
				bool isGokei;
				switch (outrec_.FieldName.ToString())
				{
					case "PRINT_PageNo":
						// Numbering continues after the main face: CurPageNo 1 prints 2 and leaves
						// _PageCounter at 3.
						PrintMUL010._PageCounter = base.CurPageNo + 1;
						outrec_.Text[0] = PrintMUL010._PageCounter.ToString();
						PrintMUL010._PageCounter++;
						break;
					case "MUL010_D_2_C704":
						if (outrec_.Jyoken.個別判定要素 == "下段")
						{
							// 印刷するマーク
							IsOtherPrint = (decimal)DataRows[1][recno_]["C801"] != 0 ? true : false;
							outrec_.IsPrint = IsOtherPrint;
						}
						else if (outrec_.Jyoken.個別判定要素 == "一段")
						{
							outrec_.IsPrint = !IsOtherPrint;
						}
						break;
					case "MUL010_D_2_C801":
						outrec_.IsPrint = IsOtherPrint;
						break;
					case "MUL010_D_2_C10204":
						anbunWariai = (int)DataRows[0][0]["C10031"];
						mkeyNo = 0;
						int.TryParse(outrec_.FieldName.要素１, out mkeyNo);
						koketuAmt = (decimal)DataRows[mkeyNo - 1][recno_]["C10204"];
						// 2 複数相続人の場合
						isGokei = ((decimal)DataRows[1][recno_]["C1011"] != 0
						 || (decimal)DataRows[1][recno_]["C3001"] != 0
						 || (decimal)DataRows[1][recno_]["C801"] < 0);
						PrintSozokuCommonCls.AnbunWariai(ref outrec_, dm_, recno_, anbunWariai, isGokei, koketuAmt);
						break;
				}
			}

			//「0」の場合印刷しない
			private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				try
				{
					switch (fieldname_.ToString())
					{
						// 2 複数相続人の場合
						case "MUL010_D_2_C6011":
						case "MUL010_D_2_C8011":
						case "MUL010_D_2_C10205":
						case "MUL010_D_2_C10401":
						case "MUL010_D_2_C10511":
							if ((decimal)DataRows[1][recno_]["C1011"] != 0
							 || (decimal)DataRows[1][recno_]["C3001"] != 0
							 || (decimal)DataRows[1][recno_]["C801"] < 0)
							{
								return true;
							}
							break;
					}
				}
				catch
				{
				}
				return false;
			}
		}

		/// <summary>
		/// 控用
		/// </summary>
		//----------------------------------------
		private class DrawMUL012 : Print.SozokuDrawClass
		{
			public DrawMUL012(string id_, string printdll_, DataManager dm_)
				: base(id_, printdll_, dm_)
			{
				this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
			}

			private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				switch (outrec_.FieldName.ToString())
				{
					case "PRINT_PageNo":
						// Prints _PageCounter as the earlier faces left it: 2 after a lone main
						// face, or 4 after second-face pages numbered 2 and 3.
						outrec_.Text[0] = PrintMUL010._PageCounter.ToString();
						break;
				}
			}
		}
	}

}
