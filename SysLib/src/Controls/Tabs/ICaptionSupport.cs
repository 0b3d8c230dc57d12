namespace SysLib.Controls.Tabs
{
	/// <summary>
	/// caption support
	/// </summary>
	public interface ICaptionSupport
	{
		/// <summary>
		/// the caption string
		/// </summary>
		string Caption { get;}
	}
}
