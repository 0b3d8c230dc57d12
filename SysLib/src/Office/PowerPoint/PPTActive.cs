using System;
using System.ComponentModel;

namespace SysLib.Office.PowerPoint {
    /// <summary>
    /// Object containing object reference for an active PowerPoint instance with active slide and presentation.
    /// </summary>
    public class PPTActive : COMObject {
        /// <summary> Active presentation. </summary>
        private PPTPresentation _pres;

        /// <summary> Active slide. </summary>
        private PPTSlide _slide;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>

        private PPTActive()
            : base() {
            return;
        }

        /// <summary>
        /// Create a new instance of this class.
        /// </summary>

        public PPTActive(PPTPresentation pres, PPTSlide slide)
            : this() {
            _pres = pres;
            _slide = slide;
            return;
        }

        /// <summary>
        /// Destructs a instance of this type.
        /// </summary>


        ~PPTActive() {
            // Finalization also disposes the presentation and slide this object holds.
            Dispose();
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns> Returns a string that represents the current object. </returns>

        public override string ToString() {
            String str = String.Empty;
            String pn = (_pres == null ? String.Empty : _pres.FileName);
            String sl = (_slide == null ? String.Empty : _slide.FileName);

            // A missing presentation or slide leaves its part empty, e.g. ", Slide1".
            str = String.Format("{0}, {1}",pn,sl);

            return str;
        }

        /// <summary>
        /// Fields are nulled after disposal, so a second Dispose call (e.g. from the finalizer
        /// after an explicit Dispose) does not dispose them again.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(_slide != null) _slide.Dispose();
            _slide = null;

            if(_pres != null) _pres.Dispose();
            _pres = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Active PowerPoint presentation
        /// </summary>
        [Browsable(false)]
        public PPTPresentation Presentation {
            get {
                return _pres;
            }
        }

        /// <summary>
        /// Active PowerPoint slide
        /// </summary>
        [Browsable(false)]
        public PPTSlide Slide {
            get {
                return _slide;
            }
        }
    }
}
