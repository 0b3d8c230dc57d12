/*
 * Models a method for code generation as a serializable object holding a name, return type, access
 * scope, modifier, description, body text and an owned parameter list, with attributes that steer
 * XML serialization and the property grid. NETMethodCollection stores these objects, ignores null
 * on add and remove, and gives typed index and array access.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace SysLib.CodeDOM
{
    [Serializable(),TypeConverter(typeof(NETMethodConverter))]
    public class NETMethod : BaseDOM
    {
        /// <summary>
        /// Not initialized, so it holds the enum's default value until set, while scope below
        /// starts as Public.
        /// </summary>
        MemberModifier _modifier;
        string _name		= "";
		string _description	= "";
		string _dataType	= "";
		MemberAccess _scope = MemberAccess.Public;
        /// <summary>
        /// Created here and exposed only through a getter, so callers fill this list in place
        /// rather than replacing it.
        /// </summary>
        NETParameterCollection _parameters	= new NETParameterCollection();
        string _source = string.Empty;
		public NETMethod(){}
        public NETMethod(string name, string returnType
            , MemberAccess scope, MemberModifier modifier
            , string description, NETParameter[] parameters)
		{
			_name		= name;
			_dataType	= returnType;
			_description= description;
			_scope		= scope;
			_modifier	= modifier;
			// A null or empty array leaves the list empty instead of failing; otherwise items are
			// added in array order.
			if(parameters!=null && parameters.Length > 0)
			{
				_parameters.AddRange(parameters);
			}
		}
		~NETMethod(){}
		
		[XmlAttribute,Category("Generals"),Description("Get/Set Type Name")]
		public string Name
		{ get { return _name; } set { _name = value; } }
		
		[Description("Get/Set Description") , XmlAttribute , Category("Generals")]
		public string Description
		{ get { return _description; }  set{ _description = value; }}

        [Category("Generals"),Description("Get/Set Return Type of Method") , XmlAttribute]
		public string ReturnType
		{ get { return _dataType; } set { _dataType = value; } }

		[Category("Scope and Modifier") , XmlAttribute,Description("Get/Set Member Access Scope")]
		public MemberAccess Scope
		{ get { return _scope; } set { _scope = value; } }

		[XmlAttribute,Category("Scope and Modifier"),Description("Get/Set Member Modifier")]
		public MemberModifier Modifier
		{ get { return _modifier;} set { _modifier=value; } }

        /// <summary>
        /// Marked as an XML attribute, so the body text is written as an attribute value rather
        /// than as an element.
        /// </summary>
        [Category("Scope and Modifier") , XmlAttribute, Description("Get/Set Method Body")]
        public string Body
        { get { return _source; } set { _source = value; } }

        /// <summary>
        /// Content visibility makes a designer serialize the parameters held in the list rather
        /// than the list reference, which suits this getter-only property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Generals"), Description("Access Methods Parameters")]
        public NETParameterCollection Parameters { get { return _parameters; }}
    }
    public class NETMethodCollection:BaseDOMCollection
    {
        public NETMethodCollection(){}
        ~NETMethodCollection(){}

        public int Add(NETMethod value)
        {
            // Null is rejected with -1 instead of an index; any other value returns the position
            // the list reports.
            if(value==null){return -1;}
            return List.Add( value );
        }
        public void AddRange(NETMethod[] values)
        {
            if(values==null){ return; }
            foreach(NETMethod i in values)
            {
                Add(i);
            }
        }
        public void Remove(NETMethod value)
        {
            if(value==null){return;}
            List.Remove( value );
        }
        public NETMethod this[int index]
        {
            get
            {
                return (NETMethod)List[index];
            }
        }
        public NETMethod[] ToArray()
        {
            return (NETMethod[])InnerList.ToArray(typeof(NETMethod));
        }
    }
}
