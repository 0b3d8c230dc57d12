namespace SysLib
{
    /// <summary>
    /// Names the SysLib assembly, which holds the embedded resources such as SysLib.Resource.*.
    /// </summary>
    public static class ResourceConsts
    {
    }
}
