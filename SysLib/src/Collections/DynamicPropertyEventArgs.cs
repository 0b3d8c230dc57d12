/*
 * Event data carrying the sending component, the DynamicProperty involved and a value; only the
 * value can be changed after construction.
 */
using System;
using SysLib;

namespace SysLib.Collections {

	#region DynamicPropertyEventArgs

	public class DynamicPropertyEventArgs : System.EventArgs {
		/// <summary>
		/// Holds the constructor's sender argument, which is exposed as Component.
		/// </summary>
		private object component = null;
		private DynamicProperty property = null;
		private object val = null;

		public DynamicPropertyEventArgs(object sender, DynamicProperty property, object val) {
			this.component = sender;
			this.property = property;
			this.val = val;
		}

		public object Component {
			get { return this.component; }
		}

		public DynamicProperty Property {
			get { return this.property; }
		}

		public object Value {
			get { return this.val; }
			set { this.val = value; }
		}
	}
	#endregion
}
