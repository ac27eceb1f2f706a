/*
 * Declares managed mirrors of the Win32 window placement structures and show commands. Sequential
 * layout keeps fields in declared order so the structs marshal to native code, and Serializable
 * lets a placement be stored and reloaded; showCmd takes the SW values, which match the native
 * show command constants.
 */
using System;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace SaveWindowPlacementState
{
    //ウィンドウ表示状態を取得するための情報
    [StructLayout(LayoutKind.Sequential)]
    [Serializable()]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }

    //座標
    [StructLayout(LayoutKind.Sequential)]
    [Serializable()]
    public struct POINT
    {
        public int x;
        public int y;
    }

    //矩形
    [StructLayout(LayoutKind.Sequential)]
    [Serializable()]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    //ウィンドウ表示状態の引数
    public enum SW
    {
        HIDE = 0,
        SHOWNORMAL = 1,
        SHOWMINIMIZED = 2,
        SHOWMAXIMIZED = 3,
        SHOWNOACTIVATE = 4,
        SHOW = 5,
        MINIMIZE = 6,
        SHOWMINNOACTIVE = 7,
        SHOWNA = 8,
        RESTORE = 9,
        SHOWDEFAULT = 10
    }
}
