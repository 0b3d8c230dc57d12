/*
 * Marks whether a call falls before or after an insert or an update.
 */
namespace SysLib.ORM
{
	public enum MethodCall
	{
		BeforeInsert,
		AfterInsert,
		BeforeUpdate,
		AfterUpdate
	}
}
