/*
 * Declares user32 entry points and the Win32 constants passed to them, for synthetic mouse
 * buttons, showing and closing windows, hotkeys and walking the top-level window list.
 * ScriptFunctions calls mouse_event with the button flags after moving the cursor itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AutoPresentation
{
    /// <summary>
    /// Contains native Win32 methods.
    /// </summary>
    public class NativeWin32
    {
        // http://www.pinvoke.net/default.aspx/user32.getwindow

        public const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
        /// <summary>
        /// Button flags come in down/up pairs, and a click needs both, sent in that order.
        /// </summary>
        public const uint MOUSEEVENTF_LEFTUP = 0x0004;

        public const uint MOUSEEVENTF_RIGHTDOWN = 0x0008;
        public const uint MOUSEEVENTF_RIGHTUP = 0x0010;

        /// <summary>
        /// nCmdShow values for ShowWindow.
        /// </summary>
        public const int SW_NORMAL = 1;
        public const int SW_MAXIMIZE = 3;
        public const int SW_MINIMIZE = 6;
        public const int SW_HIDE = 0;

        /// <summary>
        /// When SC_CLOSE is sent as wParam of WM_SYSCOMMAND through SendMessage, the window is
        /// asked to close as its system menu would.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x112;
        public const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Index for GetWindowLongPtr that reads the extended style bits, such as the tool-window
        /// and app-window flags below.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_APPWINDOW = 0x00040000;

        /// <summary>
        /// wCmd values for GetWindow, which choose the related window handle it returns.
        /// </summary>
        public const int GW_HWNDFIRST = 0;
        public const int GW_HWNDLAST = 1;
        public const int GW_HWNDNEXT = 2;
        public const int GW_HWNDPREV = 3;
        public const int GW_OWNER = 4;
        public const int GW_CHILD = 5;

        [DllImport("user32.dll")]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

        [DllImport("user32.dll")]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// Without a move flag, dx and dy do not move the pointer, which is why callers set
        /// Cursor.Position first.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint dwData, IntPtr dwExtraInfo);

        [DllImport("User32")]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(int hWnd);

        /// <summary>
        /// EnumWindows calls this once per top-level window; a nonzero return continues the
        /// enumeration and zero stops it.
        /// </summary>
        public delegate int EnumWindowsProcDelegate(int hWnd, int lParam);
        [DllImport("user32")]
        public static extern int EnumWindows(EnumWindowsProcDelegate lpEnumFunc, int lParam);

        /// <summary>
        /// The StringBuilder needs a capacity of at least nMaxCount characters to receive the
        /// title.
        /// </summary>
        [DllImport("User32.Dll")]
        public static extern void GetWindowText(int h, StringBuilder s, int nMaxCount);

        [DllImport("user32", EntryPoint = "GetWindowLongA")]
        public static extern int GetWindowLongPtr(int hwnd, int nIndex);

        [DllImport("user32")]
        public static extern int GetParent(int hwnd);

        [DllImport("user32")]
        public static extern int GetWindow(int hwnd, int wCmd);

        [DllImport("user32")]
        public static extern int IsWindowVisible(int hwnd);

        [DllImport("user32")]
        public static extern int GetDesktopWindow();
    }
}
