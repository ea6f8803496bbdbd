// A plain stand-in for the SFB file-browser plug-in, so that the scripts run here: no desktop
// dialog can be had, so a panel asks on standard input for the path the user picks.
using System;
using System.IO;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>
        /// One typed path; an empty line, end of input, a missing file or another extension gives
        /// no path, as a cancelled dialog does.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            string path = Ask(title + (extension == "" ? "" : " (." + extension + ")"));
            bool isPicked = File.Exists(path) && (extension == "" || Path.GetExtension(path).Equals("." + extension, StringComparison.OrdinalIgnoreCase));
            return isPicked ? new[] { path } : new string[0];
        }

        public static string[] OpenFolderPanel(string title, string directory, bool multiselect)
        {
            string path = Ask(title == "" ? "Open Folder" : title);
            return Directory.Exists(path) ? new[] { path } : new string[0];
        }

        static string Ask(string prompt)
        {
            Console.WriteLine(prompt + ":");
            return Console.ReadLine() ?? "";
        }
    }
}
