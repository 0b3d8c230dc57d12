using System.Drawing;
using System.Drawing.Printing;
using SysLib.Components;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// L6: PrinterManager works out the page and the drawable area, in inches, from the page size
    /// and margins it holds in hundredths of an inch. No printer is needed for this rule.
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
    }
}
