/*
 * Finds license modules by reflection and groups them by signature. LoadLicenseModules scans each
 * class in each loaded assembly. Classes carrying LicenseModuleInfoAttribute are mapped by their
 * Code into _attrs, which Create then uses to instantiate a type by code. Concrete LicenseModule
 * subclasses are instantiated and registered into the LicenseModules group for their Signature.
 * Query methods read from those groups, and GetModule/GetModules pick each group's highest Version
 * and SubVersion. Clear empties the groups but leaves _attrs filled, so Create keeps working after
 * a Clear.
 */
using System;
using System.Collections.Generic;

using System.Reflection;

namespace SysLib.License
{
    class LicenseModuleManager
    {
        /// <summary>
        /// Maps an attribute Code to the first class found with it. Only LoadLicenseModules fills
        /// it, and Clear does not touch it.
        /// </summary>
        private Dictionary<uint, Type> _attrs = new Dictionary<uint, Type>();

        /// <summary>
        /// One LicenseModules group per signature; both Register overloads check Find first, so
        /// each signature gets a single group.
        /// </summary>
        private List<LicenseModules> _modules = new List<LicenseModules>();

        #region Construct
        public LicenseModuleManager()
        {
        }

        ~LicenseModuleManager()
        {
            Clear();
            _modules = null;
        }
        #endregion

        /// <summary>
        /// Matches the signature exactly and case-sensitively. An empty signature returns null at
        /// once; a null signature only matches groups whose Signature is null.
        /// </summary>
        protected internal LicenseModules Find(string signature)
        {
            LicenseModules foundModules = null;
            if (_modules == null || string.Empty == signature)
            {
                return foundModules;
            }
            lock (this)
            {
                foundModules = _modules.Find(delegate(LicenseModules value)
                {
                    if (value == null)
                    {
                        return false;
                    }
                    return value.Signature == signature;
                });
            }
            return foundModules;
        }
        /// <summary>
        /// Creates an empty group when the signature is new. Such a group later yields a null
        /// module from GetModule.
        /// </summary>
        protected internal void Register(string signature)
        {
            if (_modules == null || string.Empty == signature)
            {
                return;
            }
            LicenseModules foundModules = Find(signature);
            if (foundModules == null)
            {
                lock (this)
                {
                    foundModules = new LicenseModules(signature);
                    _modules.Add(foundModules);
                }
            }
        }
        /// <summary>
        /// Makes sure a group exists for the module's signature, then hands the module to it. The
        /// group ignores a module whose Version/SubVersion pair it already holds, so the first one
        /// registered wins.
        /// </summary>
        protected internal void Register(LicenseModule value)
        {
            if (_modules == null || value == null || string.Empty == value.Signature)
            {
                return;
            }
            LicenseModules foundModules = Find(value.Signature);
            if (foundModules == null)
            {
                lock (this)
                {
                    foundModules = new LicenseModules(value.Signature);
                    _modules.Add(foundModules);
                }
            }
            if (foundModules != null)
            {
                foundModules.Register(value);
            }
        }

        /// <summary>
        /// Returns null for an unknown code. Activator.CreateInstance needs a parameterless
        /// constructor, and any exception it throws propagates, unlike in LoadLicenseModules.
        /// </summary>
        protected internal object Create(uint moduleCode)
        {
            Type foundType = null;
            if (_modules == null)
            {
                return null;
            }
            if (_attrs.ContainsKey(moduleCode))
            {
                foundType = _attrs[moduleCode];
            }
            if (foundType != null)
            {
                return Activator.CreateInstance(foundType, new object[] { });
            }
            return null;
        }

        /// <summary>
        /// Must run before Create can return anything. A second run skips codes already mapped, and
        /// creates fresh module instances that the groups reject when their Version/SubVersion
        /// pairs are already present.
        /// </summary>
        public void LoadLicenseModules()
        {
            Assembly[] assemblys = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly ass in assemblys)
            {
                Type[] types = ass.GetTypes();
                foreach (Type type in types)
                {
                    if (type.IsClass)
                    {
                        // Passing true also counts an attribute declared on a base class; only the
                        // first attribute returned is used.
                        object[] reses = type.GetCustomAttributes(typeof(LicenseModuleInfoAttribute), true);
                        if (reses != null && reses.Length > 0 && reses[0] is LicenseModuleInfoAttribute)
                        {
                            LicenseModuleInfoAttribute attr = reses[0] as LicenseModuleInfoAttribute;
                            // The first class seen with a code keeps it; later classes with the
                            // same code are ignored, in assembly enumeration order.
                            if (!_attrs.ContainsKey(attr.Code))
                            {
                                _attrs.Add(attr.Code, type);
                            }
                        }
                    }
                    // This check is independent of the attribute check, so one class can both be
                    // mapped by code and be registered as a module.
                    if (type.IsSubclassOf(typeof(LicenseModule)) && !type.IsAbstract)
                    {
                        //instance
                        object oModule = null;
                        // A failing or missing parameterless constructor is swallowed, and that
                        // type is skipped.
                        try
                        {
                            oModule = Activator.CreateInstance(type, new object[] { });
                        }
                        catch
                        {
                            oModule = null;
                        }
                        if (oModule != null)
                        {
                            LicenseModule module = (LicenseModule)oModule;
                            Register(module);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清除注册授权ACCESS列表
        /// </summary>
        public void Clear()
        {
            if (_modules != null)
            {
                LicenseModules[] items = null;
                // Takes a snapshot and empties the list under the lock, then clears each group
                // outside it.
                lock (this)
                {
                    items = _modules.ToArray();
                    _modules.Clear();
                }
                if (items != null && items.Length > 0)
                {
                    foreach (LicenseModules item in items)
                    {
                            item.Clear();

                    }
                }
            }
        }

        /// <summary>
        /// Flattens every group's modules in group registration order, then within each group in
        /// module registration order.
        /// </summary>
        public LicenseModule[] ToArray()
        {
            LicenseModule[] arraySet = null;
            if (_modules != null)
            {
               lock (this)
               {
                   List<LicenseModule> elements = new List<LicenseModule>();
                 
                   foreach (LicenseModules module in _modules)
                   {
                        elements.AddRange(module.ToArray());
                   }
                   arraySet = elements.ToArray();
               }
            }
            return arraySet;
        }

        /// <summary>
        /// Returns null when no group has that signature, including for an empty signature.
        /// </summary>
        public LicenseModule[] ToArray(string signature)
        {
            LicenseModule[] arraySet = null;
            LicenseModules foundModules = Find(signature);
            if(foundModules != null)
            {
                lock(this)
                {
                    arraySet = foundModules.ToArray();
                }
            }
            return arraySet;
        }
        /// <summary>
        /// Returns null rather than an empty array when there are no groups.
        /// </summary>
        public string[] GetSignatures()
        {
            string[] names = null;
            if (_modules != null && _modules.Count > 0)
            {
                List<string> sigNames = new List<string>();
                lock (this)
                {
                    foreach (LicenseModules module in _modules)
                    {
                        if (!sigNames.Contains(module.Signature))
                        {
                            sigNames.Add(module.Signature);
                        }
                    }
                }
                names = sigNames.ToArray();
                if (sigNames != null)
                {
                    sigNames.Clear();
                }
                sigNames = null;
            }
            return names;
        }

        /// <summary>
        /// Returns one entry per group: the module with the highest Version, and within that the
        /// highest SubVersion. A group created by Register(string) with no modules adds a null
        /// element.
        /// </summary>
        public LicenseModule[] GetModules()
        {
            LicenseModule[] modules = null;
            if (_modules != null)
            {
                lock (this)
                {
                    List<LicenseModule> value = new List<LicenseModule>();
                    foreach (LicenseModules modes in _modules)
                    {
                        value.Add(modes.GetModule());
                    }
                    modules = value.ToArray();
                }
            }
            return modules;
        }

        /// <summary>
        /// Returns the first group's latest module by the same rule as GetModules, or null when no
        /// group has that signature.
        /// </summary>
        public LicenseModule GetModule(string signature)
        {
            LicenseModule module = null;
            if (_modules != null)
            {
                lock (this)
                {
                    foreach (LicenseModules items in _modules)
                    {
                        if (items.Signature == signature)
                        {
                            module = items.GetModule();
                            break;
                        }
                    }
                }
            }
            return module;
        }
    }
}
