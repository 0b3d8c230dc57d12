/*
 * Service outcome and runtime state values; after None, Failed and Success are implicitly 1 and 2.
 */
namespace TelreTor.Services
{
    public enum QAServiceStatus
    {
        None = 0,
        Failed,
        Success,
    }    
    public enum RuntimeStatus
    {
        Busy = 0,
        Pause = 1,
        Play = 2,
    }
}
