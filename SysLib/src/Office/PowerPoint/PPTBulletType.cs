/*
 * PowerPoint bullet kinds numbered 0 to 3, with -2 marking mixed bullets.
 */
namespace SysLib.Office.PowerPoint
{
	public enum PPTBulletType
	{
		ppBulletNone		= 0,
		ppBulletUnnumbered	= 1,
		ppBulletNumbered	= 2,
		ppBulletPicture		= 3,
		ppBulletMixed		= -2
	}
}
