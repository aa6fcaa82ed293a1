/*
 * Passes short ASCII text messages between processes through a named shared-memory block and two
 * named auto-reset events whose names are built from the same name. The side that calls Create
 * maps the block and polls it with a Windows Forms timer. When the "Exec" event is signalled, that
 * side reads the block, raises OnGotMessage and signals "Done". The other side calls Open on the
 * existing mapping and then Send, which writes the block, signals "Exec" and waits for "Done".
 * Close releases the timer, events, view and mapping.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DraleNor
{
    public class MemMappedFile
    {
        private class Win32
        {
            [DllImport("kernel32.dll")]
            public static extern IntPtr OpenFileMapping(UInt32 dwDesiredAccess, bool bInheritHandle, string lpName);
            [DllImport("kernel32.dll")]
            public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, UInt32 dwDesiredAccess, UInt32 dwFileOffsetHigh, UInt32 dwFileOffsetLow, UInt32 dwNumberOfBytesToMap);
            [DllImport("kernel32.dll")]
            public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
            [DllImport("kernel32.dll")]
            public static extern bool CloseHandle(IntPtr hObject);
            [DllImport("kernel32.dll")]
            public static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);
            [DllImport("kernel32.dll")]
            public static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);
            [DllImport("kernel32.dll")]
            public static extern bool SetEvent(IntPtr hEvent);
            [DllImport("kernel32.dll")]
            public static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, UInt32 flProtect, UInt32 dwMaximumSizeHigh, UInt32 dwMaximumSizeLow, string lpName);

            public const UInt32 FILE_MAP_WRITE = 0x00000002;
            public const UInt32 WAIT_OBJECT_0 = 0x00000000;
            public const UInt32 PAGE_READWRITE = 0x04;
        }


        /// <summary>
        /// Sequential layout makes the marshalled block a 4-byte process id, then 512 text bytes,
        /// then a 4-byte length. Both processes size their views with Marshal.SizeOf of this type,
        /// so they must agree on it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class TSharedMemory
        {
            public UInt32 m_dwProcessID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public Byte[] m_cText;
            public UInt32 m_nTextLength;
        }

        public delegate void GotMessage(string str);
        public event GotMessage OnGotMessage;

        private IntPtr myHandleExec;
        private IntPtr myHandleDone;
        private IntPtr myHandleMap;
        private IntPtr myPtrMessageMem;
        /// <summary>
        /// Managed copy of the shared block. PtrToStructure fills it from the view and
        /// StructureToPtr writes it back, so the view is read or written only at those calls.
        /// </summary>
        private TSharedMemory myMessageMem = new TSharedMemory();

        /// <summary>
        /// Set only by a successful Open and cleared by Close. Send returns without doing anything
        /// while it is false, and Create never sets it.
        /// </summary>
        private bool myOpened;

        private System.Windows.Forms.Timer myTimer;

        public MemMappedFile()
        {
        }

        /// <summary>
        /// Checks whether a mapping with that name exists by opening it and closing the handle
        /// right away, so no handle is kept.
        /// </summary>
        public bool IsOpen(string FileName)
        {
            IntPtr myHandleMap = Win32.OpenFileMapping(Win32.FILE_MAP_WRITE, false, FileName);

            bool ret = myHandleMap != IntPtr.Zero;
            if (ret)
                Win32.CloseHandle(myHandleMap);

            return ret;
        }
        public void Open(string FileName)
        {
            if (myOpened)
                return;

            myHandleMap = Win32.OpenFileMapping(Win32.FILE_MAP_WRITE, false, FileName);
            if (myHandleMap == IntPtr.Zero)
                return;

            // Maps exactly one TSharedMemory's size from offset 0 of the mapping.
            myPtrMessageMem = Win32.MapViewOfFile(myHandleMap, Win32.FILE_MAP_WRITE, 0, 0, (UInt32)Marshal.SizeOf(typeof(TSharedMemory)));
            Marshal.PtrToStructure(myPtrMessageMem, myMessageMem);

            // The events are auto-reset and start unsignalled, so each successful wait consumes
            // one signal. The two sides share the same pair because both build the names as
            // FileName plus "Exec" or "Done".
            myHandleExec = Win32.CreateEvent(IntPtr.Zero, false, false, FileName + "Exec");
            myHandleDone = Win32.CreateEvent(IntPtr.Zero, false, false, FileName + "Done");

            myOpened = true;
        }

        public void Create(string FileName)
        {
            // INVALID_HANDLE_VALUE (-1) is passed as the file handle so the mapping is backed by the
            // paging file rather than a disk file, sized to one TSharedMemory.
            myHandleMap = Win32.CreateFileMapping(new IntPtr(-1), IntPtr.Zero, Win32.PAGE_READWRITE, 0, (UInt32)Marshal.SizeOf(typeof(TSharedMemory)), FileName);
            myPtrMessageMem = Win32.MapViewOfFile(myHandleMap, Win32.FILE_MAP_WRITE, 0, 0, (UInt32)Marshal.SizeOf(typeof(TSharedMemory)));
            Marshal.PtrToStructure(myPtrMessageMem, myMessageMem);

            myMessageMem.m_dwProcessID = (UInt32)System.Diagnostics.Process.GetCurrentProcess().Id;
            myHandleExec = Win32.CreateEvent(IntPtr.Zero, false, false, FileName + "Exec");
            myHandleDone = Win32.CreateEvent(IntPtr.Zero, false, false, FileName + "Done");

            // A Forms timer raises Tick on the thread that runs the message loop, so OnGotMessage
            // handlers run there. It only ticks while such a loop is pumping.
            myTimer = new System.Windows.Forms.Timer();
            myTimer.Interval = 100;
            myTimer.Tick += OnTimer;
            myTimer.Start();
        }
        public void Close()
        {
            if (myTimer != null)
                myTimer.Dispose();
            Win32.CloseHandle(myHandleExec);
            Win32.CloseHandle(myHandleDone);
            Win32.UnmapViewOfFile(myPtrMessageMem);
            Win32.CloseHandle(myHandleMap);
            myOpened = false;
        }

        public void Send(string Msg)
        {
            if (!myOpened)
                return;

            myMessageMem.m_dwProcessID = (UInt32)System.Diagnostics.Process.GetCurrentProcess().Id;
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            byte[] myBytes = enc.GetBytes(Msg);
            // Long text is cut to the 512-byte buffer; for example, a 600-character message sends
            // only its first 512 bytes. Bytes past myLength keep older content, but the receiver
            // reads only m_nTextLength bytes.
            int myLength = Math.Min(myBytes.Length, myMessageMem.m_cText.Length);
            Array.Copy(myBytes, myMessageMem.m_cText, myLength);
            myMessageMem.m_nTextLength = (UInt32)myLength;
            Marshal.StructureToPtr(myMessageMem, myPtrMessageMem, false);
            Win32.SetEvent(myHandleExec);

            // The wait result is not checked, so Send returns after at most 500 ms whether or not
            // the receiver signalled "Done".
            Win32.WaitForSingleObject(myHandleDone, 500);
        }

        private void OnTimer(object myObject, EventArgs myEventArgs)
        {
            // Each 100 ms tick waits up to 50 ms. On a timeout the block is left unread until a
            // later tick.
            if (Win32.WaitForSingleObject(myHandleExec, 50) == Win32.WAIT_OBJECT_0)
            {
                Marshal.PtrToStructure(myPtrMessageMem, myMessageMem);

                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                // Clamps the length taken from shared memory to the array size, so a larger stored
                // value cannot read past the 512 bytes.
                int myLength = (int)Math.Min(myMessageMem.m_nTextLength, (UInt32)myMessageMem.m_cText.Length);
                string s = enc.GetString(myMessageMem.m_cText, 0, myLength);

                if (OnGotMessage != null)
                    OnGotMessage(s);

                // Signalling "Done" releases the sender waiting in Send.
                Win32.SetEvent(myHandleDone);
            }
        }
    }
}
