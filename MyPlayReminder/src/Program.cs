/*
 * myplayreminder.exe, started by the phone's notification. While a reminder is pending it wakes the
 * device, plays the reminder (not inside the no-reminder window) and schedules itself again after
 * the reminder interval; with nothing pending it ends, and so the chain ends.
 */
using System;
using System.Reflection;
using Bibliotheek;

namespace MyPlayReminder
{
    public class Program
    {
        public static void Main(string[] args)
        {
            bool pending = (RegistryServices.GetMissedPhoneCallAlert() && RegistryServices.GetMissedCallsFromRegistry() > 0)
                || (RegistryServices.GetUnreadMessagingAlert()
                    && (RegistryServices.GetMissedSMSsFromRegistry() > 0
                        || RegistryServices.GetMissedMMSsFromRegistry() > 0
                        || RegistryServices.GetMissedEmailsFromRegistry() > 0));
            if (!pending)
                return;

            if (!RegistryServices.GetDoNotWakeup())
            {
                ReminderServices.PrepareWakeUp();
                ReminderServices.WakeUp();
            }

            if (!(RegistryServices.GetNoReminderBetween() && InNoReminderWindow(DateTime.Now.TimeOfDay)))
                ReminderServices.PlayReminder();

            ReminderServices.SetNotification(Assembly.GetExecutingAssembly().Location, RegistryServices.GetAlertInterval());
        }

        /// <summary>
        /// Whether the time of day lies between the hour and minute of NoReminderFrom and of
        /// NoReminderTill; a window may pass midnight (22:00 to 07:00).
        /// </summary>
        private static bool InNoReminderWindow(TimeSpan now)
        {
            DateTime from = RegistryServices.GetNoReminderFrom();
            DateTime till = RegistryServices.GetNoReminderTill();
            TimeSpan start = new TimeSpan(from.Hour, from.Minute, 0);
            TimeSpan end = new TimeSpan(till.Hour, till.Minute, 0);
            if (start <= end)
                return now >= start && now < end;
            return now >= start || now < end;
        }
    }
}
