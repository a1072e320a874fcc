namespace Caldafen.Application
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Caldafen.Image;

    public partial class Image2Calculator : Form
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeComponents();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // The keypad: 6 columns of 48x30 buttons, 52x34 apart.
        private static void PlaceKey(Button btn, string text, int column, int row, int columns, EventHandler click)
        {
            btn.Text = text;
            btn.Location = new Point(8 + column * 52, 240 + row * 34);
            btn.Size = new Size(columns * 52 - 4, 30);
            btn.Click += click;
        }

        private static ToolStripMenuItem MakeItem(ToolStripMenuItem itm, string name, string text, EventHandler click)
        {
            itm.Name = name;
            itm.Text = text;
            if (click != null)
            {
                itm.Click += click;
            }
            return itm;
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.tipImage2Calculator = new ToolTip(this.components);
            this.mnuMainMenu = new MenuStrip();
            this.itmFile = new ToolStripMenuItem();
            this.itmLoadExpression = new ToolStripMenuItem();
            this.itmSaveExpression = new ToolStripMenuItem();
            this.sepSaveExpression = new ToolStripSeparator();
            this.itmLoadLeftImage = new ToolStripMenuItem();
            this.itmLoadRightImage = new ToolStripMenuItem();
            this.itmSaveAnswerImage = new ToolStripMenuItem();
            this.itmSaveRGBCompositionImage = new ToolStripMenuItem();
            this.sepSaveRgbComposition = new ToolStripSeparator();
            this.itmExit = new ToolStripMenuItem();
            this.itmHelp = new ToolStripMenuItem();
            this.itmViewHelp = new ToolStripMenuItem();
            this.itmAboutVersion = new ToolStripMenuItem();
            this.mnuExpression = new ContextMenuStrip(this.components);
            this.itmCut = new ToolStripMenuItem();
            this.itmCopy = new ToolStripMenuItem();
            this.itmPaste = new ToolStripMenuItem();
            this.sepPaste = new ToolStripSeparator();
            this.itmSaveExpressionShortcut = new ToolStripMenuItem();
            this.mnuAnswer = new ContextMenuStrip(this.components);
            this.itmSetROfRGBComposition = new ToolStripMenuItem();
            this.itmSetGOfRGBComposition = new ToolStripMenuItem();
            this.itmSetBOfRGBComposition = new ToolStripMenuItem();
            this.itmSaveAnswerShortcut = new ToolStripMenuItem();
            this.mnuRgbComposition = new ContextMenuStrip(this.components);
            this.itmClearR = new ToolStripMenuItem();
            this.itmClearG = new ToolStripMenuItem();
            this.itmClearB = new ToolStripMenuItem();
            this.itmSaveRGBCompositionShortcut = new ToolStripMenuItem();
            this.stsStatusBar = new StatusStrip();
            this.lblImageInfo = new ToolStripStatusLabel();
            this.splMain = new SplitContainer();
            this.splImage = new SplitContainer();
            this.txtExpression = new TextBox();
            this.txtAnswer = new TextBox();
            this.lblVariable = new Label();
            this.btnV1 = new Button();
            this.btnV2 = new Button();
            this.btnV3 = new Button();
            this.txtV1 = new TextBox();
            this.txtV2 = new TextBox();
            this.txtV3 = new TextBox();
            this.lblImage = new Label();
            this.btnL = new Button();
            this.btnR = new Button();
            this.grpColorSelection = new GroupBox();
            this.rdoR = new RadioButton();
            this.rdoG = new RadioButton();
            this.rdoB = new RadioButton();
            this.rdoMax = new RadioButton();
            this.rdoRadian = new RadioButton();
            this.rdoDegree = new RadioButton();
            this.chkInverse = new CheckBox();
            this.btnSin = new Button();
            this.btnCos = new Button();
            this.btnTan = new Button();
            this.btnLog = new Button();
            this.btnLn = new Button();
            this.btnSqrt = new Button();
            this.btnPow = new Button();
            this.btnExp = new Button();
            this.btnLeftParenthesis = new Button();
            this.btnRightParenthesis = new Button();
            this.btnPi = new Button();
            this.btnDivide = new Button();
            this.btnMultiply = new Button();
            this.btnMinus = new Button();
            this.btnPlus = new Button();
            this.btnDot = new Button();
            this.btn0 = new Button();
            this.btn1 = new Button();
            this.btn2 = new Button();
            this.btn3 = new Button();
            this.btn4 = new Button();
            this.btn5 = new Button();
            this.btn6 = new Button();
            this.btn7 = new Button();
            this.btn8 = new Button();
            this.btn9 = new Button();
            this.btnAc = new Button();
            this.btnExec = new Button();
            this.btnExit = new Button();
            this.prgProgress = new ProgressBar();
            this.imbL = new ImageBox();
            this.imbR = new ImageBox();
            this.tabAnswer = new TabControl();
            this.tpgAnswer = new TabPage();
            this.imbAnswer = new ImageBox();
            this.lutAnswerBar = new LutBar();
            this.tpgRgbComposition = new TabPage();
            this.imbRgbComposition = new ImageBox();
            this.mnuMainMenu.SuspendLayout();
            this.stsStatusBar.SuspendLayout();
            this.splMain.Panel1.SuspendLayout();
            this.splMain.Panel2.SuspendLayout();
            this.splMain.SuspendLayout();
            this.splImage.Panel1.SuspendLayout();
            this.splImage.Panel2.SuspendLayout();
            this.splImage.SuspendLayout();
            this.grpColorSelection.SuspendLayout();
            this.tabAnswer.SuspendLayout();
            this.tpgAnswer.SuspendLayout();
            this.tpgRgbComposition.SuspendLayout();
            this.SuspendLayout();
            //
            // mnuMainMenu
            //
            this.mnuMainMenu.Items.AddRange(new ToolStripItem[] { this.itmFile, this.itmHelp });
            this.mnuMainMenu.Name = "mnuMainMenu";
            MakeItem(this.itmFile, "itmFile", "&File", null).DropDownItems.AddRange(new ToolStripItem[] {
                MakeItem(this.itmLoadExpression, "itmLoadExpression", "&Load Expression...", this.itmLoadExpression_Click),
                MakeItem(this.itmSaveExpression, "itmSaveExpression", "&Save Expression...", this.itmSaveExpression_Click),
                this.sepSaveExpression,
                MakeItem(this.itmLoadLeftImage, "itmLoadLeftImage", "Load &Left Image...", this.itmLoadLeftImage_Click),
                MakeItem(this.itmLoadRightImage, "itmLoadRightImage", "Load &Right Image...", this.itmLoadRightImage_Click),
                MakeItem(this.itmSaveAnswerImage, "itmSaveAnswerImage", "Save &Answer Image...", this.itmSaveAnswerImage_Click),
                MakeItem(this.itmSaveRGBCompositionImage, "itmSaveRGBCompositionImage", "Save RGB &Composition Image...", this.itmSaveRGBCompositionImage_Click),
                this.sepSaveRgbComposition,
                MakeItem(this.itmExit, "itmExit", "E&xit", this.itmExit_Click)});
            this.itmFile.DropDownOpening += new EventHandler(this.itmFile_DropDownOpening);
            MakeItem(this.itmHelp, "itmHelp", "&Help", null).DropDownItems.AddRange(new ToolStripItem[] {
                MakeItem(this.itmViewHelp, "itmViewHelp", "&View Help", this.itmViewHelp_Click),
                MakeItem(this.itmAboutVersion, "itmAboutVersion", "&About Version...", this.itmAboutVersion_Click)});
            //
            // mnuExpression, mnuAnswer, mnuRgbComposition
            //
            this.mnuExpression.Name = "mnuExpression";
            this.mnuExpression.Items.AddRange(new ToolStripItem[] {
                MakeItem(this.itmCut, "itmCut", "Cu&t", this.itmCut_Click),
                MakeItem(this.itmCopy, "itmCopy", "&Copy", this.itmCopy_Click),
                MakeItem(this.itmPaste, "itmPaste", "&Paste", this.itmPaste_Click),
                this.sepPaste,
                MakeItem(this.itmSaveExpressionShortcut, "itmSaveExpressionShortcut", "&Save Expression...", this.itmSaveExpression_Click)});
            this.mnuExpression.Opening += new CancelEventHandler(this.mnuExpression_Opening);
            this.mnuAnswer.Name = "mnuAnswer";
            this.mnuAnswer.Items.AddRange(new ToolStripItem[] {
                MakeItem(this.itmSetROfRGBComposition, "itmSetROfRGBComposition", "Set &R of RGB Composition", this.itmSetROfRGBComposition_Click),
                MakeItem(this.itmSetGOfRGBComposition, "itmSetGOfRGBComposition", "Set &G of RGB Composition", this.itmSetGOfRGBComposition_Click),
                MakeItem(this.itmSetBOfRGBComposition, "itmSetBOfRGBComposition", "Set &B of RGB Composition", this.itmSetBOfRGBComposition_Click),
                MakeItem(this.itmSaveAnswerShortcut, "itmSaveAnswerShortcut", "&Save Answer Image...", this.itmSaveAnswerImage_Click)});
            this.mnuAnswer.Opening += new CancelEventHandler(this.mnuAnswer_Opening);
            this.mnuRgbComposition.Name = "mnuRgbComposition";
            this.mnuRgbComposition.Items.AddRange(new ToolStripItem[] {
                MakeItem(this.itmClearR, "itmClearR", "Clear &R", this.itmClearR_Click),
                MakeItem(this.itmClearG, "itmClearG", "Clear &G", this.itmClearG_Click),
                MakeItem(this.itmClearB, "itmClearB", "Clear &B", this.itmClearB_Click),
                MakeItem(this.itmSaveRGBCompositionShortcut, "itmSaveRGBCompositionShortcut", "&Save RGB Composition Image...", this.itmSaveRGBCompositionImage_Click)});
            this.mnuRgbComposition.Opening += new CancelEventHandler(this.mnuRgbComposition_Opening);
            //
            // stsStatusBar
            //
            this.stsStatusBar.Name = "stsStatusBar";
            this.stsStatusBar.Items.Add(this.lblImageInfo);
            this.lblImageInfo.Name = "lblImageInfo";
            //
            // splMain: the calculator on the left, the images on the right
            //
            this.splMain.Dock = DockStyle.Fill;
            this.splMain.FixedPanel = FixedPanel.Panel1;
            this.splMain.Name = "splMain";
            this.splMain.Size = new Size(900, 514);
            this.splMain.SplitterDistance = 330;
            this.splMain.Panel1.Controls.AddRange(new Control[] {
                this.txtExpression, this.txtAnswer,
                this.lblVariable, this.btnV1, this.txtV1, this.btnV2, this.txtV2, this.btnV3, this.txtV3,
                this.lblImage, this.btnL, this.btnR, this.grpColorSelection,
                this.rdoRadian, this.rdoDegree, this.chkInverse,
                this.btnSin, this.btnCos, this.btnTan, this.btnLog, this.btnLn, this.btnSqrt,
                this.btn7, this.btn8, this.btn9, this.btnDivide, this.btnPow, this.btnExp,
                this.btn4, this.btn5, this.btn6, this.btnMultiply, this.btnLeftParenthesis, this.btnRightParenthesis,
                this.btn1, this.btn2, this.btn3, this.btnMinus, this.btnPi, this.btnAc,
                this.btn0, this.btnDot, this.btnPlus, this.btnExec, this.btnExit,
                this.prgProgress});
            this.splMain.Panel2.Controls.Add(this.splImage);
            //
            // the expression, the answer and the variables
            //
            this.txtExpression.Location = new Point(8, 8);
            this.txtExpression.Multiline = true;
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.ScrollBars = ScrollBars.Vertical;
            this.txtExpression.Size = new Size(312, 70);
            this.txtExpression.DragDrop += new DragEventHandler(this.txtExpression_DragDrop);
            this.txtExpression.DragEnter += new DragEventHandler(this.txtExpression_DragEnter);
            this.txtExpression.KeyDown += new KeyEventHandler(this.txtExpression_KeyDown);
            this.txtAnswer.Location = new Point(8, 84);
            this.txtAnswer.Name = "txtAnswer";
            this.txtAnswer.ReadOnly = true;
            this.txtAnswer.Size = new Size(312, 20);
            this.lblVariable.AutoSize = true;
            this.lblVariable.Location = new Point(8, 112);
            this.lblVariable.Name = "lblVariable";
            this.lblVariable.Text = "Variable";
            this.btnV1.SetBounds(8, 130, 40, 24);
            this.btnV1.Text = "v1";
            this.btnV1.Click += new EventHandler(this.btnV1_Click);
            this.txtV1.SetBounds(50, 132, 54, 20);
            this.txtV1.KeyDown += new KeyEventHandler(this.txtV1_KeyDown);
            this.btnV2.SetBounds(112, 130, 40, 24);
            this.btnV2.Text = "v2";
            this.btnV2.Click += new EventHandler(this.btnV2_Click);
            this.txtV2.SetBounds(154, 132, 54, 20);
            this.txtV2.KeyDown += new KeyEventHandler(this.txtV2_KeyDown);
            this.btnV3.SetBounds(216, 130, 40, 24);
            this.btnV3.Text = "v3";
            this.btnV3.Click += new EventHandler(this.btnV3_Click);
            this.txtV3.SetBounds(258, 132, 54, 20);
            this.txtV3.KeyDown += new KeyEventHandler(this.txtV3_KeyDown);
            this.txtV1.Name = "txtV1";
            this.txtV2.Name = "txtV2";
            this.txtV3.Name = "txtV3";
            //
            // the image planes
            //
            this.lblImage.AutoSize = true;
            this.lblImage.Location = new Point(8, 160);
            this.lblImage.Name = "lblImage";
            this.lblImage.Text = "Image";
            this.btnL.SetBounds(8, 178, 40, 24);
            this.btnL.Text = "L";
            this.btnL.Click += new EventHandler(this.btnL_Click);
            this.btnR.SetBounds(52, 178, 40, 24);
            this.btnR.Text = "R";
            this.btnR.Click += new EventHandler(this.btnR_Click);
            this.grpColorSelection.Controls.AddRange(new Control[] { this.rdoR, this.rdoG, this.rdoB, this.rdoMax });
            this.grpColorSelection.Location = new Point(100, 158);
            this.grpColorSelection.Name = "grpColorSelection";
            this.grpColorSelection.Size = new Size(220, 46);
            this.grpColorSelection.Text = "Color";
            this.rdoR.SetBounds(8, 18, 46, 20);
            this.rdoR.Checked = true;
            this.rdoR.Text = "R";
            this.rdoR.Click += new EventHandler(this.rdoR_Click);
            this.rdoG.SetBounds(58, 18, 46, 20);
            this.rdoG.Text = "G";
            this.rdoG.Click += new EventHandler(this.rdoG_Click);
            this.rdoB.SetBounds(108, 18, 46, 20);
            this.rdoB.Text = "B";
            this.rdoB.Click += new EventHandler(this.rdoB_Click);
            this.rdoMax.SetBounds(158, 18, 56, 20);
            this.rdoMax.Text = "Max";
            this.rdoMax.Click += new EventHandler(this.rdoMax_Click);
            //
            // angle mode and the inverse functions
            //
            this.rdoRadian.SetBounds(8, 210, 80, 22);
            this.rdoRadian.Checked = true;
            this.rdoRadian.Text = "Radian";
            this.rdoRadian.Click += new EventHandler(this.rdoRadian_Click);
            this.rdoDegree.SetBounds(92, 210, 80, 22);
            this.rdoDegree.Text = "Degree";
            this.rdoDegree.Click += new EventHandler(this.rdoDegree_Click);
            this.chkInverse.SetBounds(200, 210, 100, 22);
            this.chkInverse.Text = "Inverse";
            this.chkInverse.CheckedChanged += new EventHandler(this.chkInverse_CheckedChanged);
            //
            // the keypad
            //
            PlaceKey(this.btnSin, "sin", 0, 0, 1, this.btnSin_Click);
            PlaceKey(this.btnCos, "cos", 1, 0, 1, this.btnCos_Click);
            PlaceKey(this.btnTan, "tan", 2, 0, 1, this.btnTan_Click);
            PlaceKey(this.btnLog, "log", 3, 0, 1, this.btnLog_Click);
            PlaceKey(this.btnLn, "ln", 4, 0, 1, this.btnLn_Click);
            PlaceKey(this.btnSqrt, "sqrt", 5, 0, 1, this.btnSqrt_Click);
            PlaceKey(this.btn7, "7", 0, 1, 1, this.btn7_Click);
            PlaceKey(this.btn8, "8", 1, 1, 1, this.btn8_Click);
            PlaceKey(this.btn9, "9", 2, 1, 1, this.btn9_Click);
            PlaceKey(this.btnDivide, "/", 3, 1, 1, this.btnDivide_Click);
            PlaceKey(this.btnPow, "pow", 4, 1, 1, this.btnPow_Click);
            PlaceKey(this.btnExp, "exp", 5, 1, 1, this.btnExp_Click);
            PlaceKey(this.btn4, "4", 0, 2, 1, this.btn4_Click);
            PlaceKey(this.btn5, "5", 1, 2, 1, this.btn5_Click);
            PlaceKey(this.btn6, "6", 2, 2, 1, this.btn6_Click);
            PlaceKey(this.btnMultiply, "*", 3, 2, 1, this.btnMultiply_Click);
            PlaceKey(this.btnLeftParenthesis, "(", 4, 2, 1, this.btnLeftParenthesis_Click);
            PlaceKey(this.btnRightParenthesis, ")", 5, 2, 1, this.btnRightParenthesis_Click);
            PlaceKey(this.btn1, "1", 0, 3, 1, this.btn1_Click);
            PlaceKey(this.btn2, "2", 1, 3, 1, this.btn2_Click);
            PlaceKey(this.btn3, "3", 2, 3, 1, this.btn3_Click);
            PlaceKey(this.btnMinus, "-", 3, 3, 1, this.btnMinus_Click);
            PlaceKey(this.btnPi, "pi", 4, 3, 1, this.btnPi_Click);
            PlaceKey(this.btnAc, "AC", 5, 3, 1, this.btnAc_Click);
            PlaceKey(this.btn0, "0", 0, 4, 1, this.btn0_Click);
            PlaceKey(this.btnDot, ".", 1, 4, 1, this.btnDot_Click);
            PlaceKey(this.btnPlus, "+", 2, 4, 1, this.btnPlus_Click);
            PlaceKey(this.btnExec, "&Exec", 3, 4, 2, this.btnExec_Click);
            PlaceKey(this.btnExit, "E&xit", 5, 4, 1, this.btnExit_Click);
            this.btnExec.Name = "btnExec";
            this.prgProgress.Location = new Point(8, 412);
            this.prgProgress.Name = "prgProgress";
            this.prgProgress.Size = new Size(312, 16);
            this.prgProgress.Visible = false;
            //
            // splImage: L and R above, the answer below
            //
            this.splImage.Dock = DockStyle.Fill;
            this.splImage.Name = "splImage";
            this.splImage.Orientation = Orientation.Horizontal;
            this.splImage.Size = new Size(566, 514);
            this.splImage.SplitterDistance = 240;
            this.splImage.Panel1.Controls.Add(this.imbL);
            this.splImage.Panel1.Controls.Add(this.imbR);
            this.splImage.Panel1.Layout += new LayoutEventHandler(this.splImage_Panel1_Layout);
            this.splImage.Panel2.Controls.Add(this.tabAnswer);
            this.splImage.Panel2.Layout += new LayoutEventHandler(this.splImage_Panel2_Layout);
            this.imbL.Dock = DockStyle.Left;
            this.imbL.Name = "imbL";
            this.imbL.DragDrop += new DragEventHandler(this.imbL_DragDrop);
            this.imbL.DragEnter += new DragEventHandler(this.imbL_DragEnter);
            this.imbL.OnPointIntensity += new PointIntensityEventHandler(this.imbL_OnPointIntensity);
            this.imbR.Dock = DockStyle.Right;
            this.imbR.Name = "imbR";
            this.imbR.DragDrop += new DragEventHandler(this.imbR_DragDrop);
            this.imbR.DragEnter += new DragEventHandler(this.imbR_DragEnter);
            this.imbR.OnPointIntensity += new PointIntensityEventHandler(this.imbR_OnPointIntensity);
            //
            // tabAnswer
            //
            this.tabAnswer.Controls.Add(this.tpgAnswer);
            this.tabAnswer.Controls.Add(this.tpgRgbComposition);
            this.tabAnswer.Dock = DockStyle.Fill;
            this.tabAnswer.Name = "tabAnswer";
            this.tpgAnswer.Controls.Add(this.imbAnswer);
            this.tpgAnswer.Controls.Add(this.lutAnswerBar);
            this.tpgAnswer.Name = "tpgAnswer";
            this.tpgAnswer.Text = "Answer";
            this.tpgAnswer.Layout += new LayoutEventHandler(this.tpgAnswer_Layout);
            this.imbAnswer.Dock = DockStyle.Left;
            this.imbAnswer.Name = "imbAnswer";
            this.imbAnswer.OnPointIntensity += new PointIntensityEventHandler(this.imbAnswer_OnPointIntensity);
            this.lutAnswerBar.Dock = DockStyle.Right;
            this.lutAnswerBar.Enabled = false;
            this.lutAnswerBar.Name = "lutAnswerBar";
            this.lutAnswerBar.Width = 70;
            this.lutAnswerBar.OnLutBarChanged += new LutBarChangedEventHandler(this.lutAnswerBar_OnLutBarChanged);
            this.tpgRgbComposition.Controls.Add(this.imbRgbComposition);
            this.tpgRgbComposition.Name = "tpgRgbComposition";
            this.tpgRgbComposition.Text = "RGB Composition";
            this.imbRgbComposition.Dock = DockStyle.Fill;
            this.imbRgbComposition.Name = "imbRgbComposition";
            this.imbRgbComposition.OnPointIntensity += new PointIntensityEventHandler(this.imbRgbComposition_OnPointIntensity);
            //
            // Image2Calculator
            //
            this.ClientSize = new Size(900, 560);
            this.Controls.Add(this.splMain);
            this.Controls.Add(this.stsStatusBar);
            this.Controls.Add(this.mnuMainMenu);
            this.MainMenuStrip = this.mnuMainMenu;
            this.Name = "Image2Calculator";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Image2 Calculator";
            this.Load += new EventHandler(this.Image2Calculator_Load);
            this.FormClosing += new FormClosingEventHandler(this.Image2Calculator_FormClosing);
            this.mnuMainMenu.ResumeLayout(false);
            this.mnuMainMenu.PerformLayout();
            this.stsStatusBar.ResumeLayout(false);
            this.stsStatusBar.PerformLayout();
            this.grpColorSelection.ResumeLayout(false);
            this.tpgAnswer.ResumeLayout(false);
            this.tpgRgbComposition.ResumeLayout(false);
            this.tabAnswer.ResumeLayout(false);
            this.splImage.Panel1.ResumeLayout(false);
            this.splImage.Panel2.ResumeLayout(false);
            this.splImage.ResumeLayout(false);
            this.splMain.Panel1.ResumeLayout(false);
            this.splMain.Panel1.PerformLayout();
            this.splMain.Panel2.ResumeLayout(false);
            this.splMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
