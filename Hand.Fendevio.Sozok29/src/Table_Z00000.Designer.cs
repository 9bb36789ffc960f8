using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 贈与税の申告 (受贈者ごと) の画面のデザイナの部分。
    /// タブ 0～5 (KSA010・KSA011・KSA020・KSA030 (特定贈与者あり)・KSA030 (なし)・TEA065) に、表ごとの明細の一覧を置きます。
    /// 一覧のセルは "表ID_D_n_列" で、表示する行は画面 (Table_Z00000.cs) が受贈者 (C2) で選びます。
    /// </summary>
    public partial class Table_Z00000
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.rowList1 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList2 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList3 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList4 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList5 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList7 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList6 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList9 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList8 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.rowList10 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.laTextBox1 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox2 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox3 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox4 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox5 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox6 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox7 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox8 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox9 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox10 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laComboBox1 = new Hand.Fendevio.Lambda.Controls.laComboBox();
            this.laComboBox2 = new Hand.Fendevio.Lambda.Controls.laComboBox();
            this.laComboBox3 = new Hand.Fendevio.Lambda.Controls.laComboBox();
            this.laComboBox4 = new Hand.Fendevio.Lambda.Controls.laComboBox();
            this.laComboBox5 = new Hand.Fendevio.Lambda.Controls.laComboBox();
            this.laComboBox6 = new Hand.Fendevio.Lambda.Controls.laComboBox();
            this.laCheckBox1 = new Hand.Fendevio.Lambda.Controls.laCheckBox();
            this.laCheckBox2 = new Hand.Fendevio.Lambda.Controls.laCheckBox();
            this.laCheckBox3 = new Hand.Fendevio.Lambda.Controls.laCheckBox();
            this.laCheckBox4 = new Hand.Fendevio.Lambda.Controls.laCheckBox();
            this.laRadioGroup1 = new Hand.Fendevio.Lambda.Controls.laRadioGroup();
            this.laRadioGroup2 = new Hand.Fendevio.Lambda.Controls.laRadioGroup();
            this.laRadioGroup3 = new Hand.Fendevio.Lambda.Controls.laRadioGroup();
            this.laRadioButton1 = new Hand.Fendevio.Lambda.Controls.laRadioButton();
            this.laRadioButton2 = new Hand.Fendevio.Lambda.Controls.laRadioButton();
            this.laRadioButton3 = new Hand.Fendevio.Lambda.Controls.laRadioButton();
            this.laRadioButton4 = new Hand.Fendevio.Lambda.Controls.laRadioButton();
            this.laRadioButton5 = new Hand.Fendevio.Lambda.Controls.laRadioButton();
            this.laRadioButton6 = new Hand.Fendevio.Lambda.Controls.laRadioButton();
            this.laButton1 = new Hand.Fendevio.Lambda.Controls.laButton();
            this.laButton2 = new Hand.Fendevio.Lambda.Controls.laButton();
            this.laButton3 = new Hand.Fendevio.Lambda.Controls.laButton();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rowList1 (KSA0101)
            // 
            this.rowList1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList1.DesignRowCount = 1;
            this.rowList1.FooterHeight = 0;
            this.rowList1.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList1.HeaderHeight = 21;
            this.rowList1.HeaderFixedCells.Add(new FixedCell("番号", new Rectangle(0, 0, 60, 20)));
            this.rowList1.HeaderFixedCells.Add(new FixedCell("受贈者", new Rectangle(60, 0, 60, 20)));
            this.rowList1.MeisaiCells.Add(new Cell("KSA010_D_1_C1", new Rectangle(0, 0, 60, 20), CellType.Text));
            this.rowList1.MeisaiCells.Add(new Cell("KSA010_D_1_C2", new Rectangle(60, 0, 60, 20), CellType.Text));
            this.rowList1.Location = new System.Drawing.Point(8, 40);
            this.rowList1.Name = "rowList1";
            this.rowList1.Size = new System.Drawing.Size(139, 60);
            this.rowList1.TabIndex = 0;
            this.ultraTabPageControl1.Controls.Add(this.rowList1);
            // 
            // rowList2 (KSA0102)
            // 
            this.rowList2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList2.DesignRowCount = 6;
            this.rowList2.FooterHeight = 0;
            this.rowList2.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList2.HeaderHeight = 21;
            this.rowList2.HeaderFixedCells.Add(new FixedCell("順", new Rectangle(0, 0, 50, 20)));
            this.rowList2.HeaderFixedCells.Add(new FixedCell("C101", new Rectangle(50, 0, 130, 20)));
            this.rowList2.HeaderFixedCells.Add(new FixedCell("C110", new Rectangle(180, 0, 200, 20)));
            this.rowList2.HeaderFixedCells.Add(new FixedCell("コード", new Rectangle(380, 0, 80, 20)));
            this.rowList2.MeisaiCells.Add(new Cell("KSA010_D_2_C5", new Rectangle(0, 0, 50, 20), CellType.Text));
            this.rowList2.MeisaiCells.Add(new Cell("KSA010_D_2_C101", new Rectangle(50, 0, 130, 20), CellType.Text));
            this.rowList2.MeisaiCells.Add(new Cell("KSA010_D_2_C110", new Rectangle(180, 0, 200, 20), CellType.Text));
            this.rowList2.MeisaiCells.Add(new Cell("KSA010_D_2_C500", new Rectangle(380, 0, 80, 20), CellType.Text));
            this.rowList2.Location = new System.Drawing.Point(8, 110);
            this.rowList2.Name = "rowList2";
            this.rowList2.Size = new System.Drawing.Size(479, 160);
            this.rowList2.TabIndex = 1;
            this.ultraTabPageControl1.Controls.Add(this.rowList2);
            // 
            // rowList3 (KSA0111)
            // 
            this.rowList3.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList3.DesignRowCount = 1;
            this.rowList3.FooterHeight = 0;
            this.rowList3.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList3.HeaderHeight = 21;
            this.rowList3.HeaderFixedCells.Add(new FixedCell("C41", new Rectangle(0, 0, 60, 20)));
            this.rowList3.HeaderFixedCells.Add(new FixedCell("C190", new Rectangle(60, 0, 110, 20)));
            this.rowList3.HeaderFixedCells.Add(new FixedCell("C290", new Rectangle(170, 0, 110, 20)));
            this.rowList3.HeaderFixedCells.Add(new FixedCell("C302", new Rectangle(280, 0, 110, 20)));
            this.rowList3.HeaderFixedCells.Add(new FixedCell("C401", new Rectangle(390, 0, 110, 20)));
            this.rowList3.HeaderFixedCells.Add(new FixedCell("C402", new Rectangle(500, 0, 110, 20)));
            this.rowList3.MeisaiCells.Add(new Cell("KSA011_D_1_C41", new Rectangle(0, 0, 60, 20), CellType.Text));
            this.rowList3.MeisaiCells.Add(new Cell("KSA011_D_1_C190", new Rectangle(60, 0, 110, 20), CellType.Text));
            this.rowList3.MeisaiCells.Add(new Cell("KSA011_D_1_C290", new Rectangle(170, 0, 110, 20), CellType.Text));
            this.rowList3.MeisaiCells.Add(new Cell("KSA011_D_1_C302", new Rectangle(280, 0, 110, 20), CellType.Text));
            this.rowList3.MeisaiCells.Add(new Cell("KSA011_D_1_C401", new Rectangle(390, 0, 110, 20), CellType.Text));
            this.rowList3.MeisaiCells.Add(new Cell("KSA011_D_1_C402", new Rectangle(500, 0, 110, 20), CellType.Text));
            this.rowList3.Location = new System.Drawing.Point(8, 8);
            this.rowList3.Name = "rowList3";
            this.rowList3.Size = new System.Drawing.Size(629, 60);
            this.rowList3.TabIndex = 2;
            this.ultraTabPageControl2.Controls.Add(this.rowList3);
            // 
            // rowList4 (KSA0201)
            // 
            this.rowList4.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList4.DesignRowCount = 1;
            this.rowList4.FooterHeight = 0;
            this.rowList4.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList4.HeaderHeight = 21;
            this.rowList4.HeaderFixedCells.Add(new FixedCell("C31", new Rectangle(0, 0, 110, 20)));
            this.rowList4.HeaderFixedCells.Add(new FixedCell("各人の算出税額", new Rectangle(110, 0, 130, 20)));
            this.rowList4.HeaderFixedCells.Add(new FixedCell("精算課税分の贈与税額控除", new Rectangle(240, 0, 160, 20)));
            this.rowList4.MeisaiCells.Add(new Cell("KSA020_D_1_C31", new Rectangle(0, 0, 110, 20), CellType.Text));
            this.rowList4.MeisaiCells.Add(new Cell("KSA020_D_1_C101", new Rectangle(110, 0, 130, 20), CellType.Text));
            this.rowList4.MeisaiCells.Add(new Cell("KSA020_D_1_C201", new Rectangle(240, 0, 160, 20), CellType.Text));
            this.rowList4.Location = new System.Drawing.Point(8, 40);
            this.rowList4.Name = "rowList4";
            this.rowList4.Size = new System.Drawing.Size(419, 60);
            this.rowList4.TabIndex = 3;
            this.ultraTabPageControl3.Controls.Add(this.rowList4);
            // 
            // rowList5 (KSA0202)
            // 
            this.rowList5.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList5.DesignRowCount = 8;
            this.rowList5.FooterHeight = 0;
            this.rowList5.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList5.HeaderHeight = 21;
            this.rowList5.HeaderFixedCells.Add(new FixedCell("順", new Rectangle(0, 0, 50, 20)));
            this.rowList5.HeaderFixedCells.Add(new FixedCell("修正前", new Rectangle(50, 0, 200, 20)));
            this.rowList5.HeaderFixedCells.Add(new FixedCell("コード", new Rectangle(250, 0, 80, 20)));
            this.rowList5.MeisaiCells.Add(new Cell("KSA020_D_2_C5", new Rectangle(0, 0, 50, 20), CellType.Text));
            this.rowList5.MeisaiCells.Add(new Cell("KSA020_D_2_C110", new Rectangle(50, 0, 200, 20), CellType.Text));
            this.rowList5.MeisaiCells.Add(new Cell("KSA020_D_2_C500", new Rectangle(250, 0, 80, 20), CellType.Text));
            this.rowList5.Location = new System.Drawing.Point(8, 110);
            this.rowList5.Name = "rowList5";
            this.rowList5.Size = new System.Drawing.Size(349, 200);
            this.rowList5.TabIndex = 4;
            this.ultraTabPageControl3.Controls.Add(this.rowList5);
            // 
            // rowList7 (KSA0302)
            // 
            this.rowList7.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList7.DesignRowCount = 8;
            this.rowList7.FooterHeight = 0;
            this.rowList7.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList7.HeaderHeight = 21;
            this.rowList7.HeaderFixedCells.Add(new FixedCell("C4", new Rectangle(0, 0, 60, 20)));
            this.rowList7.HeaderFixedCells.Add(new FixedCell("C101", new Rectangle(60, 0, 130, 20)));
            this.rowList7.MeisaiCells.Add(new Cell("KSA030_D_2_C4", new Rectangle(0, 0, 60, 20), CellType.Text));
            this.rowList7.MeisaiCells.Add(new Cell("KSA030_D_2_C101", new Rectangle(60, 0, 130, 20), CellType.Text));
            this.rowList7.Location = new System.Drawing.Point(8, 110);
            this.rowList7.Name = "rowList7";
            this.rowList7.Size = new System.Drawing.Size(209, 200);
            this.rowList7.TabIndex = 5;
            this.ultraTabPageControl4.Controls.Add(this.rowList7);
            // 
            // rowList6 (KSA0301)
            // 
            this.rowList6.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList6.DesignRowCount = 1;
            this.rowList6.FooterHeight = 0;
            this.rowList6.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList6.HeaderHeight = 21;
            this.rowList6.HeaderFixedCells.Add(new FixedCell("C101", new Rectangle(0, 0, 130, 20)));
            this.rowList6.HeaderFixedCells.Add(new FixedCell("C111", new Rectangle(130, 0, 130, 20)));
            this.rowList6.HeaderFixedCells.Add(new FixedCell("C201", new Rectangle(260, 0, 130, 20)));
            this.rowList6.MeisaiCells.Add(new Cell("KSA030_D_1_C101", new Rectangle(0, 0, 130, 20), CellType.Text));
            this.rowList6.MeisaiCells.Add(new Cell("KSA030_D_1_C111", new Rectangle(130, 0, 130, 20), CellType.Text));
            this.rowList6.MeisaiCells.Add(new Cell("KSA030_D_1_C201", new Rectangle(260, 0, 130, 20), CellType.Text));
            this.rowList6.Location = new System.Drawing.Point(8, 8);
            this.rowList6.Name = "rowList6";
            this.rowList6.Size = new System.Drawing.Size(409, 60);
            this.rowList6.TabIndex = 6;
            this.ultraTabPageControl4.Controls.Add(this.rowList6);
            // 
            // rowList9 (TEA0651)
            // 
            this.rowList9.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList9.DesignRowCount = 1;
            this.rowList9.FooterHeight = 0;
            this.rowList9.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList9.HeaderHeight = 21;
            this.rowList9.HeaderFixedCells.Add(new FixedCell("C103", new Rectangle(0, 0, 200, 20)));
            this.rowList9.HeaderFixedCells.Add(new FixedCell("C153", new Rectangle(200, 0, 80, 20)));
            this.rowList9.HeaderFixedCells.Add(new FixedCell("C154", new Rectangle(280, 0, 80, 20)));
            this.rowList9.HeaderFixedCells.Add(new FixedCell("C205", new Rectangle(360, 0, 80, 20)));
            this.rowList9.HeaderFixedCells.Add(new FixedCell("C215", new Rectangle(440, 0, 80, 20)));
            this.rowList9.MeisaiCells.Add(new Cell("TEA065_D_1_C103", new Rectangle(0, 0, 200, 20), CellType.Text));
            this.rowList9.MeisaiCells.Add(new Cell("TEA065_D_1_C153", new Rectangle(200, 0, 80, 20), CellType.Text));
            this.rowList9.MeisaiCells.Add(new Cell("TEA065_D_1_C154", new Rectangle(280, 0, 80, 20), CellType.Text));
            this.rowList9.MeisaiCells.Add(new Cell("TEA065_D_1_C205", new Rectangle(360, 0, 80, 20), CellType.Text));
            this.rowList9.MeisaiCells.Add(new Cell("TEA065_D_1_C215", new Rectangle(440, 0, 80, 20), CellType.Text));
            this.rowList9.Location = new System.Drawing.Point(8, 8);
            this.rowList9.Name = "rowList9";
            this.rowList9.Size = new System.Drawing.Size(539, 60);
            this.rowList9.TabIndex = 7;
            this.ultraTabPageControl5.Controls.Add(this.rowList9);
            // 
            // rowList8 (KSA0301)
            // 
            this.rowList8.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList8.DesignRowCount = 1;
            this.rowList8.FooterHeight = 0;
            this.rowList8.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList8.HeaderHeight = 21;
            this.rowList8.HeaderFixedCells.Add(new FixedCell("C101", new Rectangle(0, 0, 130, 20)));
            this.rowList8.HeaderFixedCells.Add(new FixedCell("C111", new Rectangle(130, 0, 130, 20)));
            this.rowList8.HeaderFixedCells.Add(new FixedCell("C201", new Rectangle(260, 0, 130, 20)));
            this.rowList8.MeisaiCells.Add(new Cell("KSA030_D_1_C101", new Rectangle(0, 0, 130, 20), CellType.Text));
            this.rowList8.MeisaiCells.Add(new Cell("KSA030_D_1_C111", new Rectangle(130, 0, 130, 20), CellType.Text));
            this.rowList8.MeisaiCells.Add(new Cell("KSA030_D_1_C201", new Rectangle(260, 0, 130, 20), CellType.Text));
            this.rowList8.Location = new System.Drawing.Point(8, 8);
            this.rowList8.Name = "rowList8";
            this.rowList8.Size = new System.Drawing.Size(409, 60);
            this.rowList8.TabIndex = 8;
            this.ultraTabPageControl6.Controls.Add(this.rowList8);
            // 
            // rowList10 (KSA0103)
            // 
            this.rowList10.BackColor = System.Drawing.SystemColors.ControlDark;
            this.rowList10.DesignRowCount = 6;
            this.rowList10.FooterHeight = 0;
            this.rowList10.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.Nomal;
            this.rowList10.HeaderHeight = 21;
            this.rowList10.HeaderFixedCells.Add(new FixedCell("順", new Rectangle(0, 0, 50, 20)));
            this.rowList10.HeaderFixedCells.Add(new FixedCell("C105", new Rectangle(50, 0, 200, 20)));
            this.rowList10.HeaderFixedCells.Add(new FixedCell("C129", new Rectangle(250, 0, 130, 20)));
            this.rowList10.HeaderFixedCells.Add(new FixedCell("コード", new Rectangle(380, 0, 80, 20)));
            this.rowList10.MeisaiCells.Add(new Cell("KSA010_D_3_C5", new Rectangle(0, 0, 50, 20), CellType.Text));
            this.rowList10.MeisaiCells.Add(new Cell("KSA010_D_3_C105", new Rectangle(50, 0, 200, 20), CellType.Text));
            this.rowList10.MeisaiCells.Add(new Cell("KSA010_D_3_C129", new Rectangle(250, 0, 130, 20), CellType.Text));
            this.rowList10.MeisaiCells.Add(new Cell("KSA010_D_3_C500", new Rectangle(380, 0, 80, 20), CellType.Text));
            this.rowList10.Location = new System.Drawing.Point(8, 290);
            this.rowList10.Name = "rowList10";
            this.rowList10.Size = new System.Drawing.Size(479, 160);
            this.rowList10.TabIndex = 9;
            this.ultraTabPageControl1.Controls.Add(this.rowList10);
            // 
            // laButton1
            // 
            this.laButton1.Location = new System.Drawing.Point(8, 8);
            this.laButton1.Name = "laButton1";
            this.laButton1.Size = new System.Drawing.Size(140, 28);
            this.laButton1.TabIndex = 10;
            this.laButton1.Text = "受贈者の入力";
            this.ultraTabPageControl1.Controls.Add(this.laButton1);
            // 
            // laButton3
            // 
            this.laButton3.Location = new System.Drawing.Point(8, 8);
            this.laButton3.Name = "laButton3";
            this.laButton3.Size = new System.Drawing.Size(140, 28);
            this.laButton3.TabIndex = 11;
            this.laButton3.Text = "特定贈与者の入力";
            this.ultraTabPageControl3.Controls.Add(this.laButton3);
            // 
            // laButton2
            // 
            this.laButton2.Location = new System.Drawing.Point(8, 80);
            this.laButton2.Name = "laButton2";
            this.laButton2.Size = new System.Drawing.Size(140, 28);
            this.laButton2.TabIndex = 12;
            this.laButton2.Text = "特定贈与者の入力";
            this.ultraTabPageControl6.Controls.Add(this.laButton2);
            // 
            // label1, comboBox1 (KSA020 の特定贈与者)
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(160, 13);
            this.label1.Name = "label1";
            this.label1.Text = "特定贈与者";
            this.ultraTabPageControl3.Controls.Add(this.label1);
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(240, 9);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(240, 21);
            this.comboBox1.TabIndex = 13;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.ultraTabPageControl3.Controls.Add(this.comboBox1);
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Location = new System.Drawing.Point(8, 80);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(240, 21);
            this.comboBox2.TabIndex = 14;
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            this.ultraTabPageControl4.Controls.Add(this.comboBox2);
            // 
            // 明細の編集部品 (セルが名前で指定しないものは、一覧が用意する部品を使うので隠れます)
            // 
            this.laTextBox1.Name = "laTextBox1";
            this.laTextBox1.Visible = false;
            this.Controls.Add(this.laTextBox1);
            this.laTextBox2.Name = "laTextBox2";
            this.laTextBox2.Visible = false;
            this.Controls.Add(this.laTextBox2);
            this.laTextBox3.Name = "laTextBox3";
            this.laTextBox3.Visible = false;
            this.Controls.Add(this.laTextBox3);
            this.laTextBox4.Name = "laTextBox4";
            this.laTextBox4.Visible = false;
            this.Controls.Add(this.laTextBox4);
            this.laTextBox5.Name = "laTextBox5";
            this.laTextBox5.Visible = false;
            this.Controls.Add(this.laTextBox5);
            this.laTextBox6.Name = "laTextBox6";
            this.laTextBox6.Visible = false;
            this.Controls.Add(this.laTextBox6);
            this.laTextBox7.Name = "laTextBox7";
            this.laTextBox7.Visible = false;
            this.Controls.Add(this.laTextBox7);
            this.laTextBox8.Name = "laTextBox8";
            this.laTextBox8.Visible = false;
            this.Controls.Add(this.laTextBox8);
            this.laTextBox9.Name = "laTextBox9";
            this.laTextBox9.Visible = false;
            this.Controls.Add(this.laTextBox9);
            this.laTextBox10.Name = "laTextBox10";
            this.laTextBox10.Visible = false;
            this.Controls.Add(this.laTextBox10);
            this.laComboBox1.Name = "laComboBox1";
            this.laComboBox1.Visible = false;
            this.Controls.Add(this.laComboBox1);
            this.laComboBox2.Name = "laComboBox2";
            this.laComboBox2.Visible = false;
            this.Controls.Add(this.laComboBox2);
            this.laComboBox3.Name = "laComboBox3";
            this.laComboBox3.Visible = false;
            this.Controls.Add(this.laComboBox3);
            this.laComboBox4.Name = "laComboBox4";
            this.laComboBox4.Visible = false;
            this.Controls.Add(this.laComboBox4);
            this.laComboBox5.Name = "laComboBox5";
            this.laComboBox5.Visible = false;
            this.Controls.Add(this.laComboBox5);
            this.laComboBox6.Name = "laComboBox6";
            this.laComboBox6.Visible = false;
            this.Controls.Add(this.laComboBox6);
            this.laCheckBox1.Name = "laCheckBox1";
            this.laCheckBox1.Visible = false;
            this.Controls.Add(this.laCheckBox1);
            this.laCheckBox2.Name = "laCheckBox2";
            this.laCheckBox2.Visible = false;
            this.Controls.Add(this.laCheckBox2);
            this.laCheckBox3.Name = "laCheckBox3";
            this.laCheckBox3.Visible = false;
            this.Controls.Add(this.laCheckBox3);
            this.laCheckBox4.Name = "laCheckBox4";
            this.laCheckBox4.Visible = false;
            this.Controls.Add(this.laCheckBox4);
            this.laRadioGroup1.Name = "laRadioGroup1";
            this.laRadioGroup1.Visible = false;
            this.Controls.Add(this.laRadioGroup1);
            this.laRadioGroup2.Name = "laRadioGroup2";
            this.laRadioGroup2.Visible = false;
            this.Controls.Add(this.laRadioGroup2);
            this.laRadioGroup3.Name = "laRadioGroup3";
            this.laRadioGroup3.Visible = false;
            this.Controls.Add(this.laRadioGroup3);
            this.laRadioButton1.Name = "laRadioButton1";
            this.laRadioGroup1.Controls.Add(this.laRadioButton1);
            this.laRadioButton2.Name = "laRadioButton2";
            this.laRadioGroup1.Controls.Add(this.laRadioButton2);
            this.laRadioButton3.Name = "laRadioButton3";
            this.laRadioGroup2.Controls.Add(this.laRadioButton3);
            this.laRadioButton4.Name = "laRadioButton4";
            this.laRadioGroup2.Controls.Add(this.laRadioButton4);
            this.laRadioButton5.Name = "laRadioButton5";
            this.laRadioGroup3.Controls.Add(this.laRadioButton5);
            this.laRadioButton6.Name = "laRadioButton6";
            this.laRadioGroup3.Controls.Add(this.laRadioButton6);
            // 
            // ultraTabControl1
            // 
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.AutoScroll = true;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "KSA010 申告書";
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.AutoScroll = true;
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "KSA011";
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.AutoScroll = true;
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "KSA020 特定贈与者ごと";
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.AutoScroll = true;
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "KSA030 修正申告書付表";
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.AutoScroll = true;
            ultraTab5.TabPage = this.ultraTabPageControl6;
            ultraTab5.Text = "KSA030 修正申告書付表";
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.AutoScroll = true;
            ultraTab6.TabPage = this.ultraTabPageControl5;
            ultraTab6.Text = "TEA065";
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl4);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl6);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl5);
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.Size = new System.Drawing.Size(760, 560);
            this.ultraTabControl1.TabIndex = 0;
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] { ultraTab1, ultraTab2, ultraTab3, ultraTab4, ultraTab5, ultraTab6 });
            this.ultraTabControl1.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabControl1_SelectedTabChanged);
            this.ultraTabControl1.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.ultraTabControl1_ControlAdded);
            // 
            // Table_Z00000
            // 
            this.ClientSize = new System.Drawing.Size(760, 560);
            this.Controls.Add(this.ultraTabControl1);
            this.Name = "Table_Z00000";
            this.Text = "贈与税の申告書";
            this.Shown += new System.EventHandler(this.Table_Z00000_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
