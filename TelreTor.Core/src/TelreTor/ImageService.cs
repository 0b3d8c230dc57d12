/*
 * Gives the rest of the program one static place to fetch tree-node and question-and-answer
 * bitmaps. Each property is a read-only pass-through to a resource class and holds no state of its
 * own.
 */
using System.Drawing;

using TelreTor.Resources.QA;
using TelreTor.Resources.DesignTimes;

namespace TelreTor
{
    public class ImageService
    {
        #region image object
        /// <summary>
        /// Question, Choice and Answer come from TreeImages in the design-time resources.
        /// </summary>
        public static Bitmap Question
        {
            get 
            {
                return TreeImages.Question;
            }
        }

        public static Bitmap Choice
        {
            get 
            {
                return TreeImages.Choice;
            }
        }

        public static Bitmap Answer
        {
            get 
            {
                return TreeImages.Answer; 
            }
        }

        /// <summary>
        /// The remaining properties, from Q through Rule2, forward to QAImages. Whether a call
        /// returns a shared or a new Bitmap is decided by that class, so callers should assume
        /// neither when disposing.
        /// </summary>
        public static Bitmap Q
        {
            get
            {
                return QAImages.Q;
            }
        }

        public static Bitmap C
        {
            get 
            { 
                return QAImages.C; 
            }
        }

        public static Bitmap A
        {
            get 
            {
                return QAImages.A; 
            }
        }

        public static Bitmap Unmark
        {
            get 
            {
                return QAImages.Unmark; 
            }
        }

        public static Bitmap Timer
        {
            get 
            {
                return QAImages.Timer; 
            }
        }

        public static Bitmap Calc
        {
            get 
            {
                return QAImages.Calc; 
            }
        }

        public static Bitmap SetValue
        {
            get 
            {
                return QAImages.SetValue; 
            }
        }

        public static Bitmap Rule1
        {
            get 
            {
                return QAImages.Rule1; 
            }
        }

        public static Bitmap Rule2
        {
            get 
            {
                return QAImages.Rule2; 
            }
        }

        #endregion
    }
}
