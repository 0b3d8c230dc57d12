/*
 * Carries the outcome of a compile: an error flag, the built assembly on success, and the
 * collected error text otherwise.
 */
using System.Collections 
;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Reflection ;
namespace SysLib.Components
{
    public class CodeGeneratorOutput
    {
        public bool HasError ;
        public  Assembly OutputAssembly;
        public string Error = "" ;
    }
 

}
