namespace SysLib.Drawing.Images
{
	/// <summary>
	/// Handler for EnhanceImageMarker.InsetsChanged; insets are the markers' new edges.
	/// </summary>
	public delegate void InsetsChangedEventHandler( object sender, Insets insets );
}
