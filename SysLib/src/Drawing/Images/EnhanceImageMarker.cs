using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Drawing.Images
{
	/// <summary>
	/// Control that shows an image with four draggable markers to choose its insets.
	/// </summary>
	public class EnhanceImageMarker : System.Windows.Forms.Control
	{
		#region helper class InsetMarker
		/// <summary>
		/// Small draggable square marking one corner of the insets.
		/// </summary>
		private class InsetMarker : Control
		{
			private int mOldX;			// old X position
			private int mOldY;			// old Y position

			public InsetMarker() : base()
			{
				SetStyle(ControlStyles.DoubleBuffer, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.ResizeRedraw, true);
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				SetStyle(ControlStyles.ContainerControl, true);

				this.Size			= new Size( 20, 20 );
			}

			~InsetMarker()
			{
			}


			/// <summary>
			/// X is the center-X
			/// </summary>
			public int X
			{
				get
				{
					// Positions refer to the marker's center, so moving a marker by X keeps it
					// centered on the guideline. For a 20-pixel marker, X=30 puts Left at 20.
					return this.Left + (this.Width/2);
				}
				set
				{
					this.Left	= value - (this.Width/2);
				}
			}


			/// <summary>
			/// Y is the center-Y
			/// </summary>
			public int Y
			{
				get
				{
					return this.Top + (this.Height/2);
				}
				set
				{
					this.Top	= value - (this.Height/2);
				}
			}


			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint (e);

				Graphics g = e.Graphics;
				g.DrawRectangle( Pens.Black, 0, 0, this.Width-1, this.Height-1 );
			}


			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown (e);

				// The grab point is stored in the marker's own coordinates, so the marker follows
				// the mouse without jumping to its corner.
				mOldX		= e.X;
				mOldY		= e.Y;
			}


			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove (e);

				if( e.Button != MouseButtons.Left )
					return;


				// get new position
				//
				int newX			= e.X - mOldX;
				// e.X is relative to the marker, which has already moved, so the offset from the
				// grab point is the step still left to move.
				int newY			= e.Y - mOldY;


				// move the object accordingly
				//
				this.Top			= this.Top + newY;
				this.Left			= this.Left + newX;
			}


			protected override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter (e);

				this.Cursor		= Cursors.Hand;
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave (e);

				this.Cursor		= Cursors.Default;
			}
		}
		#endregion


		// the four insets markers
		private InsetMarker insetMarker1;			// top-left
		private InsetMarker insetMarker2;			// top-right
		private InsetMarker insetMarker3;			// bottom-right
		private InsetMarker insetMarker4;			// bottom-left

		/// <summary>
		/// Setting one marker fires Move on the others. This flag stops their handlers from
		/// realigning the markers and raising InsetsChanged repeatedly during bulk placement.
		/// </summary>
		private bool mAdjustingPositions = false;	// use this to prevent cascade inset marker move
		private Image mBGImage;						// background image where the markers will be arranged upon as a hint

		public EnhanceImageMarker()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ContainerControl, true);


			// initialize the controls
			//
			InitializeComponent();


			// assign the move method the insets markers
			//
			this.insetMarker1.Move		+= new EventHandler(insetMarker1_Move);
			this.insetMarker2.Move		+= new EventHandler(insetMarker2_Move);
			this.insetMarker3.Move		+= new EventHandler(insetMarker3_Move);
			this.insetMarker4.Move		+= new EventHandler(insetMarker4_Move);

			
			// prepare markers positions
			//
			AdjustMarkerPositions();
		}

		~EnhanceImageMarker()
		{
			Image = null;
		}


		#region Component Designer generated code
		/// <summary> 
		/// Designer supported method for the Designer to generate code properly.
		/// </summary>
		private void InitializeComponent()
		{
			this.insetMarker1	= new InsetMarker();
			this.insetMarker2	= new InsetMarker();
			this.insetMarker3	= new InsetMarker();
			this.insetMarker4	= new InsetMarker();
			this.SuspendLayout();
			// 
			// insetMarker1
			// 
			this.insetMarker1.Location = new System.Drawing.Point(20, 24);
			this.insetMarker1.Name = "insetMarker1";
			this.insetMarker1.Size = new System.Drawing.Size(8, 8);
			this.insetMarker1.TabIndex = 0;
			this.insetMarker1.X		= 20+(8/2);
			this.insetMarker1.Y		= 24+(8/2);
			// 
			// insetMarker2
			// 
			this.insetMarker2.Location = new System.Drawing.Point(136, 28);
			this.insetMarker2.Name = "insetMarker2";
			this.insetMarker2.Size = new System.Drawing.Size(8, 8);
			this.insetMarker2.TabIndex = 1;
			this.insetMarker2.X		= 136+(8/2);
			this.insetMarker2.Y		= 28+(8/2);
			// 
			// insetMarker3
			// 
			this.insetMarker3.Location = new System.Drawing.Point(136, 96);
			this.insetMarker3.Name = "insetMarker3";
			this.insetMarker3.Size = new System.Drawing.Size(8, 8);
			this.insetMarker3.TabIndex = 2;
			this.insetMarker3.X		= 136+(8/2);
			this.insetMarker3.Y		= 96+(8/2);
			// 
			// insetMarker4
			// 
			this.insetMarker4.Location = new System.Drawing.Point(28, 96);
			this.insetMarker4.Name = "insetMarker4";
			this.insetMarker4.Size = new System.Drawing.Size(8, 8);
			this.insetMarker4.TabIndex = 3;
			this.insetMarker4.X		= 28+(8/2);
			this.insetMarker4.Y		= 96+(8/2);
			// 
			// EnhanceImageMarker
			// 
			this.Controls.Add(this.insetMarker4);
			this.Controls.Add(this.insetMarker3);
			this.Controls.Add(this.insetMarker2);
			this.Controls.Add(this.insetMarker1);
			this.Name = "InsetPositionAdjuster";
			this.Size = new System.Drawing.Size(172, 120);
			this.ResumeLayout(false);

		}
		#endregion

		
		#region handlers
		private void HandleInsetChange()
		{
			// Top-Left corner
			//
			int inLeft			= insetMarker1.X;
			// Only markers 1 and 3 define the insets; markers 2 and 4 just mirror them.
			int inTop			= insetMarker1.Y;


			// Bottom-Right corner
			//
			int inRight			= insetMarker3.X;
			int inBottom		= insetMarker3.Y;


			// create new insets
			//
			mCurrentInsets		= new Insets( inLeft, inTop, inRight, inBottom );


			// Notify
			//
			if( null != InsetsChanged )
			{
				InsetsChanged( this, mCurrentInsets );
			}

			// refresh area
			//
			this.Refresh();
		}


		private void AdjustMarkerPositions()
		{
			// prevent cascading move
			//
			mAdjustingPositions = true;

			// set up some markers
			//
			int tl				= this.Height/4;

			// Top-Left
			//
			this.insetMarker1.X		= tl;
			this.insetMarker1.Y		= tl;


			// Top-Right
			//
			this.insetMarker2.X		= this.Width - tl;
			this.insetMarker2.Y		= this.insetMarker1.Y;


			// Bottom-Right
			//
			this.insetMarker3.X		= this.insetMarker2.X;
			this.insetMarker3.Y		= this.Height - tl;


			// Bottom-left
			//
			this.insetMarker4.X		= this.insetMarker1.X;
			this.insetMarker4.Y		= this.insetMarker3.Y;


			// set the new insets
			//
			HandleInsetChange();
			

			// allow markers movement again
			//
			mAdjustingPositions = false;
		}

		/// <summary>
		/// Dragging any corner moves the two markers that share its row and column, so the four
		/// markers always form a rectangle. Those follow-up moves also fire handlers, and each one
		/// calls HandleInsetChange again.
		/// </summary>
		private void insetMarker1_Move(object sender, EventArgs e)
		{
			if( true == mAdjustingPositions )
				return;


			// Top-Right
			//
			this.insetMarker2.Y		= this.insetMarker1.Y;


			// Bottom-left
			//
			this.insetMarker4.X		= this.insetMarker1.X;


			// handle new change
			//
			HandleInsetChange();
		}

		private void insetMarker2_Move(object sender, EventArgs e)
		{
			if( true == mAdjustingPositions )
				return;


			// Top-Left corner
			//
			this.insetMarker1.Y		= this.insetMarker2.Y;


			// Bottom-Right corner
			//
			this.insetMarker3.X		= this.insetMarker2.X;


			// handle new change
			//
			HandleInsetChange();
		}

		private void insetMarker3_Move(object sender, EventArgs e)
		{
			if( true == mAdjustingPositions )
				return;


			// Bottom-left
			//
			this.insetMarker4.Y		= this.insetMarker3.Y;


			// Top-Right
			//
			this.insetMarker2.X		= this.insetMarker3.X;


			// handle new change
			//
			HandleInsetChange();
		}

		private void insetMarker4_Move(object sender, EventArgs e)
		{
			if( true == mAdjustingPositions )
				return;


			// Top-left
			//
			this.insetMarker1.X	= this.insetMarker4.X;


			// Bottom-right
			//
			this.insetMarker3.Y	= this.insetMarker4.Y;


			// handle new change
			//
			HandleInsetChange();
		}
		#endregion

		#region overrides
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g				= e.Graphics;
			Pen	p					= Pens.DarkGray;


			// clear with the control back color
			using( SolidBrush backBrush = new SolidBrush(this.BackColor) )
			{
				g.FillRectangle( backBrush, this.ClientRectangle );
			}


			// paint the background image.
			//
			if( this.mBGImage != null )
			{
				// The image is stretched to the control size, and the Image setter resizes the
				// control to fit the image. Marker coordinates are therefore image pixels only
				// while the two sizes match.
				g.DrawImage( this.mBGImage, 0, 0, this.Width, this.Height );
			}
			

			// draw our box
			//
			g.DrawRectangle( p, 0, 0, this.Width-1, this.Height-1 );

			
			// guidelines
			//
			g.DrawLine( p, 0, this.insetMarker1.Y, this.Width, this.insetMarker1.Y );
			g.DrawLine( p, 0, this.insetMarker4.Y, this.Width, this.insetMarker4.Y );

			g.DrawLine( p, this.insetMarker1.X, 0, this.insetMarker1.X, this.Height );
			g.DrawLine( p, this.insetMarker2.X, 0, this.insetMarker2.X, this.Height );


			// draw insets
			//
			p						= Pens.Black;
			g.DrawLine(p, insetMarker1.X, insetMarker1.Y, insetMarker2.X, insetMarker2.Y);
			g.DrawLine(p, insetMarker2.X, insetMarker2.Y, insetMarker3.X, insetMarker3.Y);
			g.DrawLine(p, insetMarker3.X, insetMarker3.Y, insetMarker4.X, insetMarker4.Y);
			g.DrawLine(p, insetMarker4.X, insetMarker4.Y, insetMarker1.X, insetMarker1.Y);
		}
		#endregion


		#region public properties
		/// <summary>
		/// Get/Set the background image where the user can draw the markers over to
		/// mark the desired insets for the image
		/// </summary>
		[Category("Markers")]
		[Description( "Get/Set" )]
		public Image Image
		{
			get {return mBGImage;}
			set
			{
				mBGImage				= value;

				// Null clears the image but leaves the size and markers as they were.
				if( null != mBGImage )
				{
					this.Width			= mBGImage.Width;
					this.Height			= mBGImage.Height;

					AdjustMarkerPositions();
					Invalidate();
				}
			}
		}


		private Insets mCurrentInsets;
		/// <summary>
		/// Get/Set the current insets. Setting the current insets will reset
		/// the markers based on the new insets and refresh the view
		/// </summary>
		[Category("Markers")]
		[Description( "Get/Set" )]
		public Insets CurrentInsets
		{
			get {return mCurrentInsets;}
			set
			{
				// mCurrentInsets must not be null here; its edges are read straight away.
				mCurrentInsets			= value;
				mAdjustingPositions		= true;

				// Top-Left corner
				//
				this.insetMarker1.X		= mCurrentInsets.Left;
				this.insetMarker1.Y		= mCurrentInsets.Top;


				// Bottom-Right corner
				//
				this.insetMarker3.X		= mCurrentInsets.Right;
				this.insetMarker3.Y		= mCurrentInsets.Bottom;

				
				// Top-Right corner
				//
				this.insetMarker2.X		= insetMarker3.X;
				this.insetMarker2.Y		= insetMarker1.Y;
			

				// Bottom-left corner
				//
				this.insetMarker4.X		= insetMarker1.X;
				this.insetMarker4.Y		= insetMarker3.Y;


				// set the new insets
				//
				HandleInsetChange();


				// allow markers movement again
				//
				mAdjustingPositions		= false;


				// paint me
				//
				Invalidate();
			}
		}


		/// <summary>
		/// InsetsChanged Event. Occur when marker is about to move
		/// </summary>
		[Category("Markers")]
		[Description( "InsetsChanged Event. Occur when marker is about to move" )]
		public event InsetsChangedEventHandler InsetsChanged;
		#endregion
	}
}
