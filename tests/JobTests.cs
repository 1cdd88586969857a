/*
 * Drives frmMain and its puzzle control through each menu job the way a player would, each test
 * starting from a deleted settings.dat. Private fields and handlers are reached by reflection, the
 * countdown is run by calling CountDown directly, and modal boxes are answered through Box. With
 * the default 7 by 8 grid there are 56 tiles tagged 0 to 55, tag 55 being the blank, and level
 * one's budget shows as 90 clicks.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrakingHeadCE;
using Xunit;

/// <summary>One test for each job in shared/jobs.md.</summary>
public class JobTests : PuzzleTest
{
    [Fact]
    public void Start_CutsLevelOneIntoTheGridAndShufflesAfterTheCountDown()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);

        Assert.True(File.Exists(SettingsPath));
        Assert.Equal("BrakingHeadCE v1.0.0", f.Text);
        Assert.Equal("90 left", Menu(f, "mnuMix").Text);
        // Before the countdown the tags run 0 to 55 in grid order, so the puzzle starts solved and
        // only the last tile has no image.
        Assert.Equal(Enumerable.Range(0, 56), Tags(p));
        Assert.Null(Tiles(p)[55].Image);
        Assert.All(Tiles(p).Take(55), t => Assert.NotNull(t.Image));

        // The first tick shows 5 while the control stays disabled; it is enabled again only when
        // the countdown ends.
        Tick(p);
        Assert.Equal("5", Get<Label>(p, "lblCountDown").Text);
        Assert.False(p.Enabled);
        // EndCountDown ticks at most six times and stops once tmrMain is off; an unsolved grid
        // afterwards shows the shuffle ran.
        EndCountDown(p);
        Assert.True(p.Enabled);
        Assert.False(Solved(p));
    }

    [Fact]
    public void NewGame_BuildsNewTilesInOrderAndResetsTheClicks()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        EndCountDown(p);
        // Clicking the blank itself still counts, so the budget drops from 90 to 89.
        Click(p, Blank(p));
        Assert.Equal("89 left", Menu(f, "mnuMix").Text);
        PictureBox old = Tiles(p)[0];

        Menu(f, "mnuNewGame").PerformClick();

        Assert.Equal(0, p.Clicks);
        Assert.Equal("90 left", Menu(f, "mnuMix").Text);
        Assert.Equal(Enumerable.Range(0, 56), Tags(p));
        // The old tile is gone from Controls, and 57 controls remain: 56 new tiles plus one other.
        Assert.DoesNotContain(old, p.Controls.Cast<Control>());
        Assert.Equal(57, p.Controls.Count);
        EndCountDown(p);
        Assert.False(Solved(p));
    }

    [Fact]
    public void Play_SolvingTheNewestLevelOpensTheNext()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        EndCountDown(p);

        // Solve clicks until every tag is home, and Box captures the done message and answers it
        // with OK.
        string message = Box(() => Solve(p), box => box.DialogResult = DialogResult.OK);

        Assert.Equal("Level done! New level opened!\nTotal clicks: " + p.Clicks, message);
        // Winning level one enables level two, and the budget text turns back to plain Mix.
        Assert.Equal(new[] { true, true, false, false, false, false }, Levels(f).Select(m => m.Enabled));
        Assert.Equal("Mix", Menu(f, "mnuMix").Text);

        // A control with no form around it must also be solvable without throwing.
        using (ucPazzleCtrl alone = new ucPazzleCtrl())
        {
            alone.NewGame();
            EndCountDown(alone);
            Solve(alone);
        }
    }

    [Fact]
    public void LevelChoice_ChecksTheLevelLoadsItsPictureAndSetsItsBudget()
    {
        // Arguments are x, y, level, fullScreen, current and lastOpened, so levels one to three
        // are open and level one is current.
        WriteSettings(7, 8, 20, false, 1, 3);
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        Assert.Equal(new[] { true, true, true, false, false, false }, Levels(f).Select(m => m.Enabled));
        Bitmap first = p.pImage;

        Menu(f, "mnulvl3").PerformClick();

        Assert.Equal(new[] { false, false, true, false, false, false }, Levels(f).Select(m => m.Checked));
        Assert.NotSame(first, p.pImage);
        // Level three's budget is 70, and one click on the blank takes it to 69.
        Assert.Equal("70 left", Menu(f, "mnuMix").Text);
        EndCountDown(p);
        Click(p, Blank(p));
        Assert.Equal("69 left", Menu(f, "mnuMix").Text);
    }

    [Fact]
    public void LoadPicture_PlaysTheChosenFileWithNoClickLimit()
    {
        string file = Path.Combine(Path.GetTempPath(), "BrakingHeadCE-picture.png");
        string notPicture = Path.Combine(Path.GetTempPath(), "BrakingHeadCE-notes.txt");
        using (Bitmap b = new Bitmap(70, 80)) b.Save(file, ImageFormat.Png);
        File.WriteAllText(notPicture, "not a picture");
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        OpenFileDialog dialog = Get<OpenFileDialog>(f, "openFileDialog1");
        // Inside the open dialog's modal loop, load types the name into its private combo box and
        // presses its open button.
        System.Action<string> load = name => Box(() => Menu(f, "mnuLoadPicture").PerformClick(), box =>
        {
            Get<ComboBox>(dialog, "fileNameComboBox").Text = name;
            Get<Button>(dialog, "openSaveButton").PerformClick();
        });
        Bitmap level = p.pImage;

        // A file that is not a picture leaves the level image and the level-one check as they
        // were.
        load(notPicture);
        Assert.Same(level, p.pImage);
        Assert.True(Levels(f)[0].Checked);

        // A 70 by 80 picture replaces the level image, checks the picture menu, unchecks every
        // level and shows Mix, meaning there is no budget.
        load(file);
        Assert.Equal(new Size(70, 80), p.pImage.Size);
        Assert.True(Menu(f, "mnuLoadPicture").Checked);
        Assert.DoesNotContain(Levels(f), m => m.Checked);
        Assert.Equal("Mix", Menu(f, "mnuMix").Text);
        EndCountDown(p);
        // A hundred clicks raise no box, so Box returns null; the No answer would apply only if a
        // box did appear.
        Assert.Null(Box(() => { for (int i = 0; i < 100; i++) Click(p, Blank(p)); }, box => box.DialogResult = DialogResult.No));
        Assert.Equal("Mix", Menu(f, "mnuMix").Text);
    }

    [Fact]
    public void Mix_ReshufflesTheCurrentPuzzle()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);

        // Mix shuffles even before the countdown ends, and the tags stay a permutation of 0 to 55.
        Menu(f, "mnuMix").PerformClick();

        Assert.False(Solved(p));
        Assert.Equal(Enumerable.Range(0, 56), Tags(p).OrderBy(t => t));
    }

    [Fact]
    public void Settings_SaveAppliesWritesAndStartsANewGame()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);

        Box(() => Menu(f, "mnuSettings").PerformClick(), box =>
        {
            // Width 4, height 5, hard and full screen are chosen; hard shows up as Level 100.
            Get<TrackBar>(box, "trackBarWidth").Value = 4;
            Get<TrackBar>(box, "trackBarHeight").Value = 5;
            Get<RadioButton>(box, "rbHard").Checked = true;
            Get<CheckBox>(box, "chkFullScreen").Checked = true;
            Get<MenuItem>(box, "mnuSave").PerformClick();
        });

        Assert.Equal(new object[] { 4, 5, 100, true }, new object[] { p.pXSize, p.pYSize, p.Level, p.FullScreen });
        // A 4 by 5 grid gives 20 new tiles, tagged 0 to 19 and not yet shuffled.
        Assert.Equal(Enumerable.Range(0, 20), Tags(p));
        Assert.Equal(FormWindowState.Maximized, f.WindowState);
        // A second frmMain reads the saved 4 by 5 back from settings.dat.
        ucPazzleCtrl next = Pazzle(Start());
        Assert.Equal(new[] { 4, 5 }, new[] { next.pXSize, next.pYSize });
    }

    [Fact]
    public void About_ShowsTheLogoInfoAndVersionAndGoodClosesIt()
    {
        frmMain f = Start();
        frmAbout about = null;

        Box(() => Menu(f, "mnuAbout").PerformClick(), box =>
        {
            about = (frmAbout)box;
            Assert.Equal("BrakingHeadCE v1.0.0", about.Text);
            Assert.Equal(" v1.0.0", Get<Label>(about, "lbl_v").Text);
            Assert.StartsWith("A sliding picture puzzle.", Get<Label>(about, "lblInfo").Text);
            Assert.Equal(new Size(234, 86), Get<PictureBox>(about, "pb_logo").Image.Size);
            Get<MenuItem>(box, "mnuClose").PerformClick();
        });

        // mnuClose leaves the About box with DialogResult OK.
        Assert.Equal(DialogResult.OK, about.DialogResult);
    }

    [Fact]
    public void Exit_WritesTheSettingsThatTheNextStartReadsBack()
    {
        WriteSettings(7, 8, 20, false, 1, 3);
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        Menu(f, "mnulvl3").PerformClick();
        // These values are set on the control directly, so they can only reach the next start
        // through what Exit saves.
        p.pXSize = 5;
        p.Level = 50;
        p.FullScreen = true;
        // The form is shown first so that Visible turning false proves Exit closed it.
        f.Show();

        Menu(f, "mnuExit").PerformClick();
        // DoEvents pumps pending messages before Visible is checked.
        Application.DoEvents();

        Assert.False(f.Visible);
        frmMain next = Start();
        ucPazzleCtrl q = Pazzle(next);
        Assert.Equal(new object[] { 5, 8, 50, true }, new object[] { q.pXSize, q.pYSize, q.Level, q.FullScreen });
        Assert.Equal(FormWindowState.Maximized, next.WindowState);
        // CurrentLevel is 3 because level three was chosen, not the 1 written to the file.
        Assert.Equal(3, Get<int>(next, "CurrentLevel"));
        Assert.Equal(new[] { true, true, true, false, false, false }, Levels(next).Select(m => m.Enabled));
    }

    [Fact]
    public void Resize_LaysTheTilesOutAgainKeepingTheirPieces()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        EndCountDown(p);
        int[] tags = Tags(p);

        // The form grows in four steps, ending at a client size of 640 by 668.
        for (int i = 1; i <= 4; i++) f.ClientSize = new Size(240 + 100 * i, 268 + 100 * i);

        // The tile side is the smaller of width over 7 columns and height over 8 rows, and it must
        // exceed 33.
        int side = System.Math.Min(p.Width / 7, p.Height / 8);
        Assert.True(side > 33);
        Assert.All(Tiles(p), t => Assert.Equal(side, t.Width));
        Assert.Equal(tags, Tags(p));
        // Only the tile tagged 55, the blank, has no image after the layout.
        Assert.All(Tiles(p), t => Assert.Equal((int)t.Tag == 55, t.Image == null));
    }
}
