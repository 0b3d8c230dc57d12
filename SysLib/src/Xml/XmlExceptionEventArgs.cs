namespace SysLib.Xml
{
	using System;
	using System.ComponentModel;

	#region Class XmlExceptionEventArgs

	/* Xml Exception EventArgs - class */
	public class	XmlExceptionEventArgs
	{		
		#region [Class private]

		private XmlOps				_ops;
		private Exception			_ex;

		/// <summary>
		/// Blocks creating the args without an operation mode and an exception.
		/// </summary>
		private XmlExceptionEventArgs()
		{}
				
		#endregion

		#region [Constructor]

		/// <summary>
		/// constructor XmlExceptionEventArgs class -- for create new instance this class.
		/// 
		/// </summary>
		public XmlExceptionEventArgs(XmlOps ops, Exception ex)
		{
			// Both values are stored as given, with no null check, so listeners may receive null.
			this._ops  = ops;
			this._ex   = ex;
		}
		//-------------------------------

		#endregion

		#region [Destructor]
		~XmlExceptionEventArgs()
		{
			GarbageCollector.FreeGC(this);
		}
		//------------------------------
		#endregion

		#region [Property Region...]

		/// <summary>
		/// get current xml file operation mode
		/// </summary>
		[Category("Xml")]
		[Description("Get Current Xml File Operation Mode.")]
		public XmlOps Ops               
		{
			get
			{
				return this._ops;
			}
		}
		//-----------------------------------------------------
		
        /// <summary>
        /// get Exception instance
        /// </summary>
        [Description("Get Exception instance.")]
		[Category("Xml")]
        public Exception Exception
        {
            get
            {
                return this._ex;
            }
        }
        //-----------------------------------------------------
               
		#endregion
	}
	//----------------------------------------------------
	#endregion
}
