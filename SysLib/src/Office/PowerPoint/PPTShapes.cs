/*
 * Wraps a list of PPTShape and a list of PPTShapeItem, both built internally and exposed through
 * getter-only properties. The list constructor keeps the caller's lists, so later changes to them
 * show through. The array constructor copies into new lists and leaves a property null when its
 * array was null.
 */
using System.Collections.Generic;

namespace SysLib.Office.PowerPoint
{
    public class PPTShapes
    {
        private List<PPTShape> _shapes = null;
        private List<PPTShapeItem> _items = null;

        private PPTShapes()
        {
        }

        internal PPTShapes(List<PPTShape> shapes, List<PPTShapeItem> items)
            : this()
        {
            _shapes = shapes;
            _items = items;
        }

        internal PPTShapes(PPTShape[] shapes, PPTShapeItem[] items)
            : this()
        {
            if (shapes != null)
            {
                _shapes = new List<PPTShape>(shapes);
            }

            if (items != null)
            {
                _items = new List<PPTShapeItem>(items);
            }
        }

        ~PPTShapes()
        {
            _shapes = null;

            _items = null;
        }


        public List<PPTShape> Shapes
        {
            get { return _shapes; }
        }

        public List<PPTShapeItem> Items
        {
            get { return _items; }
        }
    }
}
