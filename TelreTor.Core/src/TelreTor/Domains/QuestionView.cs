/*
 * Holds display data for one item in a question listing, as plain properties over defaulted
 * backing fields. Only three getters compute anything: QText and AText derive a fixed label from
 * ItemType, and AutoNumberText prefixes DisplayText with CurrentNumber when BulletType is 2.
 * Nothing here sets ItemType, BulletType or CurrentNumber, so callers must fill them before
 * reading the derived values.
 */
using System;
using System.ComponentModel;

using SysLib;

namespace TelreTor.Domains
{
	/// <summary>
	/// Has no table mapping or row loader, unlike the domain records beside it; every value is set
	/// directly through its property.
	/// </summary>
	public class QuestionView
	{
		#region Members

		private Int16 _sortOrder = 0;

		///<summary>
		///Get/Set QText.
		///</summary>
		[Category("Members"), Description("Get/Set QText.")]
		public string QText
		{
			// Read-only: returns "Q" only when ItemType is 1, and the empty string for any other
			// ItemType, including the default 0.
			get
			{ 
				if(this._itemType == 1)
					return "Q";

				return string.Empty; 
			}
		}
		/// <summary>
		/// Starts as the empty string, so DisplayText and AutoNumberText return empty text rather
		/// than null until a value is set.
		/// </summary>
		private string _displaytext = string.Empty;

		///<summary>
		///Get/Set DisplayText.
		///</summary>
		[Category("Members"), Description("Get/Set DisplayText.")]
		public string DisplayText
		{
			get{ return this._displaytext; }
			set{ this._displaytext = value; }
		}

		///<summary>
		///Get/Set AText.
		///</summary>
		[Category("Members"), Description("Get/Set AText.")]
		public string AText
		{
			get
			{ 
				// Mirrors QText for ItemType 2, so for any single ItemType at most one of QText
				// and AText is non-empty.
				if(this._itemType == 2)
					return "Answer";
				
				return string.Empty; 
			}
		}

		///<summary>
		///Get/Set SortOrder.
		///</summary>
		[Category("Members"), Description("Get/Set SortOrder.")]
		public Int16 SortOrder
		{
			get{ return this._sortOrder; }
			set{ this._sortOrder = value; }
		}
		private Int32 _qID = 0;

		///<summary>
		///Get/Set QID.
		///</summary>
		[Category("Members"), Description("Get/Set QID.")]
		public Int32 QID
		{
			get{ return this._qID; }
			set{ this._qID = value; }
		}
		private Int32 _qSubID = 0;

		///<summary>
		///Get/Set QSubID.
		///</summary>
		[Category("Members"), Description("Get/Set QSubID.")]
		public Int32 QSubID
		{
			get{ return this._qSubID; }
			set{ this._qSubID = value; }
		}
		private Int32 _amount = 0;

		///<summary>
		///Get/Set Amount.
		///</summary>
		[Category("Members"), Description("Get/Set Amount.")]
		public Int32 Amount
		{
			get{ return this._amount; }
			set{ this._amount = value; }
		}
		private Int32 _totalAmount = 0;

		///<summary>
		///Get/Set TotalAmount.
		///</summary>
		[Category("Members"), Description("Get/Set TotalAmount.")]
		public Int32 TotalAmount
		{
			get{ return this._totalAmount; }
			set{ this._totalAmount = value; }
		}
		private decimal _choiceValue = 0;

		///<summary>
		///Get/Set ChoiceValue.
		///</summary>
		[Category("Members"), Description("Get/Set ChoiceValue.")]
		public decimal ChoiceValue
		{
			get{ return this._choiceValue; }
			set{ this._choiceValue = value; }
		}


		private Int16 _questionType = 0;

		///<summary>
		///Get/Set QuestionType.
		///</summary>
		[Category("Members"), Description("Get/Set QuestionType.")]
		public Int16 QuestionType
		{
			get{ return this._questionType; }
			set{ this._questionType = value; }
		}
		private Byte _timerType = 0;

		///<summary>
		///Get/Set TimerType.
		///</summary>
		[Category("Members"), Description("Get/Set TimerType.")]
		public Byte TimerType
		{
			get{ return this._timerType; }
			set{ this._timerType = value; }
		}
		private Int32 _timeInSecond = 0;

		///<summary>
		///Get/Set TimeInSecond.
		///</summary>
		[Category("Members"), Description("Get/Set TimeInSecond.")]
		public Int32 TimeInSecond
		{
			get{ return this._timeInSecond; }
			set{ this._timeInSecond = value; }
		}
		private string _questionRowID = string.Empty;

		///<summary>
		///Get/Set QuestionRowID.
		///</summary>
		[Category("Members"), Description("Get/Set QuestionRowID.")]
		public string QuestionRowID
		{
			get{ return this._questionRowID; }
			set{ this._questionRowID = value; }
		}
		private string _itemRowID = string.Empty;

		///<summary>
		///Get/Set ItemRowID.
		///</summary>
		[Category("Members"), Description("Get/Set ItemRowID.")]
		public string ItemRowID
		{
			get{ return this._itemRowID; }
			set{ this._itemRowID = value; }
		}
		private Byte _itemType = 0;

		///<summary>
		///Get/Set ItemType.
		///</summary>
		public Byte ItemType
		{
			get{ return this._itemType; }
			set{ this._itemType = value; }
		}

		private Int32 _bulletType = 0;

		///<summary>
		///Get/Set BulletType.
		///</summary>
		[Category("Members"), Description("Get/Set BulletType.")]
		public Int32 BulletType
		{
			get{ return this._bulletType; }
			set{ this._bulletType = value; }
		}
		private Int32 _startNumber = 0;

		///<summary>
		///Get/Set StartNumber.
		///</summary>
		[Category("Members"), Description("Get/Set StartNumber.")]
		public Int32 StartNumber
		{
			get{ return this._startNumber; }
			set{ this._startNumber = value; }
		}

		private Int32 _currentNumber = 0;

		///<summary>
		///Get/Set CurrentNumber.
		///</summary>
		[Category("Members"), Description("Get/Set CurrentNumber.")]
		public Int32 CurrentNumber
		{
			get{ return this._currentNumber; }
			set{ this._currentNumber = value; }
		}

		/// <summary>
		/// Has no initializer, so Weight starts at decimal's default of 0, like the other numeric
		/// fields.
		/// </summary>
		private decimal _weight;
		/// <summary>
		/// Get/Set Weight.
		/// </summary>
		public decimal Weight
		{
			get{ return this._weight; }
			set{ this._weight = value; }
		}

		/// <summary>
		/// Get Auto Number Text.
		/// </summary>
		public string AutoNumberText
		{
			get
			{ 
				string autoNumberTextValue = this.DisplayText;

				// Only BulletType 2 numbers the text: CurrentNumber 3 with DisplayText "Apples"
				// gives "3. Apples". Any other BulletType, including 0, returns DisplayText alone,
				// and StartNumber is not consulted here.
				if (this.BulletType == 2)
					return string.Format("{0}. {1}", this.CurrentNumber, autoNumberTextValue);
				else
					return autoNumberTextValue;
			}
		}

		/// <summary>
		/// Initialised to empty, so the property never returns null unless a caller assigns null.
		/// </summary>
		private string _questionGroupName = string.Empty;

		public string QuestionGroupName
		{
			get { return _questionGroupName; }
			set { _questionGroupName = value; }
		}
		#endregion Members

		#region Constructors

		///<summary>
		///class constructor.
		///</summary>
		public QuestionView() {}

		///<summary>
		///class destructor.
		///</summary>
		~QuestionView()
		{
		}

		#endregion //Constructors
	
	} // End Of Domain.

} // End Of Namespace
