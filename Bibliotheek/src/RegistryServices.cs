/*
 * Keeps the settings of the reminder under HKEY_CURRENT_USER\Software\MissedCallReminder, one value
 * per setting, and reads the missed call, SMS, MMS and email counts that the phone itself keeps in
 * the registry. A setting that was never saved reads as the settings window's default.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace Bibliotheek
{
    public class RegistryServices
    {
        private const string SettingsKey = "Software\\MissedCallReminder";
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private const string DefaultTone = "\\My Documents\\bugshey.wav";

        //---
        // Reminder interval, vibration and LED
        //---
        public static int GetAlertInterval() { return GetInt("AlertInterval", 15); }
        public static void SetAlertInterval(int minutes) { SetValue("AlertInterval", minutes); }

        public static int GetVibrateLength() { return GetInt("VibrateLength", 2); }
        public static void SetVibrateLength(int seconds) { SetValue("VibrateLength", seconds); }

        public static int GetLed() { return GetInt("Led", 1); }
        public static void SetLed(int led) { SetValue("Led", led); }

        public static bool GetVibrate() { return GetBool("Vibrate", true); }
        public static void SetVibrate(bool value) { SetBool("Vibrate", value); }

        //---
        // Tones
        //---
        public static bool GetTone() { return GetBool("Tone", true); }
        public static void SetTone(bool value) { SetBool("Tone", value); }

        public static bool GetMultipleTone() { return GetBool("MultipleTone", false); }
        public static void SetMultipleTone(bool value) { SetBool("MultipleTone", value); }

        public static string GetAlertTone() { return GetString("AlertTone", DefaultTone); }
        public static void SetAlertTone(string file) { SetValue("AlertTone", file); }

        public static string GetAlertSmsTone() { return GetString("AlertSmsTone", ""); }
        public static void SetAlertToneSms(string file) { SetValue("AlertSmsTone", file); }

        public static string GetAlertMmsTone() { return GetString("AlertMmsTone", ""); }
        public static void SetAlertToneMms(string file) { SetValue("AlertMmsTone", file); }

        public static string GetAlertEmailTone() { return GetString("AlertEmailTone", ""); }
        public static void SetAlertToneEmail(string file) { SetValue("AlertEmailTone", file); }

        //---
        // Reminder types
        //---
        public static bool GetPhoneCallAlert() { return GetBool("PhoneCallAlert", true); }
        public static void SetPhoneCallAlert(bool value) { SetBool("PhoneCallAlert", value); }

        public static bool GetMessageAlert() { return GetBool("MessageAlert", true); }
        public static void SetMessageAlert(bool value) { SetBool("MessageAlert", value); }

        public static bool GetMessageMmsAlert() { return GetBool("MessageMmsAlert", true); }
        public static void SetMessageMmsAlert(bool value) { SetBool("MessageMmsAlert", value); }

        public static bool GetMessageEmailAlert() { return GetBool("MessageEmailAlert", true); }
        public static void SetMessageEmailAlert(bool value) { SetBool("MessageEmailAlert", value); }

        //---
        // Pending reminders: a missed call, an unread message
        //---
        public static bool GetMissedPhoneCallAlert() { return GetBool("MissedPhoneCallAlert", false); }
        public static void SetMissedPhoneCallAlert(bool value) { SetBool("MissedPhoneCallAlert", value); }

        public static bool GetUnreadMessagingAlert() { return GetBool("UnreadMessagingAlert", false); }
        public static void SetUnreadMessagingAlert(bool value) { SetBool("UnreadMessagingAlert", value); }

        //---
        // Other settings
        //---
        public static bool GetLockOnTalking() { return GetBool("LockOnTalking", false); }
        public static void SetLockOnTalking(bool value) { SetBool("LockOnTalking", value); }

        public static bool GetDoNotWakeup() { return GetBool("DoNotWakeup", false); }
        public static void SetDoNotWakeup(bool value) { SetBool("DoNotWakeup", value); }

        public static bool GetMinimizeToTaskbar() { return GetBool("MinimizeToTaskbar", false); }
        public static void SetMinimizeToTaskbar(bool value) { SetBool("MinimizeToTaskbar", value); }

        public static bool GetNoReminderBetween() { return GetBool("NoReminderBetween", false); }
        public static void SetNoReminderBetween(bool value) { SetBool("NoReminderBetween", value); }

        public static DateTime GetNoReminderFrom() { return GetDate("NoReminderFrom"); }
        public static void SetNoReminderFrom(DateTime from) { SetDate("NoReminderFrom", from); }

        public static DateTime GetNoReminderTill() { return GetDate("NoReminderTill"); }
        public static void SetNoReminderTill(DateTime till) { SetDate("NoReminderTill", till); }

        /// <summary>
        /// Switched on by hand: the value DebugMode set to 1.
        /// </summary>
        public static bool GetDebugMode() { return GetBool("DebugMode", false); }

        //---
        // The phone's counts
        //---
        public static int GetMissedCallsFromRegistry()
        {
            return Convert.ToInt32(Read("System\\State\\Phone", "Missed Call Count", 0));
        }

        public static int GetMissedSMSsFromRegistry()
        {
            return Convert.ToInt32(Read("System\\State\\Messages\\sms\\Unread", "Count", 0));
        }

        public static int GetMissedMMSsFromRegistry()
        {
            return Convert.ToInt32(Read("System\\State\\Messages\\mms\\Unread", "Count", 0));
        }

        public static int GetMissedEmailsFromRegistry()
        {
            return Convert.ToInt32(Read("System\\State\\Messages\\TotalEmail\\Unread", "Count", 0));
        }

        //---
        // Reading and writing one value
        //---
        private static object Read(string keyName, string name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }

        private static void SetValue(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                key.SetValue(name, value);
            }
        }

        private static int GetInt(string name, int defaultValue)
        {
            return Convert.ToInt32(Read(SettingsKey, name, defaultValue));
        }

        private static bool GetBool(string name, bool defaultValue)
        {
            return GetInt(name, defaultValue ? 1 : 0) != 0;
        }

        private static void SetBool(string name, bool value)
        {
            SetValue(name, value ? 1 : 0);
        }

        private static string GetString(string name, string defaultValue)
        {
            return (string)Read(SettingsKey, name, defaultValue);
        }

        private static DateTime GetDate(string name)
        {
            string value = (string)Read(SettingsKey, name, null);
            return value == null ? DateTime.Today : DateTime.ParseExact(value, DateFormat, CultureInfo.InvariantCulture);
        }

        private static void SetDate(string name, DateTime value)
        {
            SetValue(name, value.ToString(DateFormat, CultureInfo.InvariantCulture));
        }
    }
}
