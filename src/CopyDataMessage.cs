/*
 * Sends a fixed array of four INFO records to another window through WM_COPYDATA. SendMessage
 * packs the records back to back into one unmanaged block and wraps that block in a
 * COPYDATASTRUCT, which is itself copied to unmanaged memory. Both blocks are passed by pointer in
 * lParam. The sender's window handle travels in dwData. Both blocks are freed after SendMessage
 * returns, because the Win32 SendMessage call does not return until the receiving window has
 * handled the message.
 */
using System;  
using System.Runtime.InteropServices;
//WM_COPYDATAでデータを送信する
public class CopyDataMessage
{
    /// <summary>
    /// Layout that WM_COPYDATA expects: an arbitrary value, the byte count of the payload, and a
    /// pointer to the payload.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public UInt32 cbData;
        public IntPtr lpData;
    }
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct TEXTSTRUCT
    {
        public IntPtr lpText;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CADLIST
    {
        public int cbPath;
        public IntPtr lpPathArray;
    }

    /// <summary>
    /// With Ansi chars and Pack 4, one record is 4 + 260 + 64 = 328 bytes, so the four records
    /// below take 1312 bytes. The strings are converted to the system ANSI code page and cut to fit
    /// their fixed buffers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct INFO
    {
        [MarshalAs(UnmanagedType.I4)]
        public Int32 status;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public String path;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String result;
    }

    private static UInt32 WM_COPYDATA = 0x4A;

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
    /* FindWindowで取得したwindowのハンドルを宛先のhDestWnd、自分のウィンドウのハンドルを送りもとのhSrcWndに入れる*/
    public void SendMessage(IntPtr hDestWnd, IntPtr hSrcWnd)
    {
        /* 送信するデータ配列*/
        INFO[] data = new INFO[4];
        //テストデータ
        data[0].status = 1;
        data[0].path = "スミルノフ";
        data[0].result = "成功";
        data[1].status = 2;
        data[1].path = "グスタフカール";
        data[1].result = "キャンセル";
        data[2].status = 3;
        data[2].path = "c:\\program files(x86)\\brirozo\\log\\xylitol.log";
        data[2].result = "大失敗";
        data[3].status = 4;
        data[3].path = "ドルゴルスレン・ダグワ・ドルジ";
        data[3].result = "また今度";

        /* 送信するデータ配列へのポインタ*/
        int size = Marshal.SizeOf(data[0]) * data.Length;
        IntPtr ptrSrc = Marshal.AllocHGlobal(size);
        /* ポインタに配列データを書き込む*/
        int n;
        for (n = 0; n < data.Length; ++n )
        {
            // Each record is written at its own offset of n × 328 bytes, so the receiver can read
            // the block as a plain array.
            Marshal.StructureToPtr(data[n], ptrSrc + Marshal.SizeOf(data[0]) * n, false);
        }

        /* COPYDATASTRUCTインスタンスを作る*/
        COPYDATASTRUCT copyData = new COPYDATASTRUCT();
        // The source window handle is sent as dwData so the receiver knows who sent the data.
        copyData.dwData = hSrcWnd;
        copyData.lpData = ptrSrc;
        copyData.cbData = (uint)size;
        
        /* COPYDATASTRUCTインスタンスへのポインタを作る*/
        IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(copyData));
        Marshal.StructureToPtr(copyData, ptr, false);

        /* COPYDATASTRUCTを送信する*/
        SendMessage(hDestWnd, WM_COPYDATA, IntPtr.Zero, ptr);

        /* 解放するのだ*/
        Marshal.FreeHGlobal(ptr);
        // Freeing happens only after the synchronous send has returned, so the receiver no longer
        // reads either block.
        Marshal.FreeHGlobal(ptrSrc);
    }
}
