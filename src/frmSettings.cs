/*
 * Lets the user edit grid width and height, shuffle difficulty and full screen for the
 * ucPazzleCtrl given to the constructor. Values are read from that control on Load and written
 * back only by Save, which also marks the puzzle unloaded and returns DialogResult.OK; Close
 * returns Cancel. Each difficulty radio button carries its swap count in its Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace BrakingHeadCE
{
    public class frmSettings : Form
    {
        /*this form device to change app setings
        • a pazzle size  (5x6)
        • game difficulty level (easy, normal, hard)
        • full screen */
           
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private Label lblWidth;
        private TrackBar trackBarWidth;
        private TrackBar trackBarHeight;
        private Label lblHeight;
        private MenuItem mnuSave;
        private MenuItem mnuClose;
        private RadioButton rbEasy;
        private Label lblDiff;
        private RadioButton rbNormal;
        private RadioButton rbHard;
        private TextBox textBox1;
        private CheckBox chkFullScreen;
        private ucPazzleCtrl MainPazzle;    // a contro that we like to apply setings to
        /// <summary>
        /// Swap count taken from a difficulty button's Tag; Save writes it to Level.
        /// </summary>
        private int DLevel;                 //difficulty level

        #region Management
            /// <summary> 
            /// Clean up any resources being used.
            /// </summary>
            /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        #endregion

        #region Windows Form Designer generated code

            /// <summary>
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                this.mainMenu1 = new System.Windows.Forms.MainMenu();
                this.mnuSave = new System.Windows.Forms.MenuItem();
                this.mnuClose = new System.Windows.Forms.MenuItem();
                this.lblWidth = new System.Windows.Forms.Label();
                this.trackBarWidth = new System.Windows.Forms.TrackBar();
                this.trackBarHeight = new System.Windows.Forms.TrackBar();
                this.lblHeight = new System.Windows.Forms.Label();
                this.rbEasy = new System.Windows.Forms.RadioButton();
                this.lblDiff = new System.Windows.Forms.Label();
                this.rbNormal = new System.Windows.Forms.RadioButton();
                this.rbHard = new System.Windows.Forms.RadioButton();
                this.textBox1 = new System.Windows.Forms.TextBox();
                this.chkFullScreen = new System.Windows.Forms.CheckBox();
                this.SuspendLayout();
                // 
                // mainMenu1
                // 
                this.mainMenu1.MenuItems.Add(this.mnuSave);
                this.mainMenu1.MenuItems.Add(this.mnuClose);
                // 
                // mnuSave
                // 
                this.mnuSave.Text = "Save";
                this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
                // 
                // mnuClose
                // 
                this.mnuClose.Text = "Close";
                this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
                // 
                // lblWidth
                // 
                this.lblWidth.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
                this.lblWidth.Location = new System.Drawing.Point(12, 16);
                this.lblWidth.Name = "lblWidth";
                this.lblWidth.Size = new System.Drawing.Size(213, 15);
                this.lblWidth.Text = "Pazzle width:";
                // 
                // trackBarWidth
                // 
                this.trackBarWidth.LargeChange = 1;
                this.trackBarWidth.Location = new System.Drawing.Point(22, 34);
                this.trackBarWidth.Maximum = 15;
                this.trackBarWidth.Minimum = 3;
                this.trackBarWidth.Name = "trackBarWidth";
                this.trackBarWidth.Size = new System.Drawing.Size(197, 42);
                this.trackBarWidth.TabIndex = 1;
                this.trackBarWidth.Value = 5;
                this.trackBarWidth.ValueChanged += new System.EventHandler(this.trackBarWidth_ValueChanged);
                // 
                // trackBarHeight
                // 
                this.trackBarHeight.LargeChange = 1;
                this.trackBarHeight.Location = new System.Drawing.Point(22, 97);
                this.trackBarHeight.Maximum = 15;
                this.trackBarHeight.Minimum = 3;
                this.trackBarHeight.Name = "trackBarHeight";
                this.trackBarHeight.Size = new System.Drawing.Size(197, 42);
                this.trackBarHeight.TabIndex = 2;
                this.trackBarHeight.Value = 8;
                this.trackBarHeight.ValueChanged += new System.EventHandler(this.trackBarHeight_ValueChanged);
                // 
                // lblHeight
                // 
                this.lblHeight.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
                this.lblHeight.Location = new System.Drawing.Point(12, 79);
                this.lblHeight.Name = "lblHeight";
                this.lblHeight.Size = new System.Drawing.Size(213, 15);
                this.lblHeight.Text = "Pazzle Height:";
                // 
                // rbEasy
                // 
                this.rbEasy.Checked = true;
                this.rbEasy.Location = new System.Drawing.Point(31, 183);
                this.rbEasy.Name = "rbEasy";
                this.rbEasy.Size = new System.Drawing.Size(52, 20);
                this.rbEasy.TabIndex = 3;
                this.rbEasy.Tag = "20";
                this.rbEasy.Text = "Easy";
                this.rbEasy.CheckedChanged += new System.EventHandler(this.rbDifficulty_CheckedChanged);
                // 
                // lblDiff
                // 
                this.lblDiff.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
                this.lblDiff.Location = new System.Drawing.Point(22, 155);
                this.lblDiff.Name = "lblDiff";
                this.lblDiff.Size = new System.Drawing.Size(100, 15);
                this.lblDiff.Text = "Difficulty level:";
                // 
                // rbNormal
                // 
                this.rbNormal.Location = new System.Drawing.Point(89, 183);
                this.rbNormal.Name = "rbNormal";
                this.rbNormal.Size = new System.Drawing.Size(67, 20);
                this.rbNormal.TabIndex = 4;
                this.rbNormal.TabStop = false;
                this.rbNormal.Tag = "50";
                this.rbNormal.Text = "Normal";
                this.rbNormal.CheckedChanged += new System.EventHandler(this.rbDifficulty_CheckedChanged);
                // 
                // rbHard
                // 
                this.rbHard.Location = new System.Drawing.Point(162, 183);
                this.rbHard.Name = "rbHard";
                this.rbHard.Size = new System.Drawing.Size(57, 20);
                this.rbHard.TabIndex = 5;
                this.rbHard.TabStop = false;
                this.rbHard.Tag = "100";
                this.rbHard.Text = "Hard";
                this.rbHard.CheckedChanged += new System.EventHandler(this.rbDifficulty_CheckedChanged);
                // 
                // textBox1
                // 
                this.textBox1.Enabled = false;
                this.textBox1.Location = new System.Drawing.Point(12, 145);
                this.textBox1.Multiline = true;
                this.textBox1.Name = "textBox1";
                this.textBox1.Size = new System.Drawing.Size(213, 68);
                this.textBox1.TabIndex = 9;
                // 
                // chkFullScreen
                // 
                this.chkFullScreen.Location = new System.Drawing.Point(22, 232);
                this.chkFullScreen.Name = "chkFullScreen";
                this.chkFullScreen.Size = new System.Drawing.Size(100, 20);
                this.chkFullScreen.TabIndex = 10;
                this.chkFullScreen.Text = "Full screen";
                // 
                // frmSettings
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.AutoScroll = true;
                this.ClientSize = new System.Drawing.Size(240, 268);
                this.Controls.Add(this.chkFullScreen);
                this.Controls.Add(this.rbHard);
                this.Controls.Add(this.rbNormal);
                this.Controls.Add(this.rbEasy);
                this.Controls.Add(this.trackBarHeight);
                this.Controls.Add(this.lblDiff);
                this.Controls.Add(this.lblHeight);
                this.Controls.Add(this.trackBarWidth);
                this.Controls.Add(this.lblWidth);
                this.Controls.Add(this.textBox1);
                this.Menu = this.mainMenu1;
                this.MinimizeBox = false;
                this.Name = "frmSettings";
                this.Text = "Settings";
                this.Load += new System.EventHandler(this.frmSettings_Load);
                this.ResumeLayout(false);

            }

        #endregion

            #region functions
            /// <summary>
            /// Keeps the control so that Load can read its settings and Save can write them.
            /// </summary>
            public frmSettings(ucPazzleCtrl TempPazzle)
            {
                InitializeComponent();
                MainPazzle = TempPazzle;
            }
            /// <summary>
            /// The control's pXSize and pYSize must lie within the track bars' 3 to 15 range,
            /// because TrackBar.Value rejects anything outside Minimum and Maximum. A Level other
            /// than 20, 50 or 100 leaves the designer's Easy selection in place, while DLevel keeps
            /// that Level and Save writes it back unchanged.
            /// </summary>
            private void loadSettings()
            {
            /* load setings (pazzle width & height) from Control */
                trackBarWidth.Value = MainPazzle.pXSize;
                trackBarHeight.Value = MainPazzle.pYSize;

                //show current width & height
                lblWidth.Text = "Pazzle width (" + trackBarWidth.Value.ToString() + ")";
                lblHeight.Text = "Pazzle height (" + trackBarHeight.Value.ToString() + ")";

                //get and show current difficulty level
                DLevel = MainPazzle.Level;
                if (DLevel == 20)
                {
                    rbEasy.Checked = true;
                }
                if (DLevel == 50)
                {
                    rbNormal.Checked = true;
                }
                if (DLevel == 100)
                {
                    rbHard.Checked = true;
                }

                //get and show current screen mode
                chkFullScreen.Checked = MainPazzle.FullScreen;

            }
            #endregion

            #region events
            private void frmSettings_Load(object sender, EventArgs e)
            {
                loadSettings();
            }
            /// <summary>
            /// Clearing IsPazzleLoaded makes ResizePazzle ignore the old tiles until a new puzzle
            /// is built. Setting DialogResult closes the form when it was shown with ShowDialog.
            /// </summary>
            private void mnuSave_Click(object sender, EventArgs e)
            {
            /* save settings to control */
                MainPazzle.pXSize = trackBarWidth.Value;
                MainPazzle.pYSize = trackBarHeight.Value;
                MainPazzle.Level = DLevel;
                MainPazzle.FullScreen = chkFullScreen.Checked;

                MainPazzle.IsPazzleLoaded = false;          //new params - need to create new puzzle
                this.DialogResult = DialogResult.OK;
            }
            private void mnuClose_Click(object sender, EventArgs e)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            /// <summary>
            /// Shared by all three difficulty buttons; the sender's Tag (20, 50 or 100) becomes
            /// DLevel.
            /// </summary>
            private void rbDifficulty_CheckedChanged(object sender, EventArgs e)
            {
            //change difficulty level
                DLevel = int.Parse(((RadioButton)sender).Tag.ToString());
                
            }
            private void trackBarWidth_ValueChanged(object sender, EventArgs e)
            {
                lblWidth.Text = "Pazzle width (" + trackBarWidth.Value.ToString() + ")";
            }
            private void trackBarHeight_ValueChanged(object sender, EventArgs e)
            {
                lblHeight.Text = "Pazzle height (" + trackBarHeight.Value.ToString() + ")";
            }
            #endregion
    }
}
