namespace TelreTor.Services
{
    /// <summary>
    /// Event arguments for when scanning a power point slide.
    /// </summary>
    public class PowerPointScaningSlideEventArgs
    {
        /// <summary>
        /// Strings start empty rather than null, and detection is not ignored by default.
        /// </summary>
        public PowerPointScaningSlideEventArgs()
        {
            FileName = string.Empty;
            SlideName = string.Empty;
            IsIgnore = false;
        }

        /// <summary>
        /// Gets or sets a value indicating the slide detection is ignored or not.
        /// </summary>
        public bool IsIgnore { get; set; }
        /// <summary>
        /// Gets or sets the file name of a power point file that being detected.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the slide name of a power point file that being detected.
        /// </summary>
        public string SlideName { get; set; }
    }
}
