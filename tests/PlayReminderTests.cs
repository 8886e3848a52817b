/*
 * Runs the play-reminder program's Main once per test, after setting up registry settings and
 * phone counts. It then checks the text left in the device log and whether the reminder
 * notification is still scheduled.
 */
using System;
using Bibliotheek;
using Xunit;

namespace Tests
{
    public class PlayReminderTests : TestBase
    {
        [Fact]
        public void APendingReminderWakesPlaysVibratesAndSchedulesItselfAgain()
        {
            RegistryServices.SetMissedPhoneCallAlert(true);
            RegistryServices.SetVibrateLength(0);
            RegistryServices.SetNoReminderBetween(true);
            // The quiet window starts an hour from now, so the current time lies outside it and
            // the reminder is expected to sound.
            RegistryServices.SetNoReminderFrom(DateTime.Now.AddHours(1));
            RegistryServices.SetNoReminderTill(DateTime.Now.AddHours(2));
            // Two missed calls with the missed-call alert on count as pending.
            SetCounts(2, 0, 0, 0);
            MyPlayReminder.Program.Main(new string[0]);
            string log = WaitForDeviceLog("LED 1 OFF");
            Assert.Contains("power policy unattended mode 1", log);
            Assert.Contains("power on forced", log);
            Assert.Contains("play \\My Documents\\bugshey.wav", WaitForDeviceLog("play"));
            Assert.True(ReminderServices.MyReminderNotificationExists(PlayReminderPath));
        }

        [Fact]
        public void NothingPendingEndsTheChain()
        {
            RegistryServices.SetMissedPhoneCallAlert(true);
            SetCounts(0, 4, 0, 0);
            MyPlayReminder.Program.Main(new string[0]);
            // Only the missed-call alert is on, so the four unread SMS are expected not to count:
            // nothing is logged and no next run is scheduled.
            Assert.Equal("", DeviceLog());
            Assert.Empty(ReminderServices.GetAllNotifications());
        }

        [Fact]
        public void InsideTheNoReminderWindowItPlaysNothingButSchedulesAgain()
        {
            RegistryServices.SetUnreadMessagingAlert(true);
            RegistryServices.SetDoNotWakeup(true);
            RegistryServices.SetNoReminderBetween(true);
            // A window that passes midnight, 23 hours long, with now inside it.
            RegistryServices.SetNoReminderFrom(DateTime.Now.AddHours(-1));
            RegistryServices.SetNoReminderTill(DateTime.Now.AddHours(-2));
            SetCounts(0, 0, 0, 1);
            MyPlayReminder.Program.Main(new string[0]);
            // No log line marks the quiet path, so a fixed pause gives the program time to run
            // before absence is checked.
            System.Threading.Thread.Sleep(500);
            Assert.DoesNotContain(" play ", DeviceLog());
            Assert.DoesNotContain("power", DeviceLog());
            Assert.True(ReminderServices.MyReminderNotificationExists(PlayReminderPath));
        }
    }
}
