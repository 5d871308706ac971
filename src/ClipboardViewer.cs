using System;
using System.Runtime.InteropServices;

namespace uView.ClipboardViewer
{
    /// <summary>
    /// user32 clipboard viewer chain calls. The chain itself is kept by MainWindow (InitCBViewer,
    /// CloseCBViewer and WinProc).
    /// </summary>
    public static class Win32
    {
        public const int WM_DRAWCLIPBOARD = 0x0308;
        public const int WM_CHANGECBCHAIN = 0x030D;

        [DllImport("user32.dll")]
        public static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

        [DllImport("user32.dll")]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
