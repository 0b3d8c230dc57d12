using System;
using System.Text;
using System.Windows.Forms;
using System.Management;

namespace SysLib.Components
{
    /// <summary>
    /// Class สำหรับ Print เอกสารออก Printer ที่สามารถทำ Escape Printer ได้
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class EscapeCommandPrinter : System.ComponentModel.Component
    {
        private bool bSupportThai = true;
        private string sPrinterName = "";
        private string sDocumentName = "document";

        /// <summary>
        /// Create EscapeCommandPrinter with have property default.
        /// </summary>
        public EscapeCommandPrinter()
        {
        }
        /// <summary>
        /// Free object memory from garbage collection.
        /// </summary>
        ~EscapeCommandPrinter()
        {
            GarbageCollector.FreeGC(this);
        }

        /// <summary>
        /// สั่งให้ Printer กลับไปสู่สถานะเริ่มต้น
        /// </summary>
        public void InitPrinter()
        {
            string o=""; 
            o += 91;
            o = o + (char)27 + "=" + (char)0x02;
            o = o + (char)27 + "t" + (char)0x00;
            o = o + (char)27 + "R" + (char)0x00;
            // ESC '3' 0x18 sets the line spacing used for normal text after initialisation.
            o = o + (char)27 + "3" + (char)0x18;
            Print(o);
        }

        /// <summary>
        /// สั่งให้ Printer ทำการป้อนเอกสารขึ้น โดยระบุจำนวนบรรทัด
        /// </summary>
        /// <param name="NoOfLine"></param>
        public void ForwordFeed(int NoOfLine)
        {
            // Convert.ToByte throws OverflowException outside 0 to 255, so the line count must fit
            // in a single byte.
            char NoLine = (char)System.Convert.ToByte(NoOfLine);
            Print((char)0x1b + "" + ((char)0x4a) + NoLine);
        }

        /// <summary>
        /// สั่งให้ Printer ทำการป้อนเอกสารลง โดยระบุจำนวนบรรทัด
        /// </summary>
        /// <param name="NoOfLine"></param>
        public void ReverseFeed(int NoOfLine)
        {
            char NoLine = (char)System.Convert.ToByte(NoOfLine);
            Print((char)0x1b + "" + ((char)0x4b) + NoLine);
        }

        /// <summary>
        /// สั่งให้ Printer ตัดกระดาษแบ่งครึ่งหนึ่งของแผ่น และไม่ส่งออก
        /// </summary>
        public void PartialCut()
        {
            // The line feed comes first so that a pending partial line is printed before the cut.
            Print((char)0x0a + "" + (char)0x1b + 'm');
        }

        /// <summary>
        /// สั่งให้ Printer ตัดกระดาษทั้งแผ่น พร้อมส่งออก
        /// </summary>
        public void FullCut()
        {
            // The line feed comes first, as in PartialCut, so the last line is out before the
            // sheet is cut.
            Print((char)0x0a + "" + (char)0x1b + 'i');
        }

        /// <summary>
        /// สั่งให้ Printer กลับสู่สถานะเริ่มต้น
        /// </summary>
        public void ReturnHome()
        {
            Print((char)0x1b + "" + (char)0x3c);
        }

        /// <summary>
        /// สั่งให้ Printer ทำการเปิด Drawer (ลิ้นชักเก็บเงิน)
        /// </summary>
        public void KickDrawer(KickDrawerPin Pin)
        {
            // ESC 'p' is followed by the drawer selector (0 for Pin2, 1 for any other pin) and
            // then two pulse timing bytes, 0x19 and 0xfa. Print encodes in code page 874, where
            // the byte 0xfa is the character 0x0e5a.
            if (Pin == KickDrawerPin.Pin2)
                Print((char)0x1b + "p" + (char)0x00 + (char)0x19 + (char)0x0e5a);
            else
                Print((char)0x1b + "p" + (char)0x01 + (char)0x19 + (char)0x0e5a);
        }

        /// <summary>
        /// ทำการ Print ออกทางเครื่อง Printer และเป็นการ Print แบบ Single Line
        /// </summary>
        /// <param name="sTextToPrint">TextToPrint[string]</param>
        public void PrintLine(string sTextToPrint)
        {
            // A single newline ends the line. The Thai layout still runs on the whole string,
            // newline included.
            Print(sTextToPrint + "\n");
        }

        /// <summary>
        /// ทำการ Print ออกทางเครื่อง Printer
        /// </summary>
        /// <param name="TextToPrint">TextToPrint[string]</param>
        public void Print(string TextToPrint)
        {
            // An empty name shows a message and sends nothing. A null name throws
            // NullReferenceException here, before the try block.
            if (sPrinterName.Length <= 0)
            {
                MessageBox.Show("Printer is not set");
                return;
            }
            // This space is the byte Format3Line drops at the end, so the real last character
            // survives.
            TextToPrint = TextToPrint + " ";
            // Characters below 128 encode to the same byte in code page 874, so escape sequences
            // built from char values keep their bytes.
            Encoding en = System.Text.Encoding.GetEncoding(874);
            byte[] byteout = en.GetBytes(TextToPrint);
            // With SupportThai on, the whole string goes through the three-row layout, escape
            // bytes included, and gains the spacing header and tail.
            if (bSupportThai)
                byteout = ThaiText.Format3Line(byteout);
            DOCINFO DI;
            DI = new DOCINFO();

            IntPtr pHandle;
            pHandle = new IntPtr(0);

            int dwWritten = 0;
            DI.pDocName = sDocumentName;
            // The RAW data type makes the spooler pass the bytes to the printer unchanged.
            DI.pDataType = "RAW";

            // The calls run in open, start doc, start page, write, end page, end doc, close order.
            // Only exceptions are caught, and those are written to the console.
            try
            {
                PrintDirect.OpenPrinter(sPrinterName, ref pHandle, 0);
                PrintDirect.StartDocPrinter(pHandle, 1, ref DI);
                PrintDirect.StartPagePrinter(pHandle);
                PrintDirect.WritePrinter(pHandle, byteout, byteout.Length, ref dwWritten);
                PrintDirect.EndPagePrinter(pHandle);
                PrintDirect.EndDocPrinter(pHandle);
                PrintDirect.ClosePrinter(pHandle);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Get or Set ค่าที่บอกว่าสามารถรองรับการพิมพ์ภาษาไทยได้หรือไม่
        /// </summary>   
        public bool SupportThai
        {
            get { return bSupportThai; }
            set { bSupportThai = value; }
        }

        /// <summary>
        /// Get or Set ค่า Name ของ Printer ที่จะทำการ Print 
        /// </summary>   
        public string PrinterName
        {
            get { return sPrinterName; }
            set { sPrinterName = value; }
        }

        /// <summary>
        /// Get or Set ค่า Name ของ Document ที่จะทำการ Print
        /// </summary>   
        public string DocumentName
        {
            get { return sDocumentName; }
            set { sDocumentName = value; }
        }
    }

    /// <summary>
    /// Class สำหรับ Kick Drawer (เปิด/ปิด ลิ้นชักเก็บเงิน) ผ่านทาง Serial Port
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class SerialCashDrawer : System.ComponentModel.Component
    {
        ///<summary>
        ///CreationDisposition Type  
        ///</summary>
        public enum CreationDisposition : int
        {
            /// <summary>
            /// CREATE_NEW
            /// </summary>
            CREATE_NEW = 1,

            /// <summary>
            /// CREATE_ALWAYS
            /// </summary>
            CREATE_ALWAYS = 2,

            /// <summary>
            /// OPEN_EXISTING
            /// </summary>
            OPEN_EXISTING = 3,

            /// <summary>
            /// OPEN_ALWAYS
            /// </summary>
            OPEN_ALWAYS = 4,

            /// <summary>
            /// TRUNCATE_EXISTING
            /// </summary>
            TRUNCATE_EXISTING = 5,

        }

        ///<summary>
        ///DesiredAccess Type
        ///</summary>
        public enum DesiredAccess : uint
        {
            /// <summary>QueryDeviceOnly</summary>
            QueryDeviceOnly = 0,

            /// <summary>Generic Read</summary>
            GENERIC_READ = 0x80000000,

            /// <summary>Generic Write</summary>
            GENERIC_WRITE = 0x40000000,

            /// <summary>Generic Execute</summary>
            GENERIC_EXECUTE = 0x20000000,

            /// <summary>Generic All</summary>
            GENERIC_ALL = 0x10000000,

            /// <summary>
            /// Required to delete the object.
            /// </summary>
            DELETE = 0x00010000,

            /// <summary>
            /// Required to read information in the security descriptor for the object, not including the information in the SACL.
            /// To read or write the SACL, you must request the ACCESS_SYSTEM_SECURITY access right. 
            /// For more information, see SACL Access Right.
            /// </summary>
            READ_CONTROL = 0x00020000,

            /// <summary>
            /// Required to modify the DACL in the security descriptor for the object.
            /// </summary>
            WRITE_DAC = 0x00040000,

            /// <summary>
            /// Required to change the owner in the security descriptor for the object.
            /// </summary>
            WRITE_OWNER = 0x00080000,
            SYNCHRONIZE = 0x00100000,

            STANDARD_RIGHTS_REQUIRED = 0x000F0000,

            STANDARD_RIGHTS_READ = 0x00020000,
            STANDARD_RIGHTS_WRITE = 0x00020000,
            STANDARD_RIGHTS_EXECUTE = 0x00020000,

            STANDARD_RIGHTS_ALL = 0x001F0000,

            SPECIFIC_RIGHTS_ALL = 0x0000FFFF,

            /// <summary>
            /// Required to read or write the SACL. This access right is not included in any of the other standard access rights. To request this access right, call the GetNamedSecurityInfo or GetSecurityInfo function with the SACL_SECURITY_INFORMATION value. For more information about SACLs, see Access Control Lists (ACLs).
            /// </summary>
            ACCESS_SYSTEM_SECURITY = 0x01000000,

            /// <summary>
            /// MAXIMUM_ALLOWED
            /// </summary>
            MAXIMUM_ALLOWED = 0x02000000
        }

        ///<summary>
        ///FlagsAndAttributes Type  
        ///</summary>
        public enum FlagsAndAttributes : uint
        {
            /// <summary>
            /// FILE_ATTRIBUTE_NONE
            /// </summary>
            None = 0,

            /// <summary>
            /// FILE_ATTRIBUTE_READONLY
            /// </summary>
            FILE_ATTRIBUTE_READONLY = 0x00000001,

            /// <summary>
            /// FILE_ATTRIBUTE_HIDDEN
            /// </summary>
            FILE_ATTRIBUTE_HIDDEN = 0x00000002,

            /// <summary>
            /// FILE_ATTRIBUTE_SYSTEM
            /// </summary>
            FILE_ATTRIBUTE_SYSTEM = 0x00000004,

            /// <summary>
            /// FILE_ATTRIBUTE_ARCHIVE
            /// </summary>
            FILE_ATTRIBUTE_ARCHIVE = 0x00000020,

            /// <summary>
            /// FILE_ATTRIBUTE_NORMAL
            /// </summary>
            FILE_ATTRIBUTE_NORMAL = 0x00000080,

            /// <summary>
            /// FILE_ATTRIBUTE_TEMPORARY
            /// </summary>
            FILE_ATTRIBUTE_TEMPORARY = 0x00000100,

            /// <summary>
            /// FILE_ATTTRIBUTE_OFFLINE
            /// </summary>
            FILE_ATTRIBUTE_OFFLINE = 0x00001000,

            /// <summary>
            /// FILE_ATTRIBUTE_NOT_CONTENT_INDEXED
            /// </summary>
            FILE_ATTRIBUTE_NOT_CONTENT_INDEXED = 0x00002000,

            /// <summary>
            /// FILE_ATTRIBUTE_ENCRYPTED
            /// </summary>
            FILE_ATTRIBUTE_ENCRYPTED = 0x00004000,

            /// <summary>
            /// FILE_FLAG_WRITE_THROUGH 
            /// </summary>
            FILE_FLAG_WRITE_THROUGH = 0x80000000,

            /// <summary>
            /// FILE_FLAG_OVERLAPPED
            /// </summary>
            FILE_FLAG_OVERLAPPED = 0x40000000,

            /// <summary>
            /// FILE_FLAG_NO_BUFFERING
            /// </summary>
            FILE_FLAG_NO_BUFFERING = 0x20000000,

            /// <summary>
            /// FILE_FLAG_RANDOM_ACCESS
            /// </summary>
            FILE_FLAG_RANDOM_ACCESS = 0x10000000,

            /// <summary>
            /// FILE_FLAG_SEQUENTIAL_SCAN 
            /// </summary>
            FILE_FLAG_SEQUENTIAL_SCAN = 0x08000000,

            /// <summary>
            /// FILE_FLAG_DELETE_ON_CLOSE
            /// </summary>
            FILE_FLAG_DELETE_ON_CLOSE = 0x04000000,

            /// <summary>
            /// FILE_FLAG_BACKUP_SEMANTICS
            /// </summary>
            FILE_FLAG_BACKUP_SEMANTICS = 0x02000000,

            /// <summary>
            /// FILE_FLAG_POSIX_SEMANTICS
            /// </summary>
            FILE_FLAG_POSIX_SEMANTICS = 0x01000000,

            /// <summary>
            /// FILE_FLAG_OPEN_REPARSE_POINT
            /// </summary>
            FILE_FLAG_OPEN_REPARSE_POINT = 0x00200000,

            /// <summary>
            /// FILE_FLAG_OPEN_NO_RECALL 
            /// </summary>
            FILE_FLAG_OPEN_NO_RECALL = 0x00100000,

            /// <summary>
            /// SECURITY_ANONYMOUS 
            /// </summary>
            SECURITY_ANONYMOUS = 0 << 16,

            /// <summary>
            /// SECURITY_IDENTIFICATION 
            /// </summary>
            SECURITY_IDENTIFICATION = 1 << 16,

            /// <summary>
            /// SECURITY_IMPERSONATION
            /// </summary>
            SECURITY_IMPERSONATION = 2 << 16,

            /// <summary>
            /// SECURITY_DELEGATION 
            /// </summary>
            SECURITY_DELEGATION = 3 << 16,

            /// <summary>
            /// SECURITY_CONTEXT_TRACKING 
            /// </summary>
            SECURITY_CONTEXT_TRACKING = 1 << 18,

            /// <summary>
            /// SECURITY_EFFECTIVE_ONLY
            /// </summary>
            SECURITY_EFFECTIVE_ONLY = 1 << 19,
        }

        ///<summary>
        ///ShareMode Type  
        ///</summary>
        public enum ShareMode : int
        {
            /// <summary>
            /// NotShared
            /// </summary>
            NotShared = 0,

            /// <summary>
            /// Share Mode FILE_SHARE_READ 
            /// </summary>
            FILE_SHARE_READ = 0x00000001,

            /// <summary>
            /// Share Mode FILE_SHARE_WRITE
            /// </summary>
            FILE_SHARE_WRITE = 0x00000002,

            /// <summary>
            /// Share Mode FILE_SHARE_DELETE
            /// </summary>
            FILE_SHARE_DELETE = 0x00000004,
        }

        /// <summary>
        /// A CreateFile failure returns -1 as the handle value, which is what this is compared
        /// against.
        /// </summary>
        private const int INVALID_HANDLE_VALUE = -1;

        [System.Runtime.InteropServices.DllImport("Kernel32.DLL", SetLastError = false, CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, EntryPoint = "CreateFile", CallingConvention = System.Runtime.InteropServices.CallingConvention.Winapi)]
        public static extern IntPtr CreateFile(string lpFileName, DesiredAccess dwDesiredAccess, ShareMode dwShareMode, IntPtr NoSecurityAttributes, CreationDisposition dwCreationDisposition, FlagsAndAttributes dwFlagsAndAttributes, IntPtr NoTemplateFile);

        [System.Runtime.InteropServices.DllImport("Kernel32.DLL", SetLastError = false, CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, EntryPoint = "CloseHandle", CallingConvention = System.Runtime.InteropServices.CallingConvention.Winapi)]
        public static extern bool CloseHandle(IntPtr hObject);

        private string comPortName;
        private System.IntPtr FileHandle;
        private System.IO.FileStream FS;

        /// <summary>
        /// Create SerialCashDrawer Object.
        /// </summary>
        public SerialCashDrawer()
        {
        }
        /// <summary>
        /// Close open the connect port.
        /// </summary>
        ~SerialCashDrawer()
        {
            // FS is null if the port was never opened. The empty catch absorbs that, and any close
            // failure, during finalization.
            try
            {
                FS.Close();
            }
            catch
            {
            }
        }

        private void OpenComPort(string portName)
        {
            try
            {
                // NotShared asks for exclusive use, and OPEN_EXISTING fails rather than creating
                // anything when the port name does not exist.
                FileHandle = CreateFile(portName,
                    DesiredAccess.GENERIC_READ | DesiredAccess.GENERIC_WRITE,
                    ShareMode.NotShared, System.IntPtr.Zero,
                    CreationDisposition.OPEN_EXISTING,
                    FlagsAndAttributes.None, System.IntPtr.Zero);

                if (FileHandle.ToInt32() == INVALID_HANDLE_VALUE)
                    throw new System.Exception("Can't open the serial port, make sure it's installed and not in use.Serial Port Error");
                // ownsHandle is true, so closing the stream also closes the handle.
                FS = new System.IO.FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(FileHandle, true), System.IO.FileAccess.ReadWrite);
            }
            catch
            {
            }
        }

        /// <summary>
        /// สั่ง Kick Drawer (ลิ้นชักเก็บเงิน)
        /// </summary>  
        public void Open()
        {
            try
            {
                // A single byte 0x01 triggers the drawer, and Flush pushes it to the port at once
                // rather than leaving it buffered.
                FS.WriteByte(0x01);
                FS.Flush();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get or Set ค่า CommPort Name ที่ Printer ที่ Printer Connect อยู่
        /// </summary>   
        public string ComPortName
        {
            get { return comPortName; }
            // Setting the name opens the port immediately. An unusable name leaves no error, only
            // a drawer that does not open.
            set { comPortName = value; OpenComPort(comPortName); }
        }
    }
}
