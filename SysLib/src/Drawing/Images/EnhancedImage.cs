using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Drawing.Images
{
	/// <summary>
	/// This class is used to wraps a base image to be a full-functional image manipulator.
	/// Therefore, the source of bitmap with stretching clearance or transparency, is not 
	/// an issue anymore.
	/// </summary>
	public class EnhancedImage
	{
		private Image mPeer;							// base-image
		private Image mRegularImage;					// image to be returned by the property
		private ImageAttributes mImageAttributes;		// image attribut for proper scaling/stretching
		private float mOpacity;							// current opacity
		private Insets mInsets;							// current insets in dest/src


		/// <summary>
		/// Passing null insets means the picture is always scaled as a whole, never cut into nine
		/// pieces.
		/// </summary>
		public EnhancedImage( Image baseImage, float opacity )
			: this( baseImage, null, opacity )
		{
		}


		public EnhancedImage( Image baseImage, Insets insets, float opacity )
			: this( baseImage, baseImage.Width, baseImage.Height, insets, opacity )
		{
		}
		

		private bool mTransparent = true;				// is the image transparent?
		private bool mProperScaling = true;				// scale the image properly (i.e. no distortion will happen when scaled)
		private bool mDrawCenter = true;				// should I draw the center part?


		/// <summary>
		/// The opacity setter runs last because it builds the image attributes and the first
		/// regular image, and both need the peer, the insets and the size. An opacity of exactly 0
		/// leaves both unbuilt, since the setter only acts when the value differs from the field's
		/// default of 0.
		/// </summary>
		public EnhancedImage( Image baseImage, int width, int height, Insets insets, float opacity )
		{
			mPeer = baseImage;
			mInsets = insets;
			mWidth = width;
			mHeight = height;
			this.Opacity = opacity;
		}

		~EnhancedImage()
		{
			ReleaseRegularImage();
			mRegularImage		= null;
			mPeer				= null;
		}

		#region Intenal implementations
		private void PrepareImageAttributes()
		{
			mImageAttributes = new ImageAttributes();
			
			ColorMatrix matrix			= new ColorMatrix();
			// Matrix33 scales the alpha channel, so 0.5 draws every pixel at half its own alpha.
			matrix.Matrix33				= mOpacity;

			mImageAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
		}

		private void DrawInsetsOn( Graphics g, Insets srcRegion, Insets dstRegion )
		{
			Rectangle src = new Rectangle( srcRegion.X, srcRegion.Y, srcRegion.Width, srcRegion.Height );
			Rectangle dst = new Rectangle( dstRegion.X, dstRegion.Y, dstRegion.Width, dstRegion.Height );

			DrawOn( g, src, dst );
		}

		/// <summary>
		/// Source is in pixels of the base image and destination is in pixels of the target, so one
		/// call both crops and stretches.
		/// </summary>
		private void DrawOn( Graphics g, Rectangle source, Rectangle destination )
		{
			// Do we need to draw the image with transparency?
			// If so use approriate method
			if( mTransparent )
			{
				// Opacity is applied only on this path; with Transparent off, the image attributes
				// are ignored.
				g.DrawImage( 
					mPeer, 
					destination, 
					source.X, source.Y, source.Width, source.Height, 
					GraphicsUnit.Pixel, 
					mImageAttributes 
					);
			}
			else
			{
				g.DrawImage( 
					mPeer, 
					destination, 
					source.X, source.Y, source.Width, source.Height, 
					GraphicsUnit.Pixel
					);
			}
		}

		/// <summary>
		/// The regular image is owned here and disposed before it is replaced.
		/// </summary>
		private void ReleaseRegularImage()
		{
			if( null != mRegularImage )
			{
				mRegularImage.Dispose();
			}
			mRegularImage = null;
		}

        private GraphicsPath QuickCalculateGraphicsPath3(Bitmap Bmp, Color transparencyColor)
        {
            if (Bmp == null)
            {
                throw new ArgumentNullException("Bitmap", "Bitmap cannot be null!");
            }

            // GetPixel runs on a copy of the bitmap, so the caller's bitmap is left untouched.
            Bitmap bitmap = new Bitmap(Bmp);
            int height = bitmap.Height;
            int width = bitmap.Width;
            int runStart;
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (bitmap.GetPixel(j, i) != transparencyColor)
                    {
                        // Each row is scanned for runs of pixels that differ from the key colour,
                        // and each run becomes one rectangle one pixel high. A row of 10 pixels
                        // whose pixels 3 to 6 differ from the key adds Rectangle(3, row, 4, 1).
                        runStart = j;
                        while ((j < width) && (bitmap.GetPixel(j, i) != transparencyColor))
                        {
                            j++;
                        }
                        path.AddRectangle(new Rectangle(runStart, i, j - runStart, 1));
                    }
                }
            }
            return path;
        }

        private GraphicsPath QuickCalculateGraphicsPath3(Bitmap Bmp)
        {
            if (Bmp != null)
            {
                // The top-left pixel is taken as the colour to cut away, so a bitmap whose corner
                // belongs to the shape yields a path that leaves out every pixel of that colour.
                Color transparencyColor = Bmp.GetPixel(0, 0);
                return QuickCalculateGraphicsPath3(Bmp, transparencyColor);
            }
            return null;
        }

        /// <summary>
        /// The picture is rebuilt on every call. Any setter that changes size, insets, opacity or a
        /// drawing flag calls this, so a setter that skipped it would leave RegularImage out of
        /// date.
        /// </summary>
        private void PrepareRegions()
		{
			// create the regular image if it is not supported for proper scaling.
			//
			ReleaseRegularImage();
			mRegularImage = new Bitmap( Width, Height );


			// create graphics that refer to the regular image. replication will happen here
			//
			Graphics gTarget = Graphics.FromImage( mRegularImage );


			// if it is disabled then use regular scaling
			if( null == mInsets || false == mProperScaling )
			{
				// This path applies when there are no insets or ProperScaling is off: the whole
				// base image is stretched onto the target in one call.
				Rectangle	source		= new Rectangle( 0, 0, mPeer.Width, mPeer.Height );
				Rectangle	destination	= new Rectangle( 0, 0, this.Width, this.Height );

				DrawOn( gTarget, source, destination );
				gTarget.Dispose();
				return;
			}


			// otherwise, calculate in details.
			//
			int			baseWidth	= mPeer.Width;
			// Inset fields are edge coordinates in the base image, not margin widths. For example,
			// Left=10 and Right=90 on a 100-pixel image leave 10-pixel borders on each side.
			int			baseHeight	= mPeer.Height;
			int			insetsLeft	= mInsets.Left;
			int			insetsTop	= mInsets.Top;
			int			insetsRight	= mInsets.Right;
			int			insetsBottom= mInsets.Bottom;

			// calcualte src insets
			//
			Insets		srcTopLeft	= new Insets(			0,			0,		insetsLeft,		insetsTop		);
			// Each piece is built as an Insets of left, top, right and bottom edges, and its Width
			// and Height come from the differences between them.
			Insets		srcTopCenter= new Insets(		insetsLeft,		0,			insetsRight,		insetsTop		);
			Insets		srcTopRight	= new Insets(		insetsRight,	0,			baseWidth,		insetsTop		);

			Insets		srcCenLeft	= new Insets(			0,		insetsTop,		insetsLeft,		insetsBottom	);
			Insets		srcCenter	= new Insets(		insetsLeft,	insetsTop,		insetsRight,		insetsBottom	);
			Insets		srcCenRight	= new Insets(		insetsRight,	insetsTop,		baseWidth,		insetsBottom	);

			Insets		srcBomLeft	= new Insets(			0,		insetsBottom,		insetsLeft,		baseHeight		);
			Insets		srcBomCenter= new Insets(		insetsLeft,	insetsBottom,		insetsRight,		baseHeight		);
			Insets		srcBomRight	= new Insets(		insetsRight,	insetsBottom,		baseWidth,		baseHeight		);
			
			// calcualte destination insets
			//
			baseWidth			= this.Width;
			baseHeight			= this.Height;
			// The right and bottom borders keep their source size, and only the middle moves. For
			// a 100x100 source with Right=Bottom=90 drawn at 200x150, the new right edge is 190
			// and the new bottom edge is 140, so the middle stretches from 80x80 to 180x130.
			insetsRight		= baseWidth - srcBomRight.Width;
			insetsBottom	= baseHeight - srcBomRight.Height;

			// Left and top are unchanged from the source, so the top-left piece is copied at 1:1.
			Insets		dstTopLeft	= new Insets(			0,			0,		insetsLeft,		insetsTop		);
			Insets		dstTopCenter= new Insets(		insetsLeft,		0,			insetsRight,		insetsTop		);
			Insets		dstTopRight	= new Insets(		insetsRight,	0,			baseWidth,		insetsTop		);

			Insets		dstCenLeft	= new Insets(			0,		insetsTop,		insetsLeft,		insetsBottom	);
			Insets		dstCenter	= new Insets(		insetsLeft,	insetsTop,		insetsRight,		insetsBottom	);
			Insets		dstCenRight	= new Insets(		insetsRight,	insetsTop,		baseWidth,		insetsBottom	);

			Insets		dstBomLeft	= new Insets(			0,		insetsBottom,		insetsLeft,		baseHeight		);
			Insets		dstBomCenter= new Insets(		insetsLeft,	insetsBottom,		insetsRight,		baseHeight		);
			Insets		dstBomRight	= new Insets(		insetsRight,	insetsBottom,		baseWidth,		baseHeight		);


			// draw!
			//
			// Top row
			//
			DrawInsetsOn( gTarget, srcTopLeft, dstTopLeft );
			DrawInsetsOn( gTarget, srcTopCenter, dstTopCenter );
			DrawInsetsOn( gTarget, srcTopRight, dstTopRight );


			// Next row
			//
			DrawInsetsOn( gTarget, srcCenLeft, dstCenLeft );
			DrawInsetsOn( gTarget, srcCenRight, dstCenRight );


			// Bottom row
			//
			DrawInsetsOn( gTarget, srcBomLeft, dstBomLeft );
			// The center piece is drawn last, only when DrawCenter is on, so it can be left out
			// and leave a hollow frame.
			DrawInsetsOn( gTarget, srcBomCenter, dstBomCenter );
			DrawInsetsOn( gTarget, srcBomRight, dstBomRight );


			// Center piece
			//
			if( mDrawCenter )
			{
				DrawInsetsOn( gTarget, srcCenter, dstCenter );
			}
			
			// The regular image stays alive after the Graphics is disposed; only the drawing
			// context is released here.
			gTarget.Dispose();
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Regular image representation for this enhanced image.
		/// </summary>
		[Description("Regular image representation for this enhanced image.")]
		[Category("Enhances")]
		public Image RegularImage
		{
			get {return mRegularImage;}
		}

		
		/// <summary>
		///  Get/set the base image. Setting the base image will reset stretching/replicating.
		/// </summary>
		[Category("Enhances")]
		[Description("Gets or sets the base image.")]
		public Image BaseImage
		{
			get
			{
				return mPeer;
			}
			set
			{
				if (mPeer != value)
				{
					mPeer = value;
					this.PrepareRegions();				
				}
			}
		}
		
		/// <summary>
		///  Get/set the proper scaling property. Set this property to false if you do not
		/// want the source of image to be replicted in proper manner. If set to false, then
		/// regular scaling will happen.
		/// </summary>
		[Category("Enhances")]
		[Description("Gets or sets the proper scaling property.")]
		public bool ProperScaling
		{
			get
			{
				return mProperScaling;
			}
			set
			{
				if (mProperScaling != value)
				{
					mProperScaling = value;
					this.PrepareRegions();				
				}
			}
		}


		/// <summary>
		///  Get/set the drawing flag which determine whether to draw the center part
		/// of the image that is insets.
		/// </summary>
		[Category("Enhances")]
		[Description("Property to determine whether to draw the center piece.")]
		public bool DrawCenter
		{
			get
			{
				return mDrawCenter;
			}
			set
			{
				if (mDrawCenter != value)
				{
					mDrawCenter = value;
					this.PrepareRegions();				
				}
			}
		}


		/// <summary>
		/// Opacity of the image. It determines the transparency of the image.
		/// Valid range is [0..1].
		/// </summary>
		[Description("Opacity of the image. It determines the transparency of the image. Valid range is [0..1].")]
		[Category("Enhances")]
		public float Opacity
		{
			get
			{
				return mOpacity;
			}
			set
			{
				if (mOpacity != value)
				{
					// Values are clamped to the range 0 to 1. The comparison above uses the raw
					// value, so setting 2 twice rebuilds both times.
					if (value > 1.0F)
						mOpacity = 1.0F;
					else if (value < 0.0F)
						mOpacity = 0.0F;
					else
						mOpacity = value;

					this.PrepareImageAttributes();
					this.PrepareRegions();
				}
			}
		}

		/// <summary>
		/// Property to determine whether the image is transparent or not.
		/// </summary>
		[Description("Property to determine whether the image is transparent or not.")]
		[Category("Enhances")]
		public bool Transparent
		{
			get
			{
				return mTransparent;
			}
			set
			{
				if (mTransparent != value)
				{
					mTransparent = value;
					this.PrepareRegions();
				}
			}
		}


		private int mWidth;				// current width
		/// <summary>
		/// Width of the image.
		/// </summary>
		[Description("Width of the image.")]
		[Category("Enhances")]
		public int Width
		{
			get
			{
				return mWidth;
			}
			set
			{
				if (mWidth != value)
				{
					mWidth = value;
					PrepareRegions();
				}
			}
		}


		private int mHeight;			// current height
		/// <summary>
		/// Height of the image.
		/// </summary>
		[Description("Height of the image.")]
		[Category("Enhances")]
		public int Height
		{
			get
			{
				return mHeight;
			}
			set
			{
				if (mHeight != value)
				{
					mHeight = value;
					PrepareRegions();
				}
			}
		}

		/// <summary>
		/// Current Insets of the image. Changing this property will also 
		/// redraw the regular image.
		/// </summary>
		[Description("Current Insets of the image.")]
		[Category("Enhances")]
		public Insets Insets
		{
			get
			{
				return mInsets;
			}
			set
			{
				// This is a reference comparison, so assigning a new Insets with equal edges still
				// triggers a redraw.
				if (mInsets != value)
				{
					mInsets = value;
					PrepareRegions();
				}
			}
		}
		#endregion
	}
}
