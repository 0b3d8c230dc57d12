using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;
using SysLib.Components;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// L6: PrinterManager works out the page and the drawable area, in inches, from the page size
    /// and margins it holds in hundredths of an inch. No printer is needed for this rule. The
    /// receipt printer's escape commands reach a printer of the spooler stand-in (stubs/Spooler).
    /// </summary>
    public class SysLibPrintingTests
    {
        [Fact]
        public void PageAndDrawableAreaFollowSizeAndMargins()
        {
            PrinterManager manager = new PrinterManager();
            int dimensionChanges = 0;
            manager.PageDimensionChanged += (s, e) => dimensionChanges++;

            manager.PageMargins = new Margins(25, 50, 100, 75);
            manager.PageSize = new Size(850, 1100);

            Assert.Equal(2, dimensionChanges);
            Assert.Equal(new RectangleF(0, 0, 8.5f, 11f), manager.PageRectangle);
            Assert.Equal(new RectangleF(0.25f, 1f, 7.75f, 9.25f), manager.DrawableRectangle);
        }

        [Fact]
        public void ReceiptGoesToThePrinterAsEscapeCommands()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SysLibPrinting-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string printer = Path.Combine(dir, "Receipt.prn");
            File.WriteAllBytes(printer, new byte[0]);
            Environment.SetEnvironmentVariable("TELRETOR_PRINTER_DIR", dir);
            try
            {
                // The test host runs SysLib from a shadow copy; Mono looks for the spooler
                // stand-in beside it.
                Assembly sysLib = typeof(EscapeCommandPrinter).Assembly;
                string spooler = Path.Combine(Path.GetDirectoryName(new Uri(sysLib.CodeBase).LocalPath), "libwinspool.drv.so");
                string shadow = Path.Combine(Path.GetDirectoryName(sysLib.Location), "libwinspool.drv.so");
                if (spooler != shadow)
                    File.Copy(spooler, shadow, true);

                EscapeCommandPrinter receipt = new EscapeCommandPrinter();
                receipt.PrinterName = "Receipt";
                receipt.SupportThai = false;

                receipt.InitPrinter();
                receipt.PrintLine("Total 25.00");
                receipt.ForwordFeed(3);
                receipt.FullCut();
                receipt.KickDrawer(KickDrawerPin.Pin5);

                // The text 91 as the first commit writes it, ESC = 2 peripheral, ESC t 0 code table, ESC R 0 character set,
                // ESC 3 24 line spacing; the line; ESC J 3 feed; LF ESC i full cut; ESC p 1 25 250
                // drawer pulse on pin 5. Each job ends with the space Print adds for the Thai layout.
                string expected =
                    "91" + "\u001b=\u0002" + "\u001bt\u0000" + "\u001bR\u0000" + "\u001b3\u0018" + " " +
                    "Total 25.00\n " +
                    "\u001bJ\u0003 " +
                    "\n\u001bi " +
                    "\u001bp\u0001\u0019\u00fa ";
                Assert.Equal(Encoding.GetEncoding(28591).GetBytes(expected), File.ReadAllBytes(printer));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TELRETOR_PRINTER_DIR", null);
                Directory.Delete(dir, true);
            }
        }
    }
}
