/*
 * Defines two base classes for a question type. In QADesignTime every virtual hook does nothing:
 * marking slides, assigning question, choice and answer items, applying rules and adding
 * templates. QARuntime collects the choices and correct answer of the current slide when Prepare
 * is called, and subclasses override the hooks they need. Until Prepare has run, Choices is null,
 * Answer is null and AnswerIndex is -1.
 */
using System;
using System.Collections.Generic;
using TelreTor.Models;

namespace TelreTor.Services
{
	/// <summary>
	/// Design time object of question type.
	/// </summary>
	public class QADesignTime
	{
		#region Question Type Methods
		public virtual void MarkAsQuestionSlide(
			TelreTor.Models.QuestionSlide model, 
			short questionSubType,
			string questionGroupName)
		{ 
		}
		public virtual void UnmarkQuestionSlide(TelreTor.Models.QuestionSlide model)
		{ 
		}
		#endregion
		#region Item Assignment Methods
		public virtual void ClearQuestionItem(TelreTor.Models.QuestionSlide model)
		{ 
		}
		public virtual void ClearChoiceItems(TelreTor.Models.QuestionSlide model, TelreTor.Models.QuestionSlideItem[] items)
		{ }
		public virtual void ClearAnswerItem(TelreTor.Models.QuestionSlide model, TelreTor.Models.QuestionSlideItem item)
		{ 
		}
		public virtual void SetAsQuestionItem(TelreTor.Models.QuestionSlide model, TelreTor.Models.QuestionSlideItem item)
		{ 
		}
		public virtual void SetAsChoiceItems(TelreTor.Models.QuestionSlide model, TelreTor.Models.QuestionSlideItem[] items)
		{ 
		}
		public virtual void SetAsAnswerItem(TelreTor.Models.QuestionSlide model, TelreTor.Models.QuestionSlideItem item)
		{ 
		}
		#endregion
		#region Configuration Methods
		public virtual void ApplyDefaultRule(TelreTor.Models.QuestionSlide model)
		{
		}
		public virtual void ApplyChoiceListRule(TelreTor.Models.QuestionSlide model)
		{ 
		}
		public virtual void ApplyTimerSetting(TelreTor.Models.QuestionSlide model, int timerType, int timeInSecond)
		{ 
		}
		public virtual void ApplyChoiceValue(TelreTor.Models.QuestionSlide model, TelreTor.Models.QuestionSlideItem item, decimal newValue)
		{
		}
		public virtual void SetQuestionOptions(TelreTor.Models.QuestionSlide model)
		{
		}
		#endregion
		#region Template Methods
		public virtual void AddTemplate(TelreTor.Models.PPTTemplate output)
		{
		}
		#endregion
	}
	public class QARuntime
	{
		private System.Collections.Generic.List<TelreTor.Models.QuestionSlideItem> _choices = null;
		private TelreTor.Models.QuestionSlideItem _answer = null;
		private int _answerIndex = -1;

		/// <summary>
		/// Resets the state, then keeps only the choice and answer items of QAModel's current
		/// slide, in slide order; an answer item is also one of the choices. For items Question,
		/// Choice A, Answer B, Choice C the choices are A, B, C, the answer is B and AnswerIndex is
		/// 2. With several answer items the last one wins; with none, or no current slide, Answer
		/// stays null and the index -1.
		/// </summary>
		protected virtual void BuildInfo()
		{
			lock (this)
			{
				_choices = new System.Collections.Generic.List<TelreTor.Models.QuestionSlideItem>();
				_answer = null;
				_answerIndex = -1;

				if (TelreTor.Models.QAModel.Instance.CurrentSlide != null)
				{
					// copy items form qaa
					TelreTor.Models.QuestionSlideItem[] items = TelreTor.Models.QAModel.Instance.CurrentSlide.Items.ToArray();
					foreach (TelreTor.Models.QuestionSlideItem item in items)
					{
						if (item.ItemType == (short)TelreTor.Models.PPTObjectType.ItemChoice
							|| item.ItemType == (short)TelreTor.Models.PPTObjectType.ItemAnswer)
						{
							_choices.Add(item);
							if (item.ItemType == (short)TelreTor.Models.PPTObjectType.ItemAnswer)
								_answer = item;
						}
					}
					if (_choices != null
						&& _answer != null
						&& _choices.Contains(_answer) == true)
						_answerIndex = _choices.IndexOf(_answer) + 1; // Plus one because no correct value is zero.
				}
			}
		}
		protected virtual void OnPrepare()
		{ }
		protected virtual bool IsNeedPiorityWindow()
		{ 
			return false; 
		}
		/// <summary>
		/// BuildInfo runs first, so an OnPrepare override can already read Choices, Answer and
		/// AnswerIndex.
		/// </summary>
		public virtual void Prepare()
		{
			BuildInfo();
			OnPrepare();
		}
		public virtual bool IsValidAnswerValue(decimal answerValue)
		{ 
			return true; 
		}
		/// <summary>
		/// Uses the same one-based numbering as AnswerIndex; when there is no answer item, only -1
		/// matches.
		/// </summary>
		public virtual bool IsValidAnswerIndex(int answerIndex)
		{ 
			return this.AnswerIndex == answerIndex; 
		}
		public virtual SysLib.Maths.StatisticModel GetStatisticModel()
		{
			return null;
		}
		public virtual TelreTor.Models.QAStatistic2DModel GetStatistic2DModel()
		{ 
			return null;
		}
		public virtual void EnterPlayMode()
		{

		}
		public virtual System.Collections.Generic.List<TelreTor.Models.QuestionSlideItem> Choices
		{
			get { return _choices; }
		}
		public virtual TelreTor.Models.QuestionSlideItem Answer
		{
			get { return _answer; }
		}
		public virtual int AnswerIndex
		{
			get { return _answerIndex; }
		}
		/// <summary>
		/// Reads IsNeedPiorityWindow, which returns false unless a subclass overrides it.
		/// </summary>
		public bool ShowPiorityWindow
		{
			get { return IsNeedPiorityWindow(); }
		}
		#region Constructor
		public QARuntime()
		{
		}
		#endregion
	}
}
