using System;
using System.ComponentModel;

namespace SysLib.Office.PowerPoint {
    /// <summary>
    /// PowerPoint presentation meta data.
    /// </summary>
    public class PPTPresentation : COMObject {
        /// <summary> File-name of active presentation. </summary>
        private String _fileName = String.Empty;

        /// <summary> Total number of slides in this presentation. </summary>

        private int _slideCount = 0;

        /// <summary> Indicates whether this presentation is active or not. </summary>

        private bool _isActivePresentation = false;

        /// <summary>
        /// Default constructor
        /// </summary>

        private PPTPresentation()
            : base() {
            return;
        }

        /// <summary>
        /// Create a new instance of this type.
        /// </summary>

        public PPTPresentation(String fileName,int slideCount) : this() {
            // Fields are written directly, so construction raises no PropertyChanged
            // notifications.
            _fileName = fileName;
            _slideCount = slideCount;
            _isActivePresentation = false;
        }

        /// <summary>
        /// Destructor
        /// </summary>

        ~PPTPresentation() {
            Dispose();
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns> Returns a string that represents the current object. </returns>
        public override string ToString() {
            string ret = string.Empty;
   

            String active = (IsActivePresentation==false?string.Empty:"[active]");

            // Trim drops the trailing space when not active, e.g. "deck.pptx:12" versus
            // "deck.pptx:12 [active]".
            ret = String.Format("{0}:{1} {2}",FileName,SlideCount,active).Trim();
            return ret;
        }

        /// <summary>
        /// Identity is the file name alone; slide count and active flag do not affect the hash. A
        /// null file name formats as an empty string.
        /// </summary>
        public override int GetHashCode() {
            String str = String.Format("{0}",FileName);
            return str.GetHashCode();
        }

        public override bool Equals(object obj) {
            if(obj == null) return false;
            // Equality is hash equality. Presentations with the same file name are equal whatever
            // their slide count or active state.
            return GetHashCode() == obj.GetHashCode();
        }

        /// <summary>
        /// Clone exported presentation info.
        /// </summary>
        public void Clone(PPTPresentation source) {
            // A null source leaves this object unchanged. Each setter raises PropertyChanged only
            // for values that actually differ.
            if(source != null) {
                FileName = source.FileName;
                SlideCount = source.SlideCount;
                IsActivePresentation = source.IsActivePresentation;
            }
            return;
        }

        /// <summary>
        /// Compares two presentations...
        /// </summary>

        public bool PropertiesEquals(PPTPresentation source) {
            if (source != null) {
                // True only when file name, slide count and active flag all match. A null source
                // gives false.
                int i = 0;
                if (FileName != source.FileName) i++;
                if (SlideCount != source.SlideCount) i++;
                if (IsActivePresentation != source.IsActivePresentation) i++;
                return i == 0;
            }
            return false;
        }

        /// <summary>
        /// Active PowerPoint presentation file-name.
        /// </summary>
        public String FileName {
            get {
                return _fileName;
            }
            protected set {
                if (_fileName != value) {
                    _fileName = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }

        /// <summary>
        /// Slide Count in active presentation.
        /// </summary>

        public int SlideCount {
            get {
                return _slideCount;
            }
            protected set {
                if (_slideCount != value) {
                    _slideCount = value;
                    RaisePropertyChanged("SlideCount");
                }
            }
        }

        /// <summary>
        /// Returns <b> true </b> if presentation is active.
        /// </summary>

        [Browsable(false)]
        public bool IsActivePresentation {
            get {
                return _isActivePresentation;
            }
            protected internal set {
                if (_isActivePresentation != value) {
                    _isActivePresentation = value;
                    RaisePropertyChanged("IsActivePresentation");
                }
            }
        }
    }
}
