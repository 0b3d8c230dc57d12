/*
 * Reads and writes one property value on a target object given with each call.
 */
namespace SysLib.Reflection
{
	public interface IPropertyAccess
	{
		object Get( object target );
		
		void Set( object target, object value );
	}
}
