/*
 * Extension that clears WS_SYSMENU on a WPF window's native handle, which hides the header's close
 * button.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Lannera.VSPlugin.Wizards.Source.Utils
{
    public static class WindowUtils
    {
        public static void HideCloseButtonOnHeader(this Window window)
        {
            // The handle is zero until the window has a native source.
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE) & ~NativeMethods.WS_SYSMENU);
        }
    }
}
