/*
 * Holds a file name, a slide name and a settable IsIgnore flag; the strings start empty and the
 * flag false.
 */
namespace SysLib.Office.PowerPoint
{
    public class PPTScaningSlideEventArgs
    {
        public PPTScaningSlideEventArgs()
        {
            PPTFileName = string.Empty;
            SlideName = string.Empty;
            IsIgnore = false;
        }

        public bool IsIgnore { get; set; }
        public string PPTFileName { get; set; }
        public string SlideName { get; set; }
    }
}
