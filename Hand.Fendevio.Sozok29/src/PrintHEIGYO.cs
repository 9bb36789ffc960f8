/*
 * Prints HEIGYO1 records sorted by C10 through one nested draw class that hooks the base print
 * events. Its text handler drops the trailing zero from a two-decimal C201 value. Its zero handler
 * returns true for C103/C107 or C113/C117 when another column of the same record holds data.
 */
using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
	//----------------------------------------
	class PrintHEIGYO : Print.SozokuPrintClass
	{
		public PrintHEIGYO(string id_, DataManager dm_)
			: base(id_, dm_)
		{
			// 第一面
			drawClasses.Add(new DrawHEIGYO(id_, "SozokPrn29.dll", dm_));
			// 個別のデータクラス名を指定
			DBID = "HEIGYO1";
			SortCol = "C10";
		}

		//----------------------------------------
		private class DrawHEIGYO : Print.SozokuDrawClass
		{
			public DrawHEIGYO(string id_, string printdll_, DataManager dm_) :
				base(id_, printdll_, dm_)
			{
				this.onJudgeJyoken += new judgeJyoken(JyokenPrint);
				this.onJyokenZero += new JyokenZero(Zero);
				this.onDataRowNo += new DataRowNo(GetDataRowNo);
			}
			//データ要素から抽出条件を決める処理 ここから===========================
			private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
			{
				string chrEe;
				switch (outrec_.FieldName.ToString())
				{
					case "HEIGYO_D_1_C201":
						chrEe = outrec_.Text[0];
						// Only a value with exactly two digits after the first dot and a final 0
						// is shortened, e.g. "12.50" becomes "12.5" and "12.00" becomes "12.0";
						// "12.5" and "12" stay as they are.
						if (chrEe.IndexOf(".") >= 0 && chrEe.Length - (chrEe.IndexOf(".") + 1) == 2 && chrEe[chrEe.Length - 1] == '0')
						{
							outrec_.Text[0] = chrEe.Substring(0, chrEe.Length - 1);
						}
						break;
				}
			}
			//「0」の場合印刷しない
			private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
			{
				DB.HEIGYO1Row targetRecord = null;
				switch (fieldname_.ToString())
				{
					case "HEIGYO_D_1_C103":
					case "HEIGYO_D_1_C107":
						// The record comes from the first row set at the index being printed, so
						// recno_ must be within that set.
						targetRecord = (DB.HEIGYO1Row)DataRows[0][recno_];
						if (targetRecord.C101 != string.Empty
							|| targetRecord.C102 != string.Empty
							|| targetRecord.C104 != 0
							|| targetRecord.C105 != 0
							|| targetRecord.C106 != 0)
						{
							return true;
						}
						break;
					case "HEIGYO_D_1_C113":
					case "HEIGYO_D_1_C117":
						targetRecord = (DB.HEIGYO1Row)DataRows[0][recno_];
						if (targetRecord.C111 != string.Empty
							|| targetRecord.C112 != string.Empty
							|| targetRecord.C114 != 0
							|| targetRecord.C115 != 0
							|| targetRecord.C116 != 0)
						{
							return true;
						}
						break;
				}
				// Fields not listed, and listed fields whose related columns are all empty or
				// zero, return false.
				return false;
			}
		}
	}
}
