namespace Talrora.Device
{
    using System;
    using System.Runtime.InteropServices;			// Needed for DllImport
    using System.IO;							// Needed for FileStream

    /// <summary>
    /// Sends raw bytes straight to a Windows print queue through winspool, bypassing the printer
    /// driver's rendering.
    /// </summary>
    public class RawPrinterHelper
    {
        // Structure and API declarions:
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)] 
        public class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }
        #region Funciones del API de impresión

        /// <summary>
        /// The ANSI "A" entry points take LPStr strings, which matches the MarshalAs on the
        /// parameters and DOCINFOA fields.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint="OpenPrinterA", SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.Drv", EntryPoint="ClosePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);
        
        [DllImport("winspool.Drv", EntryPoint="StartDocPrinterA", SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        [DllImport("winspool.Drv", EntryPoint="EndDocPrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint="StartPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint="EndPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint="WritePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

        #endregion Funciones del API de impresión

        // SendBytesToPrinter()
        // When the function is given a printer name and an unmanaged array
        // of bytes, the function sends those bytes to the print queue.
        // Returns true on success, false on failure.
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
        {
            Int32 dwError = 0, dwWritten = 0;
            IntPtr hPrinter = new IntPtr(0);
            // pOutputFile is left null, so output goes to the printer rather than to a file.
            DOCINFOA di = new DOCINFOA();
            bool bSuccess = false;
            
            di.pDocName = "RAW Document";
            // The "RAW" data type makes the spooler pass the bytes through unchanged, so printer
            // control codes reach the device as written.
            di.pDataType = "RAW";

            // Each Start call is paired with its End, and the handle is closed only once it was
            // opened, whatever happens to the write.
            if(OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
            {
                if(StartDocPrinter(hPrinter, 1, di))
                {
                    if(StartPagePrinter(hPrinter))
                    {
                        // Success reflects WritePrinter alone; a failed EndPage or EndDoc does not
                        // change the result.
                        bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
                        EndPagePrinter(hPrinter);
                    }
                    EndDocPrinter(hPrinter);
                }
                ClosePrinter(hPrinter);
            }
            if(bSuccess == false)
            {
                // The error code must be read right after the failing call, before any other
                // P/Invoke overwrites it.
                dwError = Marshal.GetLastWin32Error();
            }
            return bSuccess;
        } 	// SendBytesToPrinter()
        
        // SendFileToPrinter()
        // When the function is given a file name, it opens the file, reads 
        // the contents into an unmanaged byte array and calls the SendBytesToPrinter
        // function to send those bytes to the print queue.
        // Returns true on success, false on failure.
        public static bool SendFileToPrinter(string szPrinterName, string szFileName)
        {
            // Open the file for reading only, so a read-only file can be printed too.
            FileStream fs = new FileStream(szFileName, FileMode.Open, FileAccess.Read);
            // Create a BinaryReader on the file.
            BinaryReader br = new BinaryReader(fs);
            // The whole file is read into memory, so its length must fit in an Int32.
            Byte[] bytes = new Byte[fs.Length];
            bool bSuccess = false;
            // Unmanaged pointer.
            IntPtr pUnmanagedBytes = new IntPtr(0);
            int nLength;
            
            try
            {
                nLength = Convert.ToInt32(fs.Length);
                // Read contents of the file into the array.
                bytes = br.ReadBytes(nLength);
                // Allocate some unmanaged memory for those bytes.
                pUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
                // Copy the managed byte array into the unmanaged array.
                Marshal.Copy(bytes, 0, pUnmanagedBytes, nLength);
                // Send the unmanaged bytes to the printer.
                bSuccess = SendBytesToPrinter(szPrinterName, pUnmanagedBytes, nLength);
            }
            finally
            {
                // Free the unmanaged memory that you allocated earlier, and close the file, also
                // when reading or sending throws.
                Marshal.FreeCoTaskMem(pUnmanagedBytes);
                fs.Close();
                fs.Dispose();
                fs = null;
            }
            
            return bSuccess;
        }   // SendFileToPrinter()
        
        // When the function is given a string and a printer name,
        // the function sends the string to the printer as raw bytes.
        public static bool SendStringToPrinter(string szPrinterName, string szString)
        {
            IntPtr pBytes;
            Int32 dwCount;
            // How many characters are in the string?
            dwCount = szString.Length;
            // Assume that the printer is expecting ANSI text, and then convert
            // the string to ANSI text.
            pBytes = Marshal.StringToCoTaskMemAnsi(szString);
            // Send the converted ANSI string to the printer.
            bool bSuccess = SendBytesToPrinter(szPrinterName, pBytes, dwCount);
            Marshal.FreeCoTaskMem(pBytes);
            // Returns the result of SendBytesToPrinter: false for an unknown printer or a rejected job.
            return bSuccess;
        }
    }
}
