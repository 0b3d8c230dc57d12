/*
 * Kind of XML operation: none, save or load, numbered 0 to 2.
 */
namespace SysLib.Xml
{
	public enum XmlOps
	{
		None,
		Save,
		Load
	}
}
