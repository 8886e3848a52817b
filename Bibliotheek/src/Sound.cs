/*
 * Plays a sound file in one of two ways: on a throwaway thread with the blocking SndPlaySync, or
 * asynchronously through an opened handle kept in hSound. PlayAsync stores the handle that
 * StopAsync, or the next PlayAsync, later closes, so StopAsync belongs after PlayAsync on the same
 * instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Bibliotheek
{
    public class Sound
    {
        private const int SND_SCOPE_PROCESS = 0x00000001;

        [DllImport("aygshell.dll")]
        private static extern uint SndPlaySync(string pszSoundFile, uint dwFlags);

        [DllImport("aygshell.dll")]
        private static extern uint SndOpen(string pszSoundFile, ref System.IntPtr phSound);

        [DllImport("aygshell.dll")]
        private static extern uint SndPlayAsync(System.IntPtr hSound, uint dwFlags);

        [DllImport("aygshell.dll")]
        private static extern uint SndClose(System.IntPtr hSound);

        [DllImport("aygshell.dll")]
        private static extern uint SndStop(int SoundScope, System.IntPtr hSound);

        /// <summary>
        /// Shared by PlayAsync and StopAsync. Each PlayAsync call closes the handle still open and
        /// keeps the newest opened one; Zero when none is open.
        /// </summary>
        System.IntPtr hSound = System.IntPtr.Zero;

        //-------------------
        // Instance Varialbes
        //-------------------
        private string m_fileName;

        public Sound(string fileName)
        {
            m_fileName = fileName;
        }

        public void Play()
        {
            new Thread(new ThreadStart(ThreadWorker)).Start();
        }

        public void PlayAsync()
        {
            if (hSound != System.IntPtr.Zero)
                SndClose(hSound);
            SndOpen(m_fileName, ref hSound);
            SndPlayAsync(hSound, 0);
        }

        public void StopAsync()
        {
            SndClose(hSound);
            hSound = System.IntPtr.Zero;
            // Stops all sounds started by this process rather than a single handle.
            SndStop(SND_SCOPE_PROCESS, System.IntPtr.Zero);
        }

        private void ThreadWorker()
        {
            SndPlaySync(m_fileName, 0);
        }

    }
}
