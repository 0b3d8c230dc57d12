/*
 * Holds XmlSetting entries in a CollectionBase list with one entry per key, keys compared
 * case-insensitively after trimming; both Add overloads check GetByKey first and report blank or
 * duplicate keys with -1 or null instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Xml;

namespace SysLib.Xml
{
    #region XmlSettingCollection
    [System.ComponentModel.ListBindable(false)]
    public class XmlSettingCollection : System.Collections.CollectionBase
    {
        public XmlSettingCollection() : base()
        {
        }

        ~XmlSettingCollection(){}

        public int Add(XmlSetting value)
        {
            // A key made only of whitespace counts as missing, so it is refused like a null
            // setting.
            if (value == null || value.Key.Trim() == string.Empty)
            {
                return -1;
            }

            // Matching ignores case and outer spaces, so adding " Port " when "port" exists
            // returns -1.
            if (this.GetByKey(value.Key) != null)
            {
                return -1;
            }

            return List.Add(value);
        }

        public XmlSetting Add(string key, string value)
        {
            if (key.Trim() == string.Empty)
            {
                return null;
            }

            if (this.GetByKey(key) != null)
            {
                return null;
            }

            XmlSetting setting = new XmlSetting(key, value);
            int n = List.Add(setting);
            if (n == -1)
            {
                return null;
            }

            return setting;

        }

        public void AddRange(XmlSetting[] values)
        {
            // Rejected settings are skipped silently, so callers cannot tell which entries were
            // added.
            foreach (XmlSetting value in values)
            {
                Add(value);
            }

        }

        public void Remove(XmlSetting value)
        {
            if (value == null)
            {
                return;
            }
            List.Remove(value);
        }

        public XmlSetting this[int index]
        {
            get
            {
                return (XmlSetting)List[index];
            }
        }

        public XmlSetting[] ToArray()
        {
            // Passing the element type gives a typed XmlSetting array instead of object[].
            return (XmlSetting[])InnerList.ToArray(typeof(XmlSetting));
        }

        public XmlSetting GetByKey(string key)
        {
            // The scan holds a lock on this instance and returns the first match in insertion
            // order, or null.
            lock (this)
            {
                foreach (XmlSetting setting in List)
                {
                    if (string.Compare(setting.Key.Trim(), key.Trim(), true) == 0)
                    {
                        return setting;
                    }
                }
                return null;
            }
        }

    }
    #endregion

}
