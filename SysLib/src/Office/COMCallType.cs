/*
 * Kinds of COM operation, from property reads and writes up to automation objects.
 */
namespace SysLib.Office
{
	public enum COMCallType
	{
		Read,
		Write,
		Call,
		Get,
		NewAutomation,
		GetAutomation
	}
}
