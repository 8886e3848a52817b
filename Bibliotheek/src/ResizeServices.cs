/*
 * Reports the device screen size in pixels through GetSystemMetrics and offers named width and
 * height pairs for common resolutions to compare it against, plus ShowWindow with a minimize
 * command value. Everything is static and nothing is cached between calls.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace Bibliotheek
{
    public class ResizeServices
    {
        /// <summary>
        /// Width and height pairs in pixels for the common resolutions; the two square pairs
        /// further down have equal sides.
        /// </summary>
        public const int QVGA_WIDTH   = 240;
        public const int QVGA_HEIGHT  = 320;
        public const int VGA_WIDTH    = 480;
        public const int VGA_HEIGHT   = 640;
        public const int WVGA_WIDTH   = 480;
        public const int WVGA_HEIGHT  = 800;

        /// See http://msdn.microsoft.com/de-de/library/aa461791.aspx
        public const int SQVGA_WIDTH  = 240;
        public const int SQVGA_HEIGHT = 240;
        public const int SVGA_WIDTH   = 480;
        public const int SVGA_HEIGHT  = 480;

        public const int SW_MINIMIZED = 6;

        private const int SM_CXSCREEN = 0;
        private const int SM_CYSCREEN = 1;
        
        [DllImport("coredll.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        [DllImport("coredll.dll")]
        public static extern int ShowWindow (IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Queried on every access, so a changed screen size shows up without any refresh step.
        /// </summary>
        public static int Width
        {
            get { return GetSystemMetrics(SM_CXSCREEN); }
        }

        public static int Height
        {
            get { return GetSystemMetrics(SM_CYSCREEN); }
        }
    }
}
