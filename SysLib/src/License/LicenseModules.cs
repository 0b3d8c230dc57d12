/*
 * Holds the LicenseModule instances that share one signature, at most one for each
 * Version/SubVersion pair, and chooses among them. Register drops modules that carry another
 * signature or a pair already present. The lookups build on GetModules(version), which copies the
 * matching modules under the lock. The GetModule overloads then pick either an exact pair, the
 * highest SubVersion of a version, or the highest SubVersion of the highest Version.
 */
using System;
using System.Collections.Generic;

namespace SysLib.License
{
    class LicenseModules
    {
        /// <summary>
        /// Set only by the constructor; Register compares each module's Signature with it.
        /// </summary>
        private string _signature = string.Empty;
        /// <summary>
        /// Private, so every group is created with a signature.
        /// </summary>
        private LicenseModules()
        {
        }
        public LicenseModules(string signature)
            : this()
        {
            _signature = signature;
        }

        ~LicenseModules()
        {
            Clear();
            _modules = null;
        }
        
        /// <summary>
        /// Keeps registration order, which the indexer and ToArray expose.
        /// </summary>
        List<LicenseModule> _modules = new List<LicenseModule>();

        public void Clear()
        {
            if (_modules != null)
            {
                lock (this)
                {
                    _modules.Clear();
                }
            }
        }
        /// <summary>
        /// Example: with pair (1,0) present, another (1,0) is ignored and (1,2) is added. The
        /// lookup and the add take the lock separately.
        /// </summary>
        public void Register(LicenseModule value)
        {
            if (value == null || value.Signature != Signature)
            {
                return;
            }
            LicenseModule foundValue = GetModule(value.Version, value.SubVersion);
            if (foundValue == null)
            {
                lock (this)
                {
                    _modules.Add(value);
                }
            }
        }

        /// <summary>
        /// Returns a new array, empty rather than null when no module has that version.
        /// </summary>
        public LicenseModule[] GetModules(int version)
        {
            LicenseModule[] values = null;
            List<LicenseModule> foundValues = new List<LicenseModule>();
            lock (this)
            {
                if (_modules != null)
                {
                    foreach (LicenseModule value in _modules)
                    {
                        if (value.Version == version)
                        {
                            foundValues.Add(value);
                        }
                    }
                }
                values = foundValues.ToArray();
                if (foundValues != null)
                {
                    foundValues.Clear();
                }
                foundValues = null;
            }
            return values;
        }

        public LicenseModule GetModule(int version, int subVersion)
        {
            LicenseModule foundItem = null;
            LicenseModule[] modules = GetModules(version);
            if (modules != null && modules.Length > 0)
            {
                foreach (LicenseModule module in modules)
                {
                    if (module.SubVersion == subVersion)
                    {
                        foundItem = module;
                        break;
                    }
                }
            }
            return foundItem;
        }

        /// <summary>
        /// Example: subversions 0, 3 and 2 for version 1 give the module with 3. Starting from -1
        /// means a SubVersion below 0 is never chosen, and ties keep the earliest registered
        /// module.
        /// </summary>
        public LicenseModule GetModule(int version)
        {
            int maxSubVersion = -1;
            LicenseModule value = null;
            LicenseModule[] modules = GetModules(version);
            if (modules != null && modules.Length > 0)
            {
                //获取最大量的SubVersion
                foreach (LicenseModule module in modules)
                {
                    if (module.SubVersion > maxSubVersion)
                    {
                        maxSubVersion = module.SubVersion;
                        value = module;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Example: versions 1, 2 and 2 give maxVersion 2, then the highest SubVersion among the
        /// version-2 modules. When the group is empty, or every Version is below 0, maxVersion
        /// stays -1 and the result is null.
        /// </summary>
        public LicenseModule GetModule()
        {
            LicenseModule foundItem = null;

            int maxVersion = -1;
            if (_modules != null)
            {
                lock (this)
                {
                    foreach (LicenseModule item in _modules)
                    {
                        if (item.Version > maxVersion)
                        {
                            maxVersion = item.Version;
                        }
                    }
                }
                foundItem = GetModule(maxVersion);
            }
            return foundItem;
        }

        public LicenseModule[] ToArray()
        {
            LicenseModule[] arraySet = null;
            if (_modules != null)
            {
                lock (this)
                {
                    arraySet = _modules.ToArray();
                }
            }
            return arraySet;
        }

        public string Signature
        {
            get 
            {
                return _signature; 
            }
        }
        public int Count
        {
            get 
            {
                if (_modules == null)
                {
                    return 0;
                }
                return _modules.Count; 
            }
        }
        /// <summary>
        /// Returns null for an out-of-range index instead of throwing.
        /// </summary>
        public LicenseModule this[int index]
        {
            get
            {
                if(_modules == null)
                {
                    return null;
                }
                if(index < 0 || index > this._modules.Count - 1)
                {
                    return null;
                }
                return this._modules[index];
            }
        }
    }
}
