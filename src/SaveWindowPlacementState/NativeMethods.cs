/*
 * Declares user32 GetWindowPlacement and SetWindowPlacement, which read and restore a window's
 * placement through a WINDOWPLACEMENT structure. Each returns false on failure.
 */
using System;      
using System.Runtime.InteropServices;  

namespace SaveWindowPlacementState 
{ 
    public class NativeMethods 
    { 
        [DllImport("user32.dll")]      
        public static extern bool SetWindowPlacement(IntPtr hWnd, 
                                                    [In] ref WINDOWPLACEMENT lpwndpl); 

        [DllImport("user32.dll")]      
        public static extern bool GetWindowPlacement(IntPtr hWnd,      
                                                     out WINDOWPLACEMENT lpwndpl); 

    } 
} 
