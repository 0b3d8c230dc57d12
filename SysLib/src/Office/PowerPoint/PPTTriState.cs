/*
 * Office tri-state values: msoTrue is -1, while msoCTrue holds 1.
 */
namespace SysLib.Office.PowerPoint
{
	public enum PPTTriState : int 
	{
		msoFalse			= 0,
		msoTrue				= -1,
		msoCTrue			= 1,
		msoTriStateMixed	= -2,
		msoTriStateToggle	= -3,
	}
}
