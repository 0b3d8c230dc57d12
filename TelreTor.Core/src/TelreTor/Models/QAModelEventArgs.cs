namespace TelreTor.Models
{
    using System;

    /// <summary>
    /// Carries the question slide model that was rebuilt; Current is null when PowerPoint shows no
    /// slide.
    /// </summary>
    public class QAModelEventArgs : EventArgs
    {
        private QuestionSlide _current;

        public QAModelEventArgs(QuestionSlide current)
        {
            _current = current;
        }

        public QuestionSlide Current
        {
            get { return _current; }
        }
    }
}
