using System;
using System.Xml.Serialization;

namespace SysLib.Xml
{
    /// <summary>
    /// One key and its value in an XmlSettingCollection.
    /// </summary>
    [Serializable]
    public class XmlSetting
    {
        public XmlSetting()
        {
            Key = string.Empty;
            Value = string.Empty;
        }

        public XmlSetting(string key, string value)
        {
            Key = key;
            Value = value;
        }

        [XmlAttribute]
        public string Key { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
    }
}
