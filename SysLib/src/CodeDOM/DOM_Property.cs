/*
 * Models a property for code generation, holding a name, custom attribute strings, data type,
 * category, description, access scope, modifier, a generate mode that starts as ReadWrite, and an
 * owned list of indexer parameters. Its attributes steer XML serialization and the property grid.
 * NETPropertyCollection stores these objects, ignores null on add and remove, and offers typed
 * index and array access.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
namespace SysLib.CodeDOM
{
    [Serializable(), TypeConverter(typeof(NETPropertyConverter))]
    public class NETProperty : BaseDOM
    {
        MemberModifier _modifier;
        string _name= "";
        /// <summary>
        /// Starts as an empty array, so Attributes is non-null after the parameterless constructor;
        /// the other constructor replaces it with whatever array it is given, null included.
        /// </summary>
        string[] _attrs = new string[] { };
        string _category = "";
        string _description = "";
        string _dataType = "";
        MemberAccess _scope = MemberAccess.Public;
        NETPropertyMode _propertyMode = NETPropertyMode.ReadWrite;
        /// <summary>
        /// Created once and exposed read-only; callers add indexer parameters to it in place.
        /// </summary>
        NETParameterCollection _indexers = new NETParameterCollection();
        public NETProperty(){}
        public NETProperty(string name, string[] attrs
            , string dataType
            , MemberAccess scope
            , MemberModifier modifier
            , NETPropertyMode propertyMode
            , string description
            , string category
            , NETParameter[] indexerParameters)
		{
			_name		= name;
			// The array reference is stored as passed, so later changes the caller makes to its
			// elements show through Attributes.
			_attrs		=attrs;
			_dataType	= dataType;
			_description= description;
			_category	=category;
			_scope		= scope;
			_modifier	= modifier;
			_propertyMode=propertyMode;
			// Null or empty indexer arrays leave the collection empty; the collection object
			// itself is never replaced.
			if(indexerParameters!=null && indexerParameters.Length > 0)
			{
				_indexers.AddRange(indexerParameters);
			}
		}
		~NETProperty(){}
		
		[Description("Get/Set Type Name"),XmlAttribute,Category("Generals")]
		public string Name
		{ get { return _name; } set { _name = value; } }
		
		/// <summary>
		/// XmlArray writes the strings as child elements inside a wrapping element, unlike the
		/// scalar members, which are written as attributes.
		/// </summary>
		[Description("Get/Set Custom Attributes"),XmlArray,Category("Generals")]
		public string[] Attributes
		{ get { return _attrs; } set { _attrs = value; } }

        [XmlAttribute, Description("Get/Set Description"), Category("Generals")]
		public string Description
		{ get { return _description; }  set{ _description = value; }}
        
		[Description("Get/Set Category") , Category("Generals")]
		[XmlAttribute]
		public string Category
		{ get { return _category; } set { _category = value; }}
		
		[Description("Get/Set DataType in case that member is Method DataType is Return Type"),XmlAttribute,Category("Generals")]
		public string DataType
		{ get { return _dataType; } set { _dataType = value; } }

		[Category("Scope and Modifier") , XmlAttribute,Description("Get/Set Member Access Scope")]
		public MemberAccess Scope
		{ get { return _scope; } set { _scope = value; } }

		[XmlAttribute,Category("Scope and Modifier"),Description("Get/Set Member Modifier")]
		public MemberModifier Modifier
		{ get { return _modifier;} set { _modifier=value; } }
            
		[XmlAttribute,Category("Property Options"),Description("Get/Set Property Generate mode")]
		public NETPropertyMode PropertyMode
		{
			get { return _propertyMode; }
			set
			{
				_propertyMode = value; 
			}

		}

		/// <summary>
		/// Content visibility has a designer serialize the parameters inside the collection, since
		/// the property itself has no setter.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Category("Property Options"),Description("Get/Set Property's Indexer parameters")]
		public NETParameterCollection IndexerParameters
		{ get { return _indexers; } }

    }
    public class NETPropertyCollection:BaseDOMCollection
    {
        public NETPropertyCollection(){}
        ~NETPropertyCollection(){}

        public int Add(NETProperty value)
        {
            // Returns -1 for null without adding; otherwise returns the index the list assigns.
            if(value==null){return -1;}
            return List.Add( value );
        }
        public void AddRange(NETProperty[] values)
        {
            if(values==null){ return; }
            foreach(NETProperty i in values)
            {
                Add(i);
            }
        }
        public void Remove(NETProperty value)
        {
            if(value==null){return;}
            List.Remove( value );
        }
        public NETProperty this[int index]
        {
            get
            {
                return (NETProperty)List[index];
            }
        }
        public NETProperty[] ToArray()
        {
            // The typed overload yields a NETProperty array, so the cast holds; an empty
            // collection gives an empty array.
            return (NETProperty[])InnerList.ToArray(typeof(NETProperty));
        }
    }
}
