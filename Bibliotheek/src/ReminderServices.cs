/*
 * Schedules a time-based system notification that launches a given application a set number of
 * minutes from now. It also finds, lists or clears such notifications by decoding the application
 * name out of each raw notification record. It plays the reminder according to settings read
 * through RegistryServices: either one alert tone, or a separate tone for each missed-event type
 * whose count is above zero, each with optional vibration. Sound and vibration run on threads
 * started by Sound and LED, so these calls return quickly. Two power helpers request unattended
 * mode and force the device fully on.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Threading;
using System.Collections.Generic;

namespace Bibliotheek
{
    public class ReminderServices
    {
        public const int SW_MINIMIZED = 6;

        /// <summary>
        /// Trigger type value for a notification that fires at a set time, used by SetNotification.
        /// </summary>
        private const uint CNT_TIME = 2;

        /// <summary>
        /// Holds the handle returned by the most recent SetNotification, and each call overwrites
        /// it. The lookup methods below work from fresh handle lists rather than from this field.
        /// </summary>
        public static IntPtr notificationHandle;

        [DllImport("coredll")]
        public static extern IntPtr LoadIcon(IntPtr hInst, string IconName);

        [DllImport("coredll")]
        public static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("coredll.dll")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("coredll", CharSet = CharSet.Unicode)]
        private static extern bool PowerPolicyNotify(PPN_Message dwMessage, int dwData);

        [DllImport("coredll", SetLastError = true)]
        private static extern int SetSystemPowerState(string psState, int StateFlags, int Options);

        [DllImport("coredll")]
        private static extern IntPtr CeSetUserNotificationEx(IntPtr notification, CE_NOTIFICATION_TRIGGER notificationTrigger, CE_USER_NOTIFICATION userNotification);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool CeGetUserNotificationHandles(IntPtr[] rghNotifications, int cHandles, out int pcHandlesNeeded);

        [DllImport("coredll", SetLastError = true)]
        private static extern bool CeGetUserNotification(IntPtr hNotification, int cBufferSize, out int pcBytesNeeded, Byte[] Buffer);

        [DllImport("coredll", SetLastError = true)]
        private static extern bool CeClearUserNotification(int hNotification);

        /// <summary>
        /// Trigger record handed to CeSetUserNotificationEx. Because it is a class, it is passed by
        /// reference, and Size must hold its marshalled byte size before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class CE_NOTIFICATION_TRIGGER
        {
            public UInt32 Size;
            public UInt32 Type;
            public UInt32 Event;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string pAppName;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string pArgs;

            public SYSTEMTIME StartTime;
            public SYSTEMTIME EndTime;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class CE_USER_NOTIFICATION
        {
            public UInt32 ActionFlags;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string pDialogTitle;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string DialogText;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Sound;

            public UInt32 MaxSound;
            public UInt32 Reserved;
        }

        /// <summary>
        /// Sets an alarm that will trigger the app at the current time plus the given amount of minutes.
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="minutes"></param>
        public static void SetNotification(string appName, int minutes)
        {
            // For some reason we can not specify any args... therefore we always say
            // he notification args are ""
            String notificationArgs = "";

            //---
            // Alarm time: current time plus the given minutes
            //---
            DateTime alarm = DateTime.Now.AddMinutes(minutes);
            // Example: minutes 15 at 10:00 gives a StartTime of 10:15 on the same day. A negative
            // value puts the start time in the past.
            CE_NOTIFICATION_TRIGGER notificationTrigger = new CE_NOTIFICATION_TRIGGER();

            notificationTrigger.Type = CNT_TIME;
            notificationTrigger.pAppName = appName;
            notificationTrigger.pArgs = notificationArgs;

            // SYSTEMTIME copies the local date and time fields from alarm, milliseconds included.
            notificationTrigger.StartTime = new SYSTEMTIME(alarm);

            //---
            // Make sure that even subsequent events are NOT triggered!
            //---
            notificationTrigger.EndTime = new SYSTEMTIME();
            // Size comes from the type's marshalled layout, not from the field contents, so the
            // strings set above do not change it.
            notificationTrigger.Size = Convert.ToUInt32(Marshal.SizeOf(notificationTrigger));

            // Set the notification
            notificationHandle = CeSetUserNotificationEx(IntPtr.Zero, notificationTrigger, null);
        }

        /// <summary>
        /// Determines whether the Missed Call Reminder has a reminder set.
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        public static bool MyReminderNotificationExists(string search)
        {
            //---
            // Find out how many notifications we have in total (count)
            //---
            Int32 count;
            // The first call, made with no array, only reports how many handles exist; the second
            // call fills an array of exactly that size.
            CeGetUserNotificationHandles(null, 0, out count);

            //---
            // Get the notification handles
            //---
            IntPtr[] rghNotifications = new IntPtr[count];
            CeGetUserNotificationHandles(rghNotifications, count, out count);

            // A record's name must match search exactly; string Equals compares ordinally and is
            // case-sensitive.
            // count, already used to size the handle array, is reused for each record's byte size.
            // A record whose second, filling read fails is skipped.
            foreach (IntPtr hNotify in rghNotifications)
            {
                //---
                // Find out how many bytes the notification info structure that we are about to retrieve has
                //---
                CeGetUserNotification(hNotify, 0, out count, null);

                //---
                // Create a buffer with the previously found size
                //---
                Byte[] buffer = new Byte[count];

                //---
                // Now get the actual notification info structure
                //---
                if (CeGetUserNotification(hNotify, count, out count, buffer))
                {
                    //---
                    // pAppName member is last in the list - and a string...
                    // => just determine the index where it is terminated
                    //---
                    int size = TerminationIndex(buffer, 68);

                    //---
                    // Get the pAppName member using the
                    // termination index we just found
                    //---
                    string appName = System.Text.Encoding.Unicode.GetString(buffer, 68, size - 68);

                    //---
                    // Found one
                    //---
                    if (appName.Equals(search))
                    {
                        // Returns at the first match, so the remaining handles are never read.
                        return true;
                    }
                }
            }
            // Reached only when no record matched, which includes the case where no notifications
            // exist and the array is empty.
            return false;
        }

        /// <summary>
        /// Deletes my reminder notification for the process with the given name
        /// </summary>
        /// <param name="search"></param>
        public static void DeleteMyReminderNotification(string search)
        {
            //---
            // Find out how many notifications we have in total (count)
            //---
            Int32 count;
            // Uses the same count-then-fill handle listing and the same name decoding from byte 68
            // as MyReminderNotificationExists.
            CeGetUserNotificationHandles(null, 0, out count);

            //---
            // Get the notification handles
            //---
            IntPtr[] rghNotifications = new IntPtr[count];
            CeGetUserNotificationHandles(rghNotifications, count, out count);

            // Unlike the existence check, this loop keeps going after a match, so every
            // notification whose name equals search is cleared.
            foreach (IntPtr hNotify in rghNotifications)
            {
                //---
                // Find out how many bytes the notification info structure that we are about to retrieve has
                //---
                CeGetUserNotification(hNotify, 0, out count, null);

                //---
                // Create a buffer with the previously found size
                //---
                Byte[] buffer = new Byte[count];

                //---
                // Now get the actual notification info structure
                //---
                if (CeGetUserNotification(hNotify, count, out count, buffer))
                {
                    //---
                    // pAppName member is last in the list - and a string...
                    // => just determine the index where it is terminated
                    //---
                    int size = TerminationIndex(buffer, 68);

                    //---
                    // Get the pAppName member using the
                    // termination index we just found
                    //---
                    string appName = System.Text.Encoding.Unicode.GetString(buffer, 68, size - 68);

                    //---
                    // Found one
                    //---
                    if (appName.Equals(search))
                    {
                        // The handle is narrowed to Int32 because the imported
                        // CeClearUserNotification takes an int. Its result is not checked.
                        CeClearUserNotification(hNotify.ToInt32());
                    }
                }
            }
        }

        /// <summary>
        /// Collects the application name of every readable notification record as strings in an
        /// ArrayList. Names are not de-duplicated, so one application with two pending alarms
        /// appears twice. Records whose filling read fails are left out.
        /// </summary>
        public static ArrayList GetAllNotifications()
        {
            //--
            // Find out how many notifications we have in total (count)
            //---
            Int32 count;
            CeGetUserNotificationHandles(null, 0, out count);

            //---
            // Get the notification handles
            //---
            IntPtr[] rghNotifications = new IntPtr[count];
            CeGetUserNotificationHandles(rghNotifications, count, out count);

            //---
            // This is the ArrayList to which we want to add al AppNames
            //---
            ArrayList appNames = new ArrayList();

            //---
            // For all returned notification handles
            //---
            foreach (IntPtr hNotify in rghNotifications)
            {
                //---
                // Find out how many bytes the notification info structure that we are about to retrieve has
                //---
                CeGetUserNotification(hNotify, 0, out count, null);

                //---
                // Create a buffer with the previously found size
                //---
                Byte[] buffer = new Byte[count];

                //---
                // Now get the actual notification info structure
                //---
                if (CeGetUserNotification(hNotify, count, out count, buffer))
                {
                    //---
                    // pAppName member is last in the list - and a string...
                    // => just determine the index where it is terminated
                    //---
                    int size = TerminationIndex(buffer, 68);

                    //---
                    // Get the pAppName member using the
                    // termination index we just found
                    //---
                    string appName = System.Text.Encoding.Unicode.GetString(buffer, 68, size - 68);

                    //---
                    // Add the AppName to the list we want to return
                    //---
                    appNames.Add(appName);
                }
            }
            // The list is empty when no notifications exist.
            return appNames;
        }

        /// <summary>
        /// Scans byte by byte from start for two consecutive zero bytes and returns the index of
        /// the second one; callers then read from start up to that index as UTF-16. Example: name A
        /// at offset 68 is bytes 0x41, 0x00 followed by 0x00, 0x00. At i = 69, buf[69] and buf[70]
        /// are both zero, so 70 is returned, and GetString reads the two bytes at 68 and 69, giving
        /// A. With no zero pair it returns the buffer's last index.
        /// </summary>
        private static int TerminationIndex(Byte[] buf, int start)
        {
            for (int i = start; i < buf.Length; i++)
            {
                if (buf[i] == 0 && buf[i + 1] == 0) return i + 1;
            }
            return buf.Length - 1;
        }

        /// <summary>
        /// Reads the single alert tone first, then runs two independent checks: GetTone and
        /// GetMultipleTone. When both flags are set, the single tone and the per-type tones all
        /// play.
        /// </summary>
        public static void PlayReminder()
        {
            String audioFile = RegistryServices.GetAlertTone();

            // Regular behaviour in case only one type of missed call must trigger the alert.
            if (RegistryServices.GetTone())
            {
                ThreadPlayAndVibrate thr = new ThreadPlayAndVibrate();
                // The thread is started and joined at once. Join returns as soon as PlayAndVibrate
                // has started its own sound and vibration threads, so playback continues after
                // this method moves on.
                Thread t = new Thread(delegate()
                {
                    thr.PlayAndVibrate(audioFile);
                });
                t.Start();
                t.Join();
            }

            // Special behaviour: Different sounds and vibrations for different event types.
            if (RegistryServices.GetMultipleTone())
            {
                // One thread is queued for each event type whose missed count is above zero. When
                // none is queued, nothing plays in this branch.
                List<Thread> threads = new List<Thread>();
                if (RegistryServices.GetMissedCallsFromRegistry() > 0)
                {
                    ThreadPlayAndVibrate thr = new ThreadPlayAndVibrate();
                    Thread t = new Thread(delegate()
                    {
                        // The tone path is read inside the delegate, so it is looked up when the
                        // thread runs, not when it is queued.
                        thr.PlayAndVibrate(RegistryServices.GetAlertTone());
                    });
                    threads.Add(t);
                }

                if (RegistryServices.GetMissedSMSsFromRegistry() > 0)
                {
                    ThreadPlayAndVibrate thr = new ThreadPlayAndVibrate();
                    Thread t = new Thread(delegate()
                    {
                        thr.PlayAndVibrate(RegistryServices.GetAlertSmsTone());
                    });
                    threads.Add(t);
                }

                if (RegistryServices.GetMissedMMSsFromRegistry() > 0)
                {
                    ThreadPlayAndVibrate thr = new ThreadPlayAndVibrate();
                    Thread t = new Thread(delegate()
                    {
                        thr.PlayAndVibrate(RegistryServices.GetAlertMmsTone());
                    });
                    threads.Add(t);
                }

                if (RegistryServices.GetMissedEmailsFromRegistry() > 0)
                {
                    ThreadPlayAndVibrate thr = new ThreadPlayAndVibrate();
                    Thread t = new Thread(delegate()
                    {
                        thr.PlayAndVibrate(RegistryServices.GetAlertEmailTone());
                    });
                    threads.Add(t);
                }

                // Threads are started and joined one after another. Each PlayAndVibrate returns
                // right after launching its sound and vibration threads, so the per-type tones
                // begin in quick succession and may overlap. An exception from Start or Join is
                // swallowed and ends the loop, so later threads are not started.
                try
                {
                    foreach (Thread thr in threads)
                    {
                        thr.Start();
                        thr.Join();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Plays a file and optionally vibrates. The vibration LED index and its length in seconds
        /// come from settings.
        /// </summary>
        public class ThreadPlayAndVibrate
        {
            public void PlayAndVibrate(String file)
            {
                Sound audio = new Sound(file);
                // Play returns immediately because the sound runs on its own thread, so vibration
                // starts alongside the sound instead of after it.
                audio.Play();
 
                if (RegistryServices.GetVibrate())
                {
                    LED vibrate = new LED(RegistryServices.GetLed());
                    // A configured LED index of 0 or below makes VibrateGivenPeriod do nothing.
                    // Otherwise the LED stays on for the configured number of seconds.
                    vibrate.VibrateGivenPeriod(RegistryServices.GetVibrateLength());
                }
            }
        }

        public static void DisplayReminder()
        {
            ReminderServices.PlayReminder();
        }

        /// <summary>
        /// Asks the power manager for unattended mode; the argument 1 requests entering it.
        /// </summary>
        public static void PrepareWakeUp()
        {
            PowerPolicyNotify(PPN_Message.PPN_UNATTENDEDMODE, 1);
        }

        public static void WakeUp()
        {
            // No device name is given, so the request targets the whole system, and POWER_FORCE
            // forces the full-on state.
            SetSystemPowerState(null, (int)PowerState.POWER_STATE_ON, (int)PowerRequirement.POWER_FORCE);
        }

        /// <summary>
        /// Message codes for PowerPolicyNotify. PPN_SUSPENDKEYPRESSED and PPN_POWERBUTTONPRESSED
        /// share the value 4, so a switch cannot list both as separate cases.
        /// </summary>
        public enum PPN_Message
        {
            PPN_REEVALUATESTATE     = 0x00000001,
            PPN_POWERCHANGE         = 0x00000002,
            PPN_SUSPENDKEYPRESSED   = 0x00000004,
            PPN_SUSPENDKEYRELEASED  = 0x00000005,
            PPN_APPBUTTONPRESSED    = 0x00000006,
            PPN_POWERBUTTONPRESSED  = 0x00000004,
            PPN_UNATTENDEDMODE      = 0x00000003,
            PPN_OEMBASE             = 0x00010000
        }

        /// <summary>
        /// Each value is a single bit, so states can be combined with bitwise OR. Only
        /// POWER_STATE_ON is used here.
        /// </summary>
        public enum PowerState
        {
            POWER_STATE_ON          = 0x00010000,
            POWER_STATE_OFF         = 0x00020000,
            POWER_STATE_CRITICAL    = 0x00040000,
            POWER_STATE_BOOT        = 0x00080000,
            POWER_STATE_IDLE        = 0x00100000,
            POWER_STATE_SUSPEND     = 0x00200000,
            POWER_STATE_UNATTENDED  = 0x00400000,
            POWER_STATE_RESET       = 0x00800000,
            POWER_STATE_USERIDLE    = 0x01000000,
            POWER_STATE_PASSWORD    = 0x10000000
        }

        public enum PowerRequirement
        {
            POWER_NAME              = 0x00000001,
            POWER_FORCE             = 0x00001000,
            POWER_DUMPDW            = 0x00002000
        }

        /// <summary>
        /// Eight 16-bit fields in the Win32 SYSTEMTIME order. A default instance is all zeros,
        /// which is what SetNotification puts in EndTime.
        /// </summary>
        public struct SYSTEMTIME
        {
            [MarshalAs(UnmanagedType.U2)]
            public Int16 Year;

            [MarshalAs(UnmanagedType.U2)]
            public Int16 Month;

            [MarshalAs(UnmanagedType.U2)]
            public Int16 DayOfWeek;

            [MarshalAs(UnmanagedType.U2)]
            public Int16 Day;

            [MarshalAs(UnmanagedType.U2)]
            public Int16 Hour;

            [MarshalAs(UnmanagedType.U2)]
            public Int16 Minute;

            [MarshalAs(UnmanagedType.U2)]
            public Int16 Second;

            [MarshalAs(UnmanagedType.U2)]
            public Int16 Milliseconds;

            public SYSTEMTIME(DateTime dt)
            {
                Year = (Int16)dt.Year;
                Month = (Int16)dt.Month;
                // DateTime.DayOfWeek counts Sunday as 0, the same base SYSTEMTIME uses.
                DayOfWeek = (Int16)dt.DayOfWeek;
                Day = (Int16)dt.Day;
                Hour = (Int16)dt.Hour;
                Minute = (Int16)dt.Minute;
                Second = (Int16)dt.Second;
                Milliseconds = (Int16)dt.Millisecond;
            }
        }
    }
}
