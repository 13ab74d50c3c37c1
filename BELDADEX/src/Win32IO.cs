using System;
using System.Runtime.InteropServices;

namespace BELDADEX
{
    // --- Win32IO ---
    // The class Win32IO defines a number of Win32 related constants,
    // structs and method prototypes that we use in our program.
    // Note: The library name 'user32.dll' describes below is the DLL
    // that allows us to access methods related with Windows user management.
    //
    // For complete Windows API, try <www.pinvoke.net>. 
    
    public sealed class Win32IO
    {
        /// <summary>
        /// Values match the Win32 constants of the same names; WM_CUSTOM_MSG* sit just above
        /// WM_USER so they stay clear of system messages.
        /// </summary>
        public const int SW_RESTORE = 9;

        public const int WM_USER = 1024;            // Used by NOTIFYICONDATA
        public const int WM_CUSTOM_MSG = 1025;     
        public const int WM_CUSTOM_MSG_2 = 1026;    
        public const int WM_CUSTOM_MSG_3 = 1027;    

        public const int WM_CLOSE = 0x0010;
        public const int WM_QUERYENDSESSION = 0x0011;
        public const int WM_ENDSESSION = 0x0016;
        public const int WM_POWERBROADCAST = 0x0218;
        /// <summary>
        /// PBT_* codes arrive as wParam of WM_POWERBROADCAST.
        /// </summary>
        public const int PBT_APMSUSPEND = 0x0004;
        public const int PBT_APMSTANDBY = 0x0005;
        public const int PBT_APMRESUMEAUTOMATIC = 0x0012;
        public const int PBT_APMRESUMECRITICAL = 0x0006;
        public const int PBT_APMRESUMESUSPEND = 0x0007;
        public const int PBT_APMRESUMESTANDBY = 0x0008;

        /// <summary>
        /// Handles are declared as int here, so they are truncated on 64-bit processes.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowText(int hWnd, string lpString, int nMaxCount);
        [DllImport("user32.dll")]
        public static extern int FindWindowEx(int hwndParent, int hwndChildAfter, string lpszClass, string lpszWindow);
        /// <summary>
        /// The ANSI entry point is bound explicitly, so strings are marshalled as ANSI.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="FindWindowA", SetLastError=true)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        public static extern int GetWindowRect(int Hwnd, ref RECT lpRect);

        [DllImport("User32.Dll", SetLastError=true)]
        public static extern int PostMessage(int hWnd, int msg, int wParam, int lParam);  


        private Win32IO() {}


        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }


        /// <summary>
        /// Returns an all-zero RECT when the window is not found or the call throws, so callers
        /// must treat zero size as unknown.
        /// </summary>
        public static RECT GetTaskbarRect()
        {
            RECT taskbarRect = new RECT();

            try
            {
                string wCaption = "Start";
                // Passes "Start" as the class name and an empty caption as the window name.
                int taskbarHandle = FindWindow(wCaption, "");

                if (taskbarHandle != 0)
                {
                    int isOk = GetWindowRect(taskbarHandle, ref taskbarRect);
                }
            }
            catch (Exception) { }

            return taskbarRect;
        }
    }
}
