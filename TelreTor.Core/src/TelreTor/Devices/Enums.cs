namespace TelreTor.Devices
{
    public enum EnableMode
    {
        None = 0,
        All = 1,
        Register = 2,
    }
    /// <summary>
    /// OK is 2 though listed last; code matching numeric button values must use 2, not 7.
    /// </summary>
    public enum TelreTorButtonType
    {
        None = 0,
        Previous = 1,
        Next = 3,
        PlayPause = 4,
        Graph = 5,
        Contest = 6,
        Report = 7,
        OK = 2,
        /// <summary>
        /// The handset key that shows or hides the correct answer on the graph (StandardMode's BarPieView).
        /// </summary>
        Answer = 8,
    }
}
