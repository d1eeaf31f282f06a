/*
 * Declares P/Invoke entry points into user32.dll and a few window-message constants for working
 * with native windows: listing top-level windows and reading their titles, moving a window under a
 * new parent, reading and setting its position and size, and passing messages to the default
 * window procedure. The methods keep no state of their own, so callers carry window handles from
 * one call to the next.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace RendaRa.UI
{
    /// <summary>
    /// EnumWindows calls this once for each top-level window, passing its handle and the lParam
    /// given to EnumWindows; returning false stops the enumeration.
    /// </summary>
    delegate bool EnumWindowsProc(int hWnd, int lParam);

    static class User32Native {
        public const int WM_UPDATEUISTATE = 0x0128;
        public const int WM_CHANGEUISTATE = 0x0127;
        /// <summary>
        /// UIS_INITIALIZE is the action for the low word of wParam in the UI-state messages, and
        /// UISF_ACTIVE is a flag for its high word.
        /// </summary>
        public const int UIS_INITIALIZE = 3;
        public const int UISF_ACTIVE = 4;

        /// <summary>
        /// Copies at most size minus one characters of the title plus a terminating null into title
        /// and returns the number copied, so size must not exceed the builder's capacity.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        public static extern int GetWindowText(
            int hWnd,
            StringBuilder title,
            int size);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        public static extern int EnumWindows(
            EnumWindowsProc ewp,
            int lParam);

        [DllImport("user32.dll", EntryPoint = "SetParent")]
        public static extern System.IntPtr SetParent(
            System.IntPtr hWndChild, 
            System.IntPtr hWndNewParent);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public extern static System.IntPtr DefWindowProc(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern bool GetWindowRect(System.IntPtr hwnd, ref Int32Rect rectangle);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern bool SetWindowPos(System.IntPtr hwnd, System.IntPtr hWndInsertAfter, int x, int y, int width, int height, uint flags);
    }
}
