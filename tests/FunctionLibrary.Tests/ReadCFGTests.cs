using System;
using System.IO;
using FunctionLibrary;
using Xunit;

public class ReadCFGTests
{
    static string TempFile(string xml)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, xml);
        return path;
    }

    [Fact]
    public void LoadcfgFillsNodeValuesAndLoadcfgSLeavesThem()
    {
        string first = TempFile("<skin><a>1</a><b>2</b><c>3</c><d>4</d><e>5</e><f>6</f><g>7</g></skin>");
        string second = TempFile("<skin><a>x</a><b>y</b></skin>");
        var cfg = new ReadCFG();

        cfg.Loadcfg(first);
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, ReadCFG.NodeValues);
        // LoadcfgS gives seven slots, with null for missing nodes, and leaves NodeValues as they
        // were.
        Assert.Equal(new[] { "x", "y", null, null, null, null, null }, cfg.LoadcfgS(second));
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, ReadCFG.NodeValues);
    }

    [Fact]
    public void GetConfigureGivesTheNodesAttributeValuesInOrder()
    {
        string file = TempFile("<configure><app b='2' a='1' c='3' /></configure>");
        var cfg = new ReadCFG();

        // Values come in file order, not by name.
        Assert.Equal(new[] { "2", "1", "3" }, cfg.GetConfigure("configure/app", file));
        Assert.Equal(new[] { "2", "1", "3" }, cfg.Action);
    }

    [Fact]
    public void SetAttributeWritesNonNullValuesByPosition()
    {
        string home = Environment.CurrentDirectory;
        string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(work);
        // SetAttribute writes ClockCFG.xml in the current directory, so a copy in a fresh folder
        // is changed instead.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClockCFG.xml"), Path.Combine(work, "ClockCFG.xml"));
        try
        {
            Environment.CurrentDirectory = work;
            var cfg = new ReadCFG();
            string[] before = cfg.GetConfigure("configure/app", "ClockCFG.xml");

            // A null entry leaves that attribute as it was.
            cfg.SetAttribute(new[] { "other.xml", null, "5", "7" });

            Assert.Equal(new[] { "other.xml", before[1], "5", "7" }, new ReadCFG().GetConfigure("configure/app", "ClockCFG.xml"));
        }
        finally
        {
            Environment.CurrentDirectory = home;
            Directory.Delete(work, true);
        }
    }

    [Fact]
    public void ShortcutPutsTheTargetInStartupAndFindSSeesIt()
    {
        // A fresh target, so no older file in / matches.
        string target = "/opt/" + Guid.NewGuid() + "/clock.exe";
        var cfg = new ReadCFG();

        cfg.Shortcut(target);
        // The size limit keeps ReadAllText off large files in /.
        string shortcut = Array.Find(Directory.GetFiles("/"), f => new FileInfo(f).Length < 4096 && File.ReadAllText(f).Contains(target));

        Assert.NotNull(shortcut);
        Assert.True(cfg.FindS());
        File.Delete(shortcut);
        Assert.False(cfg.FindS());
    }
}
