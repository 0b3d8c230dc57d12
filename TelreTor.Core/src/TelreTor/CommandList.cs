/*
 * Declares two untyped ArrayList fields, Captions and Commands, and has no behavior of its own.
 */
using System.Collections;

namespace TelreTor
{
    public struct CommandList
    {
        public ArrayList Captions;
        public ArrayList Commands;
    }
}
