// Stand-in for IWshRuntimeLibrary, the Windows Script Host object model that Windows serves as a
// COM library. It holds only what ReadCFG.Shortcut calls; Save writes the four values as plain
// text to the file that CreateShortcut was given.
using System.IO;
using System.Text.RegularExpressions;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        void Save();
    }

    class WshShortcut : IWshShortcut
    {
        readonly string fullName;

        public WshShortcut(string PathLink)
        {
            // As on Windows, a run of '/' or '\' is one separator.
            fullName = Regex.Replace(PathLink, @"[/\\]+", Path.DirectorySeparatorChar.ToString());
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public int WindowStyle { get; set; }
        public string Description { get; set; }

        public void Save()
        {
            File.WriteAllLines(fullName, new[]
            {
                "TargetPath=" + TargetPath,
                "WorkingDirectory=" + WorkingDirectory,
                "WindowStyle=" + WindowStyle,
                "Description=" + Description,
            });
        }
    }
}
