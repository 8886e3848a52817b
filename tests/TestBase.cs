/*
 * Wipes the reminder's settings key, the phone state key and the device log before each test, and
 * clears every notification afterwards. Helpers write the four phone counts the program reads,
 * read the device log or wait on it, and reach private fields and handlers through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Bibliotheek;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Every test starts with no saved settings, no phone counts, an empty device log, and ends
    /// with no notifications.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        protected static readonly string Home = Environment.GetEnvironmentVariable("HOME");
        protected static readonly string ProgramFolder = Path.GetDirectoryName(typeof(MyMissedCallReminder.MainForm).Assembly.Location);
        protected static readonly string PlayReminderPath = Path.Combine(ProgramFolder, "myplayreminder.exe");
        static readonly string DeviceLogPath = Path.Combine(Home, ".wince/device.log");

        protected TestBase()
        {
            // The false argument keeps a missing key from throwing.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\MissedCallReminder", false);
            Registry.CurrentUser.DeleteSubKeyTree("System\\State", false);
            File.Delete(DeviceLogPath);
        }

        public virtual void Dispose()
        {
            // Deleting each listed path leaves no scheduled run to fire during the next test.
            foreach (string app in ReminderServices.GetAllNotifications())
                ReminderServices.DeleteMyReminderNotification(app);
        }

        protected static void SetRegistry(string key, string name, object value)
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
                k.SetValue(name, value);
        }

        protected static void SetCounts(int calls, int sms, int mms, int email)
        {
            SetRegistry("System\\State\\Phone", "Missed Call Count", calls);
            SetRegistry("System\\State\\Messages\\sms\\Unread", "Count", sms);
            SetRegistry("System\\State\\Messages\\mms\\Unread", "Count", mms);
            SetRegistry("System\\State\\Messages\\TotalEmail\\Unread", "Count", email);
        }

        protected static void SetDebugMode()
        {
            SetRegistry("Software\\MissedCallReminder", "DebugMode", 1);
        }

        protected static string DeviceLog()
        {
            return File.Exists(DeviceLogPath) ? File.ReadAllText(DeviceLogPath) : "";
        }

        /// <summary>
        /// Waits up to ten seconds for the device log to hold the text, then returns the log.
        /// </summary>
        protected static string WaitForDeviceLog(string text)
        {
            // Polls 100 times at 100 ms. If the text never arrives, the current log is still
            // returned, so the caller's assertion shows it.
            for (int i = 0; i < 100 && !DeviceLog().Contains(text); i++)
                Thread.Sleep(100);
            return DeviceLog();
        }

        protected static T Field<T>(object o, string name)
        {
            // GetField returns null for an unknown or public name, so a wrong name fails here with
            // a NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Raises an event that has no public trigger (OnDoubleClick, NotifyIcon's OnClick).
        /// </summary>
        protected static void Raise(object o, string method)
        {
            // The method gets EventArgs.Empty as its only argument, so it must take a single
            // EventArgs parameter.
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { EventArgs.Empty });
        }
    }
}
