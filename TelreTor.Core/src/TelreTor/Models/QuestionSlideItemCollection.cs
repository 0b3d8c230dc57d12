namespace TelreTor.Models
{
    using System;
    using System.Collections;

    public class QuestionSlideItemCollection : CollectionBase
    {
        private QuestionSlide _owner;

        #region Constructor...

        private QuestionSlideItemCollection() : base() { }

        public QuestionSlideItemCollection(QuestionSlide owner)
            : this()
        {
            this._owner = owner;
        }

        #endregion

        #region Deconstructor...

        ~QuestionSlideItemCollection()
        {
            this.Clear();
            this._owner = null;
        }

        #endregion

        #region Base CollectionBase Method Override...

        protected override void OnInsert(int index, object value)
        {
            if (value != null)
            {
                if (value is QuestionSlideItem)
                {
                    QuestionSlideItem item = value as QuestionSlideItem;
                    item.Owner = this;
                }
            }
            base.OnInsert(index, value);
        }

        protected override void OnRemove(int index, object value)
        {
            if (value != null)
            {
                if (value is QuestionSlideItem)
                {
                    QuestionSlideItem item = value as QuestionSlideItem;
                    item.Owner = null;
                }
            }
            base.OnRemove(index, value);
        }

        protected override void OnClear()
        {
            QuestionSlideItem[] slideItems = null;

            lock (this)
            {
                slideItems = (QuestionSlideItem[])this.InnerList.ToArray(typeof(QuestionSlideItem));
            }

            if (slideItems != null &&
                slideItems.Length > 0)
            { 

                foreach (QuestionSlideItem item in slideItems)
                {
                    item.Owner = null;
                }
            }
            base.OnClear();
        }

        #endregion

        #region Public attributes...

        public QuestionSlide Slide
        {
            get { return this._owner; }
        }
        #endregion

        #region Public methods...

        public int Add(QuestionSlideItem value)
        {
            int result = -1;

            if (value == null)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("[QuestionSlideItemCollection::Add]: Input value if null...");
#endif
                return result;
            }

            if (this.List.Contains(value))
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("[QuestionSlideItemCollection::Add]: Input value already exists in the collection...");
#endif
                return result;
            }

            lock (this)
            {
                result = this.List.Add(value);
            }

            return result;
        }

        public void AddRange(QuestionSlideItem[] values)
        {
            if (values == null ||
                values.Length == 0)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("[QuestionSlideItemCollection::AddRange]: values is null or empty...");
#endif
                return;
            }

            foreach (QuestionSlideItem item in values)
            {
                this.Add(item);
            }
        }

        public void Remove(QuestionSlideItem value)
        {
            if (value == null)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("[QuestionSlideItemCollection::Remove]: Input value is null...");
#endif
                return;
            }
            
            if (!this.List.Contains(value))
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("[QuestionSlideItemCollection::Remove]: Input value does not exist in the collection...");
#endif
                return;
            }
            
            lock (this)
            {
                this.List.Remove(value);
            }
        }

        public int IndexOf(QuestionSlideItem value)
        {
            if (value == null)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("[QuestionSlideItemCollection::IndexOf]: Input value is null...");
#endif
                return -1;
            }
            
            return this.List.IndexOf(value);
        }

        public bool Contains(QuestionSlideItem value)
        {
            if (value == null)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("[QuestionSlideItemCollection::Contains]: Input value is null...");
#endif
                return false;
            }
            
            return this.List.Contains(value);
        }

        public QuestionSlideItem[] ToArray()
        {
            QuestionSlideItem[] result = null;
            
            lock (this)
            {
                result = (QuestionSlideItem[])this.InnerList.ToArray(typeof(QuestionSlideItem));
            }

            return result;
        }

        public QuestionSlideItem Find(string shapeName, short lineIndex)
        {
            QuestionSlideItem result = null;

            QuestionSlideItem[] items = this.ToArray();
            if (items == null || 
                items.Length == 0)
            {
                return result;
            }
            
            foreach (QuestionSlideItem item in items)
            {
                if (string.Compare(item.ControlName, shapeName) == 0 &&
                    item.ParagraphLineIndex == lineIndex)
                {
                    result = item;
                    break;
                }
            }

            return result;
        }
        #endregion
    }
}
