/*
 * Offers two separate ways to get a Type from its full name. FindType scans every assembly loaded
 * in the current application domain on each call, while the indexer only reads a dictionary filled
 * by Add. FindType never adds its results to that dictionary, so callers who want caching must
 * call Add themselves. A single instance is created lazily and reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using SysLib.Reflection;


namespace SysLib.Utils
{
    class NETTypeCache
    {
        static NETTypeCache()
        {
        }
        private NETTypeCache()
        {
        }
        private Dictionary<string, Type> _hash = new Dictionary<string, Type>();
        private static NETTypeCache _instance;
        public static NETTypeCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(NETTypeCache))
                    {
                        _instance = new NETTypeCache();
                    }
                }
                return _instance;
            }
        }

        public Type FindType(string typeName)
        {
            bool isArray;
            if (typeName.Length <= 0) return null;
            // "[]" anywhere in the name turns on array matching.
            if (typeName.IndexOf("[]") == -1)
            {
                isArray = false;
            }
            else
            {
                isArray = true;
            }

            Assembly[] asmlist = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly iAsm in asmlist)
            {
                Type[] list = iAsm.GetTypes();
                if (list == null || list.Length <= 0) continue;

                foreach (Type item in list)
                {
                    // An exact full-name match is tested first for each type, in assembly load
                    // order; for "System.Int32[]" the scan reaches System.Int32 and returns its
                    // one-dimensional array type.
                    if (typeName == item.FullName) return item;
                    // The first loaded type whose full name followed by "[]" starts typeName wins,
                    // and its array type is returned from the type itself, whatever its assembly.
                    if (isArray && typeName.StartsWith(item.FullName + "[]"))
                    {
                        return item.MakeArrayType();
                    }
                }
            }
            // Returns null when no loaded type matches, including names of types whose assemblies
            // are not loaded yet.
            return null;
        }

        public bool Contains(string typeName)
        {
            return _hash.ContainsKey(typeName);
        }
        public void Add(Type type)
        {
            // Keys by FullName, so a second type with the same full name from another assembly is
            // ignored and the first one stays.
            if (!_hash.ContainsKey(type.FullName))
            {
                _hash.Add(type.FullName, type);
            }
        }

        public Type this[string typeName]
        {
            get
            {
                // Unknown names return null instead of throwing.
                if (!_hash.ContainsKey(typeName)) return null;
                return _hash[typeName];
            }
        }
    }
}
