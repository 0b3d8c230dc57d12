namespace SysLib.Components
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Printing;

	/// <summary>
	/// Summary description for PrinterManager.
	/// </summary>
	[ToolboxItem( true )]
	public class PrinterManager : Component, System.ComponentModel.ISupportInitialize
	{
		/// <summary>
		/// While true, between BeginInit and EndInit, every load, recalculation and
		/// UpdatePrintDocument returns at once, so designer-assigned properties are stored without
		/// validating each other.
		/// </summary>
		private bool	bInit = false ;

		///Printer Information
		private string	papersourceName = "" ;
		/// <summary>
		/// Empty means "not chosen yet"; LoadPrinterInformation replaces an empty or unknown name
		/// with the printer's default.
		/// </summary>
		private string	papersizeName	= "" ;
		private string	printerName	 = "" ;
		/// <summary>
		/// Page size and margins are held in hundredths of an inch, as System.Drawing.Printing
		/// reports them.
		/// </summary>
		private Size	pageSize		= new Size() ;
		private Margins margins ;

		#region Private Members for Store Properties
		/// <summary>
		/// Inch values derived from pageSize and margins by RecalcPageSize; they are zero until the
		/// first successful load.
		/// </summary>
		private float PageAreaWd	= 0 ;
		private float PageAreaHt	= 0 ;
		private RectangleF	fAllRect		= new RectangleF() ;
		private RectangleF	fDrawableRect	= new RectangleF() ;
		private float fLF	= 0 ;
		private float fTP	= 0 ;
		private float fRG	= 0 ;
		private float fBT	= 0 ;
		#endregion Private Member for Store Properties

		#region Constructor, Destructor
		/// <summary>
		/// Class Constructor
		/// </summary>
		public PrinterManager()
		{
		}
		#endregion Constructor, Destructor

		#region ISupportInitialize members implementation
		/// System.ComponentModel.ISupportInitialize members implementation
		void System.ComponentModel.ISupportInitialize.BeginInit() 
		{
			// do initialization when doing beginning
			bInit = true ;
		}

		/// <summary>
		/// Properties set during designer initialization skipped validation, so the whole printer,
		/// size and source chain is validated once here after all values are in place.
		/// </summary>
		void System.ComponentModel.ISupportInitialize.EndInit() 
		{
			bInit = false ;

			// should do design time initialization again since property defautl are already assigned at this time
			LoadPrinterInformation() ;
		}
		#endregion System.ComponentModel.ISupportInitialize members implementation

		#region Load Printer Information : LoadPrinterInformation, LoadPaperSize
		/// <summary>
		/// Load Printer Information
		/// </summary>
		internal void LoadPrinterInformation()
		{
			// Don't want to do validate when initializing
			if ( bInit ) return ;

			// Order matters: the printer is settled first because the size and source checks are
			// made against that printer.
			try
			{
				// An empty name falls back to the system default printer.
				if ( printerName == "" ) printerName = SysLib.Hardwares.SystemPrinters.DefaultPrinter ;

				// validate printer name existence
				if ( ! SysLib.Hardwares.SystemPrinters.IsPrinterNameExists( printerName ) )
				{
					// An unknown printer makes the stored size and source names meaningless, so
					// they are cleared and then re-chosen from the default printer's lists below.
					printerName = SysLib.Hardwares.SystemPrinters.DefaultPrinter ;
					papersizeName = "" ;
					papersourceName = "" ;
					OnInvalidPrinterInformation() ;
				}

				// validate paper size name existence
				if( papersizeName.Length <= 0
					|| ! SysLib.Hardwares.SystemPrinters.IsPaperSizeExists( printerName, papersizeName ) )
				{
					// InvalidPrinterInformation can fire more than once in a single load, once for
					// each value that had to be replaced.
					papersizeName = SysLib.Hardwares.SystemPrinters.GetDefaultPaperSize( printerName ).PaperName ;
					OnInvalidPrinterInformation() ;
				}
				// A "custom" size has no fixed dimensions, so the first named size of the printer
				// is taken instead; with no sizes the name stays empty.
				if( papersizeName.ToLower() == "custom" )
				{
					string [] papersizes = SysLib.Hardwares.SystemPrinters.GetPaperSizeNames( printerName ) ;
					if( papersizes.Length > 0 )
						papersizeName = papersizes[0] ;
					else
						papersizeName = "" ;
				}

				// validate paper source name existence
				if( papersourceName.Length <= 0
					|| ! SysLib.Hardwares.SystemPrinters.IsPaperSourceExists( printerName, papersourceName ) )
				{
					// An empty or unknown tray is replaced with the printer's default source.
					papersourceName = SysLib.Hardwares.SystemPrinters.GetDefaultPaperSource( printerName ).SourceName ;
					OnInvalidPrinterInformation() ;
				}
				// An "unknown" source is replaced with the first listed source, or empty if the
				// printer lists none.
				if( papersourceName.ToLower() == "unknown" )
				{
					string [] pSources = SysLib.Hardwares.SystemPrinters.GetPaperSourceNames( printerName ) ;
					if( pSources.Length > 0 )
						papersourceName = pSources[0] ;
					else
						papersourceName = "" ;
				}

				// Dimensions are reloaded only after all three names are valid, since they are
				// looked up by printer and size name.
				LoadPaperSize() ;
			}
			catch
			{
				// If any lookup threw, everything is reset to system defaults in one go; a second
				// failure is reported and ignored, leaving the fields as they were.
				try
				{
					printerName = SysLib.Hardwares.SystemPrinters.DefaultPrinter ;
					papersizeName = SysLib.Hardwares.SystemPrinters.GetDefaultPaperSize( printerName ).PaperName ;
					papersourceName = SysLib.Hardwares.SystemPrinters.GetDefaultPaperSource( printerName ).SourceName ;
					OnInvalidPrinterInformation() ;
					LoadPaperSize() ;
				}
				catch(Exception ex)
				{
					ExceptionManager.Instance.Report( ex, ExceptionMode.Ignore,
						this.GetType(), System.Reflection.MethodBase.GetCurrentMethod() );
				}
			}
		}

		/// <summary>
		/// Load Paper Size Information
		/// </summary>
		private void LoadPaperSize()
		{
			// Don't want to do validate when initializing
			if ( bInit ) return ;

			// The paper source does not enter this lookup; only printer and size determine bounds
			// and margins.
			try
			{
				// Paper Size Dimension
				this.pageSize = SysLib.Hardwares.SystemPrinters.DefaultPageBounds( printerName, papersizeName ).Size ;
										
				// Paper Alignment values
				this.margins = SysLib.Hardwares.SystemPrinters.DefaultPageMargins( printerName, papersizeName ) ;

				// The stored margins and page size are overwritten here, so values set through
				// PageSize or PageMargins last only until the next printer, size or source change.
				RecalcPageSize() ;
			}
			catch(Exception ex)
			{
				ExceptionManager.Instance.Report( ex, ExceptionMode.Ignore,
					this.GetType(), System.Reflection.MethodBase.GetCurrentMethod() );
			}
		}

		/// <summary>
		/// Recalculate Page Information ( all page area size and drawable area information )
		/// </summary>
		private void RecalcPageSize()
		{
			// Converts hundredths to inches; a margin of 25 becomes 0.25.
			Margins m = ( this.margins != null ) ? this.margins : new Margins( 0, 0, 0, 0 ) ;
			this.fLF = (float)m.Left / 100 ;
			this.fTP = (float)m.Top / 100 ;
			this.fRG = (float)m.Right / 100 ;
			this.fBT = (float)m.Bottom / 100 ;
			// A page width of 850 gives 8.5 inches; with 0.25 inch left and right margins the
			// drawable width is 8.0. Margins wider than the page give a negative width, which is
			// not checked.
			this.PageAreaWd = (float)this.pageSize.Width / 100;
			this.PageAreaHt = (float)this.pageSize.Height / 100;
			
			// fAllRect( 0, 0, PageArea.Width, PageArea.Height )
			this.fAllRect = new RectangleF( 0, 0, PageAreaWd, PageAreaHt ) ;
			// define drawable area
			this.fDrawableRect = new RectangleF( fLF, fTP, PageAreaWd - fRG - fLF, PageAreaHt - fBT - fTP ) ;
			
			// occur PageDimensionChanged
			OnPageDimensionChanged() ;
		}
		
		#endregion Load Printer Information : LoadPrinterInformation, LoadPaperSize

		#region Raise Events For Specified Events
		/// <summary>
		/// occur when InvalidPrinterInformation is occured.
		/// </summary>
		protected void OnInvalidPrinterInformation() { if ( InvalidPrinterInformation != null ) InvalidPrinterInformation( this, EventArgs.Empty ) ; }
		/// <summary>
		///  occur when PrintNameChanged is occured.
		/// </summary>
		protected void OnPrintNameChanged() { LoadPrinterInformation(); if ( PrintNameChanged != null ) PrintNameChanged( this, EventArgs.Empty ) ; }
		/// <summary>
		///  occur when PaperSizeChanged is occured.
		/// </summary>
		protected void OnPaperSizeChanged() { LoadPaperSize(); if ( PaperSizeChanged != null ) PaperSizeChanged( this, EventArgs.Empty ) ; }
		/// <summary>
		///  occur when PaperSourceChanged is occured.
		/// </summary>
		protected void OnPaperSourceChanged() { LoadPaperSize(); if ( PaperSourceChanged != null ) PaperSourceChanged( this, EventArgs.Empty ) ; }
		/// <summary>
		///  occur when PageSize changed
		/// </summary>
		protected void OnPageSizeChanged() { RecalcPageSize(); if ( PageSizeChanged != null ) PageSizeChanged( this, EventArgs.Empty ) ; }
		/// <summary>
		///  occur when PageMargin changed ( unit = 0.01 inch )
		/// </summary>
		protected void OnPageMarginChanged() { RecalcPageSize(); if ( PageMarginChanged != null ) PageMarginChanged( this, EventArgs.Empty ) ; }
		/// <summary>
		///  occur when Page Dimension changed
		/// </summary>
		protected void OnPageDimensionChanged() { if ( PageDimensionChanged != null ) PageDimensionChanged( this, EventArgs.Empty ) ; }
		#endregion Raise Events For Specified Events

		#region Method UpdatePrintDocument : Set document's printer information
		/// <summary>
		/// Set PrintDocument printer information
		/// </summary>
		/// <param name="document">Destination printer document</param>
		public void UpdatePrintDocument( PrintDocument document )
		{
			// Don't want to do validate when initializing
			if ( document == null || bInit ) return ;

			// Printer is assigned first so that the size and source looked up for that printer
			// belong to the document's printer; any failure is reported and ignored, possibly
			// leaving the document half-updated.
			try
			{
				document.PrinterSettings.PrinterName = this.printerName ;
				document.DefaultPageSettings.PaperSize = SysLib.Hardwares.SystemPrinters.GetPaperSize( printerName, papersizeName ) ;
				document.DefaultPageSettings.PaperSource = SysLib.Hardwares.SystemPrinters.GetPaperSource( printerName, papersourceName ) ;
				document.DefaultPageSettings.Margins = this.margins ;
			}
			catch ( Exception ex )
			{
				ExceptionManager.Instance.Report( ex, ExceptionMode.Ignore,
					this.GetType(), System.Reflection.MethodBase.GetCurrentMethod() ) ;
			}
		}
		#endregion Method UpdatePrintDocument : Set document's printer information

		#region Public Properties
		/// <summary>
		/// PrinterName
		/// </summary>
		[
		Editor(  typeof( SysLib.Design.PrinterNamePropertyEditor ), typeof(System.Drawing.Design.UITypeEditor) ),
		RefreshProperties(RefreshProperties.Repaint),
		Category("Printers"),
		Description("Get/Set Printer's Name")
		]
		public string PrinterName
		{
			get { return this.printerName ; }
			// The setter reloads everything, so the size and source may change too if they do not
			// exist on the new printer.
			set
			{
				if ( this.printerName != value )
				{
					this.printerName = value ;
					OnPrintNameChanged() ;
				}
			}
		}

		/// <summary>
		/// PaperSize
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Editor(  typeof( SysLib.Design.PaperSizeNamePropertyEditor ), typeof(System.Drawing.Design.UITypeEditor) ),
		Category("Printers"),
		Description("Get/Set Paper Size's Name")
		]
		public string PaperSize
		{
			get { return this.papersizeName ; }
			set
			{
				// Changing the size reloads the dimensions but does not check that the name exists
				// for the current printer.
				if ( this.papersizeName != value )
				{
					this.papersizeName = value ;
					OnPaperSizeChanged() ;
				}
			}
		}

		/// <summary>
		/// PaperSource
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Editor(  typeof( SysLib.Design.PaperSourceNamePropertyEditor ), typeof(System.Drawing.Design.UITypeEditor) ),
		Category("Printers"),
		Description("Get/Set Paper Source's Name")
		]
		public string PaperSource
		{
			get { return this.papersourceName ; }
			set
			{
				// Changing the tray also reloads page dimensions, even though they do not depend
				// on the source.
				if ( this.papersourceName != value )
				{
					this.papersourceName = value ;
					OnPaperSourceChanged() ;
				}
			}
		}

		/// <summary>
		/// PageSize (unit in one hundred of inch.)
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Category("Printers"),
		Description("Get/Set PageSize (unit in one hundred of inch.)")
		]
		public Size PageSize
		{
			get { return this.pageSize ; }
			set
			{
				// Setting the page size recalculates the inch values but keeps the names
				// unchanged.
				if ( this.pageSize != value )
				{
					this.pageSize = value ;
					OnPageSizeChanged() ;
				}
			}
		}

		/// <summary>
		/// Printer PageMargins (unit in one hundred of inch.)
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Category("Printers"),
		Description("Get/Set Page Margins (unit in one hundred of inch.)")
		]
		public Margins PageMargins
		{
			get { return this.margins ; }
			set
			{
				// Margins is a reference type, so this compares by Margins' equality rather than
				// by field assignment.
				if ( this.margins != value )
				{
					this.margins = value ;
					OnPageMarginChanged() ;
				}
			}
		}

		/// <summary>
		/// Page (all) Rectangle inch unit.
		/// </summary>
		[ Browsable( false ) ]
		public RectangleF PageRectangle { get { return fAllRect ; } }

		/// <summary>
		/// Print(drawable) Rectangle inch unit.
		/// </summary>
		[ Browsable( false ) ]
		public RectangleF DrawableRectangle { get { return fDrawableRect ; } }

		/// <summary>
		/// Page Width, inch unit.
		/// </summary>
		[ Browsable( false ) ]
		public float PageWidth { get { return PageAreaWd ; } }

		/// <summary>
		/// Page Height, inch unit.
		/// </summary>
		[ Browsable( false ) ]
		public float PageHeight { get { return PageAreaHt ; } }

		/// <summary>
		/// Page Left Margin.
		/// </summary>
		[ Browsable( false ) ]
		public float PageLeft { get { return fLF ; } }

		/// <summary>
		/// Page Top Margin.
		/// </summary>
		[ Browsable( false ) ]
		public float PageTop { get { return fTP ; } }

		/// <summary>
		/// Page Right Margin.
		/// </summary>
		[ Browsable( false ) ]
		public float PageRight { get { return fRG ; } }

		/// <summary>
		/// Page Bottom Margin.
		/// </summary>
		[ Browsable( false ) ]
		public float PageBottom { get { return fBT ; } }
		#endregion Public Properties

		#region Public Events
		/// <summary>
		///  occur when PrinterName is changed
		/// </summary>
		[Category("Printer Event"),Description("Occur when PrinterName Property is Changed.")]
		public event EventHandler PrintNameChanged ;

		/// <summary>
		///  occur when PaperSize is changed
		/// </summary>
		[Category("Printer Event"),Description("Occur when PaperSize Property is Changed.")]
		public event EventHandler PaperSizeChanged ;

		/// <summary>
		///  occur when PaperSource is changed
		/// </summary>
		[Category("Printer Event"),Description("Occur when PaperSource Property is Changed.")]
		public event EventHandler PaperSourceChanged ;

		/// <summary>
		///  occur when PageSize is changed
		/// </summary>
		[Category("Printer Event"),Description("Occur when PageSize Property is Changed.")]
		public event EventHandler PageSizeChanged ;

		/// <summary>
		///  occur when Page Margin is changed
		/// </summary>
		[Category("Printer Event"),Description("Occur when Page Margin is changed")]
		public event EventHandler PageMarginChanged ;

		/// <summary>
		///  occur when all page dimension is changed ( unit = 0.01 inch )
		/// </summary>
		[Category("Printer Event"),Description("Occur when Page Dimension is changed")]
		public event EventHandler PageDimensionChanged ;

		/// <summary>
		/// occur when InvalidPrinterInformation is occured.
		/// </summary>
		[Category("Printer Event"), Description("Occur when Printer Information is invalid")]
		public event EventHandler InvalidPrinterInformation ;
		#endregion Public Events
	}
}
