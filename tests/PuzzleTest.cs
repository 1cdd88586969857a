using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrakingHeadCE;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts frmMain as Program does, on a fresh settings.dat, and reaches its private parts by
/// reflection. The countdown is driven through CountDown, and modal boxes are answered from a
/// timer that runs inside their message loop.
/// </summary>
public abstract class PuzzleTest : IDisposable
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    protected static readonly string SettingsPath = Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "settings.dat");
    readonly List<frmMain> started = new List<frmMain>();

    protected PuzzleTest()
    {
        File.Delete(SettingsPath);
    }

    public void Dispose()
    {
        foreach (frmMain f in started)
        {
            Get<Timer>(Pazzle(f), "tmrMain").Enabled = false;
            f.Dispose();
        }
    }

    protected frmMain Start()
    {
        frmMain f = new frmMain();
        started.Add(f);
        return f;
    }

    /// <summary>Writes settings.dat in the order frmMain's SaveAllSettings writes it.</summary>
    protected static void WriteSettings(int x, int y, int level, bool fullScreen, int current, int lastOpened)
    {
        clsSaveSettings s = new clsSaveSettings();
        s.CreateSession(true);
        s.SaveSettings("pXSize", x);
        s.SaveSettings("pYSize", y);
        s.SaveSettings("Level", level);
        s.SaveSettings("FullScreen", fullScreen);
        s.SaveSettings("CurrentLevel", current);
        s.SaveSettings("LastOpenedLevel", lastOpened);
        s.CloseSession(true);
    }

    protected static T Get<T>(object o, string name)
    {
        Type t = o.GetType();
        while (t.GetField(name, Any) == null) t = t.BaseType;
        return (T)t.GetField(name, Any).GetValue(o);
    }

    protected static MenuItem Menu(frmMain f, string name)
    {
        return Get<MenuItem>(f, name);
    }

    protected static ucPazzleCtrl Pazzle(frmMain f)
    {
        return Get<ucPazzleCtrl>(f, "Pazzle");
    }

    protected static MenuItem[] Levels(frmMain f)
    {
        return Menu(f, "mnuLevel").MenuItems.Cast<MenuItem>().Where(m => m.Text != "-").ToArray();
    }

    protected static List<PictureBox> Tiles(ucPazzleCtrl p)
    {
        return Get<ArrayList>(p, "PazzleSlices").Cast<PictureBox>().ToList();
    }

    protected static int[] Tags(ucPazzleCtrl p)
    {
        return Tiles(p).Select(t => (int)t.Tag).ToArray();
    }

    protected static bool Solved(ucPazzleCtrl p)
    {
        return Tags(p).SequenceEqual(Enumerable.Range(0, p.pSize));
    }

    /// <summary>What a click on the tile at grid position i runs.</summary>
    protected static void Click(ucPazzleCtrl p, int i)
    {
        p.GetType().GetMethod("pictureBox_Click", Any).Invoke(p, new object[] { Tiles(p)[i], EventArgs.Empty });
    }

    protected static int Blank(ucPazzleCtrl p)
    {
        return Array.IndexOf(Tags(p), p.pSize - 1);
    }

    /// <summary>One tick of the countdown timer.</summary>
    protected static void Tick(ucPazzleCtrl p)
    {
        p.GetType().GetMethod("CountDown", Any).Invoke(p, null);
    }

    /// <summary>The countdown's ticks left, at most six, until the timer stops and the tiles are shuffled.</summary>
    protected static void EndCountDown(ucPazzleCtrl p)
    {
        for (int i = 0; i < 6 && Get<Timer>(p, "tmrMain").Enabled; i++) Tick(p);
    }

    /// <summary>Clicks as a player would until every piece is home.</summary>
    protected static void Solve(ucPazzleCtrl p)
    {
        while (!Solved(p))
        {
            int[] tags = Tags(p);
            int blank = Blank(p);
            Click(p, blank != p.pSize - 1 ? Array.IndexOf(tags, blank) : Enumerable.Range(0, p.pSize).First(i => tags[i] != i));
        }
    }

    /// <summary>
    /// Runs open; the first modal box it shows is handed to answer, which must close it. Returns
    /// the message of a MessageBox (the title of any other box), or null when none was shown. A box
    /// still open after answer is cancelled, so no run hangs.
    /// </summary>
    protected static string Box(Action open, Action<Form> answer)
    {
        string shown = null;
        Exception failed = null;
        Timer t = new Timer { Interval = 100 };
        t.Tick += (s, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (box == null) return;
            if (shown != null) { box.DialogResult = DialogResult.Cancel; return; }
            FieldInfo text = box.GetType().GetField("msgbox_text", Any);
            shown = text != null ? (string)text.GetValue(box) : box.Text;
            try { answer(box); }
            catch (Exception x) { failed = x; box.DialogResult = DialogResult.Cancel; }
        };
        t.Start();
        try { open(); }
        finally { t.Dispose(); }
        if (failed != null) throw failed;
        return shown;
    }
}
