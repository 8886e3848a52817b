/*
 * Switches notification LEDs off, on or blinking through the native NLED calls, and uses one of
 * them as a vibration source for a set number of seconds. A caller builds an LED with the
 * vibration LED index and calls VibrateGivenPeriod. That call hands the work to a StatusChecker
 * whose own thread turns the LED on, sleeps and turns it off (unless another vibration still runs
 * on it), so the caller is never blocked.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace Bibliotheek
{
    public class LED
    {
        /// <summary>
        /// The values 0, 1 and 2 go straight into the native OffOnBlink field, so their order must
        /// not change.
        /// </summary>
        public enum Status {OFF = 0, ON, BLINK};

        const int NLED_COUNT_INFO_ID    = 0;
        const int NLED_SUPPORTS_INFO_ID = 1;
        const int NLED_SETTINGS_INFO_ID = 2;

        private int vibrateLEDid;

        struct NLED_SUPPORTS_INFO
        {
            public UInt32 LedNum ;
            public Int64  lCycleAdjust ;
            public Boolean fAdjustTotalCycleTime ;
            public Boolean fAdjustOnTime ;
            public Boolean fAdjustOffTime ;
            public Boolean fMetaCycleOn ;
            public Boolean fMetaCycleOff ;
        }

        struct NLED_SETTINGS_INFO
        {
            public UInt32 LedNum ;
            public UInt32 OffOnBlink ;
            public UInt32 TotalCycleTime ;
            public Int32  OnTime ;
            public Int32  OffTime ;
            public Int32  MetaCycleOn ;
            public Int32  MetaCycleOff ;
        }

        struct NLED_COUNT_INFO
        {
            public Int32 cLeds ;
        }

        [DllImport("CoreDll.DLL")]
        private static extern Boolean NLedGetDeviceInfo(Int32 nID, ref NLED_COUNT_INFO pOutput);

        [DllImport("CoreDll.DLL")]
        private static extern Boolean NLedGetDeviceInfo(Int32 nID, ref NLED_SUPPORTS_INFO pOutput);

        [DllImport("CoreDll.DLL")]
        private static extern Boolean NLedSetDevice(Int32 nID, ref NLED_SETTINGS_INFO pOutput);

        /// <summary>
        /// Returns the number of LEDs the driver reports, or 0 when the native query fails.
        /// </summary>
        public static int GetLedCount()
        {
            NLED_COUNT_INFO ledCnt = new NLED_COUNT_INFO();
            int nRet = 0;

            if( NLedGetDeviceInfo( NLED_COUNT_INFO_ID, ref ledCnt ) )
            {
                nRet = ledCnt.cLeds;
            }

            return nRet;
        }

        /// <summary>
        /// Only LedNum and OffOnBlink are set and the timing fields stay zero. The native result is
        /// ignored, so an invalid index gives no error here.
        /// </summary>
        public static void SetLedStatus(int wLed, LED.Status wStatus )
        {
            NLED_SETTINGS_INFO settings = new NLED_SETTINGS_INFO();

            settings.LedNum      = Convert.ToUInt32( wLed );
            settings.OffOnBlink  = Convert.ToUInt32(wStatus);

            NLedSetDevice( NLED_SETTINGS_INFO_ID, ref settings );                            
        }

        public LED(int ledID)
        {
            this.vibrateLEDid = ledID;
        }

        public void VibrateGivenPeriod(int seconds)
        {
            // Vibrate in parallel thread so that we can continue playing sounds.
            if (this.vibrateLEDid > 0)
            {
                // An index of 0 or below skips vibration entirely. Constructing the checker is
                // what starts its thread.
                new StatusChecker(this.vibrateLEDid, seconds);
            }
        }
    }

    //--------------
    // Worker class
    //--------------

    class StatusChecker
    {
        int vibrateLEDid;
        int seconds;

        /// <summary>
        /// How many workers keep each LED on; the last one to finish switches it off.
        /// </summary>
        static Dictionary<int, int> running = new Dictionary<int, int>();

        /// <summary>
        /// Starts the worker thread at once, so creating the object is enough to begin the on,
        /// wait, off cycle.
        /// </summary>
        public StatusChecker(int vibrateLEDid, int seconds)
        {
            this.vibrateLEDid = vibrateLEDid;
            this.seconds = seconds;
            new Thread(new ThreadStart(ThreadWorker)).Start();
        }

        private void ThreadWorker()
        {
            lock (running)
            {
                running[this.vibrateLEDid] = (running.ContainsKey(this.vibrateLEDid) ? running[this.vibrateLEDid] : 0) + 1;
                LED.SetLedStatus(this.vibrateLEDid, LED.Status.ON);
            }
            Application.DoEvents();
            // Blocks only this worker thread; 3 seconds becomes 3000 ms. seconds must be zero or
            // positive for Thread.Sleep to accept the value.
            Thread.Sleep(this.seconds * 1000);
            lock (running)
                if (--running[this.vibrateLEDid] == 0)
                    LED.SetLedStatus(this.vibrateLEDid, LED.Status.OFF);
        }
    }
}
