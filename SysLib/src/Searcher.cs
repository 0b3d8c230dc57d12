/*
 * Builds query-by-example predicates and resets objects to their default state, both by reflection
 * over every instance property of T. Match takes a sample object and compares each property with
 * the one on a freshly created default instance. Only the properties that differ become criteria
 * for the returned predicate. Reset copies every default property value onto the given object.
 * Both entry points create a throwaway Searcher and share one property list, cached per type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SysLib
{
    public class Searcher<T> where T:new()
    {
        /// <summary>
        /// Each closed Searcher&lt;T&gt; has its own static field, so this dictionary only ever
        /// holds the entry for typeof(T).
        /// </summary>
        private static Dictionary<Type, PropertyInfo[]> _caches = new Dictionary<Type, PropertyInfo[]>();
        private Searcher()
        {
        
        }
        private PropertyInfo[] GetProperties()
        {
            Type type = typeof(T);
            
            if (!_caches.ContainsKey(type))
            {
                PropertyInfo[] _prop = type.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

                _caches.Add(type, _prop);
            }

            return _caches[type];
          
        }

        private Predicate<T> GetCriteria(T obj)
        {
            Type type = typeof(T);
          
            PropertyInfo[] properties = GetProperties();
            Dictionary<string, object> _matchs = new Dictionary<string, object>();

            // If no default instance comes back, no criteria are collected and the predicate
            // accepts every item.
            object DefObj = SysLib.Reflection.DynamicAccess.Create(type);

            if (DefObj != null && properties != null && properties.Length > 0)
            {
                foreach (PropertyInfo _prop in properties)
                {
                    object value = SysLib.Reflection.DynamicAccess.Get(obj, _prop.Name);
                    object defvalue = SysLib.Reflection.DynamicAccess.Get(DefObj, _prop.Name);

                    // A property that is null on both the sample and the default never becomes a
                    // criterion.
                    if (value != null || defvalue != null)
                    {
                        if (value != null && value.Equals(defvalue))
                        {

                            continue;
                        }
 
                        // A sample null against a non-null default is still recorded, but with a
                        // null value, which the check below ignores.
                        _matchs.Add(_prop.Name, value);
                    }
                }
            }

            return new Predicate<T>(
                 delegate(T item)
                 {
                     foreach (PropertyInfo _prop in properties)
                     {
                          if (_matchs.ContainsKey(_prop.Name))
                          {
                              object _value = _matchs[_prop.Name];
                              object value = SysLib.Reflection.DynamicAccess.Get(item, _prop.Name);

                              // A criterion only rejects when both values are non-null. For a
                              // sample with Name "Bob" and default Age, an item with Name "Ann"
                              // fails, while items with Name "Bob" or a null Name pass at any Age.
                              if (value != null && _value != null)
                              {
                                  if (!_value.Equals(value))
                                  {
                                      return false;
                                  }
                              }
                          }
                     }
                     return true;
                 }
                 );

        }

        private void RestoreDefaultValues(T obj)
        {
            Type type = typeof(T);

            PropertyInfo[] properties = GetProperties();
            Dictionary<string, object> _matchs = new Dictionary<string, object>();

            object DefObj = SysLib.Reflection.DynamicAccess.Create(type);

            if (obj != null && properties != null && properties.Length > 0)
            {
                foreach (PropertyInfo _prop in properties)
                {
                    object defvalue = SysLib.Reflection.DynamicAccess.Get(DefObj, _prop.Name);
                    // Every property, public or not, is overwritten with the value read from a new
                    // default instance.
                    SysLib.Reflection.DynamicAccess.Set(obj, _prop.Name, defvalue);
                }
            }
        }

        public static Predicate<T> Match(T obj)
        {
            // A null sample yields a null predicate, not one that accepts everything.
            if (obj == null)
            { return null; }
            Searcher<T> searcher = new Searcher<T>();
            return searcher.GetCriteria(obj);
        }

        public static void  Reset(T obj)
        {
            if (obj == null)
            { return; }
            Searcher<T> searcher = new Searcher<T>();
            searcher.RestoreDefaultValues(obj);
        }
    }
}
