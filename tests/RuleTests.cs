/*
 * Pins down the puzzle rules the menu jobs rest on, using PuzzleTest's reflection helpers to click
 * tiles and read their tags. Clicks run on unshuffled grids where tag 55 is the blank, so the
 * expected tag orders can be traced by hand, and budgets and level outcomes are read from menu
 * text and from message boxes.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrakingHeadCE;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : PuzzleTest
{
    [Fact]
    public void Click_SwapsAnyTileWithTheBlankAndMovesTheBlank()
    {
        ucPazzleCtrl p = Pazzle(Start());

        // From the solved grid, clicking tile 54 swaps it with the blank at 55, so the tags end
        // 55, 54.
        Click(p, 54);
        Assert.Equal(new[] { 55, 54 }, Tags(p).Skip(54));
        Assert.Null(Tiles(p)[54].Image);
        Assert.NotNull(Tiles(p)[55].Image);

        // Tile 0 is far from the blank at 54 yet still swaps: tag 0 moves to 54 and the blank to
        // 0.
        Click(p, 0);
        Assert.Equal(new[] { 55, 1 }, Tags(p).Take(2));
        Assert.Equal(0, Tags(p)[54]);
        Assert.Null(Tiles(p)[0].Image);

        // Clicking the blank leaves the tags unchanged but still counts as the third click.
        Click(p, 0);
        Assert.Equal(55, Tags(p)[0]);
        Assert.Equal(3, p.Clicks);
    }

    [Fact]
    public void DoneEvent_FiresOnlyOnASolvedGridWhileNotLost()
    {
        ucPazzleCtrl p = new ucPazzleCtrl();
        int done = 0;
        p.PazzleDoneEvent += (s, clicks) => done++;
        p.SetImage(new Bitmap(70, 80));

        Click(p, 54);
        Assert.Equal(0, done);
        // The click on 55 swaps tag 54 back into place; the grid is solved again and the event
        // fires once.
        Click(p, 55);
        Assert.Equal(1, done);

        // With pLose set, the same two clicks restore the order but raise nothing.
        p.pLose = true;
        Click(p, 54);
        Click(p, 55);
        Assert.Equal(1, done);
        // This control is not in started, so Dispose would not stop its timer.
        Get<Timer>(p, "tmrMain").Enabled = false;
    }

    [Fact]
    public void Lose_WhenTheBudgetRunsOut_YesStartsANewGame()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        EndCountDown(p);
        // Eighty-nine clicks on the blank leave 1 of the 90.
        for (int i = 0; i < 89; i++) Click(p, Blank(p));
        Assert.Equal("1 left", Menu(f, "mnuMix").Text);

        // The ninetieth click uses up the budget; Yes starts a new game with 0 clicks, 90 left and
        // the tiles in order.
        string message = Box(() => Click(p, Blank(p)), box => box.DialogResult = DialogResult.Yes);

        Assert.Equal("You lose, try again! Start new game?", message);
        Assert.Equal(0, p.Clicks);
        Assert.False(p.pLose);
        Assert.Equal("90 left", Menu(f, "mnuMix").Text);
        Assert.True(Solved(p));
    }

    [Fact]
    public void LevelSix_IsTheOneCheckedAndWinningItOpensNoMore()
    {
        WriteSettings(7, 8, 20, false, 6, 6);
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        Assert.Equal(new[] { false, false, false, false, false, true }, Levels(f).Select(m => m.Checked));

        Menu(f, "mnulvl6").PerformClick();
        Assert.Equal(new[] { false, false, false, false, false, true }, Levels(f).Select(m => m.Checked));
        // Level six's budget is 40.
        Assert.Equal("40 left", Menu(f, "mnuMix").Text);
        EndCountDown(p);
        string message = Box(() => Solve(p), box => box.DialogResult = DialogResult.OK);

        Assert.Equal("Level done! You WIN!!!\nTotal clicks: " + p.Clicks, message);
        // LastOpenedLevel stays at 6 because there is no level after six to open.
        Assert.Equal(6, Get<int>(f, "LastOpenedLevel"));
    }

    [Fact]
    public void Settings_CloseChangesNothing()
    {
        frmMain f = Start();
        ucPazzleCtrl p = Pazzle(f);
        PictureBox[] tiles = Tiles(p).ToArray();

        Box(() => Menu(f, "mnuSettings").PerformClick(), box =>
        {
            Get<TrackBar>(box, "trackBarWidth").Value = 4;
            Get<RadioButton>(box, "rbHard").Checked = true;
            Get<CheckBox>(box, "chkFullScreen").Checked = true;
            Get<MenuItem>(box, "mnuClose").PerformClick();
        });

        // The defaults 7, 8, 20 and false remain, and the same tile objects are still in place.
        Assert.Equal(new object[] { 7, 8, 20, false }, new object[] { p.pXSize, p.pYSize, p.Level, p.FullScreen });
        Assert.Equal(tiles, Tiles(p));
        Assert.Equal(FormWindowState.Normal, f.WindowState);
    }
}
