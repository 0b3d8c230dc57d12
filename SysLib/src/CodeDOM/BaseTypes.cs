/*
 * Declares empty abstract roots for the code-model objects and their collections. The collection
 * root inherits its list storage and change hooks from CollectionBase.
 */
using System.Xml.Serialization;
using System.Collections;

using System.Windows.Forms;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Design.Serialization;
using System.Xml.XPath;

namespace SysLib.CodeDOM
{
    #region BaseDOMs
    public abstract class BaseDOM
    {
        protected BaseDOM()
        {
        }
    }

    public abstract class BaseDOMCollection : System.Collections.CollectionBase
    {
        protected BaseDOMCollection()
        {
        }
    }
    #endregion
}
