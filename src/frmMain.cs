/*
 * Runs the puzzle game's main window, which reacts to puzzle events, unlocks levels one by one,
 * and persists state through clsSaveSettings. The constructor collects the level menu items, hooks
 * the puzzle events, loads saved settings, and then selects the current level. CurrentLevel 0
 * means a user-loaded picture, and levels 1 to 6 are built-in images. LastOpenedLevel decides
 * which level items are enabled. Clicks is the click budget for the current level, and PazzleClick
 * counts it down until the player loses.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace BrakingHeadCE
{
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Window title of the form "Name vMajor.Minor.Build".
		/// </summary>
		private string VInfo = Assembly.GetExecutingAssembly().GetName().Name + " v" + Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build;

		private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::BrakingHeadCE.Properties.Resources));
		clsSaveSettings MySet = new BrakingHeadCE.clsSaveSettings();

		/// <summary>
		/// Level menu items without separators, so index CurrentLevel-1 maps directly to that
		/// level's item: the "-" between 5 and 6 is skipped, so index 5 is level 6.
		/// </summary>
		private System.Collections.ArrayList LevelMenuColl = new System.Collections.ArrayList();
		private bool CustumPicture = false;
		private int CurrentLevel = 1;

		#region Designer generated code
		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private ucPazzleCtrl Pazzle;
		private MenuItem mnuGame;
		private MenuItem mnuNewGame;
		private MenuItem mnuLoadPicture;
		private OpenFileDialog openFileDialog1;
		private MenuItem mnuSettings;
		private MenuItem menuItem2;
		private MenuItem mnuExit;
		private MenuItem menuItem3;
		private MenuItem mnuMix;
		private MenuItem menuItem4;
		private MenuItem mnuAbout;
		private MenuItem mnuLevel;
		private MenuItem mnulvl1;
		private MenuItem mnulvl2;
		private MenuItem mnulvl3;
		private MenuItem mnulvl4;
		private MenuItem mnulvl5;
		private MenuItem menuItem10;
		private MenuItem mnulvl6;
		#endregion Designer generated code

		/// <summary>
		/// Highest unlocked level. Items numbered above it stay disabled.
		/// </summary>
		int LastOpenedLevel = 1;
		int Clicks = 100;
		int rCounter = 0;

		public frmMain()
		{
			this.InitializeComponent();

			foreach (System.Windows.Forms.MenuItem MenuItem1 in this.mnuLevel.MenuItems)
			{
				if (MenuItem1.Text != "-") this.LevelMenuColl.Add(MenuItem1);
			}

			this.eventAdd();
			// Must run before LevelMenuSet so the saved CurrentLevel picks the image and checked
			// item.
			this.LoadAllSettings();
			this.LevelMenuSet();
			this.Text = VInfo;
		}

		private void eventAdd()
		{
			Pazzle.PazzleDoneEvent += new ucPazzleCtrl.PazzleDone(this.WinMessage);
			Pazzle.PazzleClickEvent += new ucPazzleCtrl.PazzleClick(this.PazzleClick);
			Pazzle.PazzleNewGameEvent += new ucPazzleCtrl.PazzleNewGame(this.PazzleNewGame);
		}

		private void mnuNewGame_Click(object sender, System.EventArgs e)
		{
			this.Pazzle.NewGame();
		}

		private void mnuLoadPicture_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				System.Drawing.Bitmap NewImage;
				try
				{
					NewImage = new System.Drawing.Bitmap(this.openFileDialog1.FileName);
				}
				catch
				{
					MessageBox.Show("Can't open the picture " + this.openFileDialog1.FileName);
					return;
				}
				this.CurrentLevel = 0;
				this.Pazzle.SetImage(NewImage);
				this.OpenLevels();


				this.CustumPicture = true;
				if (this.CustumPicture)
				{
					this.mnuMix.Text = "Mix";
				}
			}
		}

		private void frmMain_Resize(object sender, System.EventArgs e)
		{
			rCounter++;
			// The first three Resize events are ignored and the puzzle is only resized from the
			// fourth on.
			if (rCounter > 3) 
			{
				this.Pazzle.ResizePazzle();
			}
		}

		private void WinMessage(object sender, int TotalClicks)
		{
			string strMessage = "Level done!\nTotal clicks: " + TotalClicks.ToString();
			// A new level unlocks only when the player finishes the highest unlocked level. For
			// example, finishing level 3 with LastOpenedLevel 3 unlocks 4, while replaying level 2
			// unlocks nothing.
			if (this.CurrentLevel == this.LastOpenedLevel & this.LastOpenedLevel < 6)
			{
				this.LastOpenedLevel++;
				this.OpenLevels();
				strMessage = "Level done! New level opened!\nTotal clicks: " + TotalClicks.ToString();
			}
			else if (this.CurrentLevel == 6)
			{
				strMessage = "Level done! You WIN!!!\nTotal clicks: " + TotalClicks.ToString();
			}
			MessageBox.Show(strMessage);
			this.mnuMix.Text = "Mix";
			// Marks the game as ended so PazzleClick stops counting down and cannot report a loss.
			this.Pazzle.pLose = true;
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.SaveAllSettings();
			Application.Exit();
		}

		private void mnuSettings_Click(object sender, System.EventArgs e)
		{
			frmSettings fSettings = new frmSettings(this.Pazzle);

			if (fSettings.ShowDialog() == DialogResult.OK)
			{
				this.SaveAllSettings();
				this.Pazzle.NewGame();
				if (this.Pazzle.FullScreen)
				{
					this.WindowState = FormWindowState.Maximized;
				}
			}
			fSettings.Dispose();
		}

		private void mnuMix_Click(object sender, System.EventArgs e)
		{
			this.Pazzle.PazzleMix();
		}

		private void SaveAllSettings()
		{
			try
			{
				if (!MySet.CreateSession(true))
				{
					MySet.showError("Error while save to settings file");
					return;
				}
				// The write order here must match the read order in LoadAllSettings, because
				// loading ignores the stored names and reads values by position.
				MySet.SaveSettings("pXSize", Pazzle.pXSize);
				MySet.SaveSettings("pYSize", Pazzle.pYSize);
				MySet.SaveSettings("Level", Pazzle.Level);
				MySet.SaveSettings("FullScreen", Pazzle.FullScreen);
				MySet.SaveSettings("CurrentLevel", this.CurrentLevel);
				MySet.SaveSettings("LastOpenedLevel", this.LastOpenedLevel);
			}
			catch
			{
				MySet.showError("Error while save to settings file");
				// A partly written file is removed rather than left for the next load.
				MySet.DeleteSettingsFile();
			}
			finally
			{
				MySet.CloseSession(true);
			}
		}

		private void LoadAllSettings()
		{
			try
			{
				// The return value is ignored. If the file cannot be opened, DataIn stays null,
				// the first LoadSettings throws, and the catch writes the current values as a
				// fresh file.
				MySet.CreateSession(false);
				string strVal = "";
				int intVal = 0;
				bool blVal = false;
				MySet.LoadSettings(ref strVal, ref intVal);
				this.Pazzle.pXSize = intVal;

				MySet.LoadSettings(ref strVal, ref intVal);
				this.Pazzle.pYSize = intVal;

				MySet.LoadSettings(ref strVal, ref intVal);
				this.Pazzle.Level = intVal;

				MySet.LoadSettings(ref strVal, ref blVal);
				this.Pazzle.FullScreen = blVal;

				MySet.LoadSettings(ref strVal, ref intVal);
				this.CurrentLevel = intVal;

				// A saved custom-picture state (0) is turned into level 1 because LevelMenuSet
				// indexes the level collection with CurrentLevel-1.
				if (CurrentLevel == 0)
				{
					CurrentLevel++;

				}

				MySet.LoadSettings(ref strVal, ref intVal);
				this.LastOpenedLevel = intVal;
			}
			catch
			{
				MySet.CloseSession(false);
				SaveAllSettings();
			}
			finally
			{
				MySet.CloseSession(false);
			}
			if (this.Pazzle.FullScreen)
			{
				this.WindowState = FormWindowState.Maximized;
			}
		}

		private void mnuLevel_Click(object sender, System.EventArgs e)
		{
			// Level items are titled with their number, so the text is the level.
			this.CurrentLevel = int.Parse(((MenuItem) sender).Text);
			this.LevelMenuSet();

		}

		private void LevelMenuSet()
		{
			foreach(MenuItem mi in this.mnuLevel.MenuItems)
			{
				mi.Checked = false;
			}

			((MenuItem)this.LevelMenuColl[this.CurrentLevel-1]).Checked = true;
			// The built-in image resource is named "lv" plus the level, for example "lv3" for
			// level 3.
			this.Pazzle.SetImage((System.Drawing.Bitmap)resources.GetObject("lv" + CurrentLevel.ToString()));
			// Click budget shrinks by 10 per level: level 3 gets 100 - 30 = 70 clicks.
			this.Clicks = 100 - (this.CurrentLevel * 10);
			this.CustumPicture = false;
			this.OpenLevels();
		}

		private void OpenLevels()
		{
			foreach(MenuItem mi in this.mnuLevel.MenuItems)
			{
				mi.Enabled = false;
				if (mi.Text != "-")
				{
					mi.Checked = false;
					// Separators fail the text check and stay disabled. Numbered items are enabled
					// up to LastOpenedLevel.
					if (int.Parse(mi.Text) <= this.LastOpenedLevel)
					{
						mi.Enabled = true;
					}
				}
				if (this.CurrentLevel == 0)
				{
					this.mnuLoadPicture.Checked = true;
				}
				else
				{
					this.mnuLoadPicture.Checked = false;
					((MenuItem)this.LevelMenuColl[this.CurrentLevel-1]).Checked = true;
				}

			}
		}

		private void PazzleNewGame(object sender, int TotalClicks)
		{
			// With a custom picture, CurrentLevel is 0, so this shows "100 left".
			this.mnuMix.Text = (100 - (this.CurrentLevel * 10)).ToString() + " left";
		}

		private void PazzleClick(object sender, int TotalClicks)
		{
			// Custom pictures have no click limit.
			if (CustumPicture)
			{
				return;
			}
			if (this.Clicks - TotalClicks >= 0 & !this.Pazzle.pLose)
			{
				this.mnuMix.Text = (this.Clicks - TotalClicks).ToString() + " left";
			}
			// Loss triggers when the remainder reaches 0. With Clicks 70, click 65 shows "5 left",
			// and click 70 shows "0 left" and then asks to restart.
			if (this.Clicks - TotalClicks < 1 & !this.Pazzle.pLose)
			{
				this.Pazzle.pLose = true;
				DialogResult respond = MessageBox.Show("You lose, try again! Start new game?", "Lose", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (respond == DialogResult.Yes)
				{
					this.Pazzle.NewGame();
				}
			}
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout fAbout = new frmAbout();
			fAbout.ShowDialog();
			fAbout.Dispose();
		}






		#region Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change any stuff here.
		/// </summary>
		private void InitializeComponent() {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuGame = new System.Windows.Forms.MenuItem();
			this.mnuNewGame = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuLevel = new System.Windows.Forms.MenuItem();
			this.mnulvl1 = new System.Windows.Forms.MenuItem();
			this.mnulvl2 = new System.Windows.Forms.MenuItem();
			this.mnulvl3 = new System.Windows.Forms.MenuItem();
			this.mnulvl4 = new System.Windows.Forms.MenuItem();
			this.mnulvl5 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnulvl6 = new System.Windows.Forms.MenuItem();
			this.mnuLoadPicture = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuSettings = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuMix = new System.Windows.Forms.MenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.Pazzle = new ucPazzleCtrl();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuGame);
			this.mainMenu1.MenuItems.Add(this.mnuMix);
			// 
			// mnuGame
			// 
			this.mnuGame.MenuItems.Add(this.mnuNewGame);
			this.mnuGame.MenuItems.Add(this.menuItem3);
			this.mnuGame.MenuItems.Add(this.mnuLevel);
			this.mnuGame.MenuItems.Add(this.mnuLoadPicture);
			this.mnuGame.MenuItems.Add(this.menuItem4);
			this.mnuGame.MenuItems.Add(this.mnuSettings);
			this.mnuGame.MenuItems.Add(this.mnuAbout);
			this.mnuGame.MenuItems.Add(this.menuItem2);
			this.mnuGame.MenuItems.Add(this.mnuExit);
			this.mnuGame.Text = "Game";
			// 
			// mnuNewGame
			// 
			this.mnuNewGame.Text = "New Game";
			this.mnuNewGame.Click += new System.EventHandler(this.mnuNewGame_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// mnuLevel
			// 
			this.mnuLevel.MenuItems.Add(this.mnulvl1);
			this.mnuLevel.MenuItems.Add(this.mnulvl2);
			this.mnuLevel.MenuItems.Add(this.mnulvl3);
			this.mnuLevel.MenuItems.Add(this.mnulvl4);
			this.mnuLevel.MenuItems.Add(this.mnulvl5);
			this.mnuLevel.MenuItems.Add(this.menuItem10);
			this.mnuLevel.MenuItems.Add(this.mnulvl6);
			this.mnuLevel.Text = "Level";
			// 
			// mnulvl1
			// 
			this.mnulvl1.Checked = true;
			this.mnulvl1.Text = "1";
			this.mnulvl1.Click += new System.EventHandler(this.mnuLevel_Click);
			// 
			// mnulvl2
			// 
			this.mnulvl2.Enabled = false;
			this.mnulvl2.Text = "2";
			this.mnulvl2.Click += new System.EventHandler(this.mnuLevel_Click);
			// 
			// mnulvl3
			// 
			this.mnulvl3.Enabled = false;
			this.mnulvl3.Text = "3";
			this.mnulvl3.Click += new System.EventHandler(this.mnuLevel_Click);
			// 
			// mnulvl4
			// 
			this.mnulvl4.Enabled = false;
			this.mnulvl4.Text = "4";
			this.mnulvl4.Click += new System.EventHandler(this.mnuLevel_Click);
			// 
			// mnulvl5
			// 
			this.mnulvl5.Enabled = false;
			this.mnulvl5.Text = "5";
			this.mnulvl5.Click += new System.EventHandler(this.mnuLevel_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "-";
			// 
			// mnulvl6
			// 
			this.mnulvl6.Enabled = false;
			this.mnulvl6.Text = "6";
			this.mnulvl6.Click += new System.EventHandler(this.mnuLevel_Click);
			// 
			// mnuLoadPicture
			// 
			this.mnuLoadPicture.Text = "Load picture...";
			this.mnuLoadPicture.Click += new System.EventHandler(this.mnuLoadPicture_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// mnuSettings
			// 
			this.mnuSettings.Text = "Settings...";
			this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "About...";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuMix
			// 
			this.mnuMix.Text = "Mix pazzle";
			this.mnuMix.Click += new System.EventHandler(this.mnuMix_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "*.jpg|*.jpg|All files|*.*";
			// 
			// Pazzle
			// 
			this.Pazzle.BestSize = true;
			this.Pazzle.Clicks = 0;
			this.Pazzle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Pazzle.FullScreen = false;
			this.Pazzle.Location = new System.Drawing.Point(0, 0);
			this.Pazzle.Name = "Pazzle";
			this.Pazzle.pHeight = 118;
			this.Pazzle.pImage = null;
			this.Pazzle.pLose = false;
			this.Pazzle.pWidth = 0;
			this.Pazzle.pXSize = 0;
			this.Pazzle.pYSize = 0;
			this.Pazzle.Size = new System.Drawing.Size(240, 268);
			this.Pazzle.TabIndex = 0;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.Pazzle);
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.Text = "BreakingHead";
			this.Resize += new System.EventHandler(this.frmMain_Resize);
			this.ResumeLayout(false);
		}
		#endregion Designer generated code
	}
}
