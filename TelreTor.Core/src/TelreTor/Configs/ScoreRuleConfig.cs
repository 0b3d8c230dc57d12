/*
 * Describes how answers are scored: a rule mode, values for correct and incorrect answers, a
 * penalty, and a numbered list of per-choice values. Settings arrive either as a choice-value
 * string parsed by ConfigUtils or as a decimal array. GetRuleMode and GetChoiceValuesString
 * produce the text forms that the string overload of Assign reads back. Default uses the Standard
 * mode, 1 for correct, 0 for incorrect and penalty, and the ConfigConsts default choice values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class ScoreRuleConfig
	{
		#region Members
		private ScoreRuleMode _ruleMode;
		private decimal _incorrect;
		private decimal _penalty;
		/// <summary>
		/// Correct starts at one and the other values at zero, the same as in Default.
		/// </summary>
		private decimal _correct = decimal.One;
		private List<ChoiceValue> _choiceValues = new List<ChoiceValue>();

		/// <summary>
		/// 
		/// </summary>
		public static readonly ScoreRuleConfig Default = new ScoreRuleConfig( "Standard", decimal.One, decimal.Zero, decimal.Zero, ConfigConsts.DEFAULT_CHOICE_VALUES );
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public ScoreRuleConfig() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="ruleMode"></param>
		/// <param name="correctValue"></param>
		/// <param name="incorrectValue"></param>
		/// <param name="penaltyValue"></param>
		/// <param name="choiceValueString"></param>
		public ScoreRuleConfig( string ruleMode, decimal correctValue, decimal incorrectValue, decimal penaltyValue, string choiceValueString )
			: this() {
			Assign( ruleMode, correctValue, incorrectValue, penaltyValue, choiceValueString );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="ruleMode"></param>
		/// <param name="correctValue"></param>
		/// <param name="incorrectValue"></param>
		/// <param name="penaltyValue"></param>
		/// <param name="choiceValues"></param>
		public ScoreRuleConfig( string ruleMode, decimal correctValue, decimal incorrectValue, decimal penaltyValue, decimal[] choiceValues )
			: this() {
			Assign( ruleMode, correctValue, incorrectValue, penaltyValue, choiceValues );
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="ruleMode"></param>
		/// <param name="correctValue"></param>
		/// <param name="incorrectValue"></param>
		/// <param name="penaltyValue"></param>
		/// <param name="choiceValueString"></param>
		public void Assign( string ruleMode, decimal correctValue, decimal incorrectValue, decimal penaltyValue, string choiceValueString ) {
			// The string is split on ';', e.g. "4;2;" gives [4, 2]; entries that fail the number
			// check are dropped, so later values move down to lower choice numbers.
			decimal[] vChoiceValue = ConfigUtils.StringToChoiceValues( choiceValueString );
			Assign( ruleMode, correctValue, incorrectValue, penaltyValue, vChoiceValue );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="ruleMode"></param>
		/// <param name="correctValue"></param>
		/// <param name="incorrectValue"></param>
		/// <param name="penaltyValue"></param>
		/// <param name="choiceValues"></param>
		public void Assign( string ruleMode, decimal correctValue, decimal incorrectValue, decimal penaltyValue, decimal[] choiceValues ) {
			// The mode text is trimmed and compared case-insensitively with "standard"; any other
			// text, including an empty one, selects ChoiceValues. ruleMode must not be null.
			if ( ruleMode.Trim().ToLower() == "standard" ) {
				_ruleMode = ScoreRuleMode.Standard;
			} else {
				_ruleMode = ScoreRuleMode.ChoiceValues;
			}
			_correct = correctValue;
			_incorrect = incorrectValue;
			_penalty = penaltyValue;

			if ( _choiceValues == null ) {
				_choiceValues = new List<ChoiceValue>();
			}

			// A null or empty array keeps the current choice list as it is; otherwise the list is
			// rebuilt and numbered from 1 in array order, e.g. [4, 2] gives "1=4" and "2=2".
			if ( choiceValues != null && choiceValues.Length != 0 ) {
				_choiceValues.Clear();
				for ( int vNo = 0; vNo < choiceValues.Length; vNo++ ) {
					_choiceValues.Add( new ChoiceValue( vNo + 1, choiceValues[vNo] ) );
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string GetRuleMode() {
			if ( _ruleMode == ScoreRuleMode.Standard ) {
				return "Standard";
			}
			// Returns the same spellings that Assign recognises, so the mode survives a round
			// trip.
			return "ChoiceValues";
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string GetChoiceValuesString() {
			if ( _choiceValues == null ) {
				return ConfigUtils.ChoiceValuesToString( ConfigConsts.DEFAULT_CHOICE_VALUES );
			}
			// Values are written as truncated integers, so 2.5 is saved as "2"; an empty list
			// becomes an empty string because ConvertToDecimalArray returns null for it.
			return ConfigUtils.ChoiceValuesToString( ChoiceValue.ConvertToDecimalArray( _choiceValues ) );
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[Category( "Set Values" )]
		[Description( "Setting score rule mode value." )]
		public ScoreRuleMode RuleMode {
			get {
				return _ruleMode;
			}
			set {
				if ( _ruleMode != value ) {
					_ruleMode = value;
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Set Values" )]
		[Description( "Setting correct choice value." )]
		public decimal CorrectValue {
			get {
				return _correct;
			}
			set {
				if ( _correct != value ) {
					_correct = value;
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Set Values" )]
		[Description( "Setting incorrect choice value." )]
		public decimal IncorrectValue {
			get {
				return _incorrect;
			}
			set {
				if ( _incorrect != value ) {
					_incorrect = value;
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Set Values" )]
		[Description( "Setting penalty value." )]
		public decimal PenaltyValue {
			get {
				return _penalty;
			}
			set {
				if ( _penalty != value ) {
					_penalty = value;
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Set Values" )]
		[Description( "Setting Choice value list." )]
		public List<ChoiceValue> ChoiceValues {
			get {
				// Returns the live list, so a caller's additions or removals change this
				// configuration directly, and numbers are not reassigned after such changes.
				return _choiceValues;
			}
		}
		#endregion
	}
}
