/*
 * Defines an abstract base whose subclasses turn a NETCodeProject into generated source code,
 * returned as one string.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;


namespace SysLib.CodeDOM
{
    /// <summary>
    /// 产生器
    /// </summary>
    public abstract class NETCodeGenerator
    {
        protected NETCodeGenerator()
        {
        }

        /// <summary>
        /// 产生代码
        /// </summary>
        public abstract String Generate(NETCodeProject value);
    }
}
