namespace TelreTor.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// A question template read from a template folder (template.ppt and template.txt): the QA
    /// mode it is for and, per question number, the shapes marked as question or choice.
    /// </summary>
    public class PPTTemplate
    {
        private short _qaModeId = 0;
        private string _templateFileName = string.Empty;
        private List<SlideTemplate> _slides = new List<SlideTemplate>();

        public PPTTemplate() { }

        /// <summary>
        /// Returns the slide template of the question number, or null.
        /// </summary>
        public SlideTemplate Find(int questionNo)
        {
            foreach (SlideTemplate slide in _slides)
            {
                if (slide != null && slide.QuestionNo == questionNo)
                {
                    return slide;
                }
            }
            return null;
        }

        public short QAModeId
        {
            get { return _qaModeId; }
            set { _qaModeId = value; }
        }

        /// <summary>
        /// The template presentation whose slides are added to the current presentation.
        /// </summary>
        public string TemplateFileName
        {
            get { return _templateFileName; }
            set { _templateFileName = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// Slide templates in the order their question numbers first appear.
        /// </summary>
        public List<SlideTemplate> Slides
        {
            get { return _slides; }
        }
    }

    public class SlideTemplate
    {
        private short _questionNo = 0;
        private List<ShapeTemplate> _shapes = new List<ShapeTemplate>();

        public SlideTemplate() { }

        public short QuestionNo
        {
            get { return _questionNo; }
            set { _questionNo = value; }
        }

        public List<ShapeTemplate> Shapes
        {
            get { return _shapes; }
        }
    }

    public class ShapeTemplate
    {
        private ShapeTag _tag = ShapeTag.Q;
        private string _shapeName = string.Empty;
        private short _lineIndex = -1;

        public ShapeTemplate() { }

        public ShapeTag Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public string ShapeName
        {
            get { return _shapeName; }
            set { _shapeName = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// Paragraph line of the shape; -1 when the template gave no number.
        /// </summary>
        public short LineIndex
        {
            get { return _lineIndex; }
            set { _lineIndex = value; }
        }
    }
}
