/*
 * Builds a Boyer-Moore searcher for a pattern and, when case is ignored, gives each pattern
 * character's opposite-case form the same shift.
 */
using System;

namespace SysLib.Collections
{
    public class BoyerMooreSearcher : AbstractBoyerMooreSearcher
    {
        #region Constructor(s)

        public BoyerMooreSearcher(string Pattern, Boolean CaseSensitive) : base(Pattern)
        {
            if (!CaseSensitive) {
                // The table is filled in a new object and swapped in afterwards, so the shift
                // table's keys are not changed while they are being looped over.
                AbstractBoyerMooreSearcher.InternalHashTable tempHashTable
                    = new InternalHashTable();

                char qch, ch;

                foreach (char param2 in PatternCharShifts.Keys) {
                    qch = param2;
                    tempHashTable.Add(qch, PatternCharShifts.Get(qch));
                    if (char.IsLower(qch)) {
                        ch = char.ToUpper(qch);
                    } else {
                        ch = char.ToLower(qch);
                    }

                    // For example, the shift stored for 'a' is also stored under 'A'.
                    tempHashTable.Add(ch, PatternCharShifts.Get(qch));
                }

                PatternCharShifts = tempHashTable;
            }
        }
        
        #endregion
    }
}
