/*
 * Holds one snapshot of PowerPoint's state: the display mode, the current slide, its shapes and a
 * list of active shape items. Setters are protected internal, so only this assembly or derived
 * types fill it in. The two Clone methods copy a snapshot either into a new object or into an
 * existing one. IsSameSlide compares slides between snapshots, and IsValid reports whether a
 * snapshot names a slide and a display mode.
 */
using System.Collections.Generic;
using System.Linq;
using SysLib.Office.PowerPoint;

namespace TelreTor.Services
{
    public class PowerPointMonitorStatus
    {
        private DisplayMode _displayMode;
        private PPTSlide _slide;
        private PPTShapes _shapes;
        /// <summary>
        /// Created on first read of ActiveShapes; Clear empties it but keeps the same list object.
        /// </summary>
        private List<PPTShapeItem> _activeShapes;

        public PowerPointMonitorStatus() { }
        /// <summary>
        /// Resets the fields through Clear, then drops the list and slide references.
        /// </summary>
        ~PowerPointMonitorStatus()
        {
            this.Clear();
            _activeShapes = null;
            _slide = null;
        }

        /// <summary>
        /// Slide and Shapes are assigned, not rebuilt, so both snapshots point at the same objects.
        /// The new object gets its own list holding the same shape items.
        /// </summary>
        public PowerPointMonitorStatus Clone()
        {
            PowerPointMonitorStatus result = new PowerPointMonitorStatus();
            result.DisplayMode = this.DisplayMode;
            result.Slide = this.Slide;
            result.Shapes = this.Shapes;
            result.ActiveShapes.Clear();
            result.ActiveShapes.AddRange(this.ActiveShapes.ToArray());

            return result;
        }

        /// <summary>
        /// Overwrites this snapshot in place. The old active shapes are removed before copying, so
        /// repeated clones do not pile up items. A null source resets everything through Clear.
        /// </summary>
        public void Clone(PowerPointMonitorStatus source)
        {
            if (source != null)
            {
                DisplayMode = source.DisplayMode;
                Slide = source.Slide;
                Shapes = source.Shapes;
                ActiveShapes.Clear();
                if (source.ActiveShapes != null)
                    ActiveShapes.AddRange(source.ActiveShapes.ToArray());
            }
            else
                this.Clear();
        }

        /// <summary>
        /// Returns true only when both snapshots have a slide and PropertiesEquals says they match.
        /// A null argument or a null slide on either side gives false.
        /// </summary>
        public bool IsSameSlide(PowerPointMonitorStatus value)
        {
            if (value != null)
            {
                if (this.Slide != null && value.Slide != null)
                {
                    return this.Slide.PropertiesEquals(value.Slide);
                }
                if (this.Slide == null && value.Slide != null)
                    return false;
                else if (this.Slide != null && value.Slide == null)
                    return false;
                else
                    return false;
            }
            else
                return false;
        }


        protected internal void Clear()
        {
            this._displayMode = DisplayMode.None;
            this._slide = null;
            this._shapes = null;
            if (this._activeShapes != null)
                this._activeShapes.Clear();
        }


        public DisplayMode DisplayMode
        {
            get { return _displayMode; }
            protected internal set { _displayMode = value; }
        }
        public PPTSlide Slide
        {
            get { return _slide; }
            protected internal set { _slide = value; }
        }
        public PPTShapes Shapes
        {
            get { return _shapes; }
            protected internal set { _shapes = value; }
        }

        /// <summary>
        /// Creates the list under a lock on this object the first time it is read, so callers never
        /// get null.
        /// </summary>
        public List<PPTShapeItem> ActiveShapes
        {
            get
            {
                if (_activeShapes == null)
                    lock (this)
                        _activeShapes = new List<PPTShapeItem>();
                return _activeShapes; 
            }
        }
        /// <summary>
        /// Gets a value indicates the current status is valid or not.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Needs a slide whose file and slide names are not string.Empty, and a display
                // mode other than None.
                return _slide != null &&
                        _slide.FileName != string.Empty &&
                        _slide.SlideName != string.Empty &&
                 _displayMode != DisplayMode.None;
            }
        }

    }
}
