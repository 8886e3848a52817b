using System;
using System.IO;
using System.Linq;
using System.Threading;
using Bibliotheek;
using Xunit;

namespace Tests
{
    public class LibraryTests : TestBase
    {
        [Fact]
        public void NotificationsAreSetFoundListedAndDeleted()
        {
            ReminderServices.SetNotification("/tmp/a.exe", 5);
            ReminderServices.SetNotification("/tmp/b.exe", 5);
            Assert.True(ReminderServices.MyReminderNotificationExists("/tmp/a.exe"));
            Assert.False(ReminderServices.MyReminderNotificationExists("/tmp/a"));
            Assert.Equal(new[] { "/tmp/a.exe", "/tmp/b.exe" }, ReminderServices.GetAllNotifications().Cast<string>().OrderBy(n => n));

            ReminderServices.DeleteMyReminderNotification("/tmp/a.exe");
            Assert.False(ReminderServices.MyReminderNotificationExists("/tmp/a.exe"));
            Assert.True(ReminderServices.MyReminderNotificationExists("/tmp/b.exe"));
        }

        [Fact]
        public void PlayReminderPlaysATonePerTypeWithACountAboveZero()
        {
            RegistryServices.SetTone(false);
            RegistryServices.SetMultipleTone(true);
            RegistryServices.SetVibrate(false);
            RegistryServices.SetAlertTone("/tmp/call.wav");
            RegistryServices.SetAlertToneSms("/tmp/sms.wav");
            RegistryServices.SetAlertToneMms("/tmp/mms.wav");
            RegistryServices.SetAlertToneEmail("/tmp/email.wav");
            SetCounts(0, 1, 0, 2);
            ReminderServices.PlayReminder();
            WaitForDeviceLog("sms.wav");
            string log = WaitForDeviceLog("email.wav");
            Assert.DoesNotContain("call.wav", log);
            Assert.DoesNotContain("mms.wav", log);
            Assert.DoesNotContain("LED", log);

            File.Delete(Path.Combine(Home, ".wince/device.log"));
            ReminderServices.DisplayReminder();
            Assert.Contains("email.wav", WaitForDeviceLog("email.wav"));
        }

        [Fact]
        public void LedCountStatusAndVibration()
        {
            Assert.Equal(2, LED.GetLedCount());
            LED.SetLedStatus(0, LED.Status.BLINK);
            Assert.Contains("LED 0 BLINK", DeviceLog());

            DateTime start = DateTime.Now;
            new LED(1).VibrateGivenPeriod(2);
            string log = WaitForDeviceLog("LED 1 OFF");
            Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(2));
            Assert.True(log.IndexOf("LED 1 ON") < log.IndexOf("LED 1 OFF"));
        }

        [Fact]
        public void SoundPlaysSyncAndAsync()
        {
            new Sound("/tmp/one.wav").Play();
            Assert.Contains("play /tmp/one.wav", WaitForDeviceLog("play"));
            Sound sound = new Sound("/tmp/two.wav");
            sound.PlayAsync();
            sound.StopAsync();
            Assert.Contains("sound open /tmp/two.wav", DeviceLog());
            Assert.Contains("sound stop", DeviceLog());
        }

        [Fact]
        public void LoggingWritesIntoTheDaysFileBesideTheProgram()
        {
            string name = Logging.GenerateDefaultLogFileName("Test");
            string file = Path.Combine(ProgramFolder, "Test_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + ".log");
            File.Delete(file);
            Logging.WriteToLog(name, "first");
            Logging.WriteToLog(name, "second");
            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.Matches("\tfirst\n\n\n.*\tsecond\n", text.Replace("\r", ""));
            Logging.WriteToLog("/nonexistent/folder/x.log", "lost");
        }

        [Fact]
        public void AutostartShortcutStartsTheProgramWithSwitchS()
        {
            ShortcutServices.CreateAutostartShortcut();
            Assert.True(ShortcutServices.AutoStartUpShortcutExists());
            string target = "\"" + Path.Combine(ProgramFolder, "MissedCallReminder.exe") + "\" -s";
            Assert.Equal(target.Length + "#" + target, File.ReadAllText(Path.Combine(Home, ".wince/StartUp/MissedCallReminder.lnk")));
            ShortcutServices.DeleteAutostartShortcut();
            Assert.False(ShortcutServices.AutoStartUpShortcutExists());
            ShortcutServices.DeleteAutostartShortcut();
        }

        [Fact]
        public void SettingsNeverSavedReadAsTheDefaultsAndCountsComeFromThePhonesKeys()
        {
            Assert.Equal(15, RegistryServices.GetAlertInterval());
            Assert.Equal(2, RegistryServices.GetVibrateLength());
            Assert.Equal(1, RegistryServices.GetLed());
            Assert.True(RegistryServices.GetVibrate() && RegistryServices.GetTone() && RegistryServices.GetPhoneCallAlert()
                && RegistryServices.GetMessageAlert() && RegistryServices.GetMessageMmsAlert() && RegistryServices.GetMessageEmailAlert());
            Assert.False(RegistryServices.GetMultipleTone() || RegistryServices.GetMinimizeToTaskbar() || RegistryServices.GetDebugMode()
                || RegistryServices.GetMissedPhoneCallAlert() || RegistryServices.GetNoReminderBetween());
            Assert.Equal("\\My Documents\\bugshey.wav", RegistryServices.GetAlertTone());
            Assert.Equal("", RegistryServices.GetAlertEmailTone());
            Assert.Equal(DateTime.Today, RegistryServices.GetNoReminderTill());
            Assert.Equal(0, RegistryServices.GetMissedCallsFromRegistry());

            SetCounts(1, 2, 3, 4);
            Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { RegistryServices.GetMissedCallsFromRegistry(), RegistryServices.GetMissedSMSsFromRegistry(),
                RegistryServices.GetMissedMMSsFromRegistry(), RegistryServices.GetMissedEmailsFromRegistry() });
        }
    }
}
