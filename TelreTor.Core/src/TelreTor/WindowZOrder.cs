/*
 * Pairs a WindowType with a z-order number in an object that cannot change after construction. The
 * private parameterless constructor forces callers to supply both values.
 */
namespace TelreTor
{
    public class WindowZOrder
    {
        #region private members
        private WindowType _windowType;
        private int _zOrder;
        private WindowZOrder()
        {
        }
        #endregion
        #region public interface
        public WindowZOrder(WindowType windowType,int zOrder) : this()
        {
            _windowType = windowType; 
            _zOrder = zOrder; 
        }
        /// <summary>
        /// Formats as the WindowType's text, then '=', then the number, so a zOrder of 2 ends in
        /// "=2".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}={1}", _windowType, _zOrder);
        }
        public WindowType WindowType
        {
            get { return _windowType; }
        }
        public int ZOrder
        {
            get { return _zOrder; }
        }
        #endregion
    }
}
