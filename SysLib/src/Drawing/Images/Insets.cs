using System.ComponentModel;

namespace SysLib.Drawing.Images
{
	/// <summary>
	/// Rectangular region given by its left, top, right and bottom edges.
	/// </summary>
	public class Insets
	{
		/// <summary>
		/// These are edges rather than margins: Left and Top give the top-left corner, and Right
		/// and Bottom give the bottom-right corner.
		/// </summary>
		private int mLeft;		// top-left
		private int mTop;		// top-left
		private int mRight;		// bottom-right
		private int mBottom;	// bottom-right

		public Insets( int left, int top, int right, int bottom )
		{
			mLeft			= left;
			mTop			= top;
			mRight			= right;
			mBottom			= bottom;
		}

		/// <summary>
		/// Get X position of the insets
		/// </summary>
		[Description( "Get X position of the object." )]
		[Category("Inset information")]
		public int X
		{
			get
			{
				return this.Left;
			}
		}
		/// <summary>
		/// Get Y position of the insets
		/// </summary>
		[Category("Inset information")]
		[Description( "Get Y position of the object." )]
		public int Y
		{
			get
			{
				return this.Top;
			}
		}

		/// <summary>
		/// Get Left position of the insets
		/// </summary>
		[Category("Inset information")]
		[Description( "Get Left position of the object." )]
		public int Left
		{
			get
			{
				return mLeft;
			}
		}
		/// <summary>
		/// Get Top position of the insets
		/// </summary>
		[Description( "Get Top position of the object." )]
		[Category("Inset information")]
		public int Top
		{
			get
			{
				return mTop;
			}
		}
		/// <summary>
		/// Get Right position of the insets
		/// </summary>
		[Description( "Get Right position of the object." )]
		[Category("Inset information")]
		public int Right
		{
			get
			{
				return mRight;
			}
		}
		/// <summary>
		/// Get Bottom position of the insets
		/// </summary>
		[Category("Inset information")]
		[Description( "Get Bottom position of the object." )]
		public int Bottom
		{
			get
			{
				return mBottom;
			}
		}


		/// <summary>
		/// Get the width of the object where the width is the difference between Right and Left
		/// </summary>
		[Description( "Get Width of the object." )]
		[Category("Inset information")]
		public int Width
		{
			get
			{
				// This value is negative when Right lies left of Left, and nothing here prevents
				// that.
				return this.Right - this.Left;
			}
		}
		/// <summary>
		/// Get the height of the object where the height is the difference between Bottom and Top
		/// </summary>
		[Description( "Get Height of the object." )]
		[Category("Inset information")]
		public int Height
		{
			get
			{
				return this.Bottom - this.Top;
			}
		}

		public override string ToString()
		{
			return "Left: " + this.Left + 
				", Top: " + this.Top + 
				", Right: " + this.Right + 
				", Bottom: " + this.Bottom;
		}
	}
}
