/*
 * Stores one arc's start corner, size and angles and appends that arc to a GraphicsPath, with
 * StartPt as the top-left of a square box whose width and height both equal Radius.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace SysLib.Drawing
{
    public class GraphicArc
    {
        public GraphicArc()
        {
        }

        public GraphicArc(float startAngle)
        {
            stAngle = startAngle;
        }

        /// <summary>
        /// Adds nothing when path is null or StartPt is still Point.Empty. With the defaults, the
        /// arc sweeps 90 degrees from angle 0 inside a 2-by-2 box.
        /// </summary>
        public void UpdatePath(GraphicsPath path)
        {
            if (path != null && this.IsValid)
            {
                path.AddArc(pt1.X, pt1.Y, radius, radius, stAngle, swAngle);
            }
        }

        public Point StartPt
        {
            get { return pt1; }
            set { pt1 = value; }
        }


        public float SweepAngle
        {
            get { return swAngle; }
            set { swAngle = value; }
        }

        public float StartAngle
        {
            get { return stAngle; }
            set { stAngle = value; }
        }

        public int Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        /// <summary>
        /// A StartPt of (0,0) equals Point.Empty, so an arc placed at the origin is never added.
        /// </summary>
        public bool IsValid
        {
            get { return pt1 != Point.Empty; }
        }

        private float stAngle = 0;
        private float swAngle = 90;
        private int radius = 2;
        private Point pt1 = Point.Empty;

    }
}
