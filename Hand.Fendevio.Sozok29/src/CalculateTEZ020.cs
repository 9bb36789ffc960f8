/*
 * Recalculates a set of per-heir form sheets held in the DataManager's tables, driven by the heir
 * table KSOZK11. Calculate first calls CreateDefault, which calls DeleteUserMeisai to drop the
 * sheets of heirs who are gone and then adds a linked set of sheet and detail rows for each new
 * heir. Calculate then walks TEZ02K1 in C1 order and passes each heir's C2 to RowCalculate.
 * RowCalculate refreshes the summary row and, for heirs marked for creation, runs the six sheet
 * methods, each of which finds its row by the TEZ02K1 key C3. Rows are tied together by C2 (heir),
 * C3 (sheet set), C4 (detail group) and C5 (slot), and within a sheet the flags C62 and C61
 * decide, per half, whether entered values are kept with attribute 2 or refilled from schedule
 * tables with attribute 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio;
using Hand.Fendevio.Lambda;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.AppStyling;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using static Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29 {
  /// <summary>
  /// The class has no fields: every method reads and writes rows of D.T, so all state lives in the
  /// DataManager passed in.
  /// </summary>
  public class CalculateTEZ020 : ICalculate {
    #region "計算クラス共通"

    /// <summary>
    /// Fixed identifier returned through ICalculate; it does not depend on any data in D.
    /// </summary>
    public String FormName {
      get { return "TEZ020"; }
    }

    /// <summary>
    /// Entry point for this form. It first creates or deletes sheet rows so they match the current
    /// heirs, then recalculates each heir in C1 order. The try/catch here only rethrows, and the
    /// stack trace is reset at this point.
    /// </summary>
    public void Calculate(DataManager D, EventArgs eventArgs_) {
      DataRow[] DataRows = null;

      try {
        // CreateDefault runs before the Select below, so the row array already includes sheets
        // added for new heirs and leaves out those removed for heirs who are gone.
        CreateDefault(D);

        // An empty filter selects every TEZ02K1 row, sorted by C1 ascending. The sort uses C1 as
        // it stands before RowCalculate copies the heir's current C1 back, so a renumbered heir is
        // processed in its old position during this run.
        DataRows = D.T.Tables["TEZ02K1"].Select(string.Empty, "C1");
        for (int i = 0; i < DataRows.Length; i++) {
          // C2 is the heir key passed on to RowCalculate. Rows whose matching KSOZK11 heir is
          // missing are skipped there.
          RowCalculate(D, eventArgs_, (int)DataRows[i]["C2"]);
        }
      } catch (Exception e) {
        throw e;
      }
    }


    #endregion

    #region "行単位"

    /// <summary>
    /// Refreshes one heir's TEZ02K1 summary row. When KSOZK11's C43 equals "作成する", it also fills
    /// all six annex sheets for that heir. Each sheet is looked up by TEZ02K1's C3.
    /// </summary>
    public void RowCalculate(DataManager D, EventArgs eventArgs_, int Key_) {
      Object CountToObj;
      TEZ02K1Row TEZ02K1Row_;
      KSOZK11Row KSOZK11Row_;
      int NotTaisyoCount;

      try {
        // Key_ is the heir's C2, and CreateDefault uses the same lookup to decide whether the
        // heir's sheets already exist. A missing summary row ends the call with nothing written.
        TEZ02K1Row_ = CalculateCommon.IsTEZ02K1Row(D, Key_);
        if (TEZ02K1Row_ == null) { return; }

        // 対象データの取得
        KSOZK11Row_ = CalculateCommon.IsKSOZK11Row(D, Key_);
        if (KSOZK11Row_ == null) { return; }

        // 非対象の相続人の数
        CountToObj = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
        // A DBNull result is read as 0; any other result is unboxed directly as int.
        NotTaisyoCount = (CountToObj is DBNull) ? 0 : (int)CountToObj;

        // 課税価格の計算
        TEZ02K1Row_.C2 = KSOZK11Row_.C2;
        // C1 and C11 are copied from the heir on every run, so edits in KSOZK11 reach the summary
        // row even though the row itself was created only once.
        TEZ02K1Row_.C1 = KSOZK11Row_.C1;
        TEZ02K1Row_.C11 = KSOZK11Row_.C11;
        // C101 and C102 are always set to 1. C103 to C106 are 1/0 flags, where 1 means the
        // condition holds: some heir has C39 equal to 0, or this heir has C40, C47 or C49 equal to
        // 0.
        TEZ02K1Row_.C101 = 1;
        TEZ02K1Row_.C102 = 1;
        TEZ02K1Row_.C103 = (NotTaisyoCount != 0) ? (Byte)1 : (Byte)0;
        TEZ02K1Row_.C104 = (KSOZK11Row_.C40 == 0) ? (Byte)1 : (Byte)0;
        TEZ02K1Row_.C105 = (KSOZK11Row_.C47 == 0) ? (Byte)1 : (Byte)0;
        TEZ02K1Row_.C106 = (KSOZK11Row_.C49 == 0) ? (Byte)1 : (Byte)0;

        // The summary flags above are written for every heir. The sheet figures are recalculated
        // only when the heir is marked to have its sheets created.
        if (KSOZK11Row_.C43 != "作成する") { return; }

        // メインデータの計算
        RowCalculate_TEZ020(D, KSOZK11Row_, TEZ02K1Row_.C3);

        // 書面第１表の１
        RowCalculate_TEZ021(D, KSOZK11Row_, TEZ02K1Row_.C3);

        // 書面第１表の２
        RowCalculate_TEZ022(D, KSOZK11Row_, TEZ02K1Row_.C3);

        // 書面第２表
        RowCalculate_TEZ028(D, KSOZK11Row_, TEZ02K1Row_.C3);

        // 書面第１１表
        RowCalculate_TEZ090(D, KSOZK11Row_, TEZ02K1Row_.C3);

        // 書面第１２表
        RowCalculate_TEZ091(D, KSOZK11Row_, TEZ02K1Row_.C3);

      } catch (Exception e_) {
        throw e_;
      }
    }


    /// <summary>
    /// Fills the main sheet's header fields from the heir row and stamps the current era date.
    /// </summary>
    private void RowCalculate_TEZ020(DataManager D, KSOZK11Row KSOZK11Row_, int C3_) {
      TEZ0201Row TEZ0201Row_;

      try {
        // The main sheet is matched by the shared sheet key C3, not by the heir key. A missing row
        // leaves the whole sheet, including the choice flags below, untouched.
        TEZ0201Row_ = CalculateCommon.IsTEZ0201Row(D, C3_);
        if (TEZ0201Row_ == null) { return; }

        // Header fields are overwritten from the heir row on every run, so values typed into these
        // fields on the sheet do not survive a recalculation.
        TEZ0201Row_.C1 = KSOZK11Row_.C1;
        TEZ0201Row_.C10 = KSOZK11Row_.C10;
        TEZ0201Row_.C11 = KSOZK11Row_.C11;
        TEZ0201Row_.C16 = KSOZK11Row_.C16;
        TEZ0201Row_.C17 = KSOZK11Row_.C17;
        TEZ0201Row_.C18 = KSOZK11Row_.C18;
        TEZ0201Row_.C19 = KSOZK11Row_.C19;
        TEZ0201Row_.C20 = KSOZK11Row_.C20;
        TEZ0201Row_.C21 = KSOZK11Row_.C21;
        TEZ0201Row_.C22 = KSOZK11Row_.C22;
        TEZ0201Row_.C23 = KSOZK11Row_.C23;
        TEZ0201Row_.C24 = KSOZK11Row_.C24;
        // C32 and C101 get the value of CalculateCommon.NowNewNengo at the time of this run and
        // are rewritten on every run, so they follow the latest recalculation.
        TEZ0201Row_.C32 = CalculateCommon.NowNewNengo();
        TEZ0201Row_.C101 = CalculateCommon.NowNewNengo();
        // The era date in C104 is set only while C105 is nonzero; otherwise C104 is cleared to an
        // empty string.
        TEZ0201Row_.C104 = (TEZ0201Row_.C105 != 0) ? CalculateCommon.NowNewNengo() : string.Empty;

        // C201, C301 and C401 act as mutually exclusive choices. When either of the other two is
        // 1, the third is forced to 0 and its attribute is set to 5. The checks run in order, so
        // if C201 and C301 are both 1, C201 is cleared first, and C301 then survives because C201
        // is already 0.
        if (TEZ0201Row_.C301 == 1 || TEZ0201Row_.C401 == 1) {
          // Attribute 5 goes with a forced zero. Attribute 2 is written whenever the choice is
          // left as entered, whether that value is 0 or 1.
          TEZ0201Row_.A_C201 = 5; TEZ0201Row_.C201 = 0;
        } else {
          TEZ0201Row_.A_C201 = 2;
        }

        // Example with C201 0, C301 1 and C401 1: the first check sets A_C201 to 5; this check
        // clears C301 because C401 is 1; the third check then sees both others at 0, so C401
        // survives with A_C401 equal to 2.
        if (TEZ0201Row_.C201 == 1 || TEZ0201Row_.C401 == 1) {
          TEZ0201Row_.A_C301 = 5; TEZ0201Row_.C301 = 0;
        } else {
          TEZ0201Row_.A_C301 = 2;
        }

        // This check reads C201 and C301 after the two checks above may have cleared them, so it
        // settles which choice stays on.
        if (TEZ0201Row_.C201 == 1 || TEZ0201Row_.C301 == 1) {
          TEZ0201Row_.A_C401 = 5; TEZ0201Row_.C401 = 0;
        } else {
          TEZ0201Row_.A_C401 = 2;
        }

        // The sub-fields of a choice are marked 2 while that choice is on. When it is off they are
        // marked 1 and their text is wiped, so leftovers from an earlier choice are never kept.
        if (TEZ0201Row_.C201 == 1) {
          // These attributes follow C201 after the exclusivity checks. A C201 that was just forced
          // to 0 therefore falls into the else branch and loses its sub-field text.
          TEZ0201Row_.A_C211 = 2;
          TEZ0201Row_.A_C212 = 2;
          TEZ0201Row_.A_C213 = 2;
          TEZ0201Row_.A_C221 = 2;
          TEZ0201Row_.A_C231 = 2;
          TEZ0201Row_.A_C232 = 2;
          TEZ0201Row_.A_C233 = 2;
          TEZ0201Row_.A_C241 = 2;
          TEZ0201Row_.A_C251 = 2;
          TEZ0201Row_.A_C261 = 2;
        } else {
          TEZ0201Row_.A_C211 = 1; TEZ0201Row_.C211 = string.Empty;
          TEZ0201Row_.A_C212 = 1; TEZ0201Row_.C212 = string.Empty;
          TEZ0201Row_.A_C213 = 1; TEZ0201Row_.C213 = string.Empty;
          TEZ0201Row_.A_C221 = 1; TEZ0201Row_.C221 = string.Empty;
          TEZ0201Row_.A_C231 = 1; TEZ0201Row_.C231 = string.Empty;
          TEZ0201Row_.A_C232 = 1; TEZ0201Row_.C232 = string.Empty;
          TEZ0201Row_.A_C233 = 1; TEZ0201Row_.C233 = string.Empty;
          TEZ0201Row_.A_C241 = 1; TEZ0201Row_.C241 = string.Empty;
          TEZ0201Row_.A_C251 = 1; TEZ0201Row_.C251 = string.Empty;
          TEZ0201Row_.A_C261 = 1; TEZ0201Row_.C261 = string.Empty;
        }

        // C301 controls only C311 and C312. Their text is wiped the same way when C301 ends up at
        // 0.
        if (TEZ0201Row_.C301 == 1) {
          TEZ0201Row_.A_C311 = 2;
          TEZ0201Row_.A_C312 = 2;
        } else {
          TEZ0201Row_.A_C311 = 1; TEZ0201Row_.C311 = string.Empty;
          TEZ0201Row_.A_C312 = 1; TEZ0201Row_.C312 = string.Empty;
        }

        // C401 controls the single sub-field C411.
        if (TEZ0201Row_.C401 == 1) {
          TEZ0201Row_.A_C411 = 2;
        } else {
          TEZ0201Row_.A_C411 = 1; TEZ0201Row_.C411 = string.Empty;
        }

      } catch (Exception e_) {
        throw e_;
      }
    }


    /// <summary>
    /// Fills the first sheet, part 1 (書面第１表の１). C62 and C61 each govern one half of the sheet. When
    /// a flag is 1, that half is marked 2 and its values are left as entered. Otherwise the half is
    /// marked 1 and refilled from the S010S01 schedule: the row for this heir's C2, plus the row
    /// returned by the call without C2.
    /// </summary>
    private void RowCalculate_TEZ021(DataManager D, KSOZK11Row KSOZK11Row_, int C3_) {
      TEZ0211Row TEZ0211Row_;
      S010S01Row S010S01Row_Gengou;
      S010S01Row S010S01Row_Now;

      try {
        // All three lookups run before any check. If any of them is missing the method returns, so
        // the sheet's C1 and C11 are also left as they were.
        TEZ0211Row_ = CalculateCommon.IsTEZ0211Row(D, C3_);
        // The schedule row chosen by the heir's C2 feeds the ordinary fields of both halves.
        S010S01Row_Gengou = CalculateCommon.IsS010S01Row(D, KSOZK11Row_.C2);
        // The overload without C2 supplies the row that feeds only the C31xx, C32xx, C41xx and
        // C42xx fields.
        S010S01Row_Now = CalculateCommon.IsS010S01Row(D);
        if (TEZ0211Row_ == null || S010S01Row_Gengou == null || S010S01Row_Now == null) { return; }

        // Names are copied before either flag is read, so they refresh even when both halves are
        // locked.
        TEZ0211Row_.C1 = KSOZK11Row_.C1;
        TEZ0211Row_.C11 = KSOZK11Row_.C11;

        // C62 governs the first half: C101 to C702 and the C31xx to C32xx group. With the flag at
        // 1 only the attributes change, so entered values stay as they are.
        if (TEZ0211Row_.C62 == 1) {
          TEZ0211Row_.A_C101 = 2;
          TEZ0211Row_.A_C102 = 2;
          TEZ0211Row_.A_C103 = 2;
          TEZ0211Row_.A_C104 = 2;
          TEZ0211Row_.A_C105 = 2;
          TEZ0211Row_.A_C106 = 2;
          TEZ0211Row_.A_C203 = 2;
          TEZ0211Row_.A_C204 = 2;
          TEZ0211Row_.A_C205 = 2;
          TEZ0211Row_.A_C206 = 2;
          TEZ0211Row_.A_C211 = 2;
          TEZ0211Row_.A_C301 = 2;
          TEZ0211Row_.A_C302 = 2;
          TEZ0211Row_.A_C303 = 2;
          TEZ0211Row_.A_C304 = 2;
          TEZ0211Row_.A_C305 = 2;
          TEZ0211Row_.A_C306 = 2;
          TEZ0211Row_.A_C311 = 2;
          TEZ0211Row_.A_C401 = 2;
          TEZ0211Row_.A_C501 = 2;
          TEZ0211Row_.A_C502 = 2;
          TEZ0211Row_.A_C511 = 2;
          TEZ0211Row_.A_C601 = 2;
          TEZ0211Row_.A_C602 = 2;
          TEZ0211Row_.A_C603 = 2;
          TEZ0211Row_.A_C604 = 2;
          TEZ0211Row_.A_C701 = 2;
          TEZ0211Row_.A_C702 = 2;
          TEZ0211Row_.A_C3101 = 2;
          TEZ0211Row_.A_C3102 = 2;
          TEZ0211Row_.A_C3103 = 2;
          TEZ0211Row_.A_C3105 = 2;
          TEZ0211Row_.A_C3106 = 2;
          TEZ0211Row_.A_C3201 = 2;
          TEZ0211Row_.A_C3202 = 2;
          TEZ0211Row_.A_C3291 = 2;
          TEZ0211Row_.A_C3203 = 2;
        }
        else {
          // When C62 is not 1, every field of the first half is marked 1 and then overwritten,
          // which discards any hand entry.
          TEZ0211Row_.A_C101 = 1;
          TEZ0211Row_.A_C102 = 1;
          TEZ0211Row_.A_C103 = 1;
          TEZ0211Row_.A_C104 = 1;
          TEZ0211Row_.A_C105 = 1;
          TEZ0211Row_.A_C106 = 1;
          TEZ0211Row_.A_C203 = 1;
          TEZ0211Row_.A_C204 = 1;
          TEZ0211Row_.A_C205 = 1;
          TEZ0211Row_.A_C206 = 1;
          TEZ0211Row_.A_C211 = 1;
          TEZ0211Row_.A_C301 = 1;
          TEZ0211Row_.A_C302 = 1;
          TEZ0211Row_.A_C303 = 1;
          TEZ0211Row_.A_C304 = 1;
          TEZ0211Row_.A_C305 = 1;
          TEZ0211Row_.A_C306 = 1;
          TEZ0211Row_.A_C311 = 1;
          TEZ0211Row_.A_C401 = 1;
          TEZ0211Row_.A_C501 = 1;
          TEZ0211Row_.A_C502 = 1;
          TEZ0211Row_.A_C511 = 1;
          TEZ0211Row_.A_C601 = 1;
          TEZ0211Row_.A_C602 = 1;
          TEZ0211Row_.A_C603 = 1;
          TEZ0211Row_.A_C604 = 1;
          TEZ0211Row_.A_C701 = 1;
          TEZ0211Row_.A_C702 = 1;
          TEZ0211Row_.A_C3101 = 1;
          TEZ0211Row_.A_C3102 = 1;
          TEZ0211Row_.A_C3103 = 1;
          TEZ0211Row_.A_C3105 = 1;
          TEZ0211Row_.A_C3106 = 1;
          TEZ0211Row_.A_C3201 = 1;
          TEZ0211Row_.A_C3202 = 1;
          TEZ0211Row_.A_C3291 = 1;
          TEZ0211Row_.A_C3203 = 1;

          // The plain fields are copied one to one from the heir's schedule row.
          TEZ0211Row_.C101 = S010S01Row_Gengou.C101;
          TEZ0211Row_.C102 = S010S01Row_Gengou.C102;
          TEZ0211Row_.C103 = S010S01Row_Gengou.C103;
          TEZ0211Row_.C104 = S010S01Row_Gengou.C104;
          TEZ0211Row_.C105 = S010S01Row_Gengou.C105;
          TEZ0211Row_.C106 = S010S01Row_Gengou.C106;
          TEZ0211Row_.C203 = S010S01Row_Gengou.C203;
          // The source C204 is multiplied by 100 when copied, for example 0.25 becomes 25. The
          // same scaling is applied to C1204 below and to C202 and C1202 in the next sheet.
          TEZ0211Row_.C204 = S010S01Row_Gengou.C204 * 100;
          TEZ0211Row_.C205 = S010S01Row_Gengou.C205;
          TEZ0211Row_.C206 = S010S01Row_Gengou.C206;
          TEZ0211Row_.C211 = S010S01Row_Gengou.C211;
          TEZ0211Row_.C301 = S010S01Row_Gengou.C301;
          TEZ0211Row_.C302 = S010S01Row_Gengou.C302;
          TEZ0211Row_.C303 = S010S01Row_Gengou.C303;
          TEZ0211Row_.C304 = S010S01Row_Gengou.C304;
          TEZ0211Row_.C305 = S010S01Row_Gengou.C305;
          TEZ0211Row_.C306 = S010S01Row_Gengou.C306;
          TEZ0211Row_.C311 = S010S01Row_Gengou.C311;
          TEZ0211Row_.C401 = S010S01Row_Gengou.C401;
          TEZ0211Row_.C501 = S010S01Row_Gengou.C501;
          TEZ0211Row_.C502 = S010S01Row_Gengou.C502;
          TEZ0211Row_.C511 = S010S01Row_Gengou.C511;
          TEZ0211Row_.C601 = S010S01Row_Gengou.C601;
          TEZ0211Row_.C602 = S010S01Row_Gengou.C602;
          // When C47 is nonzero, C603 is set to 0 instead of being copied.
          TEZ0211Row_.C603 = (KSOZK11Row_.C47 == 0) ? S010S01Row_Gengou.C603 : 0;    // （遺贈財産用）
          TEZ0211Row_.C604 = S010S01Row_Gengou.C604;
          TEZ0211Row_.C701 = S010S01Row_Gengou.C701;
          TEZ0211Row_.C702 = S010S01Row_Gengou.C702;

          // The C31xx and C32xx fields take the C1xx and C2xx values of the row returned without
          // C2; for example, C3201 comes from C201.
          TEZ0211Row_.C3101 = S010S01Row_Now.C101;
          TEZ0211Row_.C3102 = S010S01Row_Now.C102;
          TEZ0211Row_.C3103 = S010S01Row_Now.C103;
          TEZ0211Row_.C3105 = S010S01Row_Now.C105;
          TEZ0211Row_.C3106 = S010S01Row_Now.C106;
          TEZ0211Row_.C3201 = S010S01Row_Now.C201;
          TEZ0211Row_.C3202 = S010S01Row_Now.C202;
          // The difference C3106 minus C3202 is clipped to 0 when negative, for example 300 minus
          // 500 gives 0, not -200.
          TEZ0211Row_.C3291 = Utility.NegativeToZero(TEZ0211Row_.C3106 - TEZ0211Row_.C3202);
          TEZ0211Row_.C3203 = S010S01Row_Now.C203;
        }

        // C61 governs the second half: the C11xx to C17xx fields and the C41xx to C42xx group. It
        // is read independently of C62, so either half can be locked on its own.
        if (TEZ0211Row_.C61 == 1) {
          TEZ0211Row_.A_C1101 = 2;
          TEZ0211Row_.A_C1102 = 2;
          TEZ0211Row_.A_C1103 = 2;
          TEZ0211Row_.A_C1104 = 2;
          TEZ0211Row_.A_C1105 = 2;
          TEZ0211Row_.A_C1106 = 2;
          TEZ0211Row_.A_C1203 = 2;
          TEZ0211Row_.A_C1204 = 2;
          TEZ0211Row_.A_C1205 = 2;
          TEZ0211Row_.A_C1206 = 2;
          TEZ0211Row_.A_C1211 = 2;
          TEZ0211Row_.A_C1301 = 2;
          TEZ0211Row_.A_C1302 = 2;
          TEZ0211Row_.A_C1303 = 2;
          TEZ0211Row_.A_C1304 = 2;
          TEZ0211Row_.A_C1305 = 2;
          TEZ0211Row_.A_C1306 = 2;
          TEZ0211Row_.A_C1311 = 2;
          TEZ0211Row_.A_C1401 = 2;
          TEZ0211Row_.A_C1501 = 2;
          TEZ0211Row_.A_C1502 = 2;
          TEZ0211Row_.A_C1511 = 2;
          TEZ0211Row_.A_C1601 = 2;
          TEZ0211Row_.A_C1602 = 2;
          TEZ0211Row_.A_C1603 = 2;
          TEZ0211Row_.A_C1604 = 2;
          TEZ0211Row_.A_C1701 = 2;
          TEZ0211Row_.A_C1702 = 2;
          TEZ0211Row_.A_C4101 = 2;
          TEZ0211Row_.A_C4102 = 2;
          TEZ0211Row_.A_C4103 = 2;
          TEZ0211Row_.A_C4105 = 2;
          TEZ0211Row_.A_C4106 = 2;
          TEZ0211Row_.A_C4201 = 2;
          TEZ0211Row_.A_C4202 = 2;
          TEZ0211Row_.A_C4291 = 2;
          TEZ0211Row_.A_C4203 = 2;
        } else {
          // Same pattern as the first half: every attribute of the second half is set to 1 before
          // its values are replaced from the schedules.
          TEZ0211Row_.A_C1101 = 1;
          TEZ0211Row_.A_C1102 = 1;
          TEZ0211Row_.A_C1103 = 1;
          TEZ0211Row_.A_C1104 = 1;
          TEZ0211Row_.A_C1105 = 1;
          TEZ0211Row_.A_C1106 = 1;
          TEZ0211Row_.A_C1203 = 1;
          TEZ0211Row_.A_C1204 = 1;
          TEZ0211Row_.A_C1205 = 1;
          TEZ0211Row_.A_C1206 = 1;
          TEZ0211Row_.A_C1211 = 1;
          TEZ0211Row_.A_C1301 = 1;
          TEZ0211Row_.A_C1302 = 1;
          TEZ0211Row_.A_C1303 = 1;
          TEZ0211Row_.A_C1304 = 1;
          TEZ0211Row_.A_C1305 = 1;
          TEZ0211Row_.A_C1306 = 1;
          TEZ0211Row_.A_C1311 = 1;
          TEZ0211Row_.A_C1401 = 1;
          TEZ0211Row_.A_C1501 = 1;
          TEZ0211Row_.A_C1502 = 1;
          TEZ0211Row_.A_C1511 = 1;
          TEZ0211Row_.A_C1601 = 1;
          TEZ0211Row_.A_C1602 = 1;
          TEZ0211Row_.A_C1603 = 1;
          TEZ0211Row_.A_C1604 = 1;
          TEZ0211Row_.A_C1701 = 1;
          TEZ0211Row_.A_C1702 = 1;
          TEZ0211Row_.A_C4101 = 1;
          TEZ0211Row_.A_C4102 = 1;
          TEZ0211Row_.A_C4103 = 1;
          TEZ0211Row_.A_C4105 = 1;
          TEZ0211Row_.A_C4106 = 1;
          TEZ0211Row_.A_C4201 = 1;
          TEZ0211Row_.A_C4202 = 1;
          TEZ0211Row_.A_C4291 = 1;
          TEZ0211Row_.A_C4203 = 1;

          TEZ0211Row_.C1101 = S010S01Row_Gengou.C1101;
          TEZ0211Row_.C1102 = S010S01Row_Gengou.C1102;
          TEZ0211Row_.C1103 = S010S01Row_Gengou.C1103;
          TEZ0211Row_.C1104 = S010S01Row_Gengou.C1104;
          TEZ0211Row_.C1105 = S010S01Row_Gengou.C1105;
          TEZ0211Row_.C1106 = S010S01Row_Gengou.C1106;
          TEZ0211Row_.C1203 = S010S01Row_Gengou.C1203;
          TEZ0211Row_.C1204 = S010S01Row_Gengou.C1204 * 100;
          TEZ0211Row_.C1205 = S010S01Row_Gengou.C1205;
          TEZ0211Row_.C1206 = S010S01Row_Gengou.C1206;
          TEZ0211Row_.C1211 = S010S01Row_Gengou.C1211;
          TEZ0211Row_.C1301 = S010S01Row_Gengou.C1301;
          TEZ0211Row_.C1302 = S010S01Row_Gengou.C1302;
          TEZ0211Row_.C1303 = S010S01Row_Gengou.C1303;
          TEZ0211Row_.C1304 = S010S01Row_Gengou.C1304;
          TEZ0211Row_.C1305 = S010S01Row_Gengou.C1305;
          TEZ0211Row_.C1306 = S010S01Row_Gengou.C1306;
          TEZ0211Row_.C1311 = S010S01Row_Gengou.C1311;
          TEZ0211Row_.C1401 = S010S01Row_Gengou.C1401;
          TEZ0211Row_.C1501 = S010S01Row_Gengou.C1501;
          TEZ0211Row_.C1502 = S010S01Row_Gengou.C1502;
          TEZ0211Row_.C1511 = S010S01Row_Gengou.C1511;
          TEZ0211Row_.C1601 = S010S01Row_Gengou.C1601;
          TEZ0211Row_.C1602 = S010S01Row_Gengou.C1602;
          // The C47 rule applied to C603 above also sets C1603 to 0 in this half.
          TEZ0211Row_.C1603 = (KSOZK11Row_.C47 == 0) ? S010S01Row_Gengou.C1603 : 0;
          TEZ0211Row_.C1604 = S010S01Row_Gengou.C1604;
          TEZ0211Row_.C1701 = S010S01Row_Gengou.C1701;
          TEZ0211Row_.C1702 = S010S01Row_Gengou.C1702;

          // The C41xx and C42xx fields mirror the C31xx and C32xx group, reading the C11xx and
          // C12xx values of the row returned without C2.
          TEZ0211Row_.C4101 = S010S01Row_Now.C1101;
          TEZ0211Row_.C4102 = S010S01Row_Now.C1102;
          TEZ0211Row_.C4103 = S010S01Row_Now.C1103;
          TEZ0211Row_.C4105 = S010S01Row_Now.C1105;
          TEZ0211Row_.C4106 = S010S01Row_Now.C1106;
          TEZ0211Row_.C4201 = S010S01Row_Now.C1201;
          TEZ0211Row_.C4202 = S010S01Row_Now.C1202;
          // Clipped the same way as C3291: C4106 of 1,000 and C4202 of 400 give 600, while 400 and
          // 1,000 give 0.
          TEZ0211Row_.C4291 = Utility.NegativeToZero(TEZ0211Row_.C4106 - TEZ0211Row_.C4202);
          TEZ0211Row_.C4203 = S010S01Row_Now.C1203;
        }

      } catch (Exception e_) {
        throw e_;
      }
    }

    /// <summary>
    /// Fills the first sheet, part 2 (書面第１表の２) in the same way as part 1. Most values come from
    /// S030S01, while C3281/C3282 and C4281/C4282 are read from S010S01. All five source rows must
    /// exist, or the sheet is left untouched.
    /// </summary>
    private void RowCalculate_TEZ022(DataManager D, KSOZK11Row KSOZK11Row_, int C3_) {
      TEZ0221Row TEZ0221Row_;
      S010S01Row S010S01Row_Gengou;
      S010S01Row S010S01Row_Now;
      S030S01Row S030S01Row_Gengou;
      S030S01Row S030S01Row_Now;

      try {
        // The sheet row is found by C3. The four schedule rows come as a pair from S010S01 and a
        // pair from S030S01, each pair made of the heir's C2 row and the row returned without C2.
        TEZ0221Row_ = CalculateCommon.IsTEZ0221Row(D, C3_);
        S010S01Row_Gengou = CalculateCommon.IsS010S01Row(D, KSOZK11Row_.C2);
        S010S01Row_Now = CalculateCommon.IsS010S01Row(D);
        S030S01Row_Gengou = CalculateCommon.IsS030S01Row(D, KSOZK11Row_.C2);
        S030S01Row_Now = CalculateCommon.IsS030S01Row(D);
        if (TEZ0221Row_ == null || S010S01Row_Gengou == null ||
            S010S01Row_Now == null || S030S01Row_Gengou == null || S030S01Row_Now == null) { return; }

        // As in part 1, the names refresh before either flag is consulted.
        TEZ0221Row_.C1 = KSOZK11Row_.C1;
        TEZ0221Row_.C11 = KSOZK11Row_.C11;

        // C62 again governs the first half, here C101 to C207 together with the C31xx, C32xx and
        // C3205 fields.
        if (TEZ0221Row_.C62 == 1) {
          TEZ0221Row_.A_C101 = 2;
          TEZ0221Row_.A_C102 = 2;
          TEZ0221Row_.A_C103 = 2;
          TEZ0221Row_.A_C104 = 2;
          TEZ0221Row_.A_C105 = 2;
          TEZ0221Row_.A_C106 = 2;
          TEZ0221Row_.A_C201 = 2;
          TEZ0221Row_.A_C202 = 2;
          TEZ0221Row_.A_C203 = 2;
          TEZ0221Row_.A_C204 = 2;
          TEZ0221Row_.A_C3205 = 2;
          TEZ0221Row_.A_C205 = 2;
          TEZ0221Row_.A_C206 = 2;
          TEZ0221Row_.A_C207 = 2;
          TEZ0221Row_.A_C3101 = 2;
          TEZ0221Row_.A_C3102 = 2;
          TEZ0221Row_.A_C3103 = 2;
          TEZ0221Row_.A_C3105 = 2;
          TEZ0221Row_.A_C3106 = 2;
          TEZ0221Row_.A_C3281 = 2;
          TEZ0221Row_.A_C3282 = 2;
          TEZ0221Row_.A_C3291 = 2;
          TEZ0221Row_.A_C3201 = 2;
        }
        else {
          TEZ0221Row_.A_C101 = 1;
          TEZ0221Row_.A_C102 = 1;
          TEZ0221Row_.A_C103 = 1;
          TEZ0221Row_.A_C104 = 1;
          TEZ0221Row_.A_C105 = 1;
          TEZ0221Row_.A_C106 = 1;
          TEZ0221Row_.A_C201 = 1;
          TEZ0221Row_.A_C202 = 1;
          TEZ0221Row_.A_C203 = 1;
          TEZ0221Row_.A_C204 = 1;
          TEZ0221Row_.A_C3205 = 1;
          TEZ0221Row_.A_C205 = 1;
          TEZ0221Row_.A_C206 = 1;
          TEZ0221Row_.A_C207 = 1;
          TEZ0221Row_.A_C3101 = 1;
          TEZ0221Row_.A_C3102 = 1;
          TEZ0221Row_.A_C3103 = 1;
          TEZ0221Row_.A_C3105 = 1;
          TEZ0221Row_.A_C3106 = 1;
          TEZ0221Row_.A_C3281 = 1;
          TEZ0221Row_.A_C3282 = 1;
          TEZ0221Row_.A_C3291 = 1;
          TEZ0221Row_.A_C3201 = 1;

          // Ordinary fields here come from the heir's S030S01 row rather than from S010S01.
          TEZ0221Row_.C101 = S030S01Row_Gengou.C101;
          TEZ0221Row_.C102 = S030S01Row_Gengou.C102;
          TEZ0221Row_.C103 = S030S01Row_Gengou.C103;
          TEZ0221Row_.C104 = S030S01Row_Gengou.C104;
          TEZ0221Row_.C105 = S030S01Row_Gengou.C105;
          TEZ0221Row_.C106 = S030S01Row_Gengou.C106;
          TEZ0221Row_.C201 = S030S01Row_Gengou.C201;
          // C202 is scaled by 100 like C204 in part 1, so 0.4 is stored as 40.
          TEZ0221Row_.C202 = S030S01Row_Gengou.C202 * 100;
          TEZ0221Row_.C203 = S030S01Row_Gengou.C203;
          TEZ0221Row_.C204 = S030S01Row_Gengou.C204;
          // C3205 is taken from the row returned by the call without C2, while its neighbours come
          // from the C2 row.
          TEZ0221Row_.C3205 = S030S01Row_Now.C205;
          TEZ0221Row_.C205 = S030S01Row_Gengou.C205;
          TEZ0221Row_.C206 = S030S01Row_Gengou.C206;
          TEZ0221Row_.C207 = S030S01Row_Gengou.C207;

          // The C31xx fields take the C1xx values of the S030S01 row returned without C2.
          TEZ0221Row_.C3101 = S030S01Row_Now.C101;
          TEZ0221Row_.C3102 = S030S01Row_Now.C102;
          TEZ0221Row_.C3103 = S030S01Row_Now.C103;
          TEZ0221Row_.C3105 = S030S01Row_Now.C105;
          TEZ0221Row_.C3106 = S030S01Row_Now.C106;
          // C3281 and C3282 come from S010S01, not S030S01, so C3291 below subtracts a S010S01
          // figure from a S030S01 figure.
          TEZ0221Row_.C3281 = S010S01Row_Now.C201;
          TEZ0221Row_.C3282 = S010S01Row_Now.C202;
          // Example: C3106 of 800 and C3282 of 300 give 500; if C3282 were 900, the result would
          // be 0.
          TEZ0221Row_.C3291 = Utility.NegativeToZero(TEZ0221Row_.C3106 - TEZ0221Row_.C3282);
          TEZ0221Row_.C3201 = S030S01Row_Now.C201;
        }

        // C61 controls the second half: C1101 to C1207 and the C41xx, C42xx and C4205 fields.
        if (TEZ0221Row_.C61 == 1) {
          TEZ0221Row_.A_C1101 = 2;
          TEZ0221Row_.A_C1102 = 2;
          TEZ0221Row_.A_C1103 = 2;
          TEZ0221Row_.A_C1104 = 2;
          TEZ0221Row_.A_C1105 = 2;
          TEZ0221Row_.A_C1106 = 2;
          TEZ0221Row_.A_C1201 = 2;
          TEZ0221Row_.A_C1202 = 2;
          TEZ0221Row_.A_C1203 = 2;
          TEZ0221Row_.A_C1204 = 2;
          TEZ0221Row_.A_C4205 = 2;
          TEZ0221Row_.A_C1205 = 2;
          TEZ0221Row_.A_C1206 = 2;
          TEZ0221Row_.A_C1207 = 2;
          TEZ0221Row_.A_C4101 = 2;
          TEZ0221Row_.A_C4102 = 2;
          TEZ0221Row_.A_C4103 = 2;
          TEZ0221Row_.A_C4105 = 2;
          TEZ0221Row_.A_C4106 = 2;
          TEZ0221Row_.A_C4281 = 2;
          TEZ0221Row_.A_C4282 = 2;
          TEZ0221Row_.A_C4291 = 2;
          TEZ0221Row_.A_C4201 = 2;
        }
        else {
          TEZ0221Row_.A_C1101 = 1;
          TEZ0221Row_.A_C1102 = 1;
          TEZ0221Row_.A_C1103 = 1;
          TEZ0221Row_.A_C1104 = 1;
          TEZ0221Row_.A_C1105 = 1;
          TEZ0221Row_.A_C1106 = 1;
          TEZ0221Row_.A_C1201 = 1;
          TEZ0221Row_.A_C1202 = 1;
          TEZ0221Row_.A_C1203 = 1;
          TEZ0221Row_.A_C1204 = 1;
          TEZ0221Row_.A_C4205 = 1;
          TEZ0221Row_.A_C1205 = 1;
          TEZ0221Row_.A_C1206 = 1;
          TEZ0221Row_.A_C1207 = 1;
          TEZ0221Row_.A_C4101 = 1;
          TEZ0221Row_.A_C4102 = 1;
          TEZ0221Row_.A_C4103 = 1;
          TEZ0221Row_.A_C4105 = 1;
          TEZ0221Row_.A_C4106 = 1;
          TEZ0221Row_.A_C4281 = 1;
          TEZ0221Row_.A_C4282 = 1;
          TEZ0221Row_.A_C4291 = 1;
          TEZ0221Row_.A_C4201 = 1;

          TEZ0221Row_.C1101 = S030S01Row_Gengou.C1101;
          TEZ0221Row_.C1102 = S030S01Row_Gengou.C1102;
          TEZ0221Row_.C1103 = S030S01Row_Gengou.C1103;
          TEZ0221Row_.C1104 = S030S01Row_Gengou.C1104;
          TEZ0221Row_.C1105 = S030S01Row_Gengou.C1105;
          TEZ0221Row_.C1106 = S030S01Row_Gengou.C1106;
          TEZ0221Row_.C1201 = S030S01Row_Gengou.C1201;
          // Scaled by 100 like C202.
          TEZ0221Row_.C1202 = S030S01Row_Gengou.C1202 * 100;
          TEZ0221Row_.C1203 = S030S01Row_Gengou.C1203;
          TEZ0221Row_.C1204 = S030S01Row_Gengou.C1204;
          // Like C3205, C4205 reads the row returned without C2, while its neighbours use the
          // heir's row.
          TEZ0221Row_.C4205 = S030S01Row_Now.C1205;
          TEZ0221Row_.C1205 = S030S01Row_Gengou.C1205;
          TEZ0221Row_.C1206 = S030S01Row_Gengou.C1206;
          TEZ0221Row_.C1207 = S030S01Row_Gengou.C1207;

          TEZ0221Row_.C4101 = S030S01Row_Now.C1101;
          TEZ0221Row_.C4102 = S030S01Row_Now.C1102;
          TEZ0221Row_.C4103 = S030S01Row_Now.C1103;
          TEZ0221Row_.C4105 = S030S01Row_Now.C1105;
          TEZ0221Row_.C4106 = S030S01Row_Now.C1106;
          // C4281 and C4282 come from the S010S01 row, mirroring C3281 and C3282.
          TEZ0221Row_.C4281 = S010S01Row_Now.C1201;
          TEZ0221Row_.C4282 = S010S01Row_Now.C1202;
          TEZ0221Row_.C4291 = Utility.NegativeToZero(TEZ0221Row_.C4106 - TEZ0221Row_.C4282);
          TEZ0221Row_.C4201 = S030S01Row_Now.C1201;
        }
      } catch (Exception e_) {
        throw e_;
      }
    }

    /// <summary>
    /// Fills the second sheet (書面第２表). It splits the two amounts C131 and C132 across the selected
    /// heirs and sums each heir's base tax into C201 and C202. It also rebuilds the TEZ0283 detail
    /// rows from S082A01.
    /// </summary>
    private void RowCalculate_TEZ028(DataManager D, KSOZK11Row KSOZK11Row_, int C3_) {
      Object CountToObj;
      // Running totals of each slot's C114 and C116. They are rounded only once, after all slots
      // are summed.
      Decimal Koujyokei = 0;
      Decimal Koujyokei2 = 0;
      // Stays null until ItemClear finds saved TEZ0283 rows; Set_TEZ0283Row then searches it by
      // C21.
      TEZ0283[] StrTEZ0283 = null;

      DataRow[] DataRows;
      KSOZK11Row KSOZK11Row2_;
      S082A01Row S082A01Row_;
      TEZ0281Row TEZ0281Row_;
      TEZ0282Row TEZ0282Row2_;
      S082S01Row S082S01Row_;

      try {
        // The sheet is found by C3 and its schedule row by the heir's C2. If either is missing,
        // the whole sheet is skipped, including its detail rows.
        TEZ0281Row_ = CalculateCommon.IsTEZ0281Row(D, C3_);
        S082S01Row_ = CalculateCommon.IsS082S01Row(D, KSOZK11Row_.C2);
        if (TEZ0281Row_ == null || S082S01Row_ == null) { return; }

        TEZ0281Row_.C1 = KSOZK11Row_.C1;
        TEZ0281Row_.C11 = KSOZK11Row_.C11;

        // C62 covers C101 to C132 here. The C131 and C132 it keeps or refills are the amounts
        // split among heirs below, so a locked C131 still drives the split.
        if (TEZ0281Row_.C62 == 1) {
          TEZ0281Row_.A_C101 = 2;
          TEZ0281Row_.A_C102 = 2;
          TEZ0281Row_.A_C103 = 2;
          TEZ0281Row_.A_C104 = 2;
          TEZ0281Row_.A_C111 = 2;
          TEZ0281Row_.A_C112 = 2;
          TEZ0281Row_.A_C121 = 2;
          TEZ0281Row_.A_C122 = 2;
          TEZ0281Row_.A_C131 = 2;
          TEZ0281Row_.A_C132 = 2;
        }
        else {
          TEZ0281Row_.A_C101 = 1;
          TEZ0281Row_.A_C102 = 1;
          TEZ0281Row_.A_C103 = 1;
          TEZ0281Row_.A_C104 = 1;
          TEZ0281Row_.A_C111 = 1;
          TEZ0281Row_.A_C112 = 1;
          TEZ0281Row_.A_C121 = 1;
          TEZ0281Row_.A_C122 = 1;
          TEZ0281Row_.A_C131 = 1;
          TEZ0281Row_.A_C132 = 1;

          TEZ0281Row_.C101 = S082S01Row_.C101;
          TEZ0281Row_.C102 = S082S01Row_.C102;
          TEZ0281Row_.C103 = S082S01Row_.C103;
          TEZ0281Row_.C104 = S082S01Row_.C104;
          TEZ0281Row_.C111 = S082S01Row_.C111;
          TEZ0281Row_.C112 = S082S01Row_.C112;
          TEZ0281Row_.C121 = S082S01Row_.C121;
          TEZ0281Row_.C122 = S082S01Row_.C122;
          TEZ0281Row_.C131 = S082S01Row_.C131;
          TEZ0281Row_.C132 = S082S01Row_.C132;
        }

        // Detail rows are zeroed first, so heirs who were deselected since the last run leave no
        // figures behind. The rows themselves are kept and reused by their position in C5.
        itemClear_TEZ0XX2(D, "TEZ0282", TEZ0281Row_.C4);
        // The split covers every heir with a nonzero C1 and F2 true, sorted by C1, not just the
        // heir whose sheet this is. Each selected heir fills one slot in that order.
        DataRows = D.T.Tables["KSOZK11"].Select("C1<>0 AND F2=true", "C1");
        // With no selected heir, the whole amount is treated as a single share in slot 1.
        if (DataRows.Length == 0) {
          // IsTEZ0282Row returns slot 1 and creates it if it is missing. Its name fields stay as
          // they were cleared above.
          TEZ0282Row2_ = IsTEZ0282Row(D, TEZ0281Row_.C4, 1);
          // No share is applied here: the whole of C131 goes through RoundDown into slot 1.
          TEZ0282Row2_.C113 = Utility.RoundDown(TEZ0281Row_.C131, 3);
          TEZ0282Row2_.C114 = SozokCommonCls.基となる税額一般(TEZ0282Row2_.C113, D["X_SOZOKUDAYyy"].I);
          TEZ0282Row2_.C115 = Utility.RoundDown(TEZ0281Row_.C132, 3);
          TEZ0282Row2_.C116 = SozokCommonCls.基となる税額一般(TEZ0282Row2_.C115, D["X_SOZOKUDAYyy"].I);
          // With a single slot, the totals equal that slot's taxes.
          Koujyokei = TEZ0282Row2_.C114;
          Koujyokei2 = TEZ0282Row2_.C116;
        } else {
          for (int i = 0; i < DataRows.Length; i++) {
            KSOZK11Row2_ = DataRows[i] as KSOZK11Row;
            // Slots are numbered from 1 in heir order. CreateDefault prepares 15 slots; a
            // sixteenth selected heir makes IsTEZ0282Row add a new row with C5 equal to 16.
            TEZ0282Row2_ = IsTEZ0282Row(D, TEZ0281Row_.C4, i + 1);
            TEZ0282Row2_.C102 = KSOZK11Row2_.C2;    // 2010.09.15 表題部の連携対応
            TEZ0282Row2_.C101 = KSOZK11Row2_.C1;    // 2010.09.15 表題部の連携対応
            TEZ0282Row2_.C103 = KSOZK11Row2_.C11;
            TEZ0282Row2_.C5 = i + 1;
            // The heir's C30 and C31 become the numerator and denominator of the share below.
            TEZ0282Row2_.C111 = KSOZK11Row2_.C30;
            TEZ0282Row2_.C112 = KSOZK11Row2_.C31;
            // Each heir's share is C131 × C111 / C112, rounded down by Utility.RoundDown with
            // argument 3. For example, 10,000,000 × 1/3 gives 3,333,333.33…, which is then
            // rounded. When the denominator C112 is 0, the share is 0, so no division by zero
            // occurs.
            TEZ0282Row2_.C113 = Utility.RoundDown((TEZ0282Row2_.C112 != 0) ? TEZ0281Row_.C131 * TEZ0282Row2_.C111 / TEZ0282Row2_.C112 : 0, 3);
            TEZ0282Row2_.C114 = SozokCommonCls.基となる税額一般(TEZ0282Row2_.C113, D["X_SOZOKUDAYyy"].I);
            // The second amount, C132, is split with the same fraction and the same rounding.
            TEZ0282Row2_.C115 = Utility.RoundDown((TEZ0282Row2_.C112 != 0) ? TEZ0281Row_.C132 * TEZ0282Row2_.C111 / TEZ0282Row2_.C112 : 0, 3);
            TEZ0282Row2_.C116 = SozokCommonCls.基となる税額一般(TEZ0282Row2_.C115, D["X_SOZOKUDAYyy"].I);
            // Per-slot taxes are summed as they stand, before any rounding of the total.
            Koujyokei += TEZ0282Row2_.C114;
            Koujyokei2 += TEZ0282Row2_.C116;
          }
        }

        // The summed base tax is rounded down by Utility.RoundDown with argument 2.
        TEZ0281Row_.C201 = Utility.RoundDown(Koujyokei, 2);
        TEZ0281Row_.C202 = Utility.RoundDown(Koujyokei2, 2);

        // The second C62 block covers C301 to C341. It runs after the totals, so the split does
        // not depend on these fields.
        if (TEZ0281Row_.C62 == 1) {
          TEZ0281Row_.A_C301 = 2;
          TEZ0281Row_.A_C311 = 2;
          TEZ0281Row_.A_C312 = 2;
          TEZ0281Row_.A_C313 = 2;
          TEZ0281Row_.A_C321 = 2;
          TEZ0281Row_.A_C322 = 2;
          TEZ0281Row_.A_C323 = 2;
          TEZ0281Row_.A_C331 = 2;
          TEZ0281Row_.A_C332 = 2;
          TEZ0281Row_.A_C341 = 2;
        } else {
          TEZ0281Row_.A_C301 = 1;
          TEZ0281Row_.A_C311 = 1;
          TEZ0281Row_.A_C312 = 1;
          TEZ0281Row_.A_C313 = 1;
          TEZ0281Row_.A_C321 = 1;
          TEZ0281Row_.A_C322 = 1;
          TEZ0281Row_.A_C323 = 1;
          TEZ0281Row_.A_C331 = 1;
          TEZ0281Row_.A_C332 = 1;
          TEZ0281Row_.A_C341 = 1;

          TEZ0281Row_.C301 = S082S01Row_.C301;
          TEZ0281Row_.C311 = S082S01Row_.C311;
          TEZ0281Row_.C312 = S082S01Row_.C312;
          TEZ0281Row_.C313 = S082S01Row_.C313;
          TEZ0281Row_.C321 = S082S01Row_.C321;
          TEZ0281Row_.C322 = S082S01Row_.C322;
          TEZ0281Row_.C323 = S082S01Row_.C323;
          TEZ0281Row_.C331 = S082S01Row_.C331;
          TEZ0281Row_.C332 = S082S01Row_.C332;
          TEZ0281Row_.C341 = S082S01Row_.C341;
        }

        // Saves the existing TEZ0283 values and deletes those rows, so values entered by hand can
        // be carried over into the rebuilt rows by C21.
        ItemClear(D, TEZ0281Row_.C4, ref StrTEZ0283);
        // The filter matches S082A01 entries whose C11 equals this heir's C2; the C2 value is
        // joined directly into the expression text.
        CountToObj = D.T.Tables["S082A01"].Compute("COUNT(VIEWIDX)", "C11=" + KSOZK11Row_.C2);
        // Detail rows are rebuilt only when this heir has at least two S082A01 entries. With zero
        // or one entry, the TEZ0283 rows just deleted stay gone.
        if ((CountToObj is DBNull) == false && (int)CountToObj >= 2) {
          // Entries are processed in C20 order, and Set_TEZ0283Row appends one detail row per
          // entry in that order.
          foreach (DataRow DataRow in D.T.Tables["S082A01"].Select("C11=" + KSOZK11Row_.C2, "C20")) {
            S082A01Row_ = DataRow as S082A01Row;
            // Both flags are passed so that each rebuilt row decides separately, for C101 and for
            // C1101, whether to restore the saved value or reload it from S082S02.
            Set_TEZ0283Row(D, TEZ0281Row_.C4, TEZ0281Row_.C61, TEZ0281Row_.C62, S082A01Row_, StrTEZ0283);
          }
        }

        // C351 is handled after the detail rows but reads only S082S01, so its position does not
        // change its value.
        if (TEZ0281Row_.C62 == 1) {
          TEZ0281Row_.A_C351 = 2;
        } else {
          TEZ0281Row_.A_C351 = 1; TEZ0281Row_.C351 = S082S01Row_.C351;
        }

        // C61 covers the second half, C1101 through C1351, refilled from the same S082S01 row.
        if (TEZ0281Row_.C61 == 1) {
          TEZ0281Row_.A_C1101 = 2;
          TEZ0281Row_.A_C1102 = 2;
          TEZ0281Row_.A_C1103 = 2;
          TEZ0281Row_.A_C1104 = 2;
          TEZ0281Row_.A_C1111 = 2;
          TEZ0281Row_.A_C1112 = 2;
          TEZ0281Row_.A_C1121 = 2;
          TEZ0281Row_.A_C1122 = 2;
          TEZ0281Row_.A_C1131 = 2;
          TEZ0281Row_.A_C1132 = 2;
          TEZ0281Row_.A_C1301 = 2;
          TEZ0281Row_.A_C1311 = 2;
          TEZ0281Row_.A_C1312 = 2;
          TEZ0281Row_.A_C1313 = 2;
          TEZ0281Row_.A_C1321 = 2;
          TEZ0281Row_.A_C1322 = 2;
          TEZ0281Row_.A_C1323 = 2;
          TEZ0281Row_.A_C1331 = 2;
          TEZ0281Row_.A_C1332 = 2;
          TEZ0281Row_.A_C1341 = 2;
          TEZ0281Row_.A_C1351 = 2;
        } else {
          TEZ0281Row_.A_C1101 = 1;
          TEZ0281Row_.A_C1102 = 1;
          TEZ0281Row_.A_C1103 = 1;
          TEZ0281Row_.A_C1104 = 1;
          TEZ0281Row_.A_C1111 = 1;
          TEZ0281Row_.A_C1112 = 1;
          TEZ0281Row_.A_C1121 = 1;
          TEZ0281Row_.A_C1122 = 1;
          TEZ0281Row_.A_C1131 = 1;
          TEZ0281Row_.A_C1132 = 1;
          TEZ0281Row_.A_C1301 = 1;
          TEZ0281Row_.A_C1311 = 1;
          TEZ0281Row_.A_C1312 = 1;
          TEZ0281Row_.A_C1313 = 1;
          TEZ0281Row_.A_C1321 = 1;
          TEZ0281Row_.A_C1322 = 1;
          TEZ0281Row_.A_C1323 = 1;
          TEZ0281Row_.A_C1331 = 1;
          TEZ0281Row_.A_C1332 = 1;
          TEZ0281Row_.A_C1341 = 1;
          TEZ0281Row_.A_C1351 = 1;

          TEZ0281Row_.C1101 = S082S01Row_.C1101;
          TEZ0281Row_.C1102 = S082S01Row_.C1102;
          TEZ0281Row_.C1103 = S082S01Row_.C1103;
          TEZ0281Row_.C1104 = S082S01Row_.C1104;
          TEZ0281Row_.C1111 = S082S01Row_.C1111;
          TEZ0281Row_.C1112 = S082S01Row_.C1112;
          TEZ0281Row_.C1121 = S082S01Row_.C1121;
          TEZ0281Row_.C1122 = S082S01Row_.C1122;
          TEZ0281Row_.C1131 = S082S01Row_.C1131;
          TEZ0281Row_.C1132 = S082S01Row_.C1132;
          TEZ0281Row_.C1301 = S082S01Row_.C1301;
          TEZ0281Row_.C1311 = S082S01Row_.C1311;
          TEZ0281Row_.C1312 = S082S01Row_.C1312;
          TEZ0281Row_.C1313 = S082S01Row_.C1313;
          TEZ0281Row_.C1321 = S082S01Row_.C1321;
          TEZ0281Row_.C1322 = S082S01Row_.C1322;
          TEZ0281Row_.C1323 = S082S01Row_.C1323;
          TEZ0281Row_.C1331 = S082S01Row_.C1331;
          TEZ0281Row_.C1332 = S082S01Row_.C1332;
          TEZ0281Row_.C1341 = S082S01Row_.C1341;
          TEZ0281Row_.C1351 = S082S01Row_.C1351;
        }

      } catch (Exception e) {
        throw e;
      }
    }

    /// <summary>
    /// Zeroes the figures in every detail row for key C4, ordered by C5. Any error is swallowed.
    /// </summary>
    private void itemClear_TEZ0XX2(DataManager D, string TableName_, int Key_) {
      DataRow[] DataRows;

      try {
        // Rows are selected by the group key C4 and sorted by C5. The rows are kept and only their
        // values are reset, so slots beyond the current heir count stay as blank zero rows.
        DataRows = D.T.Tables[TableName_].Select("C4=" + Key_, "C5");
        for (int i = 0; i < DataRows.Length; i++) {
          // Name and ratio columns go back to 0 or an empty string, so a slot that is not filled
          // again in this run shows no leftover heir.
          DataRows[i]["C101"] = 0;
          DataRows[i]["C102"] = 0;
          DataRows[i]["C103"] = String.Empty;
          DataRows[i]["C111"] = 0;
          DataRows[i]["C112"] = 0;
          // C113 to C116 are written as decimal zeros, and the other numeric columns as int zeros.
          DataRows[i]["C113"] = 0m;
          DataRows[i]["C114"] = 0m;
          if (TableName_ != "TEZ0912") {  // 書面第１２表の付表２では必要ない。
            DataRows[i]["C115"] = 0m;
            DataRows[i]["C116"] = 0m;
          }
        }
      } catch {
      }
    }


    /// <summary>
    /// Fills the eleventh sheet (書面第１１表) the same way as the second sheet. Its values come from D's
    /// "S084S0_T_1_*" items and are set to 0 when this heir's C47 is nonzero.
    /// </summary>
    private void RowCalculate_TEZ090(DataManager D, KSOZK11Row KSOZK11Row_, int C3_) {
      Decimal Koujyokei = 0;
      Decimal Koujyokei2 = 0;
      DataRow[] DataRows;
      KSOZK11Row KSOZK11Row2_;
      TEZ0901Row TEZ0901Row_;
      TEZ0902Row TEZ0902Row2_;

      try {
        // Unlike the other sheets, no schedule row is required here, so only a missing sheet row
        // stops the method.
        TEZ0901Row_ = CalculateCommon.IsTEZ0901Row(D, C3_);
        if (TEZ0901Row_ == null) { return; }

        TEZ0901Row_.C1 = KSOZK11Row_.C1;
        TEZ0901Row_.C11 = KSOZK11Row_.C11;

        // C62 covers C101 to C132, and its C131 and C132 feed the split below.
        if (TEZ0901Row_.C62 == 1) {
          TEZ0901Row_.A_C101 = 2;
          TEZ0901Row_.A_C102 = 2;
          TEZ0901Row_.A_C103 = 2;
          TEZ0901Row_.A_C104 = 2;
          TEZ0901Row_.A_C111 = 2;
          TEZ0901Row_.A_C112 = 2;
          TEZ0901Row_.A_C121 = 2;
          TEZ0901Row_.A_C122 = 2;
          TEZ0901Row_.A_C131 = 2;
          TEZ0901Row_.A_C132 = 2;
        } else {
          TEZ0901Row_.A_C101 = 1;
          TEZ0901Row_.A_C102 = 1;
          TEZ0901Row_.A_C103 = 1;
          TEZ0901Row_.A_C104 = 1;
          TEZ0901Row_.A_C111 = 1;
          TEZ0901Row_.A_C112 = 1;
          TEZ0901Row_.A_C121 = 1;
          TEZ0901Row_.A_C122 = 1;
          TEZ0901Row_.A_C131 = 1;
          TEZ0901Row_.A_C132 = 1;

          // Each value is read from D by a fixed item name under the S084S0_T_1_1 prefix. When C47
          // is nonzero, the field is set to 0 while its attribute is still 1.
          TEZ0901Row_.C101 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_101"].C : 0;
          TEZ0901Row_.C102 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_102"].C : 0;
          TEZ0901Row_.C103 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_103"].C : 0;
          TEZ0901Row_.C104 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_104"].C : 0;
          TEZ0901Row_.C111 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_111"].C : 0;
          TEZ0901Row_.C112 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_112"].C : 0;
          TEZ0901Row_.C121 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_121"].C : 0;
          TEZ0901Row_.C122 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_122"].C : 0;
          TEZ0901Row_.C131 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_131"].C : 0;
          TEZ0901Row_.C132 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_132"].C : 0;
        }

        // Detail rows are cleared and looked up by TEZ0901's own C4.
        itemClear_TEZ0XX2(D, "TEZ0902", TEZ0901Row_.C4);
        // Same heir selection and slot filling as the second sheet, but into TEZ0902 rows keyed by
        // this sheet's own C4.
        DataRows = D.T.Tables["KSOZK11"].Select("C1<>0 AND F2=true", "C1");
        if (DataRows.Length == 0) {
          // With no selected heir, slot 1 takes the whole of C131 and C132.
          TEZ0902Row2_ = IsTEZ0902Row(D, TEZ0901Row_.C4, 1);
          TEZ0902Row2_.C113 = Utility.RoundDown(TEZ0901Row_.C131, 3);
          TEZ0902Row2_.C114 = SozokCommonCls.基となる税額一般(TEZ0902Row2_.C113, D["X_SOZOKUDAYyy"].I);
          TEZ0902Row2_.C115 = Utility.RoundDown(TEZ0901Row_.C132, 3);
          TEZ0902Row2_.C116 = SozokCommonCls.基となる税額一般(TEZ0902Row2_.C115, D["X_SOZOKUDAYyy"].I);
          Koujyokei = TEZ0902Row2_.C114;
          Koujyokei2 = TEZ0902Row2_.C116;
        } else {
          for (int i = 0; i < DataRows.Length; i++) {
            KSOZK11Row2_ = DataRows[i] as KSOZK11Row;
            TEZ0902Row2_ = IsTEZ0902Row(D, TEZ0901Row_.C4, i + 1);
            TEZ0902Row2_.C102 = KSOZK11Row2_.C2;    // 2010.09.15 表題部の連携対応
            TEZ0902Row2_.C101 = KSOZK11Row2_.C1;    // 2010.09.15 表題部の連携対応
            TEZ0902Row2_.C103 = KSOZK11Row2_.C11;
            TEZ0902Row2_.C5 = i + 1;
            TEZ0902Row2_.C111 = KSOZK11Row2_.C30;
            TEZ0902Row2_.C112 = KSOZK11Row2_.C31;
            // Same share formula as the second sheet: the amount times C111 over C112, or 0 when
            // C112 is 0.
            TEZ0902Row2_.C113 = Utility.RoundDown((TEZ0902Row2_.C112 != 0) ? TEZ0901Row_.C131 * TEZ0902Row2_.C111 / TEZ0902Row2_.C112 : 0, 3);
            TEZ0902Row2_.C114 = SozokCommonCls.基となる税額一般(TEZ0902Row2_.C113, D["X_SOZOKUDAYyy"].I);
            TEZ0902Row2_.C115 = Utility.RoundDown((TEZ0902Row2_.C112 != 0) ? TEZ0901Row_.C132 * TEZ0902Row2_.C111 / TEZ0902Row2_.C112 : 0, 3);
            TEZ0902Row2_.C116 = SozokCommonCls.基となる税額一般(TEZ0902Row2_.C115, D["X_SOZOKUDAYyy"].I);
            Koujyokei += TEZ0902Row2_.C114;
            Koujyokei2 += TEZ0902Row2_.C116;
          }
        }

        // Totals are rounded with argument 2, as on the second sheet.
        TEZ0901Row_.C201 = Utility.RoundDown(Koujyokei, 2);
        TEZ0901Row_.C202 = Utility.RoundDown(Koujyokei2, 2);

        // The second C62 block, C301 to C341, reads the S084S0_T_1_1 items under the same C47
        // rule.
        if (TEZ0901Row_.C62 == 1) {
          TEZ0901Row_.A_C301 = 2;
          TEZ0901Row_.A_C311 = 2;
          TEZ0901Row_.A_C312 = 2;
          TEZ0901Row_.A_C313 = 2;
          TEZ0901Row_.A_C321 = 2;
          TEZ0901Row_.A_C322 = 2;
          TEZ0901Row_.A_C323 = 2;
          TEZ0901Row_.A_C331 = 2;
          TEZ0901Row_.A_C332 = 2;
          TEZ0901Row_.A_C341 = 2;
        } else {
          TEZ0901Row_.A_C301 = 1;
          TEZ0901Row_.A_C311 = 1;
          TEZ0901Row_.A_C312 = 1;
          TEZ0901Row_.A_C313 = 1;
          TEZ0901Row_.A_C321 = 1;
          TEZ0901Row_.A_C322 = 1;
          TEZ0901Row_.A_C323 = 1;
          TEZ0901Row_.A_C331 = 1;
          TEZ0901Row_.A_C332 = 1;
          TEZ0901Row_.A_C341 = 1;

          TEZ0901Row_.C301 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_301"].C : 0;
          TEZ0901Row_.C311 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_311"].C : 0;
          TEZ0901Row_.C312 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_312"].C : 0;
          TEZ0901Row_.C313 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_313"].C : 0;
          TEZ0901Row_.C321 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_321"].C : 0;
          TEZ0901Row_.C322 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_322"].C : 0;
          TEZ0901Row_.C323 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_323"].C : 0;
          TEZ0901Row_.C331 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_331"].C : 0;
          TEZ0901Row_.C332 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_332"].C : 0;
          TEZ0901Row_.C341 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_1_341"].C : 0;
        }

        // C61 covers C1101 to C1341 and reads the parallel S084S0_T_1_2 items.
        if (TEZ0901Row_.C61 == 1) {
          TEZ0901Row_.A_C1101 = 2;
          TEZ0901Row_.A_C1102 = 2;
          TEZ0901Row_.A_C1103 = 2;
          TEZ0901Row_.A_C1104 = 2;
          TEZ0901Row_.A_C1111 = 2;
          TEZ0901Row_.A_C1112 = 2;
          TEZ0901Row_.A_C1121 = 2;
          TEZ0901Row_.A_C1122 = 2;
          TEZ0901Row_.A_C1131 = 2;
          TEZ0901Row_.A_C1132 = 2;
          TEZ0901Row_.A_C1301 = 2;
          TEZ0901Row_.A_C1311 = 2;
          TEZ0901Row_.A_C1312 = 2;
          TEZ0901Row_.A_C1313 = 2;
          TEZ0901Row_.A_C1321 = 2;
          TEZ0901Row_.A_C1322 = 2;
          TEZ0901Row_.A_C1323 = 2;
          TEZ0901Row_.A_C1331 = 2;
          TEZ0901Row_.A_C1332 = 2;
          TEZ0901Row_.A_C1341 = 2;
        } else {
          TEZ0901Row_.A_C1101 = 1;
          TEZ0901Row_.A_C1102 = 1;
          TEZ0901Row_.A_C1103 = 1;
          TEZ0901Row_.A_C1104 = 1;
          TEZ0901Row_.A_C1111 = 1;
          TEZ0901Row_.A_C1112 = 1;
          TEZ0901Row_.A_C1121 = 1;
          TEZ0901Row_.A_C1122 = 1;
          TEZ0901Row_.A_C1131 = 1;
          TEZ0901Row_.A_C1132 = 1;
          TEZ0901Row_.A_C1301 = 1;
          TEZ0901Row_.A_C1311 = 1;
          TEZ0901Row_.A_C1312 = 1;
          TEZ0901Row_.A_C1313 = 1;
          TEZ0901Row_.A_C1321 = 1;
          TEZ0901Row_.A_C1322 = 1;
          TEZ0901Row_.A_C1323 = 1;
          TEZ0901Row_.A_C1331 = 1;
          TEZ0901Row_.A_C1332 = 1;
          TEZ0901Row_.A_C1341 = 1;

          // Unlike the second and twelfth sheets, no per-entry detail rows are rebuilt here; the
          // sheet ends with these fields.
          TEZ0901Row_.C1101 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_101"].C : 0;
          TEZ0901Row_.C1102 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_102"].C : 0;
          TEZ0901Row_.C1103 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_103"].C : 0;
          TEZ0901Row_.C1104 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_104"].C : 0;
          TEZ0901Row_.C1111 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_111"].C : 0;
          TEZ0901Row_.C1112 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_112"].C : 0;
          TEZ0901Row_.C1121 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_121"].C : 0;
          TEZ0901Row_.C1122 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_122"].C : 0;
          TEZ0901Row_.C1131 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_131"].C : 0;
          TEZ0901Row_.C1132 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_132"].C : 0;
          TEZ0901Row_.C1301 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_301"].C : 0;
          TEZ0901Row_.C1311 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_311"].C : 0;
          TEZ0901Row_.C1312 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_312"].C : 0;
          TEZ0901Row_.C1313 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_313"].C : 0;
          TEZ0901Row_.C1321 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_321"].C : 0;
          TEZ0901Row_.C1322 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_322"].C : 0;
          TEZ0901Row_.C1323 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_323"].C : 0;
          TEZ0901Row_.C1331 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_331"].C : 0;
          TEZ0901Row_.C1332 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_332"].C : 0;
          TEZ0901Row_.C1341 = (KSOZK11Row_.C47 == 0) ? D["S084S0_T_1_2_341"].C : 0;
        }

      } catch (Exception e) {
        throw e;
      }
    }

    /// <summary>
    /// Fills the twelfth sheet (書面第１２表) like the second sheet, but with only one amount, C131, and
    /// one total, C201. Its detail rows use TEZ0912 and TEZ0913, with values from S085S01, S085A01
    /// and S085S02.
    /// </summary>
    private void RowCalculate_TEZ091(DataManager D, KSOZK11Row KSOZK11Row_, int C3_) {
      Object CountToObj;
      Decimal Koujyokei = 0;
      // The saved values for TEZ0913 rows reuse the TEZ0283 struct, which has the same three
      // fields.
      TEZ0283[] StrTEZ0913 = null;

      DataRow[] DataRows;
      KSOZK11Row KSOZK11Row2_;
      S085A01Row S085A01Row_;
      TEZ0911Row TEZ0911Row_;
      TEZ0912Row TEZ0912Row2_;
      S085S01Row S085S01Row_;

      try {
        // The sheet is found by C3 and S085S01 by the heir's C2. If either is missing, the sheet
        // is skipped.
        TEZ0911Row_ = CalculateCommon.IsTEZ0911Row(D, C3_);
        S085S01Row_ = CalculateCommon.IsS085S01Row(D, KSOZK11Row_.C2);
        if (TEZ0911Row_ == null || S085S01Row_ == null) { return; }

        TEZ0911Row_.C1 = KSOZK11Row_.C1;
        TEZ0911Row_.C11 = KSOZK11Row_.C11;

        // C62 covers C101 to C131, and C131 is the only amount split among heirs on this sheet.
        if (TEZ0911Row_.C62 == 1) {
          TEZ0911Row_.A_C101 = 2;
          TEZ0911Row_.A_C102 = 2;
          TEZ0911Row_.A_C103 = 2;
          TEZ0911Row_.A_C104 = 2;
          TEZ0911Row_.A_C111 = 2;
          TEZ0911Row_.A_C121 = 2;
          TEZ0911Row_.A_C122 = 2;
          TEZ0911Row_.A_C131 = 2;
        } else {
          TEZ0911Row_.A_C101 = 1;
          TEZ0911Row_.A_C102 = 1;
          TEZ0911Row_.A_C103 = 1;
          TEZ0911Row_.A_C104 = 1;
          TEZ0911Row_.A_C111 = 1;
          TEZ0911Row_.A_C121 = 1;
          TEZ0911Row_.A_C122 = 1;
          TEZ0911Row_.A_C131 = 1;

          TEZ0911Row_.C101 = S085S01Row_.C101;
          TEZ0911Row_.C102 = S085S01Row_.C102;
          TEZ0911Row_.C103 = S085S01Row_.C103;
          TEZ0911Row_.C104 = S085S01Row_.C104;
          TEZ0911Row_.C111 = S085S01Row_.C111;
          TEZ0911Row_.C121 = S085S01Row_.C121;
          TEZ0911Row_.C122 = S085S01Row_.C122;
          TEZ0911Row_.C131 = S085S01Row_.C131;
        }

        // Clearing TEZ0912 skips C115 and C116, which fits the single-amount layout here.
        itemClear_TEZ0XX2(D, "TEZ0912", TEZ0911Row_.C4);
        // Same heir selection as the other split sheets, filling TEZ0912 slots keyed by this
        // sheet's C4.
        DataRows = D.T.Tables["KSOZK11"].Select("C1<>0 AND F2=true", "C1");
        if (DataRows.Length == 0) {
          // With no selected heir, slot 1 takes the whole of C131, and its tax becomes the total.
          TEZ0912Row2_ = IsTEZ0912Row(D, TEZ0911Row_.C4, 1);
          TEZ0912Row2_.C113 = Utility.RoundDown(TEZ0911Row_.C131, 3);
          TEZ0912Row2_.C114 = SozokCommonCls.基となる税額一般(TEZ0912Row2_.C113, D["X_SOZOKUDAYyy"].I);
          Koujyokei = TEZ0912Row2_.C114;
        }
        else {
          for (int i = 0; i < DataRows.Length; i++) {
            KSOZK11Row2_ = DataRows[i] as KSOZK11Row;
            TEZ0912Row2_ = IsTEZ0912Row(D, TEZ0911Row_.C4, i + 1);
            TEZ0912Row2_.C102 = KSOZK11Row2_.C2;    // 2010.09.15 表題部の連携対応
            TEZ0912Row2_.C101 = KSOZK11Row2_.C1;    // 2010.09.15 表題部の連携対応
            TEZ0912Row2_.C103 = KSOZK11Row2_.C11;
            TEZ0912Row2_.C5 = i + 1;
            TEZ0912Row2_.C111 = KSOZK11Row2_.C30;
            TEZ0912Row2_.C112 = KSOZK11Row2_.C31;
            // Example: C131 of 9,000,000 with C111 of 2 and C112 of 3 gives 6,000,000 before
            // RoundDown. A C112 of 0 gives 0.
            TEZ0912Row2_.C113 = Utility.RoundDown((TEZ0912Row2_.C112 != 0) ? TEZ0911Row_.C131 * TEZ0912Row2_.C111 / TEZ0912Row2_.C112 : 0, 3);
            TEZ0912Row2_.C114 = SozokCommonCls.基となる税額一般(TEZ0912Row2_.C113, D["X_SOZOKUDAYyy"].I);
            Koujyokei += TEZ0912Row2_.C114;
          }
        }
        // Single total, rounded like the second sheet's C201.
        TEZ0911Row_.C201 = Utility.RoundDown(Koujyokei, 2);

        // The second C62 block covers C301 to C341 on this sheet, copied from S085S01.
        if (TEZ0911Row_.C62 == 1) {
          TEZ0911Row_.A_C301 = 2;
          TEZ0911Row_.A_C311 = 2;
          TEZ0911Row_.A_C312 = 2;
          TEZ0911Row_.A_C313 = 2;
          TEZ0911Row_.A_C331 = 2;
          TEZ0911Row_.A_C332 = 2;
          TEZ0911Row_.A_C341 = 2;
        } else {
          TEZ0911Row_.A_C301 = 1;
          TEZ0911Row_.A_C311 = 1;
          TEZ0911Row_.A_C312 = 1;
          TEZ0911Row_.A_C313 = 1;
          TEZ0911Row_.A_C331 = 1;
          TEZ0911Row_.A_C332 = 1;
          TEZ0911Row_.A_C341 = 1;

          TEZ0911Row_.C301 = S085S01Row_.C301;
          TEZ0911Row_.C311 = S085S01Row_.C311;
          TEZ0911Row_.C312 = S085S01Row_.C312;
          TEZ0911Row_.C313 = S085S01Row_.C313;
          TEZ0911Row_.C331 = S085S01Row_.C331;
          TEZ0911Row_.C332 = S085S01Row_.C332;
          TEZ0911Row_.C341 = S085S01Row_.C341;
        }

        // Saves C21, C101 and C1101 of this group's TEZ0913 rows and removes those rows before the
        // rebuild below.
        ItemClear_2(D, TEZ0911Row_.C4, ref StrTEZ0913);
        // Counts the S085A01 entries whose C11 equals the heir's C2.
        CountToObj = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", "C11=" + KSOZK11Row_.C2);
        // As on the second sheet, detail rows are rebuilt only when there are two or more entries;
        // otherwise the group stays empty after ItemClear_2.
        if ((CountToObj is DBNull) == false && (int)CountToObj >= 2) {
          foreach (DataRow DataRow in D.T.Tables["S085A01"].Select("C11=" + KSOZK11Row_.C2, "C20")) {
            S085A01Row_ = DataRow as S085A01Row;
            // Each entry yields one TEZ0913 row, in C20 order, with values restored or reloaded
            // according to the flags.
            Set_TEZ0913Row(D, TEZ0911Row_.C4, TEZ0911Row_.C61, TEZ0911Row_.C62, S085A01Row_, StrTEZ0913);
          }
        }

        // C350 to C362 follow C62 and are handled after the detail rows.
        if (TEZ0911Row_.C62 == 1) {
          TEZ0911Row_.A_C350 = 2;
          TEZ0911Row_.A_C351 = 2;
          TEZ0911Row_.A_C361 = 2;
          TEZ0911Row_.A_C362 = 2;
        } else {
          TEZ0911Row_.A_C350 = 1; TEZ0911Row_.C350 = S085S01Row_.C350;
          TEZ0911Row_.A_C351 = 1; TEZ0911Row_.C351 = S085S01Row_.C351;
          TEZ0911Row_.A_C361 = 1; TEZ0911Row_.C361 = S085S01Row_.C361;
          TEZ0911Row_.A_C362 = 1; TEZ0911Row_.C362 = S085S01Row_.C362;
        }

        // C61 covers C1101 to C1362 of this sheet.
        if (TEZ0911Row_.C61 == 1) {
          TEZ0911Row_.A_C1101 = 2;
          TEZ0911Row_.A_C1102 = 2;
          TEZ0911Row_.A_C1103 = 2;
          TEZ0911Row_.A_C1104 = 2;
          TEZ0911Row_.A_C1111 = 2;
          TEZ0911Row_.A_C1121 = 2;
          TEZ0911Row_.A_C1122 = 2;
          TEZ0911Row_.A_C1131 = 2;
          TEZ0911Row_.A_C1301 = 2;
          TEZ0911Row_.A_C1311 = 2;
          TEZ0911Row_.A_C1312 = 2;
          TEZ0911Row_.A_C1313 = 2;
          TEZ0911Row_.A_C1331 = 2;
          TEZ0911Row_.A_C1332 = 2;
          TEZ0911Row_.A_C1341 = 2;
          TEZ0911Row_.A_C1350 = 2;
          TEZ0911Row_.A_C1351 = 2;
          TEZ0911Row_.A_C1361 = 2;
          TEZ0911Row_.A_C1362 = 2;
        } else {
          TEZ0911Row_.A_C1101 = 1;
          TEZ0911Row_.A_C1102 = 1;
          TEZ0911Row_.A_C1103 = 1;
          TEZ0911Row_.A_C1104 = 1;
          TEZ0911Row_.A_C1111 = 1;
          TEZ0911Row_.A_C1121 = 1;
          TEZ0911Row_.A_C1122 = 1;
          TEZ0911Row_.A_C1131 = 1;
          TEZ0911Row_.A_C1301 = 1;
          TEZ0911Row_.A_C1311 = 1;
          TEZ0911Row_.A_C1312 = 1;
          TEZ0911Row_.A_C1313 = 1;
          TEZ0911Row_.A_C1331 = 1;
          TEZ0911Row_.A_C1332 = 1;
          TEZ0911Row_.A_C1341 = 1;
          TEZ0911Row_.A_C1350 = 1;
          TEZ0911Row_.A_C1351 = 1;
          TEZ0911Row_.A_C1361 = 1;
          TEZ0911Row_.A_C1362 = 1;

          TEZ0911Row_.C1101 = S085S01Row_.C1101;
          TEZ0911Row_.C1102 = S085S01Row_.C1102;
          TEZ0911Row_.C1103 = S085S01Row_.C1103;
          TEZ0911Row_.C1104 = S085S01Row_.C1104;
          TEZ0911Row_.C1111 = S085S01Row_.C1111;
          TEZ0911Row_.C1121 = S085S01Row_.C1121;
          TEZ0911Row_.C1122 = S085S01Row_.C1122;
          TEZ0911Row_.C1131 = S085S01Row_.C1131;
          TEZ0911Row_.C1301 = S085S01Row_.C1301;
          TEZ0911Row_.C1311 = S085S01Row_.C1311;
          TEZ0911Row_.C1312 = S085S01Row_.C1312;
          TEZ0911Row_.C1313 = S085S01Row_.C1313;
          TEZ0911Row_.C1331 = S085S01Row_.C1331;
          TEZ0911Row_.C1332 = S085S01Row_.C1332;
          TEZ0911Row_.C1341 = S085S01Row_.C1341;
          TEZ0911Row_.C1350 = S085S01Row_.C1350;
          TEZ0911Row_.C1351 = S085S01Row_.C1351;
          TEZ0911Row_.C1361 = S085S01Row_.C1361;
          TEZ0911Row_.C1362 = S085S01Row_.C1362;
        }
      } catch (Exception e) {
        throw e;
      }
    }

    /// <summary>
    /// Copies C21, C101 and C1101 of every TEZ0283 row for C4_ into the array, then deletes those
    /// rows. The array grows by one element per row, copying as it goes. It stays null when there
    /// are no rows. Errors are swallowed.
    /// </summary>
    private void ItemClear(DataManager D, int C4_, ref TEZ0283[] StrTEZ0283_) {
      DataRow[] DataRows;
      TEZ0283Row Row;

      try {
        // Rows are matched by the group key C4 alone, and the saved entries follow the order
        // Select returns them in.
        foreach (DataRow Row2 in D.T.Tables["TEZ0283"].Select("C4=" + C4_)) {
          Row = Row2 as TEZ0283Row;
          // The first matching row creates a one-element array, so the array stays null when no
          // row matches.
          if (StrTEZ0283_ == null) {
            StrTEZ0283_ = new TEZ0283[1];
          } else {
            // The receiver is evaluated before the argument, so the old array is copied into the
            // new one, which is one element longer, from index 0. For example, a length-2 array
            // becomes length 3 with the old entries at 0 and 1.
            StrTEZ0283_.CopyTo(StrTEZ0283_ = new TEZ0283[StrTEZ0283_.Length + 1], 0);
          }
          // A new struct fills the new last slot with the row's C21, C101 and C1101.
          StrTEZ0283_[StrTEZ0283_.Length - 1] = new TEZ0283();
          StrTEZ0283_[StrTEZ0283_.Length - 1].C21 = Row.C21;
          StrTEZ0283_[StrTEZ0283_.Length - 1].C101 = Row.C101;
          StrTEZ0283_[StrTEZ0283_.Length - 1].C1101 = Row.C1101;
        }
        // Deletion runs only after every row has been saved and uses the same C4 filter. If saving
        // throws partway, this call is skipped and the old rows stay.
        CalculateDefault.DeleteInitDBRows(D, "TEZ0283", "C4=" + C4_);
      }
      catch {
      }
    }

    /// <summary>
    /// Same save-and-delete step as ItemClear, for the TEZ0913 rows of group C4_. The values go
    /// into the TEZ0283 struct, which Set_TEZ0913Row later searches by C21. Errors are swallowed,
    /// and the array stays null when no row matches.
    /// </summary>
    private void ItemClear_2(DataManager D, int C4_, ref TEZ0283[] StrTEZ0913_) {
      DataRow[] DataRows;
      TEZ0913Row Row;

      try {
        foreach (DataRow Row2 in D.T.Tables["TEZ0913"].Select("C4=" + C4_)) {
          Row = Row2 as TEZ0913Row;
          if (StrTEZ0913_ == null) {
            StrTEZ0913_ = new TEZ0283[1];
          }
          else {
            // Grows the array by one element in the same way as ItemClear.
            StrTEZ0913_.CopyTo(StrTEZ0913_ = new TEZ0283[StrTEZ0913_.Length + 1], 0);
          }
          StrTEZ0913_[StrTEZ0913_.Length - 1] = new TEZ0283();
          StrTEZ0913_[StrTEZ0913_.Length - 1].C21 = Row.C21;
          StrTEZ0913_[StrTEZ0913_.Length - 1].C101 = Row.C101;
          StrTEZ0913_[StrTEZ0913_.Length - 1].C1101 = Row.C1101;
        }
        // Runs only after every row is saved, so a failure while saving leaves the old rows in
        // place.
        CalculateDefault.DeleteInitDBRows(D, "TEZ0913", "C4=" + C4_);
      } catch {
      }
    }

    /// <summary>
    /// Returns the saved entry whose C21 matches. When none matches, or the array is null, it
    /// returns a default struct with C21 equal to 0, which callers treat as nothing saved. The
    /// resulting exception is swallowed.
    /// </summary>
    private TEZ0283 SearchTEZ0283(int C21_, TEZ0283[] StrTEZ0283_) {
      bool flg = false;
      TEZ0283 StrTEZ0283;

      // The default struct has C21 equal to 0, and callers get it back when nothing matches.
      StrTEZ0283 = new TEZ0283();
      try {
        foreach (TEZ0283 StrTEZ0283_2 in StrTEZ0283_) {
          // The first entry with a matching C21 wins; later duplicates are ignored because the
          // loop breaks right after.
          if (StrTEZ0283_2.C21 == C21_) {
            StrTEZ0283 = StrTEZ0283_2;
            flg = true;
          }
          if (flg) {
            break;
          }
        }
      } catch {
      }
      // An entry saved with C21 equal to 0 looks the same as no match, so callers treat it as
      // unsaved.
      return StrTEZ0283;
    }

    /// <summary>
    /// Returns the TEZ0282 row for the pair (C4_, C5_), creating and adding it when it is missing.
    /// Returns null only if an error is swallowed.
    /// </summary>
    private TEZ0282Row IsTEZ0282Row(DataManager D, int C4_, int C5_) {
      Object CountToObj;
      DataRow[] Rows;
      TEZ0282Row TEZ0282Row_;

      TEZ0282Row_ = null;
      try {
        // Rows are keyed by the pair C4 and C5, and the first match is used if several exist.
        Rows = D.T.Tables["TEZ0282"].Select("C4= " + C4_ + " AND C5=" + C5_);
        if (Rows.Length != 0) {
          TEZ0282Row_ = Rows[0] as TEZ0282Row;
        } else {
          // A missing slot is created with only VIEWIDX, C4 and C5 set.
          TEZ0282Row_ = D.T.Tables["TEZ0282"].NewRow() as TEZ0282Row;
          CountToObj = D.T.Tables["TEZ0282"].Compute("MAX(VIEWIDX)", null);
          // VIEWIDX is one more than the table's current maximum, or 1 for an empty table. With a
          // maximum of 40, the new row gets 41.
          TEZ0282Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
          TEZ0282Row_.C4 = C4_;
          TEZ0282Row_.C5 = C5_;
          // Adding the row at once makes it count in the next MAX(VIEWIDX), so rows created in a
          // loop get distinct numbers.
          D.T.Tables["TEZ0282"].Rows.Add(TEZ0282Row_);
        }
      } catch {
      }
      return TEZ0282Row_;
    }

    /// <summary>
    /// Same find-or-create lookup as IsTEZ0282Row, for the TEZ0902 slots of the eleventh sheet.
    /// </summary>
    private TEZ0902Row IsTEZ0902Row(DataManager D, int C4_, int C5_) {
      Object CountToObj;
      DataRow[] Rows;
      TEZ0902Row TEZ0902Row_;

      TEZ0902Row_ = null;
      try {
        Rows = D.T.Tables["TEZ0902"].Select("C4= " + C4_ + " AND C5=" + C5_);
        if (Rows.Length != 0) {
          TEZ0902Row_ = Rows[0] as TEZ0902Row;
        } else {
          TEZ0902Row_ = D.T.Tables["TEZ0902"].NewRow() as TEZ0902Row;
          CountToObj = D.T.Tables["TEZ0902"].Compute("MAX(VIEWIDX)", null);
          TEZ0902Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
          TEZ0902Row_.C4 = C4_;
          TEZ0902Row_.C5 = C5_;
          D.T.Tables["TEZ0902"].Rows.Add(TEZ0902Row_);
        }
      } catch {
      }
      return TEZ0902Row_;
    }

    /// <summary>
    /// Same find-or-create lookup as IsTEZ0282Row, for the TEZ0912 slots of the twelfth sheet.
    /// </summary>
    private TEZ0912Row IsTEZ0912Row(DataManager D, int C4_, int C5_) {
      Object CountToObj;
      DataRow[] Rows;
      TEZ0912Row TEZ0912Row_;

      TEZ0912Row_ = null;
      try {
        Rows = D.T.Tables["TEZ0912"].Select("C4= " + C4_ + " AND C5=" + C5_);
        if (Rows.Length != 0) {
          TEZ0912Row_ = Rows[0] as TEZ0912Row;
        } else {
          TEZ0912Row_ = D.T.Tables["TEZ0912"].NewRow() as TEZ0912Row;
          CountToObj = D.T.Tables["TEZ0912"].Compute("MAX(VIEWIDX)", null);
          TEZ0912Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
          TEZ0912Row_.C4 = C4_;
          TEZ0912Row_.C5 = C5_;
          D.T.Tables["TEZ0912"].Rows.Add(TEZ0912Row_);
        }
      } catch {
      }
      return TEZ0912Row_;
    }

    /// <summary>
    /// Returns the first S082S02 row whose C21 matches, or null when none matches or the select
    /// fails. Nothing is created.
    /// </summary>
    private S082S02Row IsS082S02Row(DataManager D, int C21_) {
      DataRow[] DataRows;
      S082S02Row S082S02Row_;

      S082S02Row_ = null;
      try {
        DataRows = D.T.Tables["S082S02"].Select("C21=" + C21_);
        if (DataRows.Length != 0) { S082S02Row_ = DataRows[0] as S082S02Row; }
      } catch {
      }
      return S082S02Row_;
    }

    /// <summary>
    /// Returns the first S085S02 row whose C21 matches, or null. Set_TEZ0913Row uses it the way
    /// Set_TEZ0283Row uses IsS082S02Row.
    /// </summary>
    private S085S02Row IsS085S02Row(DataManager D, int C21_) {
      DataRow[] DataRows;
      S085S02Row S085S02Row_;

      S085S02Row_ = null;
      try {
        DataRows = D.T.Tables["S085S02"].Select("C21=" + C21_);
        if (DataRows.Length != 0) { S085S02Row_ = DataRows[0] as S085S02Row; }
      } catch {
      }
      return S085S02Row_;
    }

    /// <summary>
    /// Adds one rebuilt TEZ0283 row for a S082A01 entry. Under a flag equal to 1, the value saved
    /// before the rebuild is restored; otherwise the value is reloaded from S082S02, or set to 0
    /// when there is no S082S02 row.
    /// </summary>
    private void Set_TEZ0283Row(DataManager D, int C4_, Byte C61_, Byte C62_, S082A01Row S082A01Row_, TEZ0283[] TEZ0283_) {
      Object CountToObj;
      TEZ0283 StrTEZ0283;
      S082S02Row S082S02Row_;
      TEZ0283Row TEZ0283Row_;

      StrTEZ0283 = new TEZ0283();
      S082S02Row_ = null;
      TEZ0283Row_ = null;
      try {
        // The new row stays detached until the Add at the end.
        TEZ0283Row_ = D.T.Tables["TEZ0283"].NewRow() as TEZ0283Row;
        CountToObj = D.T.Tables["TEZ0283"].Compute("MAX(VIEWIDX)", null);
        // VIEWIDX is computed only from rows already in the table, so each call sees the row added
        // by the previous call.
        TEZ0283Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
        TEZ0283Row_.C4 = C4_;
        // C20, C21 and C22 come from the S082A01 entry. C21 is the key used to find both the saved
        // values and the S082S02 row.
        TEZ0283Row_.C20 = S082A01Row_.C20;
        TEZ0283Row_.C21 = S082A01Row_.C21;
        TEZ0283Row_.C22 = S082A01Row_.C22;
        StrTEZ0283 = SearchTEZ0283(TEZ0283Row_.C21, TEZ0283_);     // 未分割財産
        S082S02Row_ = IsS082S02Row(D, TEZ0283Row_.C21);
        if (C62_ == 1) {
          // Example: if the saved entry for C21 5 held a C101 of 1,200, that value is restored.
          // With no saved entry, C101 keeps the new row's default value.
          if (StrTEZ0283.C21 != 0) {
            TEZ0283Row_.C101 = StrTEZ0283.C101;
          }
          TEZ0283Row_.A_C101 = 2;
        } else {
          TEZ0283Row_.A_C101 = 1;
          // When unlocked, the value comes from S082S02, and 0 is used when no row has this C21.
          TEZ0283Row_.C101 = (S082S02Row_ != null) ? S082S02Row_.C101 : 0;
        }
        // C61 decides C1101 independently of how C62 decided C101.
        if (C61_ == 1) {
          if (StrTEZ0283.C21 != 0) {
            TEZ0283Row_.C1101 = StrTEZ0283.C1101;
          }
          TEZ0283Row_.A_C1101 = 2;
        } else {
          TEZ0283Row_.A_C1101 = 1;
          TEZ0283Row_.C1101 = (S082S02Row_ != null) ? S082S02Row_.C1101 : 0;
        }
        // The row is added only after all its fields are set. If anything throws before this
        // point, the entry is silently dropped.
        D.T.Tables["TEZ0283"].Rows.Add(TEZ0283Row_);
      } catch {
      }
    }

    /// <summary>
    /// Same as Set_TEZ0283Row, for the twelfth sheet: one TEZ0913 row per S085A01 entry. Under a
    /// flag of 1 the saved value is restored; otherwise it is reloaded from S085S02, or 0 is used.
    /// A failure before the Add drops the entry without notice.
    /// </summary>
    private void Set_TEZ0913Row(DataManager D, int C4_, Byte C61_, Byte C62_, S085A01Row S085A01Row_, TEZ0283[] TEZ0913_) {
      Object CountToObj;
      TEZ0283 StrTEZ0913;
      S085S02Row S085S02Row_;
      TEZ0913Row TEZ0913Row_;

      StrTEZ0913 = new TEZ0283();
      S085S02Row_ = null;
      TEZ0913Row_ = null;
      try {
        TEZ0913Row_ = D.T.Tables["TEZ0913"].NewRow() as TEZ0913Row;
        CountToObj = D.T.Tables["TEZ0913"].Compute("MAX(VIEWIDX)", null);
        TEZ0913Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
        TEZ0913Row_.C4 = C4_;
        TEZ0913Row_.C20 = S085A01Row_.C20;
        TEZ0913Row_.C21 = S085A01Row_.C21;
        TEZ0913Row_.C22 = S085A01Row_.C22;
        StrTEZ0913 = SearchTEZ0283(TEZ0913Row_.C21, TEZ0913_);     // 未分割財産
        S085S02Row_ = IsS085S02Row(D, TEZ0913Row_.C21);
        if (C62_ == 1) {
          if (StrTEZ0913.C21 != 0) {
            TEZ0913Row_.C101 = StrTEZ0913.C101;
          }
          TEZ0913Row_.A_C101 = 2;
        }
        else {
          TEZ0913Row_.A_C101 = 1;
          TEZ0913Row_.C101 = (S085S02Row_ != null) ? S085S02Row_.C101 : 0;
        }
        if (C61_ == 1) {
          if (StrTEZ0913.C21 != 0) {
            TEZ0913Row_.C1101 = StrTEZ0913.C1101;
          }
          TEZ0913Row_.A_C1101 = 2;
        }
        else {
          TEZ0913Row_.A_C1101 = 1;
          TEZ0913Row_.C1101 = (S085S02Row_ != null) ? S085S02Row_.C1101 : 0;
        }
        D.T.Tables["TEZ0913"].Rows.Add(TEZ0913Row_);
      } catch {
      }
    }

    #endregion

    #region "規定値登録処理"

    /// <summary>
    /// Makes sure every heir with a nonzero C1 in KSOZK11 has a full set of sheet rows, keyed by
    /// C2. It runs DeleteUserMeisai first so rows for heirs that no longer exist are removed before
    /// new ones are added. Any exception here is swallowed, so a partial set of rows can remain and
    /// later lookups just return null and skip that heir.
    /// </summary>
    private void CreateDefault(DataManager D) {
      Object CountToObj;
      String Str = String.Empty;
      DataRow Row;
      KSOZK11Row KSOZK11Row_;
      TEZ02K1Row TEZ02K1Row_;
      TEZ0201Row TEZ0201Row_;
      TEZ0211Row TEZ0211Row_;
      TEZ0221Row TEZ0221Row_;
      TEZ0281Row TEZ0281Row_;
      TEZ0901Row TEZ0901Row_;
      TEZ0911Row TEZ0911Row_;
      DataRow[] TEZ0282Rows;

      try {
        // Sheets of heirs who are gone are removed first. An exception in DeleteUserMeisai is
        // rethrown there and swallowed here, so no new rows are added in that case.
        DeleteUserMeisai(D);

        // Only heirs with a nonzero C1 get sheets. DeleteUserMeisai uses the same filter, so the
        // two steps agree on which heirs exist.
        foreach (DataRow DataRow in D.T.Tables["KSOZK11"].Select("C1<>0")) {
          KSOZK11Row_ = DataRow as KSOZK11Row;
          // An existing TEZ02K1 row for this C2 means the heir's sheets already exist. They are
          // left as they are, so values entered earlier survive a recalculation.
          TEZ02K1Row_ = CalculateCommon.IsTEZ02K1Row(D, KSOZK11Row_.C2);
          if (TEZ02K1Row_ == null) {
            // TEZ02K1Rowを作成
            TEZ02K1Row_ = D.T.Tables["TEZ02K1"].NewRow() as TEZ02K1Row;
            CountToObj = D.T.Tables["TEZ02K1"].Compute("MAX(VIEWIDX)", null);
            TEZ02K1Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            TEZ02K1Row_.C1 = KSOZK11Row_.C1;
            TEZ02K1Row_.C2 = KSOZK11Row_.C2;
            // C3 is the per-heir sheet key shared by TEZ0201, TEZ0211, TEZ0221, TEZ0281, TEZ0901
            // and TEZ0911. It is taken as one more than the current maximum, so it keeps growing
            // and is not reused from the rows just added.
            CountToObj = D.T.Tables["TEZ02K1"].Compute("MAX(C3)", null);
            TEZ02K1Row_.C3 = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            TEZ02K1Row_.C11 = KSOZK11Row_.C11;
            // The summary row is added before MAX(C3) is read for the next heir, so each new heir
            // in this loop gets the next C3.
            D.T.Tables["TEZ02K1"].Rows.Add(TEZ02K1Row_);

            // TEZ0201Rowを作成
            TEZ0201Row_ = D.T.Tables["TEZ0201"].NewRow() as TEZ0201Row;
            CountToObj = D.T.Tables["TEZ0201"].Compute("MAX(VIEWIDX)", null);
            TEZ0201Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            // The main sheet carries C1, C2 and the shared C3, and RowCalculate_TEZ020 finds it by
            // that C3.
            TEZ0201Row_.C1 = TEZ02K1Row_.C1;
            TEZ0201Row_.C2 = TEZ02K1Row_.C2;
            TEZ0201Row_.C3 = TEZ02K1Row_.C3;
            D.T.Tables["TEZ0201"].Rows.Add(TEZ0201Row_);

            // TEZ0211Rowを作成
            TEZ0211Row_ = D.T.Tables["TEZ0211"].NewRow() as TEZ0211Row;
            CountToObj = D.T.Tables["TEZ0211"].Compute("MAX(VIEWIDX)", null);
            TEZ0211Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            TEZ0211Row_.C1 = TEZ02K1Row_.C1;
            TEZ0211Row_.C2 = TEZ02K1Row_.C2;
            TEZ0211Row_.C3 = TEZ02K1Row_.C3;
            TEZ0211Row_.C11 = TEZ02K1Row_.C11;
            D.T.Tables["TEZ0211"].Rows.Add(TEZ0211Row_);

            // TEZ0221Rowを作成
            TEZ0221Row_ = D.T.Tables["TEZ0221"].NewRow() as TEZ0221Row;
            CountToObj = D.T.Tables["TEZ0221"].Compute("MAX(VIEWIDX)", null);
            TEZ0221Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            TEZ0221Row_.C1 = TEZ02K1Row_.C1;
            TEZ0221Row_.C2 = TEZ02K1Row_.C2;
            TEZ0221Row_.C3 = TEZ02K1Row_.C3;
            TEZ0221Row_.C11 = TEZ02K1Row_.C11;
            D.T.Tables["TEZ0221"].Rows.Add(TEZ0221Row_);

            // TEZ0281Rowを作成
            TEZ0281Row_ = D.T.Tables["TEZ0281"].NewRow() as TEZ0281Row;
            CountToObj = D.T.Tables["TEZ0281"].Compute("MAX(VIEWIDX)", null);
            TEZ0281Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            TEZ0281Row_.C1 = TEZ02K1Row_.C1;
            TEZ0281Row_.C2 = TEZ02K1Row_.C2;
            TEZ0281Row_.C3 = TEZ02K1Row_.C3;
            // C4 links TEZ0281 to its detail rows in TEZ0282 and TEZ0283. It is numbered within
            // TEZ0281 only, separately from the C4 counters of TEZ0901 and TEZ0911.
            CountToObj = D.T.Tables["TEZ0281"].Compute("MAX(C4)", null);
            TEZ0281Row_.C4 = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            // TEZ02K1 records each child group key: C4 for this sheet here, and C5 and C6 further
            // down for the eleventh and twelfth sheets.
            TEZ02K1Row_.C4 = TEZ0281Row_.C4;
            TEZ0281Row_.C11 = TEZ02K1Row_.C11;
            D.T.Tables["TEZ0281"].Rows.Add(TEZ0281Row_);

            // TEZ0282Rowを作成
            for (int i = 0; i < 15; i++) {
              // Fifteen blank slots, with C5 from 1 to 15, are made in advance for the split. If
              // there are more heirs later, IsTEZ0282Row adds further slots.
              Row = D.T.Tables["TEZ0282"].NewRow();
              CountToObj = D.T.Tables["TEZ0282"].Compute("MAX(VIEWIDX)", null);
              // Each slot reads MAX(VIEWIDX) after the previous slot was added, so the slots get
              // consecutive numbers.
              Row["VIEWIDX"] = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
              Row["C4"] = TEZ0281Row_.C4;
              Row["C5"] = i + 1;
              D.T.Tables["TEZ0282"].Rows.Add(Row);
            }

            // TEZ0901Rowを作成
            TEZ0901Row_ = D.T.Tables["TEZ0901"].NewRow() as TEZ0901Row;
            CountToObj = D.T.Tables["TEZ0901"].Compute("MAX(VIEWIDX)", null);
            TEZ0901Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            TEZ0901Row_.C1 = TEZ02K1Row_.C1;
            TEZ0901Row_.C2 = TEZ02K1Row_.C2;
            TEZ0901Row_.C3 = TEZ02K1Row_.C3;
            // TEZ0901 keeps its own C4 counter; its TEZ0902 detail rows below are keyed with it.
            CountToObj = D.T.Tables["TEZ0901"].Compute("MAX(C4)", null);
            TEZ0901Row_.C4 = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            // Stored in TEZ02K1 as C5.
            TEZ02K1Row_.C5 = TEZ0901Row_.C4;
            TEZ0901Row_.C11 = TEZ02K1Row_.C11;
            D.T.Tables["TEZ0901"].Rows.Add(TEZ0901Row_);

            // TEZ0902Rowを作成
            for (int i = 0; i < 15; i++) {
              // Fifteen TEZ0902 slots are made in advance in the same way.
              Row = D.T.Tables["TEZ0902"].NewRow();
              CountToObj = D.T.Tables["TEZ0902"].Compute("MAX(VIEWIDX)", null);
              Row["VIEWIDX"] = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
              Row["C4"] = TEZ0901Row_.C4;
              Row["C5"] = i + 1;
              D.T.Tables["TEZ0902"].Rows.Add(Row);
            }

            // TEZ0911Rowを作成
            TEZ0911Row_ = D.T.Tables["TEZ0911"].NewRow() as TEZ0911Row;
            CountToObj = D.T.Tables["TEZ0911"].Compute("MAX(VIEWIDX)", null);
            TEZ0911Row_.VIEWIDX = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            TEZ0911Row_.C1 = TEZ02K1Row_.C1;
            TEZ0911Row_.C2 = TEZ02K1Row_.C2;
            TEZ0911Row_.C3 = TEZ02K1Row_.C3;
            // TEZ0911 also numbers its C4 on its own counter.
            CountToObj = D.T.Tables["TEZ0911"].Compute("MAX(C4)", null);
            TEZ0911Row_.C4 = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
            // Stored in TEZ02K1 as C6.
            TEZ02K1Row_.C6 = TEZ0911Row_.C4;
            TEZ0911Row_.C11 = TEZ02K1Row_.C11;
            D.T.Tables["TEZ0911"].Rows.Add(TEZ0911Row_);

            // TEZ0912Rowを作成
            for (int i = 0; i < 15; i++) {
              // Fifteen TEZ0912 slots are made here. No TEZ0283 or TEZ0913 rows are made here;
              // those are created during the sheet calculations.
              Row = D.T.Tables["TEZ0912"].NewRow();
              CountToObj = D.T.Tables["TEZ0912"].Compute("MAX(VIEWIDX)", null);
              Row["VIEWIDX"] = ((CountToObj is DBNull) ? 1 : (int)CountToObj + 1);
              Row["C4"] = TEZ0911Row_.C4;
              Row["C5"] = i + 1;
              D.T.Tables["TEZ0912"].Rows.Add(Row);
            }
          }
        }

      } catch {
      }
    }

    /// <summary>
    /// Removes TEZ02K1 rows, and every sheet and detail row hanging off them, whose C2 no longer
    /// matches any heir in KSOZK11 with a nonzero C1. Child rows go first, found by C3 and then by
    /// each parent's C4, so no detail row is left pointing at a deleted parent.
    /// </summary>
    private void DeleteUserMeisai(DataManager D) {
      String Str = String.Empty;
      KSOZK11Row KSOZK11Row_;
      TEZ02K1Row TEZ02K1Row_;
      TEZ0281Row TEZ0281Row_;
      TEZ0901Row TEZ0901Row_;
      TEZ0911Row TEZ0911Row_;
      DataRow[] DataRows;
      DataRow[] Rows;
      DataRow[] Rows2;

      try {
        // 対象データの取得
        foreach (DataRow DataRow in D.T.Tables["KSOZK11"].Select("C1<>0")) {
          KSOZK11Row_ = DataRow as KSOZK11Row;
          // Builds a filter such as "C2<>3 AND C2<>7" that keeps only TEZ02K1 rows for heirs who
          // are gone. With no heirs the filter stays empty, and Select then returns every row, so
          // all sheets are deleted.
          Str += ((Str == String.Empty) ? "C2<>" + KSOZK11Row_.C2 : " AND C2<>" + KSOZK11Row_.C2);
        }

        // 不要な行を削除
        foreach (DataRow DataRow in D.T.Tables["TEZ02K1"].Select(Str)) {
          // Each stale summary row's C3 finds its sheets. Select returns an array, so removing
          // rows inside the loop does not disturb the iteration.
          TEZ02K1Row_ = DataRow as TEZ02K1Row;

          // TEZ0201Rowを削除
          DataRows = D.T.Tables["TEZ0201"].Select("C3=" + TEZ02K1Row_.C3);
          for (int i = 0; i < DataRows.Length; i++) {
            // DataRowCollection.Remove takes the row out of the table at once rather than marking
            // it deleted.
            D.T.Tables["TEZ0201"].Rows.Remove(DataRows[i]);
          }

          // TEZ0211Rowを削除
          DataRows = D.T.Tables["TEZ0211"].Select("C3=" + TEZ02K1Row_.C3);
          for (int i = 0; i < DataRows.Length; i++) {
            D.T.Tables["TEZ0211"].Rows.Remove(DataRows[i]);
          }

          // TEZ0221Rowを削除
          DataRows = D.T.Tables["TEZ0221"].Select("C3=" + TEZ02K1Row_.C3);
          for (int i = 0; i < DataRows.Length; i++) {
            D.T.Tables["TEZ0221"].Rows.Remove(DataRows[i]);
          }

          // TEZ0281Rowを削除
          DataRows = D.T.Tables["TEZ0281"].Select("C3=" + TEZ02K1Row_.C3);
          for (int i = 0; i < DataRows.Length; i++) {
            TEZ0281Row_ = DataRows[i] as TEZ0281Row;
            // Before the second sheet is removed, its TEZ0282 slots and TEZ0283 detail rows are
            // removed by the sheet's C4.
            Rows = D.T.Tables["TEZ0282"].Select("C4=" + TEZ0281Row_.C4);
            for (int j = 0; j < Rows.Length; j++) {
              D.T.Tables["TEZ0282"].Rows.Remove(Rows[j]);
            }
            Rows = D.T.Tables["TEZ0283"].Select("C4=" + TEZ0281Row_.C4);
            for (int j = 0; j < Rows.Length; j++) {
              D.T.Tables["TEZ0283"].Rows.Remove(Rows[j]);
            }
            D.T.Tables["TEZ0281"].Rows.Remove(TEZ0281Row_);
          }

          // TEZ0901Rowを削除
          DataRows = D.T.Tables["TEZ0901"].Select("C3=" + TEZ02K1Row_.C3);
          for (int i = 0; i < DataRows.Length; i++) {
            TEZ0901Row_ = DataRows[i] as TEZ0901Row;
            // The eleventh sheet has only TEZ0902 slots to remove.
            Rows = D.T.Tables["TEZ0902"].Select("C4=" + TEZ0901Row_.C4);
            for (int j = 0; j < Rows.Length; j++) {
              D.T.Tables["TEZ0902"].Rows.Remove(Rows[j]);
            }
            D.T.Tables["TEZ0901"].Rows.Remove(TEZ0901Row_);
          }

          // TEZ0911Rowを削除
          DataRows = D.T.Tables["TEZ0911"].Select("C3=" + TEZ02K1Row_.C3);
          for (int i = 0; i < DataRows.Length; i++) {
            TEZ0911Row_ = DataRows[i] as TEZ0911Row;
            // The twelfth sheet has both TEZ0912 slots and TEZ0913 detail rows under its C4.
            Rows = D.T.Tables["TEZ0912"].Select("C4=" + TEZ0911Row_.C4);
            for (int j = 0; j < Rows.Length; j++) {
              D.T.Tables["TEZ0912"].Rows.Remove(Rows[j]);
            }
            Rows2 = D.T.Tables["TEZ0913"].Select("C4=" + TEZ0911Row_.C4);
            for (int j = 0; j < Rows2.Length; j++) {
              D.T.Tables["TEZ0913"].Rows.Remove(Rows2[j]);
            }
            D.T.Tables["TEZ0911"].Rows.Remove(TEZ0911Row_);
          }
          
          // The summary row goes last, after every sheet found through its C3.
          D.T.Tables["TEZ02K1"].Rows.Remove(TEZ02K1Row_);
        }
      } catch (Exception e) {
        throw e;
      }
    }
    
    #endregion
    
    #region "計算クラス共通構造体定義"

    /// <summary>
    /// Holds the values of a detail row saved before it is deleted and rebuilt, matched again by
    /// C21.
    /// </summary>
    private struct TEZ0283 {
      /// <summary>
      /// Key used by SearchTEZ0283; 0 means no saved entry.
      /// </summary>
      public int C21;
      /// <summary>
      /// Saved C101, restored when C62 is 1.
      /// </summary>
      public decimal C101;
      /// <summary>
      /// Saved C1101, restored when C61 is 1.
      /// </summary>
      public decimal C1101;
    }

    #endregion
  }
}
