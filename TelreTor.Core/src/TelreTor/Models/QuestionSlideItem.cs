/*
 * Models one paragraph of a question slide, joining the record loaded from the database with what
 * was read from a PowerPoint shape, and reports which side it exists on and how it may be marked.
 * QuestionSlideItem fills its item-level fields from a Domains.QuestionItem and from a
 * PPTShapeItem through its Clone overloads. Slide-level values such as file name, slide name and
 * row IDs are read and written through the owning collection's Slide, so every item under one
 * slide shares them. Setters raise PropertyChanged only when a value changes, and read-only
 * properties derive tree text, numbering and status letters from the stored fields. The file also
 * holds a small PropertyChanged base class, a statistics holder with lock-guarded recalculation
 * counters, and a group/device pair identified by group name and serial number.
 */
namespace TelreTor.Models
{
    using System;
    using System.ComponentModel;

    using SysLib.Office.PowerPoint;
    using Domains = TelreTor.Domains;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class QuestionSlideItem : INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// Set only through Owner; the item reaches its slide-level data via _owner.Slide, so with
        /// no owner those values read as empty strings.
        /// </summary>
        private QuestionSlideItemCollection _owner;

        private string _ItemRowID = string.Empty;
        private string _controlName = string.Empty;
        /// <summary>
        /// Stays -1 until filled from the database or a shape; ParagraphLineIndex is part of the
        /// identity key built in GetHashCode.
        /// </summary>
        private short _paragraphLineIndex = -1;
        /// <summary>
        /// Database-side text, kept apart from the PowerPoint-side text below so that IsSameText
        /// can compare the two.
        /// </summary>
        private string _dbDisplaytext = string.Empty;
        private string _pptDisplaytext = string.Empty;
        private string _ppttext = string.Empty;
        /// <summary>
        /// Cache for Text; string.Empty marks it stale, and DisplayText's setter and both source
        /// Clone overloads reset it so the next Text read rebuilds it.
        /// </summary>
        private string _text = string.Empty;
        /// <summary>
        /// Stays -1 until loaded, which matches none of the 0, 1 or 2 codes tested below, so
        /// MarkStatus and AnswerStatus give empty strings and no CanMarkAs check is blocked by the
        /// type.
        /// </summary>
        private short _itemType = -1;
        private int _pptIndex;
        private decimal _choiceValue;

        private int _bulletType;
        private int _startNumber;
        private int _currentNumber;

        /// <summary>
        /// Written only through SetInPowerPoint, which Clone(PPTShapeItem, bool) calls;
        /// Clone(QuestionSlideItem) does not copy it.
        /// </summary>
        private bool _inPowerPoint;
        private bool _isAutomationError;
        private bool _verified;

        #endregion Private Fields

        #region Constructor

        public QuestionSlideItem()
        {
        }

        ~QuestionSlideItem()
        {
            this.UnhookEvents();
            _owner = null;
        }

        #endregion Constructor

        #region Private Methods

        private void HookEvents()
        {
            var owner = this._owner;
        }

        private void UnhookEvents()
        {
            var owner = this._owner;
        }

        internal void SetInPowerPoint(bool value)
        {
            // The change guard keeps repeated shape reloads from firing InPowerPoint notifications
            // when nothing changed.
            if (_inPowerPoint != value)
            {
                _inPowerPoint = value;
                RaisePropertyChangedEvent("InPowerPoint");
            }
        }

        internal void SetIsAutomationError(bool value)
        {
            if (_isAutomationError != value)
            {
                _isAutomationError = value;
                RaisePropertyChangedEvent("IsAutomationError");
            }
        }

        #endregion Private Methods

        #region Public Method

        /// <summary>
        /// Equality rests on GetHashCode, so two items count as equal when their file name, slide
        /// name, control name and line index produce the same hash; null gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            return obj.GetHashCode() == this.GetHashCode();
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>GetHashCode returns the hash code for the string.</returns>
        public override int GetHashCode()
        {
            string hashMe = string.Empty;
            // Builds a key such as "Quiz.pptx_Slide3_TextBox 2_1"; an item without an owner
            // contributes empty file and slide names, giving "__TextBox 2_1". Changing any of
            // these four values alters the hash, so an item should not be changed while it is held
            // as a dictionary key or set member.
            hashMe = string.Format("{0}_{1}_{2}_{3}", this.PPTFileName, this.SlideName, this.ControlName, this.ParagraphLineIndex);
            return hashMe.GetHashCode();
        }

        public override string ToString()
        {
            string value = string.Empty;
            value = string.Format("{2}:{0}{1}", this.ControlName, this.ParagraphLineIndex, this.DisplayText);
            return value;
        }

        #endregion Public Method

        #region Public Operations

        /// <summary>
        /// Compares fifteen persisted and PowerPoint-side values one by one and returns true only
        /// when none differ; a null source gives false. Verified, InPowerPoint and
        /// IsAutomationError are not compared, and slide-level values compare as empty strings on a
        /// side that has no owner.
        /// </summary>
        public bool PropertiesEquals(QuestionSlideItem source)
        {
            if (source == null) { return false; }
            int difference = 0;

            if (this.PPTFileName != source.PPTFileName) { difference++; }
            if (this.PresentationRowID != source.PresentationRowID) { difference++; }
            if (this.SlideName != source.SlideName) { difference++; }
            if (this.QuestionRowID != source.QuestionRowID) { difference++; }
            if (this.ItemRowID != source.ItemRowID) { difference++; }
            if (this.ParagraphLineIndex != source.ParagraphLineIndex) { difference++; }
            if (this.DisplayText != source.DisplayText) { difference++; }
            if (this.PPTDisplayText != source.PPTDisplayText) { difference++; }
            if (this.PPTText != source.PPTText) { difference++; }
            if (this.PPTIndex != source.PPTIndex) { difference++; }
            if (this.ItemType != source.ItemType) { difference++; }
            if (this.ChoiceValue != source.ChoiceValue) { difference++; }
            if (this.BulletType != source.BulletType) { difference++; }
            if (this.StartNumber != source.StartNumber) { difference++; }
            if (this.CurrentNumber != source.CurrentNumber) { difference++; }
            return difference == 0;
        }

        public QuestionSlideItem Clone()
        {
            // Slide-level values are stored on an owner's Slide, so on this owner-less copy they
            // read as empty until it is given an Owner.
            var clone = new QuestionSlideItem();
            clone.Clone(this);
            return clone;
        }

        /// <summary>
        /// Copies through the public setters, so each changed value except Verified raises
        /// PropertyChanged on this item, and the four slide-level values reach this item's Slide
        /// only when it has an owner. InPowerPoint and IsAutomationError are left as they are, and
        /// a null source changes nothing.
        /// </summary>
        public void Clone(QuestionSlideItem source)
        {
            if (source == null) { return; }
            this.PPTFileName = source.PPTFileName;
            this.PresentationRowID = source.PresentationRowID;
            this.SlideName = source.SlideName;
            this.QuestionRowID = source.QuestionRowID;
            this.ItemRowID = source.ItemRowID;
            this.ControlName = source.ControlName;
            this.ParagraphLineIndex = source.ParagraphLineIndex;
            this.DisplayText = source.DisplayText;
            this.ItemType = source.ItemType;
            this.ChoiceValue = source.ChoiceValue;

            this.PPTDisplayText = source.PPTDisplayText;
            this.PPTText = source.PPTText;
            this.PPTIndex = source.PPTIndex;

            this.BulletType = source.BulletType;
            this.StartNumber = source.StartNumber;
            this.CurrentNumber = source.CurrentNumber;
            this.Verified = source.Verified;
        }

        /// <summary>
        /// Loads the database side by writing fields directly, so no PropertyChanged is raised;
        /// PowerPoint-side fields, the two status flags and slide-level values are untouched, and a
        /// null item changes nothing.
        /// </summary>
        public void Clone(Domains.QuestionItem item)
        {
            if (item == null) { return; }
            this._ItemRowID = item.ItemRowID;
            this._itemType = item.ItemType;
            this._controlName = item.ShapeName;
            this._paragraphLineIndex = item.LineIndex;
            this._dbDisplaytext = item.DisplayText;
            // Clears the Text cache because DisplayText was replaced without going through its
            // setter.
            this._text = string.Empty;

            this._bulletType = item.BulletType;
            this._startNumber = item.StartNumber;
            // Non-positive numbers are stored as 0, e.g. a CurrentNumber of -3 becomes 0 while 5
            // stays 5.
            if (item.CurrentNumber > 0) { this._currentNumber = item.CurrentNumber; }
            else { this._currentNumber = 0; }
            this._choiceValue = item.ChoiceValue;
        }

        /// <summary>
        /// Loads the PowerPoint side from a shape read; a null shape only clears InPowerPoint and
        /// keeps every other field, IsAutomationError included. Otherwise isValid false sets
        /// IsAutomationError, which blocks all three CanMarkAs checks, and fields are written
        /// directly, so only the two flags raise notifications.
        /// </summary>
        public void Clone(PPTShapeItem shape, bool isValid)
        {
            if (shape == null) { this.SetInPowerPoint(false); return; }
            this.SetInPowerPoint(true);
            this.SetIsAutomationError(!isValid);
            // The shape's name and line index overwrite those loaded from the database, which
            // changes this item's hash identity when they differ.
            this._controlName = shape.ShapeName;
            this._paragraphLineIndex = (short)shape.LineIndex;
            this._pptDisplaytext = shape.DisplayText;
            this._ppttext = shape.Text;
            this._pptIndex = shape.ShapeOrder;
            this._text = string.Empty;

            // The bullet enum is stored as its integer value; AutoNumberText prefixes the number
            // only when this value is 2.
            this._bulletType = (int)shape.BulletType;
            // Unnumbered shapes store 0 rather than the shape's Number.
            if (shape.IsNumbered) { this._currentNumber = shape.Number; }
            else { this._currentNumber = 0; }
            this._startNumber = shape.StartLineNo;
        }

        #endregion Public Operations

        #region Information
        /// <summary>
        /// Gets or sets PPTFileName.
        /// </summary>
        [Category("Information")]
        [Description("Gets or sets PPTFileName.")]
        public string PPTFileName
        {
            get
            {
                // Slide-level values live on the owner's Slide and are shared by every item of
                // that slide; without an owner the getter returns an empty string.
                if (Slide == null) { return string.Empty; }
                return Slide.PPTFileName;
            }
            set
            {
                // Without a Slide the assignment is ignored and no event is raised; on a change
                // only this item raises PropertyChanged, and other items reading the same Slide
                // raise nothing from this setter.
                if (Slide != null && Slide.PPTFileName != value)
                {
                    Slide.PPTFileName = value;
                    this.RaisePropertyChangedEvent("PPTFileName");
                }
            }
        }

        /// <summary>
        /// Gets or sets PresentationRowID.
        /// </summary>
        [Category("Database Fields")]
        [Description("Gets or sets PresentationRowID.")]
        public string PresentationRowID
        {
            get
            {
                if (Slide == null) { return string.Empty; }
                return Slide.PresentationRowID;
            }
            set
            {
                if (Slide != null && Slide.PresentationRowID != value)
                {
                    Slide.PresentationRowID = value;
                    this.RaisePropertyChangedEvent("PresentationRowID");
                }
            }
        }

        [Category("Database Fields")]
        [Description("Gets or sets QuestionRowID.")]
        public string QuestionRowID
        {
            get
            {
                if (Slide == null) { return string.Empty; }
                // An empty QuestionRowID, including the no-owner case, makes all three CanMarkAs
                // checks false.
                return Slide.QuestionRowID;
            }
            set
            {
                if (Slide != null && Slide.QuestionRowID != value)
                {
                    Slide.QuestionRowID = value;
                    this.RaisePropertyChangedEvent("QuestionRowID");
                }
            }
        }

        /// <summary>
        /// Gets or sets SlideName.
        /// </summary>
        [Category("Information")]
        [Description("Gets or sets SlideName.")]
        public string SlideName
        {
            get
            {
                if (Slide == null) { return string.Empty; }
                return Slide.SlideName;
            }
            set
            {
                if (Slide != null && Slide.SlideName != value)
                {
                    Slide.SlideName = value;
                    this.RaisePropertyChangedEvent("SlideName");
                }
            }
        }

        [Category("Database Fields")]
        [Description("Gets or sets ItemRowID.")]
        public string ItemRowID
        {
            get { return _ItemRowID; }
            set
            {
                // A non-empty value makes InDatabase true, which MarkStatus and AnswerStatus need
                // before they report anything.
                if (_ItemRowID != value)
                {
                    _ItemRowID = value;
                    RaisePropertyChangedEvent("ItemRowID");
                }
            }
        }

        [Category("Information")]
        [Description("Get/Set Control's Name (shape object).")]
        public string ControlName
        {
            get { return _controlName; }
            set
            {
                // Part of the hash identity, and an empty name blocks all three CanMarkAs checks.
                if (_controlName != value)
                {
                    _controlName = value;
                    RaisePropertyChangedEvent("ControlName");
                }
            }
        }

        [Category("Information")]
        [Description("Get/Set Paragraph Line Index.")]
        public short ParagraphLineIndex
        {
            get { return _paragraphLineIndex; }
            set
            {
                if (_paragraphLineIndex != value)
                {
                    _paragraphLineIndex = value;
                    RaisePropertyChangedEvent("ParagraphLineIndex");
                }
            }
        }

        [Category("Information")]
        [Description("Get/Set Display Text.")]
        public string DisplayText
        {
            get { return _dbDisplaytext; }
            set
            {
                if (_dbDisplaytext != value)
                {
                    _dbDisplaytext = value;
                    // Clears the Text cache so Text and AutoNumberText are rebuilt from the new
                    // value; no separate event is raised for Text.
                    _text = string.Empty;
                    RaisePropertyChangedEvent("DisplayText");
                }
            }
        }

        [Category("Database Fields")]
        [Description("Get/Set Item Type.")]
        public short ItemType
        {
            get { return _itemType; }
            set
            {
                if (_itemType != value)
                {
                    // Changing the type alters MarkStatus, AnswerStatus and the CanMarkAs results,
                    // but only the ItemType notification is raised, none for those derived values.
                    _itemType = value;
                    RaisePropertyChangedEvent("ItemType");
                }
            }
        }

        [Category("Database Fields")]
        [Description("Get/Set Choice Value (in Decimal).")]
        public decimal ChoiceValue
        {
            get { return _choiceValue; }
            set
            {
                if (_choiceValue != value)
                {
                    _choiceValue = value;
                    RaisePropertyChangedEvent("ChoiceValue");
                }
            }
        }

        [Category("Information")]
        [Description("Gets or sets Bullet Type.")]
        public int BulletType
        {
            get { return _bulletType; }
            set
            {
                if (_bulletType != value)
                {
                    _bulletType = value;
                    RaisePropertyChangedEvent("BulletType");
                }
            }
        }

        [Category("Information")]
        [Description("Gets or sets Bullet Start Number.")]
        public int StartNumber
        {
            get { return _startNumber; }
            set
            {
                if (_startNumber != value)
                {
                    _startNumber = value;
                    RaisePropertyChangedEvent("StartNumber");
                }
            }
        }

        [Category("Information")]
        [Description("Gets or sets Bullet Current Number.")]
        public int CurrentNumber
        {
            get { return _currentNumber; }
            set
            {
                if (_currentNumber != value)
                {
                    // AutoNumberText prints this value in front of the text when BulletType is 2.
                    _currentNumber = value;
                    RaisePropertyChangedEvent("CurrentNumber");
                }
            }
        }

        #endregion Information

        #region Browsable Property

        [Browsable(false)]
        public bool Verified
        {
            get { return _verified; }
            set
            {
                // Unlike the other setters, no PropertyChanged is raised here, though MarkStatus
                // depends on this flag.
                if (_verified != value)
                {
                    _verified = value;
                }
            }
        }

        [Browsable(false)]
        public string PPTDisplayText
        {
            get { return _pptDisplaytext; }
            set
            {
                if (_pptDisplaytext != value)
                {
                    _pptDisplaytext = value;
                    RaisePropertyChangedEvent("PPTDisplayText");
                }
            }
        }

        [Browsable(false)]
        public string PPTText
        {
            get { return _ppttext; }
            set
            {
                if (_ppttext != value)
                {
                    _ppttext = value;
                    RaisePropertyChangedEvent("PPTText");
                }
            }
        }

        /// <summary>
        /// Filled from the shape's ShapeOrder; it carries no Browsable(false), so unlike the other
        /// PowerPoint-side values it appears in a property grid.
        /// </summary>
        public int PPTIndex
        {
            get { return _pptIndex; }
            set
            {
                if (_pptIndex != value)
                {
                    _pptIndex = value;
                    RaisePropertyChangedEvent("PPTIndex");
                }
            }
        }

        [Browsable(false)]
        public bool HasOwner
        {
            get { return _owner != null; }
        }

        [Browsable(false)]
        public QuestionSlide Slide
        {
            // Read from the owning collection on every access, so moving an item to another
            // collection changes all of its slide-level values at once.
            get { return (_owner == null) ? null : this._owner.Slide; }
        }

        [Browsable(false)]
        public QuestionSlideItemCollection Owner
        {
            get { return _owner; }
            protected internal set
            {
                // Uses reference comparison, so a distinct collection that happens to compare
                // equal still counts as a new owner.
                if (!object.ReferenceEquals(_owner, value))
                {
                    this.UnhookEvents();
                    _owner = value;
                    this.HookEvents();
                }
            }
        }

        #endregion Browsable Property

        #region Readonly Property

        [Category("Readonly")]
        [Description("Get Proper Text to bind in tree view.")]
        public string Text
        {
            get
            {
                // Rebuilds only when the cache is empty; an empty result also looks stale, so text
                // that is empty or only line breaks is recomputed on each read.
                if (_text == string.Empty)
                {
                    // Strips carriage returns and line feeds, e.g. "Red\r\nApple" becomes
                    // "RedApple"; the Contains test only skips a second Replace that would change
                    // nothing.
                    string test = this.DisplayText.Replace("\r", "");
                    if (this.DisplayText.Contains("\n")) { test = test.Replace("\n", ""); }
                    _text = test;
                }
                return _text;
            }
        }

        [Category("Readonly")]
        [Description("Get ChoiceValue (In integer).")]
        public int ChoiceValueInt32
        {
            // Convert.ToInt32 rounds a decimal to the nearest integer with ties going to the even
            // value, so 2.5 gives 2 and 3.5 gives 4; values outside the int range throw
            // OverflowException.
            get { return Convert.ToInt32(_choiceValue); }
        }

        [Category("Readonly")]
        [Description("Gets display auto number text.")]
        public string AutoNumberText
        {
            get
            {
                string itemText = this.Text;
                // With BulletType 2 and CurrentNumber 3, text "Red" becomes "3. Red"; a
                // CurrentNumber of 0 still prints "0. Red", and other bullet types return the
                // plain text.
                if (this.BulletType == 2)
                {
                    return string.Format(@"{0}. {1}", this.CurrentNumber, itemText);
                }
                return itemText;
            }
        }

        [Category("Readonly")]
        [Description("Get Mark status.")]
        public string MarkStatus
        {
            get
            {
                // Nothing is shown until the item has a database row and is Verified; the letters
                // map ItemType 1, 0 and 2, the same codes that CanMarkAsQuestionItem,
                // CanMarkAsChoiceItem and CanMarkAsAnswerItem exclude.
                if (this.InDatabase == false || this.Verified == false) { return string.Empty; }
                if (this._itemType == 1) { return "Q"; }
                if (this._itemType == 0) { return "C"; }
                if (this._itemType == 2) { return "A"; }
                return string.Empty;
            }
        }

        [Category("Readonly")]
        [Description("Get Answer status.")]
        public string AnswerStatus
        {
            get
            {
                // Needs only a database row, not Verified, and reports "P" for type 2 items.
                if (this.InDatabase == false) { return string.Empty; }
                if (this._itemType == 2) { return "P"; }
                return string.Empty;
            }
        }

        [Category("Readonly")]
        [Description("Gets is data exists on database.")]
        public bool InDatabase
        {
            // Depends only on ItemRowID, so any non-empty row ID counts as stored.
            get { return _ItemRowID != string.Empty; }
        }

        [Category("Readonly")]
        [Description("Gets or sets is information is in power point.")]
        public bool InPowerPoint
        {
            get { return _inPowerPoint; }
        }

        [Category("Readonly")]
        [Description("Gets or sets is automation is in error state.")]
        public bool IsAutomationError
        {
            get { return _isAutomationError; }
        }

        [Category("Readonly")]
        [Description("Checks can mark as question item.")]
        public bool CanMarkAsQuestionItem
        {
            // Marking needs a readable shape with no automation error, a control name, a question
            // row on the slide, and a current type other than 1, so an item is not offered the
            // mark it already has.
            get { return this.IsAutomationError == false && this.InPowerPoint == true && this._itemType != 1 && this._controlName != string.Empty && this.QuestionRowID != string.Empty; }
        }

        [Category("Readonly")]
        [Description("Checks can mark as choice item.")]
        public bool CanMarkAsChoiceItem
        {
            get { return this.IsAutomationError == false && this.InPowerPoint == true && this._itemType != 0 && this._controlName != string.Empty && this.QuestionRowID != string.Empty; }
        }

        [Category("Readonly")]
        [Description("Checks can mark as answer item.")]
        public bool CanMarkAsAnswerItem
        {
            get { return this.IsAutomationError == false && this.InPowerPoint == true && this._itemType != 2 && this._controlName != string.Empty && this.QuestionRowID != string.Empty; }
        }

        public bool IsSameText
        {
            // Ordinal string comparison of the database text against the PowerPoint display text;
            // both start empty, so an item filled from neither side counts as the same.
            get { return this._dbDisplaytext == this._pptDisplaytext; }
        }

        #endregion Readonly Property

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged = null;

        private void RaisePropertyChangedEvent(string propertyName)
        {
            // Every notifying setter passes its property name as a string literal, so renaming a
            // property means updating that string to keep bindings working.
            if (PropertyChanged != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion PropertyChanged
    }

    public class QAModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// The sender argument is not used and the event goes out with this as sender, so a
        /// subclass can forward a child's PropertyChanged by passing the child's event args
        /// straight through.
        /// </summary>
        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(PropertyChanged, this, e);
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged Members
    }

    public class QAStatistics
    {
        /// <summary>
        /// Pending-recalculation counters; they are written only inside lock(this) and are read by
        /// NeedToRecalculate.
        /// </summary>
        private int   _groupsCalcRequest;
        private int   _registersCalcRequest;
        private int   _questionCalcRequest;

        /// <summary>
        /// Count fields set by internal callers without the lock; GetStatisticString uses the
        /// device, answer, block and out-of-range counts.
        /// </summary>
        private int   _noOfDevices;
        private int   _noOfRegisters;
        private int   _noOfAnswers;
        private int   _noOfBlocks;
        private int   _noOfOutOfRange;
        private int   _noOfRegisterWithoutBlocks;
        private int   _noOfAnswerWithBlocks;

        public QAStatistics() { }
        ~QAStatistics() { }

        internal void IncreaseGroupChangeCounter()
        {
            lock (this)
            {
                // The check runs before adding, so at int.MaxValue - 1 the counter restarts at 1
                // instead of reaching int.MaxValue, and restarting at 1 rather than 0 keeps
                // NeedToRecalculate true.
                if (this._groupsCalcRequest + 1 >= int.MaxValue)
                {
                    this._groupsCalcRequest = 1;
                }
                else
                {
                    this._groupsCalcRequest += 1;
                }
            }
        }

        internal void IncreaseRegisterChangeCounter()
        {
            lock (this)
            {
                if (this._registersCalcRequest + 1 >= int.MaxValue)
                {
                    this._registersCalcRequest = 1;
                }
                else
                {
                    this._registersCalcRequest += 1;
                }
            }
        }

        internal void IncreaseQuestionChangeCounter()
        {
            lock (this)
            {
                if (this._questionCalcRequest + 1 >= int.MaxValue)
                {
                    this._questionCalcRequest = 1;
                }
                else
                {
                    this._questionCalcRequest += 1;
                }
            }
        }

        /// <summary>
        /// Zeroes only the three change counters, leaving the device and answer counts; Clear
        /// zeroes both groups.
        /// </summary>
        internal void ResetCounter()
        {
            lock (this)
            {
                this._groupsCalcRequest = 0;
                this._registersCalcRequest = 0;
                this._questionCalcRequest = 0;
            }
        }

        public string GetStatisticString()
        {
            // Blocks are taken off both sides, e.g. 10 answers, 2 out of range and 1 block over 8
            // devices give "7/7"; the counts are read without the lock.
            int answers = this._noOfAnswers - this._noOfOutOfRange - this._noOfBlocks;
            int devices = this._noOfDevices - this._noOfBlocks;
            return string.Format("{0}/{1}", answers, devices);
        }

        public void Clear()
        {
            lock (this)
            {
                this._groupsCalcRequest = 0;
                this._registersCalcRequest = 0;
                this._questionCalcRequest = 0;

                this._noOfDevices = 0;
                this._noOfRegisters = 0;
                this._noOfAnswers = 0;
                this._noOfBlocks = 0;
                this._noOfOutOfRange = 0;
                this._noOfRegisterWithoutBlocks = 0;
                this._noOfAnswerWithBlocks = 0;
            }
        }

        public int GroupChangeCounter
        {
            get { return this._groupsCalcRequest; }
        }

        public int RegisterChangeCounter
        {
            get { return this._registersCalcRequest; }
        }

        public int QuestionChangeCounter
        {
            get { return this._questionCalcRequest; }
        }

        public bool NeedToRecalculate
        {
            // True while any of the three counters is positive; only ResetCounter or Clear sets it
            // back to false.
            get { return this._groupsCalcRequest > 0 || this._registersCalcRequest > 0 || this._questionCalcRequest > 0; }
        }

        public int Registers
        {
            get { return _noOfRegisters; }
            internal set { _noOfRegisters = value; }
        }

        public int Devices
        {
            get { return _noOfDevices; }
            internal set { _noOfDevices = value; }
        }

        public int Answers
        {
            get { return _noOfAnswers; }
            internal set { _noOfAnswers = value; }
        }

        public int Blocks
        {
            get { return _noOfBlocks; }
            internal set { _noOfBlocks = value; }
        }

        public int OutOfRanges
        {
            get { return _noOfOutOfRange; }
            internal set { _noOfOutOfRange = value; }
        }

        public int AnswerWithBlocks
        {
            get { return _noOfAnswerWithBlocks; }
            internal set { _noOfAnswerWithBlocks = value;}
        }

        public int RegisterWithoutBlocks
        {
            get { return _noOfRegisterWithoutBlocks; }
            internal set { _noOfRegisterWithoutBlocks = value; }
        }
    }

    public class QAGroupDevice
    {
        private bool _isError;

        private string _groupName = string.Empty;
        private string _deviceSN = string.Empty;
        /// <summary>
        /// Defaults to local time at construction; internal callers may move it later through
        /// LastUpdate.
        /// </summary>
        private DateTime _lastUpdated = DateTime.Now;

        /// <summary>
        /// Being private, this forces callers through the two-argument constructor, so a group name
        /// and serial number are supplied for each instance.
        /// </summary>
        private QAGroupDevice() { }

        public QAGroupDevice(string groupName, string serialNumber) : this()
        {
            this._groupName = groupName;
            this._deviceSN = serialNumber;
        }

        ~QAGroupDevice() { }

        /// <summary>
        /// Identity is the group name plus serial number, compared through their hash, so
        /// DeviceError and LastUpdate do not affect equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            return this.GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            // Group "A" with serial "123" gives the key "A_123".
            string value = string.Format("{0}_{1}", this.GroupName, this.SerialNumber);
            return value.GetHashCode();
        }

        public string GroupName
        {
            get { return _groupName; }
        }

        public string SerialNumber
        {
            get { return _deviceSN; }
        }

        public bool DeviceError
        {
            get { return _isError; }
            internal set
            {
                if (_isError != value)
                {
                    _isError = value;
                }
            }
        }

        public DateTime LastUpdate
        {
            get { return _lastUpdated; }
            internal set { _lastUpdated = value; }
        }
    }
}
