/*
 * Creates, deletes and checks for a startup-folder shortcut that launches the application's
 * executable with a -s argument. Each method looks up the startup folder again through
 * SHGetSpecialFolderPath and appends the same fixed .lnk file name, so all three methods work on
 * one path.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Bibliotheek
{
    public class ShortcutServices
    {
        [DllImport("coredll.dll")]
        private static extern int SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, int fCreate);

        [DllImport("coredll.dll")]
        private static extern int SHCreateShortcut(StringBuilder szShortcut, StringBuilder szTarget);

        private const int CSIDL_STARTUP = 0x7;

        public static void CreateAutostartShortcut()
        {
            // The native call writes the startup folder path into this buffer, which holds up to
            // 255 characters.
            StringBuilder path = new StringBuilder(255);
            SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_STARTUP, 0);
            StringBuilder shortcutPath = new StringBuilder(Path.Combine(path.ToString(), "MissedCallReminder.lnk"));
            String currentWorkingPath = (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            // The target is the executable in this assembly's directory, wrapped in quotes so
            // spaces in the directory survive, followed by the -s switch.
            StringBuilder targetPath = new StringBuilder("\"" + Path.Combine (currentWorkingPath, "MissedCallReminder.exe") + "\" -s");

            SHCreateShortcut(shortcutPath, targetPath);
        }

        public static void DeleteAutostartShortcut()
        {
            StringBuilder path = new StringBuilder(255);
            SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_STARTUP, 0);
            StringBuilder shortcutPath = new StringBuilder(Path.Combine(path.ToString(), "MissedCallReminder.lnk"));

            // The existence check means that calling this when no shortcut exists does nothing.
            if (File.Exists (shortcutPath.ToString()))
            {
                File.Delete(shortcutPath.ToString());
            }
        }

        public static bool AutoStartUpShortcutExists()
        {
            StringBuilder path = new StringBuilder(255);
            SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_STARTUP, 0);
            StringBuilder shortcutPath = new StringBuilder(Path.Combine(path.ToString(), "MissedCallReminder.lnk"));

            return (File.Exists (shortcutPath.ToString()));
        }

    }
}
