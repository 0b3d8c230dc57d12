/*
 * Keeps license settings as a list of key/value entries. Each LicenseDataValue writes itself as
 * its key string followed by a one-element object array, and reads itself back in the same layout.
 * LicenseDataModule looks keys up through Find, which ignores case. SetValue updates the entry it
 * finds or appends a new one. The read paths GetValue, Get<T> and both indexers append an entry
 * holding the default value when the key is missing, so reading an unknown key also creates it.
 * List lookups and appends in Find, SetValue and GetKeyNames lock on the module instance.
 */
using System;
using System.Collections.Generic;

using SysLib.IO;

namespace SysLib.License
{
    public class LicenseDataValue : SerializeObject
    {
        /// <summary>
        /// Null means no value; OnSerialized writes null as the "__NULL_VALUE_" marker string.
        /// </summary>
        private object _value = null;

        /// <summary>
        /// Set only by the key constructor or by OnDeserialized; LicenseDataModule.Find compares it
        /// ignoring case.
        /// </summary>
        private string _key = string.Empty;
        public LicenseDataValue()
        {
        }

        public LicenseDataValue(string key)
            : this()
        {
            _key = key;
        }

        /// <summary>
        /// With key "Days" and value 30 this gives "Days = 30"; with a null value it gives "Days =
        /// null".
        /// </summary>
        public override string ToString()
        {
            if (_value != null)
            {
                return string.Format("{0} = {1}", _key, _value);
            }
            else
            {
                return string.Format("{0} = null", _key);
            }
        }

        /// <summary>
        /// The write order, key first and then the one-element array, must match the read order in
        /// OnDeserialized.
        /// </summary>
        protected override void OnSerialized(SerializationWriter writer)
        {
            if (writer == null)
            {
                return;
            }
            //Key
            ((System.IO.BinaryWriter)writer).Write(Key);
            //Value
            if (Value != null)
            {
                writer.Write(new object[] { Value });
            }
            else
            {
                // Null is written as the marker so that the array still has one element. A real
                // string value equal to the marker also comes back as null.
                writer.Write(new object[] { "__NULL_VALUE_" });
            }
        }

        protected override void OnDeserialized(SerializationReader reader)
        {
            if (reader == null)
            {
                return;
            }
            // Reads in the order OnSerialized wrote: the key, then the object array.
            _key = reader.ReadString();
            // Reset first, so that a null or empty array leaves the value null instead of keeping
            // the previous one.
            _value = null;
            object[] values = reader.ReadObjectArray();
            if (values != null && values.Length > 0)
            {
                // Only the first element is used. For example, {"__NULL_VALUE_"} gives null and
                // {42} gives the boxed 42.
                if (values[0] is string && "__NULL_VALUE_" == (string)values[0])
                {
                    _value = null;
                }
                else
                {
                    _value = values[0];
                }
            }
        }

        public string Key
        {
            get { return _key; }
        }
        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                // On object the != operator compares references, so a newly boxed equal value is
                // still assigned; in effect the setter always stores the new value.
                if (_value != value)
                {
                    _value = value;
                }
            }
        }
    }

    public class LicenseDataModule
    {
        public LicenseDataModule()
        {
        }

        /// <summary>
        /// The finalizer empties the list and drops it; the null checks in Count, Find, ToArray and
        /// GetKeyNames cover that state.
        /// </summary>
        ~LicenseDataModule()
        {
            Clear();
            _values = null;
        }

        /// <summary>
        /// 使用binary数据来存储值
        /// </summary>
        private List<LicenseDataValue> _values = new List<LicenseDataValue>();

        /// <summary>
        /// Updates the first entry whose key matches ignoring case, otherwise appends a new one.
        /// The lookup and the append each take the lock separately.
        /// </summary>
        protected internal void SetValue(string key, object value)
        {
            LicenseDataValue item = Find(key);
            if (item == null)
            {
                lock (this)
                {
                    item = new LicenseDataValue(key);
                    item.Value = value;
                    _values.Add(item);
                }
            }
            else
            {
                item.Value = value;
            }
        }

        protected internal object GetValue(string key)
        {
            return GetValue(key, null);
        }
        
        /// <summary>
        /// A missing key is stored with defaultValue, so later calls return that stored value
        /// whatever default they pass. Example: on an empty module GetValue("Days", 30) adds
        /// Days=30 and returns 30; a later GetValue("Days", 7) returns 30.
        /// </summary>
        protected internal object GetValue(string key,object defaultValue)
        {
            LicenseDataValue item =  Find(key);
            if (item == null)
            {
                item = new LicenseDataValue(key);
                item.Value = defaultValue; 
                _values.Add(item);
            }
            return item.Value;
        }

        public void Clear()
        {
            if (_values != null)
            {
                _values.Clear();
            }
        }

        #region 数据操作
        public int Count
        {
            get
            {
                if (_values == null)
                {
                    return 0;
                }
                return _values.Count;
            }
        }

        /// <summary>
        /// Compares both sides lowercased, skips null entries and returns the first match or null.
        /// A null key throws NullReferenceException as soon as it is compared with a non-null
        /// entry.
        /// </summary>
        public LicenseDataValue Find(string key)
        {
            LicenseDataValue value = null;
            if (_values != null)
            {
                lock (this)
                {
                    value = _values.Find(delegate(LicenseDataValue o)
                    {
                        if (o == null)
                        {
                            return false;
                        }
                        return o.Key.ToLower() == key.ToLower();
                    });
                }
            }
            return value;
        }

        /// <summary>
        /// Returns a copy of the entries; the result is null only after the finalizer has dropped
        /// the list.
        /// </summary>
        public LicenseDataValue[] ToArray()
        {
            if (_values == null)
            {
                return null;
            }
            return _values.ToArray();
        }

        public void Set<T>(string key, T value)
        {
            SetValue(key, value);
        }

        /// <summary>
        /// The stored value is unboxed straight to T. Example: after Set("Days", 30),
        /// Get&lt;long&gt;("Days") throws InvalidCastException. A stored null read as a value type
        /// throws NullReferenceException.
        /// </summary>
        public T Get<T>(string key)
        {
            return (T)GetValue(key,default(T));
        }

        /// <summary>
        /// Requires the exact runtime type, not an assignable one. Example: with Days stored as int
        /// 30, Get&lt;long&gt;("Days", 5L) returns 5L. A missing key is still added with
        /// defaultValue.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            object obj = GetValue(key,defaultValue);
            if (obj != null && obj.GetType() == typeof(T))
            {
                return (T)obj;
            }
            return defaultValue;
        }

        /// <summary>
        /// Adds a null-valued entry when the key is missing, then looks the key up again so that
        /// the returned object is the one held in the list.
        /// </summary>
        public LicenseDataValue this[string key]
        {
            get
            {
                LicenseDataValue rs = Find(key);
                if (rs == null)
                {
                    SetValue(key, null);
                }
                return Find(key);
            }
        }

        /// <summary>
        /// Same as the single-key indexer, except that a missing key is added with defaultValue
        /// instead of null.
        /// </summary>
        public LicenseDataValue this[string key,object defaultValue]
        {
            get
            {
                LicenseDataValue rs = Find(key);
                if (rs == null)
                {
                    SetValue(key, defaultValue);
                }
                return Find(key);
            }
        }

        /// <summary>
        /// Returns keys in list order, with duplicates dropped by an exact, case-sensitive
        /// comparison; the result is null only when the list has been dropped.
        /// </summary>
        public string[] GetKeyNames()
        {
            string[] keys = null;
            if (_values != null)
            {
                lock (this)
                {
                    List<string> names = new List<string>();
                    foreach (LicenseDataValue value in _values)
                    {
                        if (value == null)
                        {
                            continue;
                        }
                        if (!names.Contains(value.Key))
                        {
                            names.Add(value.Key);
                        }
                    }
                    keys = names.ToArray();
                    if (names != null)
                    {
                        names.Clear();
                    }
                    names = null;
                }
            }
            return keys;
        }
        #endregion
    }
}
