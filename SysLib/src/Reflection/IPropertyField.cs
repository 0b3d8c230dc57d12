/*
 * Change tracking for one named property of an owner: check, accept or reject changes.
 */
namespace SysLib.Reflection
{
	public interface IPropertyField
	{
		bool HasChanges();

		void AcceptChanges();

		void RejectChanges();

		string PropertyName { get; }
		object Owner { get; }
	}
}
