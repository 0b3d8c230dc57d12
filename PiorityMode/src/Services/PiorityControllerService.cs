using System;
using System.Collections.Generic;

using TelreTor.Forms;
using TelreTor.Models;

namespace TelreTor.Services
{
	/// <summary>
	/// Runs the rounds of a 2D question. Every two choices of the slide meet once: round n shows
	/// the pair Pairs[n - 1], and only the keypad values of that pair count (see
	/// PiorityModeQARuntime). The priority window shows the pair of the current round and moves
	/// between rounds.
	/// </summary>
	public sealed class PiorityControllerService
	{
		private static PiorityControllerService _instance = null;

		private QuestionSlide _slide = null;
		private List<QuestionSlideItem> _choices = new List<QuestionSlideItem>();
		private List<VisibleChoiceIndexPair> _pairs = null;
		private PiorityControllerWindow _window = null;

		private PiorityControllerService()
		{
		}

		#region Properties

		public static PiorityControllerService Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (typeof(PiorityControllerService))
					{
						if (_instance == null)
							_instance = new PiorityControllerService();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// The pairs of the slide given to Setup, one per round; null before Setup or without a
		/// slide.
		/// </summary>
		public List<VisibleChoiceIndexPair> Pairs
		{
			get { return _pairs; }
		}

		public QuestionSlide Slide
		{
			get { return _slide; }
		}

		/// <summary>
		/// The choice and answer items of the slide in slide order; the pair indexes point into
		/// this list.
		/// </summary>
		public List<QuestionSlideItem> Choices
		{
			get { return _choices; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds the pairs from the choices of the slide, as Report2DModel does from the stored
		/// items: every item but the question is a choice.
		/// </summary>
		public void Setup(QuestionSlide slide)
		{
			lock (this)
			{
				_slide = slide;
				_choices = new List<QuestionSlideItem>();
				_pairs = null;
				if (slide != null)
				{
					foreach (QuestionSlideItem item in slide.Items.ToArray())
					{
						if (item.ItemType == (short)PPTObjectType.ItemChoice
							|| item.ItemType == (short)PPTObjectType.ItemAnswer)
						{
							_choices.Add(item);
						}
					}
					_pairs = VisibleChoiceIndexPair.GetChoiceIndexPairs(_choices.Count);
				}
			}

			if (_window != null && _window.IsVisible)
				_window.RefreshWindow();
		}

		/// <summary>
		/// The pair of the slide's current round, or null when the round is outside the pairs.
		/// </summary>
		public VisibleChoiceIndexPair CurrentPair
		{
			get
			{
				if (_slide == null || _pairs == null)
					return null;
				int index = _slide.CurrentAnswerTimes - 1;
				if (index < 0 || index >= _pairs.Count)
					return null;
				return _pairs[index];
			}
		}

		/// <summary>
		/// Moves the slide to another round (1 to Pairs.Count) and stores it with the question. The
		/// registers take that round's stored answers (none in a new round), so answers given from
		/// now on get rows of their own under that round.
		/// </summary>
		public bool SetRound(int answerTimes)
		{
			if (_slide == null || _pairs == null || answerTimes < 1 || answerTimes > _pairs.Count)
				return false;
			if (!string.IsNullOrEmpty(_slide.QuestionRowID) && TelreTorDatabase.Instance.IsConnected)
				TelreTorDatabase.Instance.SetCurrentAnswerNumber(_slide.QuestionRowID, answerTimes);
			_slide.CurrentAnswerTimes = answerTimes;
			QAModel.Instance.LoadAnswers(TelreTorDatabase.Instance.GetAnswers(_slide.QuestionRowID, answerTimes));
			return true;
		}

		/// <summary>
		/// Shows the priority window on the current round. The window is made and registered with
		/// the window service the first time.
		/// </summary>
		public void Play()
		{
			if (_window == null)
			{
				_window = new PiorityControllerWindow();
				WindowService.Instance.RegisterWindow(WindowType.PiorityController, _window);
			}
			if (WindowService.Instance.IsVisible(WindowType.PiorityController))
				WindowService.Instance.RefreshWindow(WindowType.PiorityController);
			else
				WindowService.Instance.ShowWindow(WindowType.PiorityController);
		}

		#endregion
	}
}
