using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bibliotheek;
using MyMissedCallReminder;
using Xunit;

namespace Tests
{
    public class MainFormTests : TestBase
    {
        MainForm form;

        public override void Dispose()
        {
            if (form != null && !form.IsDisposed)
                form.Invoke((MethodInvoker)form.Dispose);
            base.Dispose();
        }

        /// <summary>
        /// Opens the window as Program.cs creates it, shown on the test's thread.
        /// </summary>
        MainForm Open()
        {
            if (form != null)
                form.Dispose();
            form = new MainForm(RegistryServices.GetMissedCallsFromRegistry(), RegistryServices.GetMissedSMSsFromRegistry(),
                RegistryServices.GetMissedMMSsFromRegistry(), RegistryServices.GetMissedEmailsFromRegistry());
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Runs Program.Main on its own thread and returns its window once it is up.
        /// </summary>
        MainForm Start(params string[] args)
        {
            new Thread(() => Program.Main(args)).Start();
            for (int i = 0; i < 100 && form == null; i++)
            {
                Thread.Sleep(100);
                form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.IsHandleCreated);
            }
            form.Invoke((MethodInvoker)delegate { });
            return form;
        }

        T F<T>(string name)
        {
            return Field<T>(form, name);
        }

        void Click(string menuitem)
        {
            F<MenuItem>(menuitem).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks into a control on the display and presses keys, as a user does (xdotool).
        /// </summary>
        void Press(string control, string keys)
        {
            Point p = F<Control>(control).PointToScreen(new Point(10, 10));
            Process xdotool = Process.Start("xdotool", String.Format("mousemove {0} {1} click 1 sleep 0.3 key {2} sleep 0.3", p.X, p.Y, keys));
            while (!xdotool.HasExited)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        string[] TabNames()
        {
            return F<TabControl>("tabcontrol").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        [Fact]
        public void StartOpensTheWindowSizedToTheScreenWithTheSavedSettings()
        {
            RegistryServices.SetAlertInterval(30);
            RegistryServices.SetTone(false);
            RegistryServices.SetMultipleTone(true);
            RegistryServices.SetAlertToneSms("/tmp/sms.wav");
            RegistryServices.SetMessageMmsAlert(false);
            Start();

            Assert.True(form.Visible);
            Assert.Equal(new[] { 240, 320 }, new[] { form.Width, form.Height });
            Assert.Equal(new[] { "Notifications", "Sound", "Vibrate", "Settings", "About" }, TabNames());
            Assert.Equal(new[] { "Apply", "Menu" }, form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());
            Assert.Equal(30, F<NumericUpDown>("numericUpDownMinutes").Value);
            Assert.True(F<RadioButton>("radioButtonMultipletones").Checked);
            Assert.False(F<RadioButton>("radioButtonTone").Checked);
            Assert.Equal("/tmp/sms.wav", F<TextBox>("textBoxSmsTone").Text);
            Assert.False(F<CheckBox>("checkBoxMMS").Checked);
            Assert.True(F<CheckBox>("checkBoxSMS").Checked);
            Assert.Equal("\\My Documents\\bugshey.wav", F<TextBox>("textBoxTone").Text);
        }

        [Fact]
        public void ASquareScreenShortensTheTabs()
        {
            Environment.SetEnvironmentVariable("WINCE_SCREEN", "240x240");
            try
            {
                Open();
            }
            finally
            {
                Environment.SetEnvironmentVariable("WINCE_SCREEN", null);
            }
            Assert.Equal(240, form.Height);
            Assert.Equal(185, F<TabControl>("tabcontrol").Height);
        }

        [Fact]
        public void StartWithSwitchSGoesToTheBackground()
        {
            RegistryServices.SetMinimizeToTaskbar(true);
            Start("-s");
            for (int i = 0; i < 50 && form.Visible; i++)
                Thread.Sleep(100);
            Assert.False(form.Visible);
        }

        [Fact]
        public void ApplySavesEveryFieldAndAFreshWindowShowsThem()
        {
            Open();
            F<NumericUpDown>("numericUpDownMinutes").Value = 7;
            F<RadioButton>("radioButtonMultipletones").PerformClick();
            F<TextBox>("textBoxTone").Text = "/t/call.wav";
            F<TextBox>("textBoxSmsTone").Text = "/t/sms.wav";
            F<TextBox>("textBoxmmsTone").Text = "/t/mms.wav";
            F<TextBox>("textBoxEmailTone").Text = "/t/email.wav";
            F<CheckBox>("checkBoxVibrate").Checked = false;
            F<NumericUpDown>("numericUpDownLED").Value = 3;
            F<NumericUpDown>("numericUpDownVibratelength").Value = 5;
            foreach (string box in new[] { "checkBoxPhone", "checkBoxSMS", "checkBoxMMS", "checkBoxEmail" })
                F<CheckBox>(box).Checked = false;
            F<CheckBox>("checkBoxLockConnect").Checked = true;
            F<CheckBox>("checkBoxNoWakeup").Checked = true;
            F<CheckBox>("checkBoxNoReminderBetween").Checked = true;
            F<ComboBox>("comboBoxHourFrom").SelectedIndex = 22;
            F<ComboBox>("comboBoxMinutesFrom").SelectedIndex = 30;
            F<ComboBox>("comboBoxHourTill").SelectedIndex = 7;
            F<ComboBox>("comboBoxMinutesTill").SelectedIndex = 15;
            Click("applyMenuItem");

            Assert.Equal(DateTime.Today.AddHours(22).AddMinutes(30), RegistryServices.GetNoReminderFrom());
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(7).AddMinutes(15), RegistryServices.GetNoReminderTill());
            Assert.Contains("ShowWindow 6", DeviceLog());

            Open();
            Assert.Equal(7, F<NumericUpDown>("numericUpDownMinutes").Value);
            Assert.True(F<RadioButton>("radioButtonMultipletones").Checked);
            Assert.False(F<RadioButton>("radioButtonTone").Checked);
            Assert.Equal(new[] { "/t/call.wav", "/t/sms.wav", "/t/mms.wav", "/t/email.wav" },
                new[] { "textBoxTone", "textBoxSmsTone", "textBoxmmsTone", "textBoxEmailTone" }.Select(b => F<TextBox>(b).Text).ToArray());
            Assert.False(F<CheckBox>("checkBoxVibrate").Checked);
            Assert.Equal(3, F<NumericUpDown>("numericUpDownLED").Value);
            Assert.Equal(5, F<NumericUpDown>("numericUpDownVibratelength").Value);
            Assert.All(new[] { "checkBoxPhone", "checkBoxSMS", "checkBoxMMS", "checkBoxEmail" }, b => Assert.False(F<CheckBox>(b).Checked));
            Assert.True(F<CheckBox>("checkBoxLockConnect").Checked);
            Assert.True(F<CheckBox>("checkBoxNoWakeup").Checked);
            Assert.True(F<CheckBox>("checkBoxNoReminderBetween").Checked);
            Assert.Equal(new[] { 22, 30, 7, 15 }, new[] { "comboBoxHourFrom", "comboBoxMinutesFrom", "comboBoxHourTill", "comboBoxMinutesTill" }
                .Select(c => F<ComboBox>(c).SelectedIndex).ToArray());
        }

        [Fact]
        public void ApplySavesTheTimeBoxesChosenWithTheKeyboard()
        {
            Open();
            F<TabControl>("tabcontrol").SelectedTab = F<TabPage>("settingstab");
            Raise(F<CheckBox>("checkBoxNoReminderBetween"), "OnClick");
            Press("comboBoxHourFrom", "Down Down Down Return");
            Press("comboBoxMinutesFrom", "7 Return");
            Press("comboBoxHourTill", "1 Return");
            Press("comboBoxMinutesTill", "Down Return");
            Click("applyMenuItem");
            Assert.Equal(DateTime.Today.AddHours(2).AddMinutes(7), RegistryServices.GetNoReminderFrom());
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(1), RegistryServices.GetNoReminderTill());
        }

        [Fact]
        public void ApplyInDebugModeWritesTheSettingsIntoTheDaysLog()
        {
            SetDebugMode();
            string log = Logging.GenerateDefaultLogFileName("MissedCallReminder");
            File.Delete(log);
            Open();
            F<NumericUpDown>("numericUpDownLED").Value = 4;
            Click("applyMenuItem");
            string text = File.ReadAllText(log);
            File.Delete(log);
            Assert.Contains("Apply with settings:", text);
            Assert.Contains("LED: 4", text);
        }

        [Fact]
        public void ToneButtonsPickASoundFileThroughTheDialog()
        {
            string folder = Path.Combine(Home, "tones");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ring.wav"), "");
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
            Open();
            F<TabControl>("tabcontrol").SelectedTab = F<TabPage>("soundtab");
            F<RadioButton>("radioButtonMultipletones").PerformClick();

            F<Button>("buttonSmsTone").PerformClick();
            MyOpenFileDialog dialog = F<MyOpenFileDialog>("myopenfiledialog");
            ListBox list = Field<ListBox>(dialog, "listBoxFiles");
            list.SelectedItem = "tones" + Path.DirectorySeparatorChar;
            Raise(list, "OnDoubleClick");
            Assert.Equal(new[] { "..", "ring.wav" }, list.Items.Cast<string>().ToArray());
            Field<MenuItem>(dialog, "selectMenuItem").PerformClick();
            Assert.False(dialog.IsDisposed);
            list.SelectedItem = "ring.wav";
            Field<MenuItem>(dialog, "selectMenuItem").PerformClick();
            Assert.True(dialog.IsDisposed);
            Assert.Equal(Path.Combine(folder, "ring.wav"), F<TextBox>("textBoxSmsTone").Text);

            F<Button>("buttonTone").PerformClick();
            dialog = F<MyOpenFileDialog>("myopenfiledialog");
            Field<ListBox>(dialog, "listBoxFiles").SelectedItem = "tones" + Path.DirectorySeparatorChar;
            Field<MenuItem>(dialog, "cancelMenuItem").PerformClick();
            Assert.True(dialog.IsDisposed);
            Assert.Equal("\\My Documents\\bugshey.wav", F<TextBox>("textBoxTone").Text);
        }

        [Fact]
        public void ToneModeShowsThePerReminderRowsOnlyForTonePerReminder()
        {
            Open();
            F<TabControl>("tabcontrol").SelectedTab = F<TabPage>("soundtab");
            Assert.False(F<TextBox>("textBoxmmsTone").Visible);
            F<RadioButton>("radioButtonMultipletones").PerformClick();
            Assert.True(F<TextBox>("textBoxmmsTone").Visible);
            Assert.True(F<Button>("buttonEmailTone").Visible);
            F<RadioButton>("radioButtonTone").PerformClick();
            Assert.False(F<TextBox>("textBoxmmsTone").Visible);
            Assert.False(F<Button>("buttonEmailTone").Visible);
        }

        [Fact]
        public void NoReminderBetweenEnablesTheTimeBoxes()
        {
            Open();
            Assert.False(F<ComboBox>("comboBoxHourTill").Enabled);
            Raise(F<CheckBox>("checkBoxNoReminderBetween"), "OnClick");
            Assert.True(F<ComboBox>("comboBoxHourTill").Enabled);
            Assert.True(F<ComboBox>("comboBoxMinutesFrom").Enabled);

            // Apply with only the From hour picked: the boxes left empty count as 0.
            F<ComboBox>("comboBoxHourFrom").SelectedIndex = 3;
            Click("applyMenuItem");
            Assert.Equal(DateTime.Today.AddHours(3), RegistryServices.GetNoReminderFrom());
            Assert.Equal(DateTime.Today.AddDays(1), RegistryServices.GetNoReminderTill());
        }

        [Fact]
        public void MinimizeHidesBehindTheTrayIconWhoseClickShowsTheWindow()
        {
            Open();
            Click("minimizeTaskbarMenuItem");
            Assert.True(F<NotifyIcon>("notifyIcon").Visible);
            Click("minimizeMenuItem");
            Assert.False(form.Visible);
            Raise(F<NotifyIcon>("notifyIcon"), "OnClick");
            Assert.True(form.Visible);

            Click("minimizeTaskbarMenuItem");
            Assert.False(F<NotifyIcon>("notifyIcon").Visible);
            Click("minimizeMenuItem");
            Assert.True(form.Visible);
            Assert.Contains("ShowWindow 6", DeviceLog());
        }

        [Fact]
        public void TestVibrateSwitchesTheLedOnForOneSecond()
        {
            Open();
            Click("testMenuItem");
            string log = WaitForDeviceLog("LED 1 OFF");
            Assert.True(log.IndexOf("LED 1 ON") >= 0 && log.IndexOf("LED 1 ON") < log.IndexOf("LED 1 OFF"));

            File.Delete(Path.Combine(Home, ".wince/device.log"));
            F<NumericUpDown>("numericUpDownLED").Value = 0;
            Click("testMenuItem");
            Thread.Sleep(1500);
            Assert.DoesNotContain("LED", DeviceLog());
        }

        /// <summary>
        /// Answers the message box that the menu item opens, then clicks it.
        /// </summary>
        void ClickAndAnswer(string menuitem, DialogResult answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Clear reminders").ToArray())
                {
                    timer.Stop();
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            Click(menuitem);
            timer.Dispose();
        }

        [Fact]
        public void ClearRemindersAsksFirstThenClearsThePendingReminder()
        {
            RegistryServices.SetMissedPhoneCallAlert(true);
            RegistryServices.SetUnreadMessagingAlert(true);
            ReminderServices.SetNotification(PlayReminderPath, 15);
            Open();

            ClickAndAnswer("clearMenuItem", DialogResult.No);
            Assert.True(RegistryServices.GetMissedPhoneCallAlert());
            Assert.True(ReminderServices.MyReminderNotificationExists(PlayReminderPath));

            ClickAndAnswer("clearMenuItem", DialogResult.Yes);
            Assert.False(RegistryServices.GetMissedPhoneCallAlert());
            Assert.False(RegistryServices.GetUnreadMessagingAlert());
            Assert.False(ReminderServices.MyReminderNotificationExists(PlayReminderPath));
        }

        [Fact]
        public void StartupWithWindowsCreatesAndDeletesTheShortcut()
        {
            Open();
            Click("autostartMenuItem");
            Assert.True(ShortcutServices.AutoStartUpShortcutExists());
            Open();
            Assert.True(F<MenuItem>("autostartMenuItem").Checked);
            Click("autostartMenuItem");
            Assert.False(ShortcutServices.AutoStartUpShortcutExists());
            Assert.False(F<MenuItem>("autostartMenuItem").Checked);
        }

        [Fact]
        public void NoIconInTaskbarTogglesTheSetting()
        {
            Open();
            Assert.True(F<MenuItem>("minimizeTaskbarMenuItem").Checked);
            Click("minimizeTaskbarMenuItem");
            Assert.True(RegistryServices.GetMinimizeToTaskbar());
            Click("minimizeTaskbarMenuItem");
            Assert.False(RegistryServices.GetMinimizeToTaskbar());
        }

        [Fact]
        public void ExitClosesTheProgram()
        {
            Start();
            form.Invoke((MethodInvoker)delegate { Click("exitMenuItem"); });
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void MainTabInDebugModeShowsTheFourCountsAndKeepsThemCurrent()
        {
            SetDebugMode();
            SetCounts(1, 2, 3, 4);
            Open();
            Assert.Equal("Main", TabNames()[0]);
            Assert.Equal(new[] { "Missed SMS", "Missed Calls", "Missed MMS", "Missed email" },
                new[] { "label1", "label2", "label18", "label17" }.Select(l => F<Label>(l).Text).ToArray());
            Assert.Equal(new[] { "2", "1", "3", "4" },
                new[] { "labelsms", "labelCalls", "labelmms", "labelemail" }.Select(l => F<Label>(l).Text).ToArray());
            SetCounts(1, 2, 5, 4);
            Program.WatchCounts(form);
            Assert.Equal("5", F<Label>("labelmms").Text);
        }

        [Fact]
        public void WatchingSchedulesTheReminderOnceForARiseOfASwitchedOnType()
        {
            Open();
            Program.WatchCounts(form);
            RegistryServices.SetMessageAlert(false);
            SetCounts(0, 3, 0, 0);
            Program.WatchCounts(form);
            Assert.Empty(ReminderServices.GetAllNotifications());
            Assert.False(RegistryServices.GetUnreadMessagingAlert());

            SetCounts(2, 3, 0, 0);
            Program.WatchCounts(form);
            SetCounts(3, 3, 0, 0);
            Program.WatchCounts(form);
            Assert.True(RegistryServices.GetMissedPhoneCallAlert());
            Assert.Equal(new object[] { PlayReminderPath }, ReminderServices.GetAllNotifications().ToArray());
            SetCounts(0, 0, 0, 0);
            Program.WatchCounts(form);
        }
    }
}
