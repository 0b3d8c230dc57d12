namespace SysLib.Forms
{
    /// <summary>
    /// State of a ToggleMenuCommand; the default value is On, since On is zero.
    /// </summary>
    public enum ToggleStatus
    {
        On,
        Off
    }
}
