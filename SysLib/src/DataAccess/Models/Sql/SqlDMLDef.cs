using System;
using System.ComponentModel;

namespace SysLib.DataAccess.Models.Sql
{
    /// <summary>
    /// This class is base class for all SQL DML handled by framework.
    /// </summary>
    [Serializable]
    public abstract class SqlDMLDef
    {
        /// <summary>
        /// Starts empty, so a table name that was never set reads as an empty string.
        /// </summary>
        private String _tableName = String.Empty;

        /// <summary>
        /// Initialize an instance.
        /// </summary>
        public SqlDMLDef()
        {
        }

        /// <summary>
        /// Perform destructor of the instance.
        /// </summary>
        ~SqlDMLDef()
        {
        }

        /// <summary>
        /// Written to XML as an attribute of the element, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [Description("Get/Set Table's Name that used in DML statement.")]
        [Category("DML")]
        public String TableName
        {
            get { return this._tableName; }
            set
            {
                // The value is stored as given, so null and untrimmed names are kept unchanged.
                if(this._tableName != value)
                {
                    this._tableName = value;
                }
            }
        }

    }

    [Serializable]
    public class SqlDML
    {
		public SqlDML()
        {
        }

        /// <summary>
        /// Destructor of the instance.
        /// </summary>
        ~SqlDML()
        {
        }



    }
}
