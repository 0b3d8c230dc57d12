using System;

namespace SysLib.Design
{
	/// <summary>
	/// Orders a property among the others of its category in a property grid.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class PropertyOrderAttribute : Attribute
	{
		private int _order;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="order">Position, lowest first.</param>
		public PropertyOrderAttribute(int order)
		{
			_order = order;
		}

		/// <summary>
		/// Position, lowest first.
		/// </summary>
		public int Order
		{
			get { return _order; }
		}
	}
}
