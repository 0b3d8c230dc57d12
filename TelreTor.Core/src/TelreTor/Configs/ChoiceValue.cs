/*
 * Holds one numbered choice and its decimal value, and turns a list of such entries into a plain
 * decimal array. A parameterless instance is choice 1 with value zero. ScoreRuleConfig numbers its
 * entries from 1 in array order.
 */
using System;
using System.Collections.Generic;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	[Serializable]
	public class ChoiceValue
	{
		#region Constants/Members
		private decimal _choiceValue;
		private int _choiceNo = 1;
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public ChoiceValue() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="choiceNo"></param>
		/// <param name="choiceValue"></param>
		public ChoiceValue( int choiceNo, decimal choiceValue )
			: this() {
			Assign( choiceNo, choiceValue );
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			// Renders as number=value, e.g. choice 3 with value 1.5 gives "3=1.5"; the decimal is
			// formatted with the current culture.
			return string.Format( "{0}={1}", _choiceNo, _choiceValue );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="choiceNo"></param>
		/// <param name="choiceValue"></param>
		public void Assign( int choiceNo, decimal choiceValue ) {
			_choiceNo = choiceNo;
			_choiceValue = choiceValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static decimal[] ConvertToDecimalArray( List<ChoiceValue> values ) {
			// A null or empty list gives null, not an empty array;
			// ConfigUtils.ChoiceValuesToString turns that null into an empty string.
			if ( values == null || values.Count <= 0 ) {
				return null;
			}

			List<decimal> vDecimals = new List<decimal>();
			foreach ( ChoiceValue vValue in values ) {
				// Only the values are kept, in list order; the choice numbers are dropped.
				vDecimals.Add( vValue.Value );
			}
			return vDecimals.ToArray();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		public int No {
			get {
				return _choiceNo;
			}
			internal set {
				_choiceNo = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public decimal Value {
			get {
				return _choiceValue;
			}
			set {
				if ( _choiceValue != value ) {
					_choiceValue = value;
				}
			}
		}
		#endregion
	}
}
