using System;
using System.ComponentModel;

namespace SysLib.Office.PowerPoint {
    /// <summary>
    /// PowerPoint presentation slides meta data.
    /// </summary>
    public class PPTSlide : COMObject {
        /// <summary> Indicates whether to display presentation name or not. </summary>
        private static bool _showPresentationName = false;

        /// <summary>
        /// Indicates whether to display presentation name or not.
        /// </summary>
        public static bool ShowFileName {
            get {
                return _showPresentationName;
            }
            // Static and shared by every slide. Changing it raises no notification, so bound
            // ToString output is not refreshed.
            set {
                if(_showPresentationName != value) {
                    _showPresentationName = value;
                }
            }
        }

        /// <summary> PowerPoint presentation file-name. </summary>
        private String _fileName = String.Empty;
        /// <summary> Slide Name in this presentation. </summary>
        private String _slideName = String.Empty;

        /// <summary> Indicates whether this slide is the selected one. </summary>
        private bool _isActiveSlide = false;

        /// <summary> Slide index. </summary>
        private int _slideIndex = 0;

        /// <summary>
        /// Create a new instance of this type.
        /// </summary>

        private PPTSlide()
            : base() {
            return;
        }

        /// <summary>
        /// Create a new instance of this type.
        /// </summary>

        public PPTSlide(String presentationFileName,String slideName,int slideIndex) : this() {
            // Fields are written directly, so construction raises no PropertyChanged
            // notifications.
            _fileName = presentationFileName;
            _slideName = slideName;
            _slideIndex = slideIndex;
            _isActiveSlide = false;
        }

        /// <summary>
        /// Destructor
        /// </summary>

        ~PPTSlide() {
            Dispose();
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns> Returns a string that represents the current object. </returns>

        public override string ToString() {
            string ret = string.Empty;

            String active = (IsActiveSlide==false?string.Empty:"[active]");

            // E.g. "deck.pptx:Slide 3 [active]" with the file name, "Slide 3" without it and
            // inactive. Trim removes the trailing space.
            if(ShowFileName) {
                ret = String.Format("{0}:{1} {2}",FileName,SlideName,active).Trim();
            }
            else {
                ret = String.Format("{0} {1}",SlideName,active).Trim();
            }
            return ret;
        }

        public override int GetHashCode() {
            // Hash of file name and slide name joined by "_". Slide index and active flag are
            // ignored, e.g. "deck.pptx_Slide 3".
            String str = String.Format("{0}_{1}",FileName,SlideName);
            return str.GetHashCode();
        }

        public override bool Equals(object obj) {
            if(obj == null) return false;
            // Equality is hash equality. Two slides with the same file and slide name are equal
            // regardless of index or active state.
            return GetHashCode() == obj.GetHashCode();
        }

        /// <summary>
        /// Clone presentation slide...
        /// </summary>
        public void Clone(PPTSlide source) {
            // Copies file name, slide name and active flag only. SlideIndex keeps its current
            // value.
            if(source != null) {
                FileName = source.FileName;
                SlideName = source.SlideName;
                IsActiveSlide = source.IsActiveSlide;
            }
            return;
        }

        /// <summary>
        /// Compares two slides...
        /// </summary>

        public bool PropertiesEquals(PPTSlide source) {
            if (source != null) {
                // Compares the same three properties Clone copies; SlideIndex is not compared. A
                // null source gives false.
                int i = 0;
                if (FileName != source.FileName) i++;
                if (SlideName != source.SlideName) i++;
                if (IsActiveSlide != source.IsActiveSlide) i++;
                return i == 0;
            }
            return false;
        }

        /// <summary>
        /// Gets or sets presentation file-name.
        /// </summary>
        [Browsable(false)]
        public String FileName {
            get {
                return _fileName;
            }
            protected internal set {
                if (_fileName != value) {
                    _fileName = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }

        /// <summary>
        /// Gets or sets slide name.
        /// </summary>
        [Browsable(false)]
        public String SlideName {
            get {
                return _slideName;
            }
            protected set {
                if (_slideName != value) {
                    _slideName = value;
                    RaisePropertyChanged("SlideName");
                }
            }
        }

        /// <summary>
        /// Gets or sets slide index.
        /// </summary>
        [Browsable(false)]
        public int SlideIndex {
            get {
                return _slideIndex;
            }
            protected set {
                if (_slideIndex != value) {
                    _slideIndex = value;
                    RaisePropertyChanged("SlideIndex");
                }
            }
        }
        /// <summary>
        /// Returns <b> true </b> if slide is active, otherwise <b> false </b>.
        /// </summary>
        [Browsable(false)]
        public bool IsActiveSlide {
            get {
                return _isActiveSlide;
            }
            protected internal set {
                if (_isActiveSlide != value) {
                    _isActiveSlide = value;
                    RaisePropertyChanged("IsActiveSlide");
                }
            }
        }
    }
}
