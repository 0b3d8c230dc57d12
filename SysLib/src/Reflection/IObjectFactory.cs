/*
 * Factory contract: Create returns a result typed only as object.
 */
namespace SysLib.Reflection
{
	public interface IObjectFactory
	{
		object Create();
	}
}
