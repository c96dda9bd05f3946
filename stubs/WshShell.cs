// Stand-in for the Windows Script Host shell object, a COM server; there is no COM here.
// Save() writes the shortcut file at its path as plain Name=value lines.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string Hotkey { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public IWshShortcut CreateShortcut(string path)
        {
            // Properties start empty even when a file already exists at path, whereas the real
            // shell loads that shortcut's settings.
            return new WshShortcut(path);
        }

        private class WshShortcut : IWshShortcut
        {
            private readonly string path;

            public WshShortcut(string path)
            {
                this.path = path;
            }

            public string TargetPath { get; set; }
            public string Arguments { get; set; }
            public string Description { get; set; }
            public string WorkingDirectory { get; set; }
            public string Hotkey { get; set; }
            public string IconLocation { get; set; }

            public void Save()
            {
                File.WriteAllLines(path, new[]
                {
                    "TargetPath=" + TargetPath,
                    "Arguments=" + Arguments,
                    "Description=" + Description,
                    "WorkingDirectory=" + WorkingDirectory,
                    "Hotkey=" + Hotkey,
                    "IconLocation=" + IconLocation
                });
            }
        }
    }
}
