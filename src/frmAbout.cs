/*
 * Shows a logo, an info text from resources, and the running assembly's name and version. On Load
 * the title becomes the name plus Major.Minor.Build, and the label shows only the version. The
 * single menu item closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
 /* Version – File version
    Product Version – Version of the product installed
    Assembly Version – Version number of an Assembly, specifically a DLL or EXE file */

namespace BrakingHeadCE
{
    public class frmAbout : Form
    {
        #region constructor
        public frmAbout()
        {
            InitializeComponent();
        }
        #endregion

        #region class vars
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private PictureBox pb_logo;
        private Label lbl_v;
        private MenuItem mnuClose;
        private Label lblInfo;

        private string VInfo = Assembly.GetExecutingAssembly().GetName().Name + " v" + 
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major + "." +
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor + "." +
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
        #endregion

        #region events
        private void frmAbout_Load(object sender, EventArgs e)
        {
            this.Text = VInfo;
            // The same version without the name and with a leading space, for example " v1.2.3".
            lbl_v.Text = " v" +
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major + "." +
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor + "." +
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
        }
        private void mnuClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
        #endregion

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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuClose = new System.Windows.Forms.MenuItem();
            this.pb_logo = new System.Windows.Forms.PictureBox();
            this.lbl_v = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuClose);
            // 
            // mnuClose
            // 
            this.mnuClose.Text = "Good!";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // pb_logo
            // 
            this.pb_logo.Image = ((System.Drawing.Image)(resources.GetObject("pb_logo.Image")));
            this.pb_logo.Location = new System.Drawing.Point(3, 3);
            this.pb_logo.Name = "pb_logo";
            this.pb_logo.Size = new System.Drawing.Size(234, 86);
            // 
            // lbl_v
            // 
            this.lbl_v.BackColor = System.Drawing.Color.White;
            this.lbl_v.Location = new System.Drawing.Point(3, 85);
            this.lbl_v.Name = "lbl_v";
            this.lbl_v.Size = new System.Drawing.Size(100, 20);
            this.lbl_v.Text = "v";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(3, 105);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(234, 153);
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lbl_v);
            this.Controls.Add(this.pb_logo);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.Text = "frmAbout";
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
