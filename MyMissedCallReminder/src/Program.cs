/*
 * The start of MissedCallReminder.exe: opens the settings window with the phone's four counts and
 * watches those counts while the program runs. A rise in a count whose reminder type is switched
 * on marks a pending reminder and schedules myplayreminder.exe after the reminder interval.
 * Started with -s (the autostart shortcut's switch) the window goes to the background at once.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Bibliotheek;

namespace MyMissedCallReminder
{
    public class Program
    {
        /// <summary>
        /// How often the counts are read, in milliseconds.
        /// </summary>
        private const int WatchInterval = 5000;

        /// <summary>
        /// The counts of the last reading: missed calls, SMS, MMS and email. The first reading
        /// compares with 0.
        /// </summary>
        private static int[] lastCounts = new int[4];

        [STAThread]
        public static void Main(string[] args)
        {
            MainForm form = new MainForm(RegistryServices.GetMissedCallsFromRegistry(),
                RegistryServices.GetMissedSMSsFromRegistry(),
                RegistryServices.GetMissedMMSsFromRegistry(),
                RegistryServices.GetMissedEmailsFromRegistry());

            if (Array.IndexOf(args, "-s") >= 0)
            {
                form.Shown += delegate { form.HideForMinimize(); };
            }

            Timer timer = new Timer();
            timer.Interval = WatchInterval;
            timer.Tick += delegate { WatchCounts(form); };
            timer.Start();

            Application.Run(form);
        }

        /// <summary>
        /// Reads the four counts once, shows them on the form and schedules the reminder for
        /// every count that rose and whose reminder type is switched on.
        /// </summary>
        public static void WatchCounts(MainForm form)
        {
            int[] counts = new int[] {
                RegistryServices.GetMissedCallsFromRegistry(),
                RegistryServices.GetMissedSMSsFromRegistry(),
                RegistryServices.GetMissedMMSsFromRegistry(),
                RegistryServices.GetMissedEmailsFromRegistry() };
            bool[] alerts = new bool[] {
                RegistryServices.GetPhoneCallAlert(),
                RegistryServices.GetMessageAlert(),
                RegistryServices.GetMessageMmsAlert(),
                RegistryServices.GetMessageEmailAlert() };

            form.UpdateMissedCall(counts[0]);
            form.UpdateMissedSms(counts[1]);
            form.UpdateMissedMms(counts[2]);
            form.UpdateMissedEmail(counts[3]);

            for (int i = 0; i < counts.Length; i++)
            {
                if (counts[i] > lastCounts[i] && alerts[i])
                {
                    if (i == 0)
                        RegistryServices.SetMissedPhoneCallAlert(true);
                    else
                        RegistryServices.SetUnreadMessagingAlert(true);

                    string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "myplayreminder.exe");
                    if (!ReminderServices.MyReminderNotificationExists(path))
                        ReminderServices.SetNotification(path, RegistryServices.GetAlertInterval());
                }
            }
            lastCounts = counts;
        }
    }
}
