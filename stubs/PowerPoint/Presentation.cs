// Stand-in for Microsoft PowerPoint (the "PowerPoint.Application" automation server): a
// presentation read from a plain-text deck (see DeckFile.cs), its slides, shapes, text ranges and
// bullets, with the names and values of PowerPoint's object model.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace PowerPoint
{
    public class Presentation
    {
        internal readonly List<Slide> SlideList = new List<Slide>();
        internal bool HasWindow;
        /// <summary>1-based index of the slide selected in the window; 0 when none.</summary>
        internal int SelectedIndex;
        private int _nextSlideId = 256;

        internal Presentation(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(FullName); }
        }

        public string Path
        {
            get { return System.IO.Path.GetDirectoryName(FullName); }
        }

        public Slides Slides
        {
            get { return new Slides(this); }
        }

        public SlideShowSettings SlideShowSettings
        {
            get { return new SlideShowSettings(this); }
        }

        /// <summary>Writes the deck back to its file.</summary>
        public void Save()
        {
            lock (Application.Sync) DeckFile.Write(this, FullName);
        }

        public void Close()
        {
            lock (Application.Sync)
            {
                Application.Opened.Remove(this);
                if (Application.Show != null && Application.Show.Presentation == this)
                    Application.Show = null;
                if (Application.Active == this)
                    Application.Active = Application.Opened.FindLast(p => p.HasWindow);
            }
        }

        /// <summary>A slide keeps its name unless another slide has it; then it is "Slide" + its id.</summary>
        internal Slide NewSlide(string name)
        {
            int id = _nextSlideId++;
            if (string.IsNullOrEmpty(name) || SlideList.Exists(s => s.Name == name))
                name = "Slide" + id;
            return new Slide(this, name, id);
        }
    }

    public class Slides
    {
        private readonly Presentation _pres;

        internal Slides(Presentation pres)
        {
            _pres = pres;
        }

        public int Count
        {
            get { lock (Application.Sync) return _pres.SlideList.Count; }
        }

        public Slide Item(int index)
        {
            lock (Application.Sync) return _pres.SlideList[index - 1];
        }

        /// <summary>
        /// Copies slides SlideStart..SlideEnd (1-based, -1 for the last) of the deck in fileName
        /// after the slide at Index (0 puts them first) and returns how many were inserted.
        /// </summary>
        public int InsertFromFile(string fileName, int index, int slideStart, int slideEnd)
        {
            Presentation source = new Presentation(System.IO.Path.GetFullPath(fileName));
            DeckFile.Read(source, source.FullName);
            if (slideEnd < 0 || slideEnd > source.SlideList.Count)
                slideEnd = source.SlideList.Count;

            lock (Application.Sync)
            {
                int at = Math.Max(0, Math.Min(index, _pres.SlideList.Count));
                int count = 0;
                for (int i = Math.Max(1, slideStart); i <= slideEnd; i++)
                {
                    Slide copy = source.SlideList[i - 1].CopyTo(_pres);
                    _pres.SlideList.Insert(at + count, copy);
                    count++;
                }
                return count;
            }
        }
    }

    public class Slide
    {
        private readonly Presentation _pres;
        internal readonly List<Shape> ShapeList = new List<Shape>();
        private int _nextShapeId = 2;

        internal Slide(Presentation pres, string name, int id)
        {
            _pres = pres;
            Name = name;
            SlideID = id;
        }

        public string Name { get; set; }

        public int SlideID { get; private set; }

        public int SlideIndex
        {
            get { lock (Application.Sync) return _pres.SlideList.IndexOf(this) + 1; }
        }

        public Shapes Shapes
        {
            get { return new Shapes(this); }
        }

        internal Shape NewShape(string name, string kind)
        {
            int id = _nextShapeId++;
            Shape shape = new Shape(string.IsNullOrEmpty(name) ? "Shape " + id : name, id, kind);
            ShapeList.Add(shape);
            return shape;
        }

        internal Slide CopyTo(Presentation target)
        {
            Slide copy = target.NewSlide(Name);
            foreach (Shape shape in ShapeList)
            {
                Shape s = copy.NewShape(shape.Name, shape.Kind);
                foreach (Paragraph p in shape.Paragraphs)
                    s.Paragraphs.Add(new Paragraph { Text = p.Text, BulletType = p.BulletType, StartValue = p.StartValue });
            }
            return copy;
        }
    }

    public class Shapes
    {
        private readonly Slide _slide;

        internal Shapes(Slide slide)
        {
            _slide = slide;
        }

        public int Count
        {
            get { lock (Application.Sync) return _slide.ShapeList.Count; }
        }

        public Shape Item(int index)
        {
            lock (Application.Sync) return _slide.ShapeList[index - 1];
        }
    }

    public class Shape
    {
        internal readonly List<Paragraph> Paragraphs = new List<Paragraph>();

        internal Shape(string name, int id, string kind)
        {
            Name = name;
            Id = id;
            Kind = kind;
        }

        internal string Kind { get; private set; }

        public string Name { get; set; }

        public int Id { get; private set; }

        public bool Visible
        {
            get { return true; }
        }

        /// <summary>MsoShapeType value of the shape's kind.</summary>
        public int Type
        {
            get
            {
                switch (Kind)
                {
                    case "title": case "centertitle": case "subtitle": case "body": case "object": return 14;
                    case "autoshape": return 1;
                    case "picture": return 13;
                    case "table": return 19;
                    case "chart": return 3;
                    case "media": return 16;
                    default: return 17;
                }
            }
        }

        public PlaceholderFormat PlaceholderFormat
        {
            get
            {
                if (Type != 14)
                    throw new COMException("This shape is not a placeholder.");
                return new PlaceholderFormat(Kind);
            }
        }

        public Shapes GroupItems
        {
            get { throw new COMException("This shape is not a group."); }
        }

        public bool HasTextFrame
        {
            get { return Type == 14 || Type == 17 || Type == 1; }
        }

        public TextFrame TextFrame
        {
            get
            {
                if (!HasTextFrame)
                    throw new COMException("This shape has no text frame.");
                return new TextFrame(this);
            }
        }

        /// <summary>Number of the numbered paragraph at i: its run's start plus its place in the run.</summary>
        internal int NumberOf(int i)
        {
            int number = Paragraphs[i].StartValue;
            for (int j = i - 1; j >= 0 && Paragraphs[j].BulletType == Paragraph.BULLET_NUMBERED; j--)
                number++;
            return number;
        }
    }

    public class PlaceholderFormat
    {
        private readonly string _kind;

        internal PlaceholderFormat(string kind)
        {
            _kind = kind;
        }

        /// <summary>PpPlaceholderType value.</summary>
        public int Type
        {
            get
            {
                switch (_kind)
                {
                    case "title": return 1;
                    case "body": return 2;
                    case "centertitle": return 3;
                    case "subtitle": return 4;
                    default: return 7;
                }
            }
        }
    }

    public class TextFrame
    {
        private readonly Shape _shape;

        internal TextFrame(Shape shape)
        {
            _shape = shape;
        }

        public bool HasText
        {
            get { lock (Application.Sync) return _shape.Paragraphs.Exists(p => p.Text.Length > 0); }
        }

        public TextRange TextRange
        {
            get { lock (Application.Sync) return new TextRange(_shape, 0, _shape.Paragraphs.Count); }
        }
    }

    /// <summary>
    /// A run of whole paragraphs of one shape. As in PowerPoint, each paragraph's text ends with
    /// a paragraph mark ("\r") except the shape's last one.
    /// </summary>
    public class TextRange
    {
        private readonly Shape _shape;
        private readonly int _start;
        private readonly int _count;

        internal TextRange(Shape shape, int start, int count)
        {
            _shape = shape;
            _start = start;
            _count = count;
        }

        public string Text
        {
            get
            {
                lock (Application.Sync)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = _start; i < _start + _count; i++)
                    {
                        sb.Append(_shape.Paragraphs[i].Text);
                        if (i < _shape.Paragraphs.Count - 1)
                            sb.Append('\r');
                    }
                    return sb.ToString();
                }
            }
        }

        /// <summary>Number of paragraphs in the range.</summary>
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Start is 1-based within this range and -1 for all of it; Length -1 with a Start given
        /// means one paragraph.
        /// </summary>
        public TextRange Paragraphs(int start, int length)
        {
            if (start == -1)
                return new TextRange(_shape, _start, _count);
            if (start < 1 || start > _count)
                return new TextRange(_shape, _start + _count, 0);
            int n = length < 1 ? 1 : Math.Min(length, _count - start + 1);
            return new TextRange(_shape, _start + start - 1, n);
        }

        public ParagraphFormat ParagraphFormat
        {
            get
            {
                if (_count == 0)
                    throw new COMException("The text range is empty.");
                return new ParagraphFormat(_shape, _start);
            }
        }
    }

    public class ParagraphFormat
    {
        private readonly Shape _shape;
        private readonly int _index;

        internal ParagraphFormat(Shape shape, int index)
        {
            _shape = shape;
            _index = index;
        }

        public BulletFormat Bullet
        {
            get { return new BulletFormat(_shape, _index); }
        }
    }

    public class BulletFormat
    {
        private readonly Shape _shape;
        private readonly int _index;

        internal BulletFormat(Shape shape, int index)
        {
            _shape = shape;
            _index = index;
        }

        public bool Visible
        {
            get { return Type != Paragraph.BULLET_NONE; }
        }

        /// <summary>PpBulletType value.</summary>
        public int Type
        {
            get { lock (Application.Sync) return _shape.Paragraphs[_index].BulletType; }
        }

        public int StartValue
        {
            get { lock (Application.Sync) return _shape.Paragraphs[_index].StartValue; }
        }

        public int Number
        {
            get
            {
                lock (Application.Sync)
                    return Type == Paragraph.BULLET_NUMBERED ? _shape.NumberOf(_index) : 0;
            }
        }
    }

    internal class Paragraph
    {
        public const int BULLET_NONE = 0;
        public const int BULLET_UNNUMBERED = 1;
        public const int BULLET_NUMBERED = 2;

        public string Text = string.Empty;
        public int BulletType = BULLET_NONE;
        public int StartValue = 1;
    }
}
