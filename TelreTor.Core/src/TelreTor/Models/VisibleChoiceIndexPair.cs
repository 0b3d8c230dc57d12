namespace TelreTor.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Two choices shown together in one round of a 2D question; indexes are zero-based, so the
    /// handset values are Index1 + 1 and Index2 + 1.
    /// </summary>
    public class VisibleChoiceIndexPair
    {
        private int _index1;
        private int _index2;

        public VisibleChoiceIndexPair(int index1, int index2)
        {
            _index1 = index1;
            _index2 = index2;
        }

        /// <summary>
        /// Every pair of the given number of choices, one per round: (0,1), (0,2) … (1,2) …; fewer
        /// than two choices give an empty list.
        /// </summary>
        public static List<VisibleChoiceIndexPair> GetChoiceIndexPairs(int choiceCount)
        {
            List<VisibleChoiceIndexPair> pairs = new List<VisibleChoiceIndexPair>();
            for (int i = 0; i < choiceCount; i++)
            {
                for (int j = i + 1; j < choiceCount; j++)
                {
                    pairs.Add(new VisibleChoiceIndexPair(i, j));
                }
            }
            return pairs;
        }

        public int Index1
        {
            get { return _index1; }
        }

        public int Index2
        {
            get { return _index2; }
        }
    }
}
