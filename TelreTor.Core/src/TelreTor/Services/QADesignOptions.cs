/*
 * Carries the switches a question-and-answer designer reads: how many questions, whether choices,
 * answers and choice values exist, and whether statistics, scores and marking of slides, questions
 * and choices are allowed. Values come from the field defaults or from the full constructor, and
 * every property then reads and writes its field directly.
 */
using System;

namespace TelreTor.Services
{
	/// <summary>
	/// Defines the a Q&A  design options structure.
	/// </summary>
	public class QADesignOptions
	{
		/// <summary>
		/// Without arguments the defaults are one question, choices and answers on, choice values
		/// off, statistic and score setting off, and every mark and unmark permission on.
		/// </summary>
		private Int32 _MaxQuestions = 1;
		private bool _HasChoices = true;
		private bool _HasAnswer = true;
		private bool _HasChoiceValues = false;
		private bool _allowSetStatistic = false;
		private bool _allowSetScore = false;
		private bool _allowMarkSlide = true;
		private bool _allowUnmarkSlide = true;
		private bool _allowMarkQuestion = true;
		private bool _allowUnmarkQuestion = true;
		private bool _allowMarkChoice = true;
		private bool _allowUnmarkChoice = true;
		#region Constructor
		public QADesignOptions()
		{ }
		/// <summary>
		/// No value is range-checked, so a zero or negative maxQuestions is stored as given.
		/// </summary>
		public QADesignOptions(
			Int32 maxQuestions, 
			bool hasChoices, 
			bool hasAnswer, 
			bool hasChoiceValues, 
			bool allowSetStatistic, 
			bool allowSetScore, 
			bool allowMarkSlide, 
			bool allowUnmarkSlide, 
			bool allowMarkQuestion, 
			bool allowUnmarkQuestion, 
			bool allowMarkChoice, 
			bool allowUnmarkChoice) : this()
		{
			this._MaxQuestions = maxQuestions;
			this._HasChoices= hasChoices;
			this._HasAnswer = hasAnswer;
			// Choice values require choices: new QADesignOptions(5, false, true, true, ...) stores
			// HasChoiceValues as false even though true was passed. Only this constructor applies
			// the rule, because the HasChoices and HasChoiceValues setters assign independently.
			if (_HasChoices == false)
			{
				_HasChoiceValues = false;
			}
			else
			{
				_HasChoiceValues = hasChoiceValues;
			}
			this._allowSetStatistic = allowSetStatistic;
			this._allowSetScore = allowSetScore;
			this._allowMarkSlide = allowMarkSlide;
			this._allowUnmarkSlide = allowUnmarkSlide;
			this._allowMarkQuestion = allowMarkQuestion;
			this._allowUnmarkQuestion = allowUnmarkQuestion;
			this._allowMarkChoice = allowMarkChoice;
			this._allowUnmarkChoice = allowUnmarkChoice;
		}
		#endregion
		#region Destructor
		~QADesignOptions()
		{ }
		#endregion
		#region Properties
		public Int32 MaxQuestions
		{
			get { return _MaxQuestions; }
			set { _MaxQuestions = value; }
		}
		public bool HasChoices
		{
			get { return _HasChoices; }
			set { _HasChoices = value; }
		}
		public bool HasAnswer
		{
			get { return _HasAnswer; }
			set { _HasAnswer = value; }
		}
		/// <summary>
		/// The setter stores the value as given, regardless of HasChoices.
		/// </summary>
		public bool HasChoiceValues
		{
			get { return _HasChoiceValues; }
			set { _HasChoiceValues = value; }
		}
		public bool AllowSetStatistic
		{
			get { return _allowSetStatistic; }
			set { _allowSetStatistic = value; }
		}
		public bool AllowSetScore
		{
			get { return _allowSetScore; }
			set { _allowSetScore = value; }
		}
		public bool AllowMarkSlide
		{
			get { return _allowMarkSlide; }
			set { _allowMarkSlide = value; }
		}
		public bool AllowUnmarkSlide
		{
			get { return _allowUnmarkSlide; }
			set { _allowUnmarkSlide = value; }
		}
		public bool AllowMarkQuestion
		{
			get { return _allowMarkQuestion; }
			set { _allowMarkQuestion = value; }
		}
		public bool AllowUnmarkQuestion
		{
			get { return _allowUnmarkQuestion; }
			set { _allowUnmarkQuestion = value; }
		}
		public bool AllowMarkChoice
		{
			get { return _allowMarkChoice; }
			set { _allowMarkChoice = value; }
		}
		public bool AllowUnmarkChoice
		{
			get { return _allowUnmarkChoice; }
			set { _allowUnmarkChoice = value; }
		}
		#endregion
	}
}
