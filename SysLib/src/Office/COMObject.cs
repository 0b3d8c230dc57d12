/*
 * Empty abstract base that adds nothing to COMNotifyPropertyObjectBase.
 */
namespace SysLib.Office
{
    public abstract class COMObject : COMNotifyPropertyObjectBase
    {

    }
}
