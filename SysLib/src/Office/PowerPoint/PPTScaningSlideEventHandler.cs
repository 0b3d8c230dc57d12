/*
 * Event signature for slide scanning, with the data passed in PPTScaningSlideEventArgs.
 */
namespace SysLib.Office.PowerPoint
{
	public delegate void PPTScaningSlideEventHandler( object sender, PPTScaningSlideEventArgs e );
}
