/*
 * Opens FormMain's MDI child screens, usually by first showing a modal selection dialog and then
 * building a Table_* form from the keys that dialog returns. Each Form_* method resyncs pending
 * edits (RowEditorLeaveCell, RecalculationProc), then either opens a screen directly or calls a
 * Show*Select helper. Each helper wires the dialog's events to handlers in this class (deletes,
 * reorders, recalculation), copies the results out before the dialog is disposed, saves the chosen
 * index through SozokCommonCls and rebuilds the menus. The shared _ItiranClick flag decides
 * whether a saved index is restored and whether the direct path is skipped.
 * DBRowEdit_Recalculation and Setting_Recalculation record a calculation group and table id on
 * CalculateMain and show the recalculation button. Exceptions are caught, so callers get null or
 * whatever form was built before the failure.
 */
using System;
using System.Windows.Forms;
using System.Data;
using CommonSozoku;
using Hand.Fendevio.Lambda;
using DB = Hand.Fendevio.Sozok29.DB;
using DBzen = Hand.Fendevio.Lambda.DB;

namespace Hand.Fendevio.Sozok29
{
	public partial class FormMain : FormMainBase
	{

		/// <summary>
		/// 指定した画面を立ち上げる。
		/// </summary>
		/// <param name="id_">画面ごとに決めているＩＤ</param>
		/// <param name="ViewIdx_">ビューインデックス番号</param>
		/// <param name="Key1_">主キー１</param>
		/// <param name="Key2_">主キー２</param>
		FormDataSelectBase MakeMdiBase(string id_, int ViewIdx_, int Key1_, int Key2_)
		{
			// Stays null when id_ matches no case, when no KZYUZO1 row is found for Key1_, or when
			// a constructor throws; callers get null in each case.
			FormDataSelectBase fsm = null;
			try
			{
				switch (id_)
				{
					#region ==家賃収入==
					// KZYUZO first resolves Key1_ to a row and passes that row's C1 and C2 to the
					// form, while the other cases pass Key1_ straight to the constructor.
					case "KZYUZO":
						//家賃収入
						DB.KZYUZO1Row IsRowZ = CalculateCommon.IsKZYUZO1Row(_dataManager, Key1_);
						if (IsRowZ == null)
						{
							break;
						}
						else
						{
							fsm = new Table_KZYUZO(_dataManager, IsRowZ.C1, IsRowZ.C2);
						}
						break;
					case "KZDIRZ":
						//建物設備
						fsm = new Table_KZDIRZ(_dataManager, Key1_);
						break;
					case "KZTPZ1":
						//駐車場等 契約内容
						fsm = new Table_KZTPZ1(_dataManager, Key1_);
						break;
					case "KZTPZ2":
						//駐車場等 使用内容
						fsm = new Table_KZTPZ2(_dataManager, Key1_);
						break;
					#endregion

					#region ==評価==
					case "HTOTI1":
						//土地
						fsm = new Table_HTOTI1(_dataManager, Key1_);
						break;
					case "Z00000":
						//株式
						fsm = new Table_Z00000(_dataManager, Key1_);
						break;
					#endregion

					#region ==その他収入==
					case "KSB010":
						//株式
						fsm = new Table_KSB010(_dataManager, Key1_);
						break;
					#endregion
				}
			}
			catch
			{
			}
			return fsm;
		}
		/// <summary>
		/// 基本情報系の子画面を開く
		/// </summary>
		FormMDIBase Form_KihonSubForm(DataManager D, ref string id_ )
		{
			// Returned as null unless the dialog ends with OK and id_ is KSOZK1 or KZYUZO.
			FormMDIBase fsm = null;
			int C1 = 0;
			int C2 = 0;
			string C3 = string.Empty;
			string C11 = string.Empty;
			try
			{
				// Only KSOZK1 and KZYUZO recalculate before the dialog opens; other ids go
				// straight to it.
				switch (id_)
				{ 
					case "KSOZK1":
						//相続人
						RecalculationProc();
						break;
					case"KZYUZO":
						//家賃収入
						RecalculationProc();
						break;
				}

				// C1, C2 and C11 start as 0, 0 and empty text, and they are overwritten only when
				// the dialog returns OK.
				DialogResult m_selectResult = ShowFormKihonSelect(id_, ref C1, ref C2, ref C11);

				if (m_selectResult == DialogResult.OK)
				{
					switch (id_)
					{
						// The value of X_SHINKOKUKUBUN picks the class: "確定" opens Table_KSOZK1,
						// and any other value opens Table_KSOZK2. Both are keyed by C2 from the
						// dialog.
						case "KSOZK1":
							//相続人
							if (_dataManager["X_SHINKOKUKUBUN"].S == "確定")
							{
								fsm = new Table_KSOZK1(D, C2);
								(fsm as Table_KSOZK1).IsName = C11;
							}
							else
							{
								fsm = new Table_KSOZK2(D, C2);
								(fsm as Table_KSOZK1).IsName = C11;
							}
							break;
						case "KZYUZO":
							fsm = new Table_KZYUZO(D, C1, C2);
							break;

					}
					// When the new form has the same type name as ForceActiveForm and that
					// instance has already been disposed, the new form takes its place; a live
					// instance is left as it is.
					if (fsm.GetType().Name == ForceActiveForm.GetType().Name)
					{
						if (ForceActiveForm.IsDisposed)
						{
							ForceActiveForm = fsm;
						}
					}
				}

                else if (m_selectResult == DialogResult.Cancel)
                {
                    // On Cancel the data is recalculated, and if the active child is a
                    // FormMDIBaseSozok5, its combo lists are rebuilt.
                    RecalculationProc();
                    if (this.ActiveMdiChild != null && this.ActiveMdiChild is FormMDIBaseSozok5)
                    { 
                        (this.ActiveMdiChild as FormMDIBaseSozok5).ChangeComboList(); 
                    }
                }


				// Runs for every result, including the default No that ShowFormKihonSelect returns
				// if it throws before the dialog closes.
				this.RedrawMDIChildren();
			}
			catch
			{
			}
			return fsm;
		}
		/// <summary>
		/// 財産一覧を開く
		/// </summary>
		FormMDIBase Form_S11SubForm(DataManager D, ref string id_)
		{
			FormMDIBase fsm = null;
			DataRow[] Rows_Temp = null;
			string C3 = string.Empty;
			int ScreenType= 0;
			bool EnableFlag = true;
			bool CheckFlag = true;
			try
			{
				//各入力画面のEnableチェック
				CheckFlag = CalculateCommon.IsWindowFormConfig(D, id_);
				//RowEdit→ｾﾙﾌﾟﾛｼｰｼﾞｬ
                RecalculationProc();

				//M項目が1つも登録されていなかったらEnableチェック
				switch (id_)
				{
					// ScreenType maps S11F21, S11F23 and S11F40 to 1, 2 and 3 and becomes the C1
					// filter on SELECT1; any other id_ keeps 0.
					case "S11F21":
						ScreenType = 1;
						break;
					case "S11F23":
						ScreenType = 2;
						break;
					case "S11F40":
						ScreenType = 3;
						break;
				}
				// If no SELECT1 row has C1 equal to ScreenType, both flags turn false and the
				// window config for id_ is written back as false, which forces the dialog path.
				// Example: S11F23 with no C1=2 rows.
				Rows_Temp = D.T.Tables["SELECT1"].Select("C1=" + ScreenType.ToString());
					if (Rows_Temp.Length == 0)
					{
						CheckFlag = false;
						EnableFlag = false;
						CalculateCommon.IsWindowFormConfig(D, id_, false);
					}
				// Direct path: the config allows the screen and the open did not come from the
				// list button. The saved selection index is reset to 0, and the first matching
				// record opens without a dialog.
				if (CheckFlag && _ItiranClick == false)
				{
					SozokCommonCls.Set_SelectForm_Index(id_, 0);
					switch (id_)
					{
						case "S11F21":
                            // The form opens only when exactly one SZAIRI1 row has C211=1 and
                            // C201=1; zero or several matches leave fsm null.
                            Rows_Temp = _dataManager.T.Tables["SZAIRI1"].Select("C211=1 AND C201=1");
                            if (Rows_Temp.Length == 1)
                            {
                                Hantei_FormClose(17);
                                Hantei_FormClose(36);

                                fsm = new Table_S11F21(D, (int)Rows_Temp[0]["C1"]);
                                //ESで開いたとき用にActiveFormNameを設定
                                D["X_ACTIVEFORMNAME"].S = "S11F21_SHINK";
                            }
							break;
						case "S11F23":
							// S11F23 looks its row up through IsS11F231Row with key 1; a null row
							// leaves fsm null.
							DB.S11F231Row IsRow = CalculateCommon.IsS11F231Row(_dataManager, 1, true);
							if (IsRow != null)
							{
								Hantei_FormClose(18);
								Hantei_FormClose(36);

								fsm = new Table_S11F23(D, IsRow.C1);
							}
							break;
						case "S11F40":
							Rows_Temp = _dataManager.T.Tables["SZAIRI1"].Select("C411=1 AND C401=1");
							if (Rows_Temp.Length == 1)
							{
								Hantei_FormClose(19);
								Hantei_FormClose(36);

								fsm = new Table_S11F40(D, (int)Rows_Temp[0]["C1"]);
								//ESで開いたとき用にActiveFormNameを設定
								D["X_ACTIVEFORMNAME"].S = "S11F40_SHINK";
							}
							break;
					}
				}
				else
				{
					// ScreenType and both flags are handed to the dialog, which reports the chosen
					// number as text through C3, and only on OK.
					DialogResult m_selectResult = ShowFormZaisanSelect(id_, ScreenType, EnableFlag, CheckFlag, ref C3);

					if (m_selectResult == DialogResult.OK)
					{
						switch (id_)
						{
							case "S11F21":
								// "-99" switches to the SZAIRI list. id_ is rewritten through ref
								// so the caller sees SZAIRI, and an open SZAIRI_SHINK child is
								// activated rather than created again, which leaves fsm null.
								if (C3 == "-99")
								{
									//初期化
									messageManagerKobetu.MessageShow("SOZOKI035");

									id_ = "SZAIRI";
									if (IsMdiChildExistence(id_ + "_SHINK"))
									{
										//相続財産一覧が開かれていたら、アクティブにする。
										ActivateMdi(id_ + "_SHINK");
									}
									else
									{
										Hantei_FormClose(16);
										fsm = new Table_SZAIRI(D);
									}
								}
								else
								{
									// C3 is concatenated into the filter, so it has to be numeric
									// text. For example, C3 "2" gives "C211=2 AND C201=1", and
									// only a single match opens the form.
									Rows_Temp = _dataManager.T.Tables["SZAIRI1"].Select("C211=" + C3 + " AND C201=1");
									if (Rows_Temp.Length == 1)
									{
										Hantei_FormClose(17);
										Hantei_FormClose(36);

										fsm = new Table_S11F21(D, (int)Rows_Temp[0]["C1"]);
										//ESで開いたとき用にActiveFormNameを設定
										D["X_ACTIVEFORMNAME"].S = "S11F21_SHINK";
									}
								}
								break;
							case "S11F23":
								// Convert.ToInt32 throws on non-numeric C3; the outer catch then
								// takes over and fsm is returned as null.
								DB.S11F231Row IsRow = CalculateCommon.IsS11F231Row(_dataManager, Convert.ToInt32(C3), true);
								if (IsRow != null)
								{
									Hantei_FormClose(18);
									Hantei_FormClose(36);

									fsm = new Table_S11F23(D, IsRow.C1);
								}
								break;
							case "S11F40":
								if (C3 == "-99")
								{
									//初期化
									messageManagerKobetu.MessageShow("SOZOKI036");

									id_ = "SZAIRI";
									if (IsMdiChildExistence(id_ + "_SHINK"))
									{
										//相続財産一覧が開かれていたら、アクティブにする。
										ActivateMdi(id_ + "_SHINK");
									}
									else
									{
										Hantei_FormClose(16);
										fsm = new Table_SZAIRI(D);
									}
								}
								else
								{
									Rows_Temp = _dataManager.T.Tables["SZAIRI1"].Select("C411=" + C3 + " AND C401=1");
									if (Rows_Temp.Length == 1)
									{
										Hantei_FormClose(19);
										Hantei_FormClose(36);

										fsm = new Table_S11F40(D, (int)Rows_Temp[0]["C1"]);
										//ESで開いたとき用にActiveFormNameを設定
										D["X_ACTIVEFORMNAME"].S = "S11F40_SHINK";
									}
								}
								break;
						}
					}

                    else if (m_selectResult == DialogResult.Cancel)
                    {
                        RecalculationProc();
                    }

					// In the dialog branch the children are redrawn on every result, but the
					// direct path above skips this redraw.
					this.RedrawMDIChildren();
				}
			}
			catch
			{
			}
			return fsm;
		}
		/// <summary>
		/// 各種贈与系の子画面を開く
		/// </summary>
		FormMDIBase Form_ZouyoSubForm(string IsID_)
		{
			FormMDIBase fsm = null;
			int C1 = 0;
			int C2 = 0;
			try
			{
                RecalculationProc();

				// Only C2 from the dialog keys the new Table_Z00000; the form is created only on
				// OK.
				DialogResult m_selectResult = ShowFormZouyoSelect(IsID_, ref C1, ref C2);

				if (m_selectResult == DialogResult.OK)
				{
					fsm = new Table_Z00000(_dataManager, C2);
				}
                else if (m_selectResult == DialogResult.Cancel)
                {
                    RecalculationProc();
                }
				this.RedrawMDIChildren();
			}
			catch
			{
			}
			return fsm;
		}
		/// <summary>
		/// 非課税資産等贈与系の子画面を開く
		/// </summary>
		FormMDIBase Form_BZouyoSubForm(string IsID_)
		{
			FormMDIBase fsm = null;
			int C1 = 0;
			int C2 = 0;
			try
			{
                RecalculationProc();

				// Same flow as Form_ZouyoSubForm, but with the BZouyo dialog, and C2 keys a
				// Table_KSB010.
				DialogResult m_selectResult = ShowFormBZouyoSelect(IsID_, ref C1, ref C2);

				if (m_selectResult == DialogResult.OK)
				{
					fsm = new Table_KSB010(_dataManager, C2);
				}
                else if (m_selectResult == DialogResult.Cancel)
                {
                    RecalculationProc();
                }
				this.RedrawMDIChildren();
			}
			catch
			{
			}
			return fsm;
		}
		DialogResult ShowFormKihonSelect(string IsID_, ref int IsC1_, ref int IsC2_, ref string IsC11_)
		{
			// GetIndex stays 0 unless the open came from the list button, in which case the index
			// saved for IsID_ by an earlier OK is restored.
			int GetIndex = 0;
			DialogResult IsDialogResult = DialogResult.No;
			try
			{
				RowEditorLeaveCell();

				//ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
				if (_ItiranClick) { GetIndex = SozokCommonCls.Get_SelectForm_Index(IsID_); }
				// The using block disposes the dialog after ShowDialog, so IsIndex, IsC1, IsC2 and
				// IsC11 must be copied out inside the block.
				using (FormKSozokSelect f = new FormKSozokSelect(_dataManager, IsID_, GetIndex))
				{
					//イベントをセットする
					f.Hantei_FormClose += Hantei_FormClose;
					// Both the RecalculationProc and RecalculationProcs events are routed to the
					// same RecalculationProc handler.
					f.RecalculationProc += RecalculationProc;
					f.RecalculationProcs += RecalculationProc;
					f.DBRowEdit_Recalculation += DBRowEdit_Recalculation;
					f.Before_Delete += Before_Delete;
					f.After_Delete += After_Delete;
					f.After_Delete_Zuzo += After_Delete_Zuzo;
					f.Before_UpDown += _FormKSozokSelect_Before_UpDown;
					f.TyouhyouShow += TyouhyouShow;

					// Any events the dialog raises while it is modal run these FormMain handlers
					// before ShowDialog returns.
					IsDialogResult = f.ShowDialog();

					if (IsDialogResult == DialogResult.OK)
					{
						//ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
						SozokCommonCls.Set_SelectForm_Index(IsID_, f.IsIndex);
						//選択終了時の値をセットする
						IsC1_ = f.IsC1;
						IsC2_ = f.IsC2;
						IsC11_ = f.IsC11;
					}
				}

				// Menus are rebuilt after every result. An exception before this point skips the
				// rebuild, but the finally still redraws the children.
				SetMenuList("SHINK", "相続税申告書");
				ChangeMenuList(true);
			}
			catch
			{
			}
			finally
			{
				this.RedrawMDIChildren();
			}

			return IsDialogResult;
		}
		void _FormKSozokSelect_Before_UpDown(string IsID_)
		{
			// Runs before an up or down move in FormKSozokSelect. KZYUZO also forces the schema
			// check pane closed, and ids other than these two do nothing.
			switch (IsID_)
			{
				case "KZYUZO":
					UtilityDockMan.SchemaCheckPaneForceOpenClose(ultraDockManager1, false);
					Hantei_FormClose(22);
					Hantei_FormClose(27);
					break;
				case "KSOZK1":
					Hantei_FormClose(24);
					Hantei_FormClose(25);
					break;
			}
		}
		DialogResult ShowFormZouyoSelect(string IsID_, ref int IsC1_, ref int IsC2_)
		{
			int GetIndex = 0;
			DialogResult IsDialogResult = DialogResult.No;
			try
			{
				//ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
				if (_ItiranClick) { GetIndex = SozokCommonCls.Get_SelectForm_Index(IsID_); }
				RowEditorLeaveCell();

				// Only Hantei_FormClose is wired for this dialog, unlike the wider set of handlers
				// on the Kihon dialog.
				using (FormZSozokSelect f = new FormZSozokSelect(_dataManager, GetIndex))
				{
					//イベントをセットする
					f.Hantei_FormClose += Hantei_FormClose;

					IsDialogResult = f.ShowDialog();

					if (IsDialogResult == DialogResult.OK)
					{
						//ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
						SozokCommonCls.Set_SelectForm_Index(IsID_, f.IsIndex);
						//選択終了時の値をセットする
						IsC1_ = f.IsC1;
						IsC2_ = f.IsC2;
					}
				}
				SetMenuList("SHINK", "相続税申告書");
				ChangeMenuList(true);
			}
			catch
			{
			}
			finally
			{
				this.RedrawMDIChildren();
			}
			return IsDialogResult;
		}
		DialogResult ShowFormBZouyoSelect(string IsID_, ref int IsC1_, ref int IsC2_)
		{
			int GetIndex = 0;
			DialogResult IsDialogResult = DialogResult.No;
			try
			{
				//ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
				if (_ItiranClick) { GetIndex = SozokCommonCls.Get_SelectForm_Index(IsID_); }
                RowEditorLeaveCell();

				// No events are wired for this dialog; its results are copied only on OK.
				using (FormBSozokSelect f = new FormBSozokSelect(_dataManager, GetIndex))
				{
					IsDialogResult = f.ShowDialog();

					if (IsDialogResult == DialogResult.OK)
					{
						//ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
						SozokCommonCls.Set_SelectForm_Index(IsID_, f.IsIndex);
						//選択終了時の値をセットする
						IsC1_ = f.IsC1;
						IsC2_ = f.IsC2;
					}
				}
				SetMenuList("SHINK", "相続税申告書");
				ChangeMenuList(true);
			}
			catch
			{
			}
			finally
			{
				this.RedrawMDIChildren();
			}
			return IsDialogResult;
		}

		void _FormZSozokSelect_Before_Click(int Jyoken_)
		{
			// Condition 1 adds an extra Hantei_FormClose(34); Hantei_FormClose(23) runs for every
			// value of Jyoken_.
			switch (Jyoken_)
			{
				case 1:
					//生保年金(生命)(非課税枠)
					Hantei_FormClose(34);
					break;
			}
			//被相続人
			Hantei_FormClose(23);
		}

		public void DBRowEdit_Recalculation(string IsID)
		{
			// Maps the edited table id to a CalculateMain group: KSOZK1 gives 1, S09000 and S10000
			// give 2, KZYUZO and KTOKUT give 4, and the other listed ids give 3. Unlisted ids
			// change nothing.
			bool IsCalckCheck = false;
			try
			{
				switch (IsID)
				{
					case "KSOZK1":
						//相続人
						IsCalckCheck = true;
						CalculateMain.IsCalculateGroup = 1;
						break;

					case "S09000":
					case "S10000":
						//遺贈
						IsCalckCheck = true;
						CalculateMain.IsCalculateGroup = 2;
						break;

					case "SZAIRI":
					case "S11F30":
					case "S11F41":
					case "S11200":
					case "S12000":
					case "S13000":
						//財産・遺贈の対象外
						IsCalckCheck = true;
						CalculateMain.IsCalculateGroup = 3;
						break;

					// S14000 counts only while CalculateMain.IsTargetTable is set; otherwise the
					// group and name are left as they were.
					case "S14000":
						//税法改正の加算金額の対象のみ
						if (CalculateMain.IsTargetTable)
						{
							IsCalckCheck = true;
							CalculateMain.IsCalculateGroup = 3;
						}
						break;

					case "KZYUZO":
					case "KTOKUT":
						//相続財産その他
						IsCalckCheck = true;
						CalculateMain.IsCalculateGroup = 4;
						break;
					case "HTOTI1":
					case "HSYAK1":
					case "HNOUTI":
					case "HTEIKI":
					case "HEIGYO":
					case "HHZ000":
						//土地・評価-宅地_付表等
						IsCalckCheck = true;
						CalculateMain.IsCalculateGroup = 3;
						break;
					case "S11F21":
					case "S11F23":
					case "S11F40":
						//財産
						IsCalckCheck = true;
						CalculateMain.IsCalculateGroup = 3;
						break;
				}
				// Only a matched id records the table name and shows the recalculation button, so
				// a later match overwrites the group and name of an earlier one.
				if (IsCalckCheck)
				{
					CalculateMain.IsCalculateDBName = IsID;
					Is再計算ボタンVisible = true;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// values_ must hold at least three entries. The pane close and Hantei_FormClose(22) always
		/// run first, then each entry equal to "作成する" triggers its own number; fewer entries end in
		/// the catch.
		/// </summary>
		void Before_Delete(string[] values_)
		{
			try
			{
				UtilityDockMan.SchemaCheckPaneForceOpenClose(ultraDockManager1, false);
				Hantei_FormClose(22);
				if (values_[0] == "作成する")
				{
					Hantei_FormClose(13);
				}
				if (values_[1] == "作成する")
				{
					//被相続人
					Hantei_FormClose(14);
				}
				if (values_[2] == "作成する")
				{
					Hantei_FormClose(15);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Performs the same steps as the array overload, with the three values passed as separate
		/// strings.
		/// </summary>
		void Before_Delete(string C32_, string C33_, string C34_)
		{
			try
			{
				UtilityDockMan.SchemaCheckPaneForceOpenClose(ultraDockManager1, false);
				Hantei_FormClose(22);
				if (C32_ == "作成する")
				{
					Hantei_FormClose(13);
				}
				if (C33_ == "作成する")
				{
					Hantei_FormClose(14);
				}
				if (C34_ == "作成する")
				{
					Hantei_FormClose(15);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Wired to FormHyokaSelect's event of the same name; any exception is ignored.
		/// </summary>
		public void SchemaCheckPaneForceOpenClose()
		{
			try
			{
				UtilityDockMan.SchemaCheckPaneForceOpenClose(ultraDockManager1, false);
			}
			catch
			{ 
			}
		}
		/// <summary>
		/// values_ needs twelve entries: indexes 0–4, 9, 10 and 11 are compared with "0", and 5–8
		/// with "作成する". A failure at any index skips the remaining checks and the KSOZK11 count,
		/// but the finally still rebuilds both menus.
		/// </summary>
		void After_Delete(string[] values_)
		{
			try
			{
				try
				{
					if (values_[0] == "0")
					{
						//財産
						Hantei_FormClose(1);
					}
					if (values_[1] == "0")
					{
						//遺贈
						Hantei_FormClose(2);
						Hantei_FormClose(5);
					}
					if (values_[2] == "0")
					{
						//遺贈寄付特例
						Hantei_FormClose(3);
						Hantei_FormClose(5);
					}
					if (values_[3] == "0")
					{
						//生命保険金
						Hantei_FormClose(7);
					}
					if (values_[4] == "0")
					{
						//退職金
						Hantei_FormClose(8);
					}
					if (values_[5] == "作成する")
					{
						//贈与（現況）
						Hantei_FormClose(9);
					}
					if (values_[6] == "作成する")
					{
						//贈与（死亡前3年以内）
						Hantei_FormClose(10);
					}
					if (values_[7] == "作成する")
					{
						//贈与（死亡前3年以内控除後）
						Hantei_FormClose(11);
					}
					if (values_[8] == "作成する")
					{
						//贈与（相続時精算課税）
						Hantei_FormClose(12);
					}
					if (values_[9] == "0")
					{
						//相続開始前相続人
						Hantei_FormClose(4);
						Hantei_FormClose(5);
					}
					if (values_[10] == "0")
					{
						//相続人以外が受けた遺贈
						Hantei_FormClose(5);
						Hantei_FormClose(37);
					}
					if (values_[11] == "0")
					{
						//贈与（推定相続人以外から控除前）非課税資産等贈与
						Hantei_FormClose(43);
					}

					//遺贈寄付特例
					object IsObj = _dataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C36=0 AND C1>=1");
					Boolean IsBool = false;
					if (!(IsObj is System.DBNull))
					{
						if ((int)IsObj == 0)
						{
							IsBool = true;
						}
					}
					else
					{ IsBool = true; }

					if (IsBool)
					{
						Hantei_FormClose(42);
					}

					//立込メッセージ開放
					Hantei_FormClose(21);
					//被相続人
					Hantei_FormClose(24);
				}
				catch
				{
				}
			}
			finally
			{
                SetMenuList("KIHON", "基本情報");
                SetMenuList("SHINK", "相続税申告書");
			}
		}
		/// <summary>
		/// Typed overload of the same checks: byte parameters are tested for 0 and string ones for
		/// "作成する", in the same order and with the same Hantei_FormClose numbers.
		/// </summary>
		void After_Delete(byte C27_, byte C39_, byte C40_, byte C41_, byte C42_, string C43_, string C44_
							, string C45_, string C46_, byte C47_, byte C49_, byte C1001_)
		{
			try
			{
				try
				{
					if (C27_ == 0)
					{
						//財産
						Hantei_FormClose(1);
					}
					if (C39_ == 0)
					{
						//遺贈
						Hantei_FormClose(2);
						Hantei_FormClose(5);
					}
					if (C40_ == 0)
					{
						//遺贈寄付特例
						Hantei_FormClose(3);
						Hantei_FormClose(5);
					}
					if (C41_ == 0)
					{
						//生命保険金
						Hantei_FormClose(7);
					}
					if (C42_ == 0)
					{
						//退職金
						Hantei_FormClose(8);
					}
					if (C43_ == "作成する")
					{
						//贈与（現況）
						Hantei_FormClose(9);
					}
					if (C44_ == "作成する")
					{
						//贈与（死亡前3年以内）
						Hantei_FormClose(10);
					}
					if (C45_ == "作成する")
					{
						//贈与（死亡前3年以内控除後）
						Hantei_FormClose(11);
					}
					if (C46_ == "作成する")
					{
						//贈与（相続時精算課税）
						Hantei_FormClose(12);
					}
					if (C47_ == 0)
					{
						//相続開始前相続人
						Hantei_FormClose(4);
						Hantei_FormClose(5);
					}
					if (C49_ == 0)
					{
						//相続人以外が受けた遺贈
						Hantei_FormClose(5);
						Hantei_FormClose(37);
					}
					if (C1001_ == 0)
					{
						//贈与（推定相続人以外から控除前）非課税資産等贈与
						Hantei_FormClose(43);
					}

					//遺贈寄付特例
					object IsObj = _dataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C50=1");
					Boolean IsBool = false;
					if (!(IsObj is System.DBNull))
					{
						if ((int)IsObj == 0)
						{
							IsBool = true;
						}
					}
					else
					{ IsBool = true; }

					if (IsBool)
					{
						Hantei_FormClose(42);
					}

					//立込メッセージ開放
					Hantei_FormClose(21);
					//被相続人
					Hantei_FormClose(24);
				}
				catch
				{
				}
			}
			finally
			{
                SetMenuList("KIHON", "基本情報");
                SetMenuList("SHINK", "相続税申告書");
			}
		}
		/// <summary>
		/// Only rebuilds the KIHON and DENSHI menus; no Hantei_FormClose runs here.
		/// </summary>
		void After_Delete_Zuzo()
		{
			//財産
            SetMenuList("KIHON", "基本情報");
            SetMenuList("DENSHI", "電子申告");
		}
		DialogResult ShowFormZaisanSelect(string IsID_, int IsC1_, bool IsEnable_, bool IsCheck_, ref string IsNo_)
		{
			// IsC1_ carries the ScreenType from Form_S11SubForm. IsNo_ is written only on OK, so
			// otherwise the caller keeps its empty text.
			int GetIndex = 0;
			DialogResult IsDialogResult = DialogResult.No;
			try
			{
				// S11F21 is the only id that triggers Hantei_FormClose(31) before the dialog
				// opens.
				if (IsID_ == "S11F21")
				{
					Hantei_FormClose(31);
				}
                //ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
                if (_ItiranClick) { GetIndex = SozokCommonCls.Get_SelectForm_Index(IsID_); }
                RowEditorLeaveCell();

				using (FormZaisanSelect f = new FormZaisanSelect(_dataManager, IsID_, IsC1_, IsEnable_, IsCheck_, GetIndex))
				{
					//イベントをセットする
					f.DBRowEdit_Recalculation += DBRowEdit_Recalculation;
					f.ButtonNewClick += _FormZaisanSelect_ButtonNewClick;

					IsDialogResult = f.ShowDialog();

					if (IsDialogResult == DialogResult.OK)
					{
						//ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
						SozokCommonCls.Set_SelectForm_Index(IsID_, f.IsIndex);
						//選択終了時の値をセットする
						IsNo_ = f.IsNo;
					}
				}
				SetMenuList("SHINK", "相続税申告書");
				ChangeMenuList(true);
			}
			catch
			{
			}
			// Unlike the other Show*Select helpers there is no finally redraw here;
			// Form_S11SubForm redraws after this returns.
			return IsDialogResult;
		}

		#region === 鑑定評価法 ===
		public void Setting_Recalculation(string IsID_)
		{
			// Has the same effect as a group-3 match in DBRowEdit_Recalculation, but accepts any
			// id without checking it.
			try
			{
				CalculateMain.IsCalculateGroup = 3;
				CalculateMain.IsCalculateDBName = IsID_;
                Is再計算ボタンVisible = true;
			}
			catch
			{ 
			}
		}
		FormMDIBase Form_HyokaForm(DataManager D, string id_)
		{
			FormMDIBase fsm = null;
			// ShowType maps HTOTI1, HSYAK1, HNOUTI, HEIGYO, HHZ000 and HTEIKI to 1–6 for
			// FormHyokaSelect, and only the first three call Hantei_FormClose(35) first. An
			// unknown id shows the dialog with 0 and creates nothing.
			int ShowType = 0;
			int GetIndex = 0;
			try
			{
				try
				{
					switch (id_)
					{
						case "HTOTI1":
							//土地
							Hantei_FormClose(35);
							ShowType = 1;
							break;
						case "HSYAK1":
							//借地権
							Hantei_FormClose(35);
							ShowType = 2;
							break;
						case "HNOUTI":
							//農地等
							Hantei_FormClose(35);
							ShowType = 3;
							break;
						case "HEIGYO":
							//不動産貸付業
							ShowType = 4;
							break;
						case "HHZ000":
							//不動産の取扱い（買換え特例）
							ShowType = 5;
							break;
						case "HTEIKI":
							//借地権等の定期借地権等
							ShowType = 6;
							break;
					}
                    //ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
                    if (_ItiranClick) { GetIndex = SozokCommonCls.Get_SelectForm_Index(id_); }

					using (FormHyokaSelect f = new FormHyokaSelect(D, id_, ShowType, GetIndex))
					{
						//イベントをセットする
						f.DBRowEdit_Recalculation += DBRowEdit_Recalculation;
						f.Hantei_FormClose += Hantei_FormClose;
						f.SchemaCheckPaneForceOpenClose += SchemaCheckPaneForceOpenClose;

						// On OK, the dialog's IsC1 keys the new form; on any other result, the
						// active MDI child is redrawn from the database and then on screen.
						if (f.ShowDialog() == DialogResult.OK)
						{
                            //ｶﾒﾗ＆ﾘｽﾄ(ｺﾝﾎﾞ)ﾎﾞﾀﾝの場合は、設定終了時ｲﾃﾚｰﾀ番号を保持
                            SozokCommonCls.Set_SelectForm_Index(id_, f.IsIndex);
							switch (id_)
							{
								case "HTOTI1":
									fsm = new Table_HTOTI1(D, f.IsC1);
									break;
								case "HSYAK1":
									fsm = new Table_HSYAK1(D, f.IsC1);
									break;
								case "HNOUTI":
									fsm = new Table_HNOUTI(D, f.IsC1);
									break;
								case "HEIGYO":
									fsm = new Table_HEIGYO(D, f.IsC1);
									break;
								case "HHZ000":
									fsm = new Table_HHZ000(D, f.IsC1);
									break;
								case "HTEIKI":
									fsm = new Table_HTEIKI(D, f.IsC1);
									break;
							}
						}
						else
						{
							(this.ActiveMdiChild as FormMDIBase).DBReDraw();
							(this.ActiveMdiChild as FormMDIBase).ReDraw();
						}
					}
				}
				catch
				{
				}
			}
			finally
			{
				// RecalculationProc sits in finally, so it follows every path, including
				// exceptions.
				RecalculationProc();
			}
			return fsm;
		}
		#endregion
		#region ===相続税の2割加算申告書===
		FormMDIBase Form_S082SubForm(DataManager D, string id_)
		{
			FormMDIBase fsm = null;
			System.Data.DataRow[] Rows_Temp = null;
			string C2 = string.Empty;
			string C3 = string.Empty;
			bool EnableFlag = true;
			bool CheckFlag = true;
			try
			{
				//各入力画面のEnableチェック
				CheckFlag = CalculateCommon.IsWindowFormConfig(D, id_);

				//M項目が1つも登録されていなかったらEnableチェック
				switch (id_)
				{
					// C2 becomes a DataTable filter. For example, S082F2 gives "C57='付表２' AND
					// C11<>0 AND C21<>0", which is run against S082A01.
					case "S08200":
					case "S082S0":
						C2 = "C40=0";
						break;

					case "S082F1":
						//付表１
						C2 = "C57='付表１'" + " AND C11<>0"  + " AND C21<>0";
						break;
					case "S082F2":
						//付表２
						C2 = "C57='付表２'" + " AND C11<>0"  + " AND C21<>0";
						break;
					case "S082F3":
						//付表３
						C2 = "C57='付表３'" + " AND C11<>0"  + " AND C21<>0";
						break;
				}
				// TEZ000 skips the row check and always takes the dialog path, with EnableFlag
				// true and CheckFlag false.
				if (id_ == "TEZ000")
				{
					CheckFlag = false;
				}
				else
				{
					//各入力画面のEnableチェック
					switch (id_)
					{
						case "S08200":
						case "S082S0":
							// S08200 and S082S0 check KSOZK11 for C40=0 rather than S082A01; the
							// other ids query S082A01 with the filter built above.
							Rows_Temp = D.T.Tables["KSOZK11"].Select("C40=0", "C1");
							break;
						default:
							Rows_Temp = D.T.Tables["S082A01"].Select(C2);
							break;
					}

					// When no rows match, the screen config for id_ is disabled and the dialog is
					// forced with both flags false.
					if (Rows_Temp.Length == 0)
					{
						CheckFlag = false;
						EnableFlag = false;
						CalculateCommon.IsWindowFormConfig(D, id_, false);
					}
				}
				// When rows are present and the list button was not used, Form_ShowS082Form opens
				// the screen directly.
				if (CheckFlag && _ItiranClick == false)
				{
					fsm = Form_ShowS082Form(D, id_);
				}
				else
				{
					//RowEdit→ｾﾙﾌﾟﾛｼｰｼﾞｬ
					RowEditorLeaveCell();
					RecalculationProc();
					// Hantei_FormClose(6) runs on this path for every id, plus one number per
					// screen: 29 for S082S0, 30 for TEZ000, and 28 for each 付表 screen.
					Hantei_FormClose(6);

					switch (id_)
					{
						case "S082S0":
							Hantei_FormClose(29);
							break;
						case "TEZ000":
							Hantei_FormClose(30);
							break;

						case "S082F1":
							Hantei_FormClose(28);
							break;
						case "S082F2":
							Hantei_FormClose(28);
							break;
						case "S082F3":
							Hantei_FormClose(28);
							break;
					}

					using (FormSyokeKaisyaSelect f = new FormSyokeKaisyaSelect(_dataManager, id_, EnableFlag, CheckFlag))
					{
						//イベントをセットする
						f.ButtonNewClick += S082A01_ExecNew;
						f.ButtonChangeClick += S082A01_EventChange;
						f.ButtonDeleteClick += S082A01_EventDelete;
						f.ButtonUpClick += S082A01_EventUp;
						f.ButtonDownClick += S082A01_EventDown;

						// The dialog result is ignored. Afterwards recalculation runs, and unless
						// id_ is TEZ000 or its _SHINK child already exists, both flags are cleared
						// and the screen opens; with _ItiranClick cleared, the next open can take
						// the direct path.
						f.ShowDialog();

						RecalculationProc();
						if (id_ != "TEZ000" && IsMdiChildExistence(id_ + "_SHINK") == false)
						{
							IsShowSubForm = false;
							_ItiranClick = false;
							fsm = Form_ShowS082Form(D, id_);
						}
					}
				}
            }
            catch
            {
			}
			return fsm;
		}
		#endregion = 相続税の2割加算申告書 === /

		#region ===認定医療法人===
		FormMDIBase Form_S085SubForm(DataManager D, string id_)
		{
			FormMDIBase fsm = null;
			string C3 = string.Empty;
			object obj = null;
			bool EnableFlag = true;
			bool CheckFlag = true;
			try
			{
				//各入力画面のEnableチェック
				CheckFlag = CalculateCommon.IsWindowFormConfig(D, id_);

				//M項目が1つも登録されていなかったらEnableチェック
				if (id_ == "S085F1")
				{
					// Only S085F1 checks rows: it counts S085A01 rows with no filter, and fewer
					// than one disables the screen config and forces the dialog.
					obj = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", string.Empty);

					if (obj == null || (int)obj < 1)
					{
						CheckFlag = false;
						EnableFlag = false;
						CalculateCommon.IsWindowFormConfig(D, id_, false);
					}
				}

				if (CheckFlag && _ItiranClick == false)
				{
					fsm = Form_ShowS085Form(D, id_);
				}
				else
				{
					//RowEdit→ｾﾙﾌﾟﾛｼｰｼﾞｬ
					RowEditorLeaveCell();
					RecalculationProc();
					// Hantei_FormClose(38) runs on every dialog path, followed by 39, 40 or 41
					// depending on id_.
					Hantei_FormClose(38);

					switch (id_)
					{
						case "S085F1":
							Hantei_FormClose(39);
							break;

						case "S085S0":
							Hantei_FormClose(40);
							break;

						case "TEZ000":
							Hantei_FormClose(41);
							break;
					}

					using (FormNinteiIryoHojinSelect f = new FormNinteiIryoHojinSelect(_dataManager, id_, EnableFlag, CheckFlag))
					{
						//イベントをセットする
						f.ButtonNewClick += S085A01_ExecNew;
						f.ButtonChangeClick += S085A01_EventChange;
						f.ButtonDeleteClick += S085A01_EventDelete;
						f.ButtonUpClick += S085A01_EventUp;
						f.ButtonDownClick += S085A01_EventDown;

						f.ShowDialog();

						RecalculationProc();
						// Unlike the S082 flow, TEZ000 is not excluded here: any id without an
						// open _SHINK child is opened once the dialog closes.
						if (IsMdiChildExistence(id_ + "_SHINK") == false)
						{
							IsShowSubForm = false;
							_ItiranClick = false;
							fsm = Form_ShowS085Form(D, id_);
						}
					}
				}
			}
			catch
			{
			}
			return fsm;
		}
		#endregion = 認定医療法人 === ## =

	}
}
