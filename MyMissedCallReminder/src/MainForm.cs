/*
 * Settings window for a missed-call and missed-message reminder. When the form loads, it reads
 * each option from Bibliotheek.RegistryServices into its controls, and it writes them all back
 * only when Apply is chosen from the menu. The missed call, SMS, MMS and email counts arrive
 * through the constructor and the Update methods and are shown only on the Main tab, which the
 * load handler removes unless debug mode is stored. Choosing a tone file goes through
 * MyOpenFileDialog, which receives this form and a slot number from 1 to 4, the same numbers
 * SetToneTextBox uses to pick a tone box. Minimizing either hides the form behind a tray icon or
 * minimizes the window, depending on a stored flag that a menu item toggles at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Reflection;

namespace MyMissedCallReminder
{
	public class MainForm : Form
	{
		/// <summary>
		/// Container passed to the NotifyIcon constructor, so the tray icon is registered in it and
		/// disposed along with it.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private string filename = String.Empty;
        private CheckBox checkBoxLockConnect;
        private Label label9;
        private OpenFileDialog openFileDialog1;
        private Label labelCalls;
        private Label labelsms;
        private Label label2;
        private Label label1;
        private bool cancel;
        private TabControl tabcontrol;
        private TabPage maintab;
        private TabPage settingstab;
        private TabPage profilestab;
        private MainMenu mainmenu;
        private MenuItem applyMenuItem;
        private MenuItem menuMenuItem;
        private MenuItem exitMenuItem;
        private MenuItem minimizeMenuItem;
        private MenuItem testMenuItem;
        private MenuItem clearMenuItem;
        private MenuItem autostartMenuItem;
        private MenuItem minimizeTaskbarMenuItem;
        private TabPage abouttab;
        private Label label11;
        private Label label10;
        private TabPage notificationstab;
        private CheckBox checkBoxEmail;
        private CheckBox checkBoxMMS;
        private Label label14;
        private Label label15;
        private CheckBox checkBoxPhone;
        private CheckBox checkBoxSMS;
        private Label label5;
        private Label label6;
        private CheckBox checkBoxNoWakeup;
        private Label label12;
        private Label labelemail;
        private Label labelmms;
        private Label label17;
        private Label label18;
        private TabPage soundtab;
        private TextBox textBoxTone;
        private Button buttonTone;
        private Label labelTone;
        private TabPage vibratetab;
        private Label label8;
        private NumericUpDown numericUpDownLED;
        private NumericUpDown numericUpDownVibratelength;
        private Label label7;
        private CheckBox checkBoxVibrate;
        private NumericUpDown numericUpDownMinutes;
        private Label label3;
        private TextBox textBoxEmailTone;
        private Button buttonEmailTone;
        private Label labelEmailTone;
        private TextBox textBoxmmsTone;
        private Button buttonMmsTone;
        private Label labelMmsTone;
        private TextBox textBoxSmsTone;
        private Button buttonSmsTone;
        private Label labelSmsTone;
        private Panel panel1;
        private Label label22;
        private Label label21;
        private ComboBox comboBoxMinutesTill;
        private ComboBox comboBoxHourTill;
        private Label label20;
        private ComboBox comboBoxMinutesFrom;
        private ComboBox comboBoxHourFrom;
        private RadioButton radioButtonMultipletones;
        private RadioButton radioButtonTone;
        private CheckBox checkBoxNoReminderBetween;
        /// <summary>
        /// Holds the most recent file dialog; each tone button replaces it with a new one, so only
        /// the last one opened is referenced here.
        /// </summary>
        private MyOpenFileDialog myopenfiledialog;
        /// <summary>
        /// Tray icon that is visible only while the stored minimize-to-taskbar flag is true;
        /// clicking it shows the form again after HideForMinimize hid it.
        /// </summary>
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Counts given to the constructor, written to the Main tab labels on Load; later changes
        /// arrive through the Update methods, which set only the labels and not these fields.
        /// </summary>
        private int nrofmissed;
        private int nrofmissedsms;
        private int nrofmissedmms;
        private int nrofmissedemail;



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // InitializeComponent sets components, so it is non-null after construction; the icon
            // is hidden first so that it leaves the tray before the container disposes it.
            if ((disposing) && (components != null)) 
            {
                notifyIcon.Visible = false;
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds every control, nests the pages inside tabcontrol and wires the handlers for the
        /// menu, radio buttons, checkbox, combo boxes, buttons and tray icon; layout stays
        /// suspended while controls are added and is resumed in one pass at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainmenu = new System.Windows.Forms.MainMenu();
            this.applyMenuItem = new System.Windows.Forms.MenuItem();
            this.menuMenuItem = new System.Windows.Forms.MenuItem();
            this.exitMenuItem = new System.Windows.Forms.MenuItem();
            this.minimizeMenuItem = new System.Windows.Forms.MenuItem();
            this.testMenuItem = new System.Windows.Forms.MenuItem();
            this.clearMenuItem = new System.Windows.Forms.MenuItem();
            this.autostartMenuItem = new System.Windows.Forms.MenuItem();
            this.minimizeTaskbarMenuItem = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelsms = new System.Windows.Forms.Label();
            this.labelCalls = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tabcontrol = new System.Windows.Forms.TabControl();
            this.maintab = new System.Windows.Forms.TabPage();
            this.labelemail = new System.Windows.Forms.Label();
            this.labelmms = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.notificationstab = new System.Windows.Forms.TabPage();
            this.checkBoxPhone = new System.Windows.Forms.CheckBox();
            this.checkBoxSMS = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxEmail = new System.Windows.Forms.CheckBox();
            this.checkBoxMMS = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.soundtab = new System.Windows.Forms.TabPage();
            this.radioButtonMultipletones = new System.Windows.Forms.RadioButton();
            this.radioButtonTone = new System.Windows.Forms.RadioButton();
            this.textBoxEmailTone = new System.Windows.Forms.TextBox();
            this.buttonEmailTone = new System.Windows.Forms.Button();
            this.labelEmailTone = new System.Windows.Forms.Label();
            this.textBoxmmsTone = new System.Windows.Forms.TextBox();
            this.buttonMmsTone = new System.Windows.Forms.Button();
            this.labelMmsTone = new System.Windows.Forms.Label();
            this.textBoxSmsTone = new System.Windows.Forms.TextBox();
            this.buttonSmsTone = new System.Windows.Forms.Button();
            this.labelSmsTone = new System.Windows.Forms.Label();
            this.textBoxTone = new System.Windows.Forms.TextBox();
            this.buttonTone = new System.Windows.Forms.Button();
            this.labelTone = new System.Windows.Forms.Label();
            this.vibratetab = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDownLED = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownVibratelength = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.checkBoxVibrate = new System.Windows.Forms.CheckBox();
            this.settingstab = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxNoReminderBetween = new System.Windows.Forms.CheckBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.comboBoxMinutesTill = new System.Windows.Forms.ComboBox();
            this.comboBoxHourTill = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.comboBoxMinutesFrom = new System.Windows.Forms.ComboBox();
            this.comboBoxHourFrom = new System.Windows.Forms.ComboBox();
            this.numericUpDownMinutes = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxNoWakeup = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.checkBoxLockConnect = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.abouttab = new System.Windows.Forms.TabPage();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.profilestab = new System.Windows.Forms.TabPage();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.tabcontrol.SuspendLayout();
            this.maintab.SuspendLayout();
            this.notificationstab.SuspendLayout();
            this.soundtab.SuspendLayout();
            this.vibratetab.SuspendLayout();
            this.settingstab.SuspendLayout();
            this.panel1.SuspendLayout();
            this.abouttab.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainmenu
            // 
            this.mainmenu.MenuItems.Add(this.applyMenuItem);
            this.mainmenu.MenuItems.Add(this.menuMenuItem);
            // 
            // applyMenuItem
            // 
            this.applyMenuItem.Text = "Apply";
            this.applyMenuItem.Click += new System.EventHandler(this.ApplyMenuItemClick);
            // 
            // menuMenuItem
            // 
            this.menuMenuItem.MenuItems.Add(this.exitMenuItem);
            this.menuMenuItem.MenuItems.Add(this.minimizeMenuItem);
            this.menuMenuItem.MenuItems.Add(this.testMenuItem);
            this.menuMenuItem.MenuItems.Add(this.clearMenuItem);
            this.menuMenuItem.MenuItems.Add(this.autostartMenuItem);
            this.menuMenuItem.MenuItems.Add(this.minimizeTaskbarMenuItem);
            this.menuMenuItem.Text = "Menu";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Text = "Exit";
            this.exitMenuItem.Click += new System.EventHandler(this.ExitMenuItemClick);
            // 
            // minimizeMenuItem
            // 
            this.minimizeMenuItem.Text = "Minimize";
            this.minimizeMenuItem.Click += new System.EventHandler(this.MinimizeMenuItemClick);
            // 
            // testMenuItem
            // 
            this.testMenuItem.Text = "Test Vibrate";
            this.testMenuItem.Click += new System.EventHandler(this.TestMenuItemClick);
            // 
            // clearMenuItem
            // 
            this.clearMenuItem.Text = "Clear reminders";
            this.clearMenuItem.Click += new System.EventHandler(this.ClearMenuItemClick);
            // 
            // autostartMenuItem
            // 
            this.autostartMenuItem.Text = "Startup with Windows";
            this.autostartMenuItem.Click += new System.EventHandler(this.AutostartMenuItemClick);
            // 
            // minimizeTaskbarMenuItem
            // 
            this.minimizeTaskbarMenuItem.Text = "No icon in taskbar";
            this.minimizeTaskbarMenuItem.Click += new System.EventHandler(this.MinimizeTaskbarMenuItemClick);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 23);
            this.label1.Text = "Missed SMS";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(24, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 23);
            this.label2.Text = "Missed Calls";
            // 
            // labelsms
            // 
            this.labelsms.Location = new System.Drawing.Point(117, 6);
            this.labelsms.Name = "labelsms";
            this.labelsms.Size = new System.Drawing.Size(45, 23);
            // 
            // labelCalls
            // 
            this.labelCalls.Location = new System.Drawing.Point(117, 40);
            this.labelCalls.Name = "labelCalls";
            this.labelCalls.Size = new System.Drawing.Size(45, 23);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // tabcontrol
            // 
            this.tabcontrol.Controls.Add(this.maintab);
            this.tabcontrol.Controls.Add(this.notificationstab);
            this.tabcontrol.Controls.Add(this.soundtab);
            this.tabcontrol.Controls.Add(this.vibratetab);
            this.tabcontrol.Controls.Add(this.settingstab);
            this.tabcontrol.Controls.Add(this.abouttab);
            this.tabcontrol.Location = new System.Drawing.Point(0, 0);
            this.tabcontrol.Name = "tabcontrol";
            this.tabcontrol.SelectedIndex = 0;
            this.tabcontrol.Size = new System.Drawing.Size(238, 268);
            this.tabcontrol.TabIndex = 0;
            // 
            // maintab
            // 
            this.maintab.Controls.Add(this.labelemail);
            this.maintab.Controls.Add(this.labelmms);
            this.maintab.Controls.Add(this.label17);
            this.maintab.Controls.Add(this.label18);
            this.maintab.Controls.Add(this.labelCalls);
            this.maintab.Controls.Add(this.labelsms);
            this.maintab.Controls.Add(this.label2);
            this.maintab.Controls.Add(this.label1);
            this.maintab.Location = new System.Drawing.Point(4, 25);
            this.maintab.Name = "maintab";
            this.maintab.Size = new System.Drawing.Size(230, 239);
            this.maintab.Text = "Main";
            // 
            // labelemail
            // 
            this.labelemail.Location = new System.Drawing.Point(117, 108);
            this.labelemail.Name = "labelemail";
            this.labelemail.Size = new System.Drawing.Size(45, 23);
            // 
            // labelmms
            // 
            this.labelmms.Location = new System.Drawing.Point(117, 74);
            this.labelmms.Name = "labelmms";
            this.labelmms.Size = new System.Drawing.Size(45, 23);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(24, 108);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(75, 23);
            this.label17.Text = "Missed email";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(24, 74);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(75, 23);
            this.label18.Text = "Missed MMS";
            // 
            // notificationstab
            // 
            this.notificationstab.Controls.Add(this.checkBoxPhone);
            this.notificationstab.Controls.Add(this.checkBoxSMS);
            this.notificationstab.Controls.Add(this.label5);
            this.notificationstab.Controls.Add(this.label6);
            this.notificationstab.Controls.Add(this.checkBoxEmail);
            this.notificationstab.Controls.Add(this.checkBoxMMS);
            this.notificationstab.Controls.Add(this.label14);
            this.notificationstab.Controls.Add(this.label15);
            this.notificationstab.Location = new System.Drawing.Point(4, 25);
            this.notificationstab.Name = "notificationstab";
            this.notificationstab.Size = new System.Drawing.Size(230, 239);
            this.notificationstab.Text = "Notifications";
            // 
            // checkBoxPhone
            // 
            this.checkBoxPhone.Checked = true;
            this.checkBoxPhone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPhone.Location = new System.Drawing.Point(169, 63);
            this.checkBoxPhone.Name = "checkBoxPhone";
            this.checkBoxPhone.Size = new System.Drawing.Size(29, 24);
            this.checkBoxPhone.TabIndex = 51;
            // 
            // checkBoxSMS
            // 
            this.checkBoxSMS.Checked = true;
            this.checkBoxSMS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSMS.Location = new System.Drawing.Point(169, 30);
            this.checkBoxSMS.Name = "checkBoxSMS";
            this.checkBoxSMS.Size = new System.Drawing.Size(29, 24);
            this.checkBoxSMS.TabIndex = 50;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(18, 63);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(129, 25);
            this.label5.Text = "Missed Calls reminder";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(18, 29);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(129, 25);
            this.label6.Text = "Missed SMS reminder";
            // 
            // checkBoxEmail
            // 
            this.checkBoxEmail.Checked = true;
            this.checkBoxEmail.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEmail.Location = new System.Drawing.Point(169, 132);
            this.checkBoxEmail.Name = "checkBoxEmail";
            this.checkBoxEmail.Size = new System.Drawing.Size(29, 24);
            this.checkBoxEmail.TabIndex = 45;
            // 
            // checkBoxMMS
            // 
            this.checkBoxMMS.Checked = true;
            this.checkBoxMMS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMMS.Location = new System.Drawing.Point(169, 98);
            this.checkBoxMMS.Name = "checkBoxMMS";
            this.checkBoxMMS.Size = new System.Drawing.Size(29, 24);
            this.checkBoxMMS.TabIndex = 44;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(18, 132);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(129, 25);
            this.label14.Text = "Missed email reminder";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(18, 98);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(129, 25);
            this.label15.Text = "Missed MMS reminder";
            // 
            // soundtab
            // 
            this.soundtab.Controls.Add(this.radioButtonMultipletones);
            this.soundtab.Controls.Add(this.radioButtonTone);
            this.soundtab.Controls.Add(this.textBoxEmailTone);
            this.soundtab.Controls.Add(this.buttonEmailTone);
            this.soundtab.Controls.Add(this.labelEmailTone);
            this.soundtab.Controls.Add(this.textBoxmmsTone);
            this.soundtab.Controls.Add(this.buttonMmsTone);
            this.soundtab.Controls.Add(this.labelMmsTone);
            this.soundtab.Controls.Add(this.textBoxSmsTone);
            this.soundtab.Controls.Add(this.buttonSmsTone);
            this.soundtab.Controls.Add(this.labelSmsTone);
            this.soundtab.Controls.Add(this.textBoxTone);
            this.soundtab.Controls.Add(this.buttonTone);
            this.soundtab.Controls.Add(this.labelTone);
            this.soundtab.Location = new System.Drawing.Point(4, 25);
            this.soundtab.Name = "soundtab";
            this.soundtab.Size = new System.Drawing.Size(230, 239);
            this.soundtab.Text = "Sound";
            // 
            // radioButtonMultipletones
            // 
            this.radioButtonMultipletones.Location = new System.Drawing.Point(14, 29);
            this.radioButtonMultipletones.Name = "radioButtonMultipletones";
            this.radioButtonMultipletones.Size = new System.Drawing.Size(144, 20);
            this.radioButtonMultipletones.TabIndex = 40;
            this.radioButtonMultipletones.Text = "Tone per reminder";
            this.radioButtonMultipletones.CheckedChanged += new System.EventHandler(this.radioButtonMultipletones_CheckedChanged);
            // 
            // radioButtonTone
            // 
            this.radioButtonTone.Location = new System.Drawing.Point(14, 3);
            this.radioButtonTone.Name = "radioButtonTone";
            this.radioButtonTone.Size = new System.Drawing.Size(129, 20);
            this.radioButtonTone.TabIndex = 39;
            this.radioButtonTone.Text = "General tone";
            this.radioButtonTone.CheckedChanged += new System.EventHandler(this.radioButtonTone_CheckedChanged);
            // 
            // textBoxEmailTone
            // 
            this.textBoxEmailTone.Location = new System.Drawing.Point(14, 212);
            this.textBoxEmailTone.Name = "textBoxEmailTone";
            this.textBoxEmailTone.Size = new System.Drawing.Size(175, 23);
            this.textBoxEmailTone.TabIndex = 34;
            this.textBoxEmailTone.Visible = false;
            // 
            // buttonEmailTone
            // 
            this.buttonEmailTone.Location = new System.Drawing.Point(190, 212);
            this.buttonEmailTone.Name = "buttonEmailTone";
            this.buttonEmailTone.Size = new System.Drawing.Size(26, 23);
            this.buttonEmailTone.TabIndex = 33;
            this.buttonEmailTone.Text = "...";
            this.buttonEmailTone.Visible = false;
            this.buttonEmailTone.Click += new System.EventHandler(this.buttonEmailTone_Click);
            // 
            // labelEmailTone
            // 
            this.labelEmailTone.Location = new System.Drawing.Point(14, 192);
            this.labelEmailTone.Name = "labelEmailTone";
            this.labelEmailTone.Size = new System.Drawing.Size(144, 23);
            this.labelEmailTone.Text = "Email reminder tone";
            this.labelEmailTone.Visible = false;
            // 
            // textBoxmmsTone
            // 
            this.textBoxmmsTone.Location = new System.Drawing.Point(14, 166);
            this.textBoxmmsTone.Name = "textBoxmmsTone";
            this.textBoxmmsTone.Size = new System.Drawing.Size(175, 23);
            this.textBoxmmsTone.TabIndex = 30;
            this.textBoxmmsTone.Visible = false;
            // 
            // buttonMmsTone
            // 
            this.buttonMmsTone.Location = new System.Drawing.Point(190, 166);
            this.buttonMmsTone.Name = "buttonMmsTone";
            this.buttonMmsTone.Size = new System.Drawing.Size(26, 23);
            this.buttonMmsTone.TabIndex = 29;
            this.buttonMmsTone.Text = "...";
            this.buttonMmsTone.Visible = false;
            this.buttonMmsTone.Click += new System.EventHandler(this.buttonMmsTone_Click);
            // 
            // labelMmsTone
            // 
            this.labelMmsTone.Location = new System.Drawing.Point(14, 146);
            this.labelMmsTone.Name = "labelMmsTone";
            this.labelMmsTone.Size = new System.Drawing.Size(144, 23);
            this.labelMmsTone.Text = "Mms reminder tone";
            this.labelMmsTone.Visible = false;
            // 
            // textBoxSmsTone
            // 
            this.textBoxSmsTone.Location = new System.Drawing.Point(14, 120);
            this.textBoxSmsTone.Name = "textBoxSmsTone";
            this.textBoxSmsTone.Size = new System.Drawing.Size(175, 23);
            this.textBoxSmsTone.TabIndex = 26;
            this.textBoxSmsTone.Visible = false;
            // 
            // buttonSmsTone
            // 
            this.buttonSmsTone.Location = new System.Drawing.Point(190, 120);
            this.buttonSmsTone.Name = "buttonSmsTone";
            this.buttonSmsTone.Size = new System.Drawing.Size(26, 23);
            this.buttonSmsTone.TabIndex = 25;
            this.buttonSmsTone.Text = "...";
            this.buttonSmsTone.Visible = false;
            this.buttonSmsTone.Click += new System.EventHandler(this.buttonSmsTone_Click);
            // 
            // labelSmsTone
            // 
            this.labelSmsTone.Location = new System.Drawing.Point(14, 100);
            this.labelSmsTone.Name = "labelSmsTone";
            this.labelSmsTone.Size = new System.Drawing.Size(144, 23);
            this.labelSmsTone.Text = "Sms reminder tone";
            this.labelSmsTone.Visible = false;
            // 
            // textBoxTone
            // 
            this.textBoxTone.Location = new System.Drawing.Point(14, 74);
            this.textBoxTone.Name = "textBoxTone";
            this.textBoxTone.Size = new System.Drawing.Size(175, 23);
            this.textBoxTone.TabIndex = 17;
            this.textBoxTone.Text = "\\My Documents\\bugshey.wav";
            // 
            // buttonTone
            // 
            this.buttonTone.Location = new System.Drawing.Point(190, 74);
            this.buttonTone.Name = "buttonTone";
            this.buttonTone.Size = new System.Drawing.Size(26, 23);
            this.buttonTone.TabIndex = 16;
            this.buttonTone.Text = "...";
            this.buttonTone.Click += new System.EventHandler(this.ButtonToneClick);
            // 
            // labelTone
            // 
            this.labelTone.Location = new System.Drawing.Point(14, 54);
            this.labelTone.Name = "labelTone";
            this.labelTone.Size = new System.Drawing.Size(144, 23);
            this.labelTone.Text = "General reminder tone";
            // 
            // vibratetab
            // 
            this.vibratetab.Controls.Add(this.label8);
            this.vibratetab.Controls.Add(this.numericUpDownLED);
            this.vibratetab.Controls.Add(this.numericUpDownVibratelength);
            this.vibratetab.Controls.Add(this.label7);
            this.vibratetab.Controls.Add(this.checkBoxVibrate);
            this.vibratetab.Location = new System.Drawing.Point(4, 25);
            this.vibratetab.Name = "vibratetab";
            this.vibratetab.Size = new System.Drawing.Size(230, 239);
            this.vibratetab.Text = "Vibrate";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(13, 60);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 23);
            this.label8.Text = "Vibrate LED number";
            // 
            // numericUpDownLED
            // 
            this.numericUpDownLED.Location = new System.Drawing.Point(164, 58);
            this.numericUpDownLED.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericUpDownLED.Name = "numericUpDownLED";
            this.numericUpDownLED.Size = new System.Drawing.Size(50, 24);
            this.numericUpDownLED.TabIndex = 46;
            this.numericUpDownLED.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownVibratelength
            // 
            this.numericUpDownVibratelength.Location = new System.Drawing.Point(164, 89);
            this.numericUpDownVibratelength.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownVibratelength.Name = "numericUpDownVibratelength";
            this.numericUpDownVibratelength.Size = new System.Drawing.Size(50, 24);
            this.numericUpDownVibratelength.TabIndex = 45;
            this.numericUpDownVibratelength.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(13, 91);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(160, 23);
            this.label7.Text = "Vibrate length in seconds";
            // 
            // checkBoxVibrate
            // 
            this.checkBoxVibrate.Checked = true;
            this.checkBoxVibrate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxVibrate.Location = new System.Drawing.Point(13, 21);
            this.checkBoxVibrate.Name = "checkBoxVibrate";
            this.checkBoxVibrate.Size = new System.Drawing.Size(61, 24);
            this.checkBoxVibrate.TabIndex = 20;
            this.checkBoxVibrate.Text = "Vibrate";
            // 
            // settingstab
            // 
            this.settingstab.Controls.Add(this.panel1);
            this.settingstab.Controls.Add(this.numericUpDownMinutes);
            this.settingstab.Controls.Add(this.label3);
            this.settingstab.Controls.Add(this.checkBoxNoWakeup);
            this.settingstab.Controls.Add(this.label12);
            this.settingstab.Controls.Add(this.checkBoxLockConnect);
            this.settingstab.Controls.Add(this.label9);
            this.settingstab.Location = new System.Drawing.Point(4, 25);
            this.settingstab.Name = "settingstab";
            this.settingstab.Size = new System.Drawing.Size(230, 239);
            this.settingstab.Text = "Settings";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxNoReminderBetween);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.comboBoxMinutesTill);
            this.panel1.Controls.Add(this.comboBoxHourTill);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Controls.Add(this.comboBoxMinutesFrom);
            this.panel1.Controls.Add(this.comboBoxHourFrom);
            this.panel1.Location = new System.Drawing.Point(20, 140);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(202, 96);
            // 
            // checkBoxNoReminderBetween
            // 
            this.checkBoxNoReminderBetween.Location = new System.Drawing.Point(6, 6);
            this.checkBoxNoReminderBetween.Name = "checkBoxNoReminderBetween";
            this.checkBoxNoReminderBetween.Size = new System.Drawing.Size(29, 24);
            this.checkBoxNoReminderBetween.TabIndex = 51;
            this.checkBoxNoReminderBetween.CheckStateChanged += new System.EventHandler(this.checkBoxNoReminderBetween_CheckStateChanged);
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(6, 29);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(67, 20);
            this.label22.Text = "From";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(6, 58);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(67, 20);
            this.label21.Text = "Till";
            // 
            // comboBoxMinutesTill
            // 
            this.comboBoxMinutesTill.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMinutesTill.Location = new System.Drawing.Point(138, 58);
            this.comboBoxMinutesTill.Name = "comboBoxMinutesTill";
            this.comboBoxMinutesTill.Size = new System.Drawing.Size(56, 23);
            this.comboBoxMinutesTill.TabIndex = 27;
            // 
            // comboBoxHourTill
            // 
            this.comboBoxHourTill.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHourTill.Location = new System.Drawing.Point(79, 58);
            this.comboBoxHourTill.Name = "comboBoxHourTill";
            this.comboBoxHourTill.Size = new System.Drawing.Size(53, 23);
            this.comboBoxHourTill.TabIndex = 26;
            this.comboBoxHourTill.SelectedValueChanged += new System.EventHandler(this.comboBoxHourTill_SelectedValueChanged);
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(55, 6);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(139, 20);
            this.label20.Text = "No reminder between";
            // 
            // comboBoxMinutesFrom
            // 
            this.comboBoxMinutesFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMinutesFrom.Location = new System.Drawing.Point(138, 29);
            this.comboBoxMinutesFrom.Name = "comboBoxMinutesFrom";
            this.comboBoxMinutesFrom.Size = new System.Drawing.Size(56, 23);
            this.comboBoxMinutesFrom.TabIndex = 24;
            // 
            // comboBoxHourFrom
            // 
            this.comboBoxHourFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHourFrom.Location = new System.Drawing.Point(79, 29);
            this.comboBoxHourFrom.Name = "comboBoxHourFrom";
            this.comboBoxHourFrom.Size = new System.Drawing.Size(53, 23);
            this.comboBoxHourFrom.TabIndex = 23;
            this.comboBoxHourFrom.SelectedValueChanged += new System.EventHandler(this.comboBoxHourFrom_SelectedValueChanged);
            // 
            // numericUpDownMinutes
            // 
            this.numericUpDownMinutes.Location = new System.Drawing.Point(162, 22);
            this.numericUpDownMinutes.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.numericUpDownMinutes.Name = "numericUpDownMinutes";
            this.numericUpDownMinutes.Size = new System.Drawing.Size(60, 24);
            this.numericUpDownMinutes.TabIndex = 57;
            this.numericUpDownMinutes.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(20, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 20);
            this.label3.Text = "Reminder in minutes";
            // 
            // checkBoxNoWakeup
            // 
            this.checkBoxNoWakeup.Location = new System.Drawing.Point(193, 64);
            this.checkBoxNoWakeup.Name = "checkBoxNoWakeup";
            this.checkBoxNoWakeup.Size = new System.Drawing.Size(29, 24);
            this.checkBoxNoWakeup.TabIndex = 50;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(20, 63);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(142, 25);
            this.label12.Text = "Do not wakeup device";
            // 
            // checkBoxLockConnect
            // 
            this.checkBoxLockConnect.Location = new System.Drawing.Point(193, 94);
            this.checkBoxLockConnect.Name = "checkBoxLockConnect";
            this.checkBoxLockConnect.Size = new System.Drawing.Size(29, 24);
            this.checkBoxLockConnect.TabIndex = 45;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(20, 100);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(167, 25);
            this.label9.Text = "Lock screen on call connect";
            // 
            // abouttab
            // 
            this.abouttab.Controls.Add(this.label11);
            this.abouttab.Controls.Add(this.label10);
            this.abouttab.Location = new System.Drawing.Point(4, 25);
            this.abouttab.Name = "abouttab";
            this.abouttab.Size = new System.Drawing.Size(230, 239);
            this.abouttab.Text = "About";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(18, 19);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(184, 25);
            this.label11.Text = "sollavia\'s MissedCallReminder";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(18, 54);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(158, 25);
            this.label10.Text = "Version 1.4 beta";
            // 
            // profilestab
            // 
            this.profilestab.Location = new System.Drawing.Point(0, 0);
            this.profilestab.Name = "profilestab";
            this.profilestab.Size = new System.Drawing.Size(200, 100);
            this.profilestab.Text = "Profiles";
            // 
            // notifyIcon
            // 
            this.notifyIcon.Icon = System.Drawing.SystemIcons.Application;
            this.notifyIcon.Text = "MissedCallReminder";
            this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.Controls.Add(this.tabcontrol);
            this.Menu = this.mainmenu;
            this.Name = "MainForm";
            this.Text = "MissedCallReminder";
            this.Load += new System.EventHandler(this.MainFormLoad);
            this.tabcontrol.ResumeLayout(false);
            this.maintab.ResumeLayout(false);
            this.notificationstab.ResumeLayout(false);
            this.soundtab.ResumeLayout(false);
            this.vibratetab.ResumeLayout(false);
            this.settingstab.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.abouttab.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }
        public bool Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }
        /// <summary>
        /// Stores the counts before InitializeComponent; they are not shown until MainFormLoad
        /// runs, because the labels get their text only there.
        /// </summary>
        public MainForm(int nrofmissed, int nrofmissedsms, int nrofmissedmms, int nrofmissedemail)
        {
            this.nrofmissed = nrofmissed;
            this.nrofmissedsms = nrofmissedsms;
            this.nrofmissedmms = nrofmissedmms;
            this.nrofmissedemail = nrofmissedemail;
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }
        /// <summary>
        /// Order matters here: the controls get their registry values first, the combo boxes are
        /// filled next, and only then are SelectedIndex values set, which needs the items to exist.
        /// </summary>
        void MainFormLoad(object sender, EventArgs e)
        {
            labelCalls.Text = nrofmissed.ToString();
            labelsms.Text = nrofmissedsms.ToString();
            labelmms.Text = nrofmissedmms.ToString();
            labelemail.Text = nrofmissedemail.ToString();
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside its range, so the
            // stored values must fit the limits set in InitializeComponent: 0–120 minutes, 0–10
            // vibrate seconds and LED 0–20.
            numericUpDownMinutes.Value = Convert.ToDecimal(Bibliotheek.RegistryServices.GetAlertInterval());
            numericUpDownVibratelength.Value = Convert.ToDecimal(Bibliotheek.RegistryServices.GetVibrateLength());
            checkBoxPhone.Checked = Bibliotheek.RegistryServices.GetPhoneCallAlert();
            checkBoxSMS.Checked = Bibliotheek.RegistryServices.GetMessageAlert();
            checkBoxMMS.Checked = Bibliotheek.RegistryServices.GetMessageMmsAlert();
            checkBoxEmail.Checked = Bibliotheek.RegistryServices.GetMessageEmailAlert();
            textBoxTone.Text = Bibliotheek.RegistryServices.GetAlertTone();
            // Setting Checked raises the CheckedChanged handlers, which show or hide the per-type
            // tone rows; those handlers ignore the Checked value, so they run on both checking and
            // unchecking.
            radioButtonTone.Checked = Bibliotheek.RegistryServices.GetTone();
            radioButtonMultipletones.Checked = Bibliotheek.RegistryServices.GetMultipleTone();

            textBoxSmsTone.Text = Bibliotheek.RegistryServices.GetAlertSmsTone();
            textBoxmmsTone.Text = Bibliotheek.RegistryServices.GetAlertMmsTone();
            textBoxEmailTone.Text = Bibliotheek.RegistryServices.GetAlertEmailTone();

            checkBoxVibrate.Checked = Bibliotheek.RegistryServices.GetVibrate();
            numericUpDownLED.Value = Convert.ToDecimal(Bibliotheek.RegistryServices.GetLed());
            checkBoxLockConnect.Checked = Bibliotheek.RegistryServices.GetLockOnTalking();
            checkBoxNoWakeup.Checked = Bibliotheek.RegistryServices.GetDoNotWakeup();
            // The autostart tick mirrors whether the startup shortcut currently exists, not a
            // stored setting.
            autostartMenuItem.Checked = Bibliotheek.ShortcutServices.AutoStartUpShortcutExists();
            // The menu item reads "No icon in taskbar", so its tick is the inverse of the stored
            // flag, while the tray icon follows the flag directly.
            minimizeTaskbarMenuItem.Checked = !Bibliotheek.RegistryServices.GetMinimizeToTaskbar();
            notifyIcon.Visible = Bibliotheek.RegistryServices.GetMinimizeToTaskbar();
            

            // Items are added as ints in order, 0..23 and 0..59, so each item's index equals its
            // value; the selection code below depends on this.
            for (int i = 0; i <=23; i++)
            {
                comboBoxHourFrom.Items.Add(i);
                comboBoxHourTill.Items.Add(i);
            }
            for (int i = 0; i <= 59; i++)
            {
                comboBoxMinutesFrom.Items.Add(i);
                comboBoxMinutesTill.Items.Add(i);
            }
            // Setting Checked also fires checkBoxNoReminderBetween_CheckStateChanged when the
            // value changes; the Enabled lines below set the same state either way.
            checkBoxNoReminderBetween.Checked = Bibliotheek.RegistryServices.GetNoReminderBetween();
            comboBoxHourFrom.Enabled = Bibliotheek.RegistryServices.GetNoReminderBetween();
            comboBoxMinutesFrom.Enabled = Bibliotheek.RegistryServices.GetNoReminderBetween();
            comboBoxHourTill.Enabled = Bibliotheek.RegistryServices.GetNoReminderBetween();
            comboBoxMinutesTill.Enabled = Bibliotheek.RegistryServices.GetNoReminderBetween();
            // Times are selected only when the quiet period is on; otherwise the combos keep no
            // selection. Example: a stored from-time of 22:30 selects hour index 22 and minute
            // index 30.
            if (Bibliotheek.RegistryServices.GetNoReminderBetween())
            {
                DateTime from = Bibliotheek.RegistryServices.GetNoReminderFrom();
                DateTime till = Bibliotheek.RegistryServices.GetNoReminderTill();
                comboBoxHourFrom.SelectedIndex = from.Hour;
                comboBoxMinutesFrom.SelectedIndex = from.Minute;
                comboBoxHourTill.SelectedIndex = till.Hour;
                comboBoxMinutesTill.SelectedIndex = till.Minute;
                
            }

            //No debug mode? remove the debug info.
            if (!Bibliotheek.RegistryServices.GetDebugMode() && tabcontrol.TabPages.Contains(maintab))
            {
                // RemoveAt(0) relies on the Main tab being first, as InitializeComponent adds it;
                // afterwards every other tab's index drops by one, which affects ResizeForm's
                // fixed indices.
                tabcontrol.TabPages.RemoveAt(0);
                tabcontrol.SelectedTab.Show();
            }

            ResizeForm();
        }
        /// <summary>
        /// Sizes the form to the width and height that ResizeServices supplies; only the two listed
        /// screen heights shrink the tab control and turn on scrolling.
        /// </summary>
        void ResizeForm()
        {
            this.Width = Bibliotheek.ResizeServices.Width;
            this.Height = Bibliotheek.ResizeServices.Height;
            if (Bibliotheek.ResizeServices.Height == Bibliotheek.ResizeServices.SQVGA_HEIGHT || Bibliotheek.ResizeServices.Height == Bibliotheek.ResizeServices.SVGA_HEIGHT)
            {
                // The tab control is made 55 pixels shorter than the form height at the SQVGA
                // height and 110 shorter at the SVGA height.
                if (Bibliotheek.ResizeServices.Height == Bibliotheek.ResizeServices.SQVGA_HEIGHT)
                    tabcontrol.Height = Bibliotheek.ResizeServices.Height - 55;
                else
                    tabcontrol.Height = Bibliotheek.ResizeServices.Height - 110;
                // These are positions in the current tab collection. With the Main tab removed
                // they are Sound and Settings; in debug mode they are Notifications and Vibrate.
                tabcontrol.TabPages[1].AutoScroll = true;
                tabcontrol.TabPages[3].AutoScroll = true;
            }
        }
        /// <summary>
        /// Refreshes a count while the form is open; only the label changes, and the field set by
        /// the constructor keeps its old value.
        /// </summary>
        public void UpdateMissedCall(int nrofmissed)
        {
            labelCalls.Text = nrofmissed.ToString();
        }
        public void UpdateMissedSms(int nrofmissedsms)
        {
            labelsms.Text = nrofmissedsms.ToString();
        }
        public void UpdateMissedMms(int nrofmissedmms)
        {
            labelmms.Text = nrofmissedmms.ToString();
        }
        public void UpdateMissedEmail(int nrofmissedemail)
        {
            labelemail.Text = nrofmissedemail.ToString();
        }
        /// <summary>
        /// Slot 1 is the general (or call) tone; the dialog receives this form and the slot number,
        /// the same number SetToneTextBox switches on.
        /// </summary>
        void ButtonToneClick(object sender, EventArgs e)
        {
            myopenfiledialog = new MyOpenFileDialog(this, 1);
            myopenfiledialog.Show();
        }
        /// <summary>
        /// With the taskbar flag on, the form is hidden and comes back through the tray icon;
        /// otherwise the window is minimized through ShowWindow on its handle.
        /// </summary>
        public void HideForMinimize()
        {
            if (Bibliotheek.RegistryServices.GetMinimizeToTaskbar())
                this.Hide();
            else
                Bibliotheek.ReminderServices.ShowWindow(Handle, Bibliotheek.ReminderServices.SW_MINIMIZED);
        }
        void notifyIcon_Click(object sender, EventArgs e)
        {
            Show();
        }
        /// <summary>
        /// Settings reach the registry only here; Minimize or Exit leave the previously stored
        /// values in place.
        /// </summary>
        void ApplyMenuItemClick(object sender, EventArgs e)
        {
            int interval = Convert.ToInt32(numericUpDownMinutes.Value);
            int length = Convert.ToInt32(numericUpDownVibratelength.Value);
            
            Bibliotheek.RegistryServices.SetAlertInterval(interval);
            Bibliotheek.RegistryServices.SetTone(radioButtonTone.Checked);
            Bibliotheek.RegistryServices.SetVibrate(checkBoxVibrate.Checked);
            Bibliotheek.RegistryServices.SetLed(Convert.ToInt32(numericUpDownLED.Value));
            Bibliotheek.RegistryServices.SetAlertTone(textBoxTone.Text);
            Bibliotheek.RegistryServices.SetPhoneCallAlert(checkBoxPhone.Checked);
            Bibliotheek.RegistryServices.SetMessageAlert(checkBoxSMS.Checked);
            Bibliotheek.RegistryServices.SetMessageMmsAlert(checkBoxMMS.Checked);
            Bibliotheek.RegistryServices.SetMessageEmailAlert(checkBoxEmail.Checked);
            Bibliotheek.RegistryServices.SetVibrateLength(length);
            Bibliotheek.RegistryServices.SetLockOnTalking(checkBoxLockConnect.Checked);
            Bibliotheek.RegistryServices.SetDoNotWakeup(checkBoxNoWakeup.Checked);
            Bibliotheek.RegistryServices.SetMultipleTone(radioButtonMultipletones.Checked);

            Bibliotheek.RegistryServices.SetAlertToneSms(textBoxSmsTone.Text);
            Bibliotheek.RegistryServices.SetAlertToneMms(textBoxmmsTone.Text);
            Bibliotheek.RegistryServices.SetAlertToneEmail(textBoxEmailTone.Text);

            // The on/off flag is always saved, but the times are saved only when it is on, so
            // turning it off keeps the last stored times.
            Bibliotheek.RegistryServices.SetNoReminderBetween(checkBoxNoReminderBetween.Checked);
            if (checkBoxNoReminderBetween.Checked)
            {
                DateTime from, till;
                // Both times are built on today's date; a combo with no selection gives a null
                // SelectedItem, which Convert.ToInt32 turns into 0.
                from = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,
                    Convert.ToInt32(comboBoxHourFrom.SelectedItem), Convert.ToInt32(comboBoxMinutesFrom.SelectedItem),0);
                till = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,
                    Convert.ToInt32(comboBoxHourTill.SelectedItem), Convert.ToInt32(comboBoxMinutesTill.SelectedItem),0);
                // A period that crosses midnight is stored with its end on the next day. Example:
                // from 22:00 and till 07:00 gives till 07:00 tomorrow; equal times stay on the
                // same day.
                if (till < from)
                    till = till.AddDays(1);
                
                Bibliotheek.RegistryServices.SetNoReminderFrom(from);
                Bibliotheek.RegistryServices.SetNoReminderTill(till);
            }

            // The log lines read the values back from the registry after writing, so they show
            // what was stored rather than the control states.
            if (Bibliotheek.RegistryServices.GetDebugMode())
            {
                Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), "Apply with settings:");
                Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Do not wakeup device : {0}", Bibliotheek.RegistryServices.GetDoNotWakeup().ToString()));
                Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Lock on phone connect : {0}", Bibliotheek.RegistryServices.GetLockOnTalking().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Missed sms : {0}", Bibliotheek.RegistryServices.GetMessageAlert().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Missed email: {0}", Bibliotheek.RegistryServices.GetMessageEmailAlert().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Missed mms: {0}", Bibliotheek.RegistryServices.GetMessageMmsAlert().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Minimize to taskbar: {0}", Bibliotheek.RegistryServices.GetMinimizeToTaskbar().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Missed call: {0}", Bibliotheek.RegistryServices.GetMissedPhoneCallAlert().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Sound: {0}", Bibliotheek.RegistryServices.GetTone().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Vibrate: {0}", Bibliotheek.RegistryServices.GetVibrate().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("LED: {0}", Bibliotheek.RegistryServices.GetLed().ToString()));
		        Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("Vibrate length: {0}", Bibliotheek.RegistryServices.GetVibrateLength().ToString()));
                Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("No notification between: {0}", Bibliotheek.RegistryServices.GetNoReminderBetween().ToString()));
                Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("from: {0:g}", Bibliotheek.RegistryServices.GetNoReminderFrom()));
                Bibliotheek.Logging.WriteToLog(Bibliotheek.Logging.GenerateDefaultLogFileName("MissedCallReminder"), String.Format("till: {0:g}", Bibliotheek.RegistryServices.GetNoReminderTill()));
            }

            // Applying also minimizes the form, using the same rule as the Minimize menu item.
            HideForMinimize();
        }

        void MinimizeMenuItemClick(object sender, EventArgs e)
        {
            HideForMinimize();
        }
        void TestMenuItemClick(object sender, EventArgs e)
        {
            // Uses the LED number currently in the box, not the stored one, so vibration can be
            // tried before Apply; the period passed is fixed at 1.
            Bibliotheek.LED led = new Bibliotheek.LED(Convert.ToInt32(numericUpDownLED.Value));
            led.VibrateGivenPeriod(1);
 
        }
        void ClearMenuItemClick(object sender, EventArgs e)
        {
            // Yes is the default button, and the reset happens only when Yes is chosen.
            if (MessageBox.Show("Are you sure?", "Clear reminders",
                  MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                  MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // Clears both stored alert flags, then removes the reminder notification for
                // myplayreminder.exe, whose path is built from the folder of the running assembly.
                Bibliotheek.RegistryServices.SetMissedPhoneCallAlert(false);
                Bibliotheek.RegistryServices.SetUnreadMessagingAlert(false);
                
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                Bibliotheek.ReminderServices.DeleteMyReminderNotification(Path.Combine(path, "myplayreminder.exe"));
            }

        }

        void ExitMenuItemClick(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Toggles the tick and the startup shortcut together, so the tick keeps mirroring the
        /// shortcut's existence as it does on Load.
        /// </summary>
        void AutostartMenuItemClick(object sender, EventArgs e)
        {
            if (autostartMenuItem.Checked)
                {
                    autostartMenuItem.Checked = false;
                    Bibliotheek.ShortcutServices.DeleteAutostartShortcut();
                }
				else
				{
                    autostartMenuItem.Checked = true;
					Bibliotheek.ShortcutServices.CreateAutostartShortcut();
                }
        }
        /// <summary>
        /// A ticked item means no tray icon: unticking stores the flag as true and shows the icon,
        /// and ticking stores false and hides it. The change is saved at once, not on Apply.
        /// </summary>
        void MinimizeTaskbarMenuItemClick(object sender, EventArgs e)
        {
            if (minimizeTaskbarMenuItem.Checked)
            {
                minimizeTaskbarMenuItem.Checked = false;
                Bibliotheek.RegistryServices.SetMinimizeToTaskbar(true);
                notifyIcon.Visible = true;
            }
            else
            {
                minimizeTaskbarMenuItem.Checked = true;
                Bibliotheek.RegistryServices.SetMinimizeToTaskbar(false);
                notifyIcon.Visible = false;
            }
        }
        /// <summary>
        /// Index 1 to 4 picks the general/call, SMS, MMS or email tone box, and any other value
        /// changes nothing; the text is only shown here and is saved when Apply runs.
        /// </summary>
        public void SetToneTextBox(int index, string text)
        {
            switch (index)
            {
                case (1):
                    textBoxTone.Text = text;
                    break;
                case (2):
                    textBoxSmsTone.Text = text;
                    break;
                case (3):
                    textBoxmmsTone.Text = text;
                    break;
                case (4):
                    textBoxEmailTone.Text = text;
                    break;
            }
        }
        /// <summary>
        /// Shows the SMS, MMS and email tone rows and relabels the first row as the call tone.
        /// </summary>
        void radioButtonMultipletones_CheckedChanged(object sender, EventArgs e)
        {
            labelTone.Text = "Call reminder tone";
            labelSmsTone.Visible = true;
            labelMmsTone.Visible = true;
            labelEmailTone.Visible = true;
            textBoxSmsTone.Visible = true;
            textBoxmmsTone.Visible = true;
            textBoxEmailTone.Visible = true;
            buttonSmsTone.Visible = true;
            buttonMmsTone.Visible = true;
            buttonEmailTone.Visible = true;
        }
        /// <summary>
        /// Does the reverse of the handler above: hides the per-type rows and restores the general
        /// label; the hidden text boxes keep their contents, and Apply still saves them.
        /// </summary>
        void radioButtonTone_CheckedChanged(object sender, EventArgs e)
        {
            labelTone.Text = "General reminder tone";
            labelSmsTone.Visible = false;
            labelMmsTone.Visible = false;
            labelEmailTone.Visible = false;
            textBoxSmsTone.Visible = false;
            textBoxmmsTone.Visible = false;
            textBoxEmailTone.Visible = false;
            buttonSmsTone.Visible = false;
            buttonMmsTone.Visible = false;
            buttonEmailTone.Visible = false;

        }

        /// <summary>
        /// Slots 2, 3 and 4 correspond to the SMS, MMS and email boxes in SetToneTextBox.
        /// </summary>
        void buttonSmsTone_Click(object sender, EventArgs e)
        {
            myopenfiledialog = new MyOpenFileDialog(this, 2);
            myopenfiledialog.Show();
        }

        void buttonMmsTone_Click(object sender, EventArgs e)
        {
            myopenfiledialog = new MyOpenFileDialog(this, 3);
            myopenfiledialog.Show();
        }

        void buttonEmailTone_Click(object sender, EventArgs e)
        {
            myopenfiledialog = new MyOpenFileDialog(this, 4);
            myopenfiledialog.Show();
        }

        void comboBoxHourFrom_SelectedValueChanged(object sender, EventArgs e)
        {
            int hour = (int)((ComboBox)sender).SelectedItem;
        }

        void comboBoxHourTill_SelectedValueChanged(object sender, EventArgs e)
        {
            int hour = (int)((ComboBox)sender).SelectedItem;
        }
        /// <summary>
        /// Greys out the four time combos while the quiet period is off; their selections stay as
        /// they are.
        /// </summary>
        void checkBoxNoReminderBetween_CheckStateChanged(object sender, EventArgs e)
        {
            comboBoxHourFrom.Enabled = checkBoxNoReminderBetween.Checked;
            comboBoxMinutesFrom.Enabled = checkBoxNoReminderBetween.Checked;
            comboBoxHourTill.Enabled = checkBoxNoReminderBetween.Checked;
            comboBoxMinutesTill.Enabled = checkBoxNoReminderBetween.Checked;
        }
    }
}
