using System;

namespace TelraNix.Bastille
{
    /// <summary>
    /// Simple DLL Import for SetWindowPos
    /// </summary>
    public class User32
    {
        /// <summary>
        /// DLL Import to the Windows User32 Library that changes the position, size and Z order of a window
        /// </summary>
        /// <param name="Hwnd">Handle to the window</param>
        /// <param name="Level">Handle of the window to precede in the Z order (0 places the window at the top, 1 at the bottom)</param>
        /// <param name="X">Position of the window away from the left (negative values will take the window off the screen)</param>
        /// <param name="Y">Position of the window away from the top (negative values will take the window off the screen)</param>
        /// <param name="W">Width of the window on the screen</param>
        /// <param name="H">Height of the window on the screen</param>
        /// <param name="Flags">Window sizing and positioning flags.</param>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern void SetWindowPos(uint Hwnd, uint Level, int X, int Y, int W, int H, uint Flags);
    }
}
