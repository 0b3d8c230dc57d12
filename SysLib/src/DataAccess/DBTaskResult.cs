using System.ComponentModel;

namespace SysLib.DataAccess
{
	public class DbTaskResult
    {
		// Constructor
		public DbTaskResult()
        {
		}

		// Records the result text of a task; the task is marked as not completed.
		public DbTaskResult(string resultText)
        {
			_resultText = resultText;
			_completed = false;
		}

		// Records the result text of a task, as well as whether the task completed.
		public DbTaskResult(string resultText, bool completed)
        {
			_resultText = resultText;
			_completed = completed;
		}

		// Destructor
		~DbTaskResult()
        {
		}
        
		// Attributes
		private bool _completed;
		/// <summary>
		/// Starts empty so the parameterless constructor yields empty text rather than null; a null
		/// passed to a constructor or the setter is still stored.
		/// </summary>
		private string _resultText = "";

		// Properties

		[Browsable(false)]
		public string ResultText 
        {
			set 
            {
				_resultText = value;
			}
			get 
            {
				return _resultText;
			}
		}

		/// <summary>
		/// Kept out of the designer's property grid, like ResultText.
		/// </summary>
		[Browsable(false)]
		public bool Completed 
        {
			set 
            {
				_completed = value;
			}
			get 
            {
				return _completed ;
			}
		}

	}


}
