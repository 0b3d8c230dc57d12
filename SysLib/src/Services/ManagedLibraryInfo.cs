/*
 * Describes a managed assembly file together with the unmanaged libraries and managed references
 * it needs, and loads or frees that whole tree as one unit. LoadLibrary loads each unmanaged
 * library first, then each reference, and references load their own children the same way. It
 * passes its own relative path down to every child, and only then reads its own assembly into
 * memory and loads it into the current application domain. Loaded turns true only when all three
 * stages succeed. Resolve then answers assembly-resolve requests from this node and its reference
 * tree, and FreeLibrary or Dispose undoes the load, references before unmanaged libraries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.IO;

namespace SysLib.Services
{
    [Serializable]
    public sealed class ManagedLibraryInfo : IDisposable
    {
        #region Constructor & Destructor

        /// <summary>
        /// Runs Dispose from the finalizer, which frees the tree only if it is still loaded, then
        /// drops the assembly and both lists.
        /// </summary>
        ~ManagedLibraryInfo()
        {
            Dispose();            
            _currentAssembly = null;
            _references = null;
            _libraries = null;
        }
        #endregion

        #region Fields

        /// <summary>
        /// Set only by LoadLibrary and FreeLibrary; true means the libraries, the references and
        /// the own assembly all loaded.
        /// </summary>
        bool _loaded = false;
        /// <summary>
        /// Holds the assembly only after LoadCurrentAssembly accepted it; it is null before a load,
        /// after a failure and after FreeLibrary.
        /// </summary>
        Assembly _currentAssembly = null;
        string _relativePath = string.Empty;
        string _fileName = string.Empty;
        /// <summary>
        /// Defaults to true, so FullLibraryFileName joins RelativePath and FileName unless
        /// UsedRelativePath is turned off.
        /// </summary>
        bool _isRelativePath = true;
        /// <summary>
        /// LoadLibrary and the release methods read these lists through copies taken under a lock
        /// on the list itself, so each list is also its own lock object.
        /// </summary>
        List<ManagedLibraryInfo> _references = new List<ManagedLibraryInfo>();
        List<UnmanagedLibraryInfo> _libraries = new List<UnmanagedLibraryInfo>();

        #endregion

        #region Properties

        /// <summary>
        /// Not serialized; a parent node writes its own value here just before loading each child.
        /// Null becomes empty and other values are trimmed.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        internal string RelativePath
        {
            get { return _relativePath; }
            set
            {
                if (_relativePath != value)
                {
                    if (value != null)
                    {
                        _relativePath = value.Trim();
                    }
                    else
                    {
                        _relativePath = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Example: with RelativePath "plugins" and FileName "a.dll" this gives "plugins\a.dll" on
        /// Windows. With an empty RelativePath or UsedRelativePath false it is just FileName.
        /// Path.Combine returns FileName alone when FileName is rooted.
        /// </summary>
        internal string FullLibraryFileName
        {
            get
            {
                if (_isRelativePath)
                {
                    if (_relativePath != string.Empty)
                    {
                        string fileName = Path.Combine(this._relativePath, this._fileName);
                        return fileName;
                    }
                    else
                    {
                        return _fileName;
                    }
                }
                return _fileName;
            }
        }

        /// <summary>
        /// Gives the symbols file next to the library with the same base name, so "plugins\a.dll"
        /// gives "plugins\a.pdb". It is empty when the library file does not exist. The .pdb file
        /// itself is not checked here; LoadCurrentAssembly checks it.
        /// </summary>
        internal string FullDebugInfoFileName
        {
            get
            {
                if (FullLibraryFileName == string.Empty || !File.Exists(FullLibraryFileName))
                {
                    return string.Empty;
                }
                string path = Path.GetDirectoryName(FullLibraryFileName);
                string fileName = Path.GetFileNameWithoutExtension(FullLibraryFileName);
                return Path.Combine(path,fileName + ".pdb");
            }
        }

        #endregion

        #region Methods
        

        /// <summary>
        /// Returns this node's assembly when the requested full name matches it exactly. Otherwise
        /// it searches the references depth-first in list order and returns the first match, or
        /// null. It only sees assemblies already loaded, so nodes that are not loaded match
        /// nothing.
        /// </summary>
        internal Assembly Resolve(ResolveEventArgs args)
        {
            Assembly assembly = _currentAssembly;
            if (assembly != null)
            {
                if (args.Name == assembly.FullName)
                {
                    return this._currentAssembly;
                }
            }
            foreach (ManagedLibraryInfo lib in this._references)
            {
                assembly = lib.Resolve(args);
                if (assembly != null)
                {
                    return assembly;
                }
            }
            return null;
        }
        internal Assembly CurrentAssembly
        {
            get { return _currentAssembly; }
        }
        /// <summary>
        /// Two infos count as equal when their FileName strings have the same hash code, so the
        /// comparison is case-sensitive and ignores the path settings. The IndexOf calls in
        /// AddReference rely on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is ManagedLibraryInfo))
            {
                return false;
            }
            ManagedLibraryInfo lib = obj as ManagedLibraryInfo;
            return this.GetHashCode() == lib.GetHashCode();
        }

        /// <summary>
        /// Depends on FileName, so renaming an info already held in a list changes how later
        /// lookups match it.
        /// </summary>
        public override int GetHashCode()
        {
            return this._fileName.GetHashCode();
        }

        /// <summary>
        /// Loads this node's own assembly and returns whether it was accepted. File and load errors
        /// are reported and treated as failure rather than thrown.
        /// </summary>
        private  bool LoadCurrentAssembly()
        {
            if (Loaded)
            {
                return true;
            }
            bool ret = false;
            _currentAssembly = null;
            Assembly assembly=null;
            byte[] assemblyBytes = null;
            byte[] debugInfoBytes = null;

            string file = FullLibraryFileName;
            // A missing file is logged as info, not reported as an exception, and fails the load.
            if (file == string.Empty || !File.Exists(file))
            {
                DebugManager.Instance.Info("Assembly File not found : " + file, GetType(), MethodInfo.GetCurrentMethod());
                return ret;
            }
            try
            {
                // The whole file is read into memory, and the assembly is loaded from these bytes
                // rather than from the path.
                assemblyBytes = File.ReadAllBytes(file);
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report("Read file error : " + file, ex, ExceptionMode.Ignore, GetType(), MethodInfo.GetCurrentMethod());
                assemblyBytes = null;
            }
            string debugInfoFile = this.FullDebugInfoFileName;
            // The symbols file is read only when the library bytes were read. If reading it fails,
            // the error is reported and the assembly is loaded without symbols.
            if (assemblyBytes != null && assemblyBytes.Length > 0)
            {
                if (debugInfoFile!= string.Empty && File.Exists(debugInfoFile))
                {
                    try
                    {
                        debugInfoBytes = File.ReadAllBytes(debugInfoFile);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Instance.Report("Read file error : " + debugInfoFile, ex, ExceptionMode.Ignore, GetType(), MethodInfo.GetCurrentMethod());
                        debugInfoBytes = null;
                    }
                }
            }
            AppDomain domain = AppDomain.CurrentDomain;
            if (assemblyBytes != null && assemblyBytes.Length > 0)
            {
                if (debugInfoBytes != null && debugInfoBytes.Length > 0)
                {
                    try
                    {
                        assembly = domain.Load(assemblyBytes, debugInfoBytes);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Instance.Report("Load assembly with debug information error : " + file, ex, ExceptionMode.Ignore, GetType(), MethodInfo.GetCurrentMethod());
                        assembly = null;
                    }
                }
                else
                {
                    try
                    {
                        assembly = domain.Load(assemblyBytes);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Instance.Report("Load assembly error : " + file, ex, ExceptionMode.Ignore, GetType(), MethodInfo.GetCurrentMethod());
                        assembly = null;
                    }
                }
            }
            if (assembly != null)
            {
                try
                {
                    // An assembly counts as loaded only if GetTypes succeeds and returns at least
                    // one type, so an assembly with no types also fails. GetTypes throws when a
                    // type cannot be loaded, for example because a dependency is missing; that is
                    // reported and fails the load.
                    Type[] types = assembly.GetTypes();
                    ret = types != null ? types.Length > 0 : false;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Instance.Report("Get Types in assembly error : " + file, ex, ExceptionMode.Ignore, GetType(), MethodInfo.GetCurrentMethod());
                    ret = false;
                }
                if (ret)
                {
                    _currentAssembly = assembly;
                }
            }
            return ret;
        }

        private void ReleaseLibraries()
        {
            // Takes a snapshot under the lock, then disposes outside it, so disposal never runs
            // while the lock is held. One failing dispose does not stop the others. The libraries
            // stay registered, so a later LoadLibrary loads them again.
            UnmanagedLibraryInfo[] temp = null;
            if (_libraries != null)
            {
                lock (_libraries)
                {
                    temp = _libraries.ToArray();
                }
            }
            if (temp != null && temp.Length > 0)
            {
                foreach (UnmanagedLibraryInfo item in temp)
                {
                    try
                    {
                        item.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void ReleaseReferences()
        {
            ManagedLibraryInfo[] temp = null;
            if (_references != null)
            {
                lock (_references)
                {
                    temp = _references.ToArray();
                }
            }
            if (temp != null && temp.Length > 0)
            {
                foreach (ManagedLibraryInfo item in temp)
                {
                    try
                    {
                        item.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public void Dispose()
        {
            this.FreeLibrary();
        }

        /// <summary>
        /// Loads the unmanaged libraries, then the references, then the own assembly, and stops at
        /// the first failure. Calling it when already loaded does nothing. A failed call can be
        /// repeated, and children that already loaded are skipped because only those with Loaded
        /// false are loaded.
        /// </summary>
        public void LoadLibrary()
        {
            if (Loaded)
            {
                return;
            }
            bool needClear = false;
            UnmanagedLibraryInfo[] libs = null;
            // Iterates a copy taken under the list's lock, so child loading does not run while the
            // lock is held.
            if (this._libraries != null)
            {
                lock (this._libraries)
                {
                    libs = this._libraries.ToArray();
                }
            }
            if (libs != null)
            {
                if (libs.Length > 0)
                {
                    foreach (UnmanagedLibraryInfo lib in libs)
                    {
                        if (!lib.Loaded)
                        {
                            // Each child takes this node's relative path, overwriting its own, so
                            // every child in the tree gets the same relative path as its parent.
                            lib.RelativePath = RelativePath;
                            lib.LoadLibrary();
                            // needClear keeps only the latest result, and the break stops a later
                            // success from overwriting a failure.
                            needClear = !lib.Loaded;
                            if (needClear)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (needClear)
            {
                // A failed unmanaged library releases the whole library list, which stays
                // registered for a later call.
                ReleaseLibraries();
                _currentAssembly = null;
                // The load failed, so Loaded stays false.
                _loaded = !needClear;
                return;
            }
            ManagedLibraryInfo[] cs = null;
            if (this._references != null)
            {
                lock (this._references)
                {
                    cs = this._references.ToArray();
                }
            }
            if (cs != null)
            {
                if (cs.Length > 0)
                {
                    foreach (ManagedLibraryInfo lib in cs)
                    {
                        if (!lib.Loaded)
                        {
                            lib.RelativePath = RelativePath;
                            lib.LoadLibrary();
                            needClear = !lib.Loaded;
                            if (needClear)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (needClear)
            {
                // Releases the unmanaged library list only when an unmanaged library fails, and
                // the reference list only when a reference fails. Libraries that loaded before a
                // failing reference stay loaded.
                ReleaseReferences();
                _currentAssembly = null;
                // As with the unmanaged libraries, Loaded stays false after the failure.
                _loaded = !needClear;
                return;
            }
            // Reached only when every library and reference is loaded; Loaded then follows the
            // result of loading the own assembly.
            needClear = !LoadCurrentAssembly();
            _loaded = !needClear;
        }

        /// <summary>
        /// Does nothing unless Loaded is true, so after a failed LoadLibrary the children that did
        /// load stay loaded until they are freed themselves.
        /// </summary>
        public void FreeLibrary()
        {
            if (!Loaded)
            {
                return;
            }
            try
            {
                // Frees references before unmanaged libraries, the reverse of the load order. Any
                // exception is swallowed, and the finally block still clears the assembly and the
                // Loaded flag.
                this.ReleaseReferences();
                this.ReleaseLibraries();
            }
            catch
            {
            }
            finally
            {
                GarbageCollector.FreeGC(this);
                _currentAssembly = null;
                _loaded = false;
            }
        }
        #endregion

        #region Properties

        [Browsable(false)]
        [XmlIgnore]
        public bool Loaded
        {
            get { return _loaded; }
        }

        /// <summary>
        /// Adds a reference with the trimmed file name unless one with an equal FileName is already
        /// listed. It returns the listed instance either way, so further settings belong on the
        /// returned object.
        /// </summary>
        public ManagedLibraryInfo AddReference(string fileName)
        {
            ManagedLibraryInfo item = new ManagedLibraryInfo();
            item.FileName = fileName;
            int idx = this._references.IndexOf(item);
            if (idx <= -1)
            {
                this._references.Add(item);
            }
            else
            {
                item = this._references[idx];
            }
            return item;
        }
        /// <summary>
        /// Same add-or-return rule for unmanaged libraries; whether two count as the same depends
        /// on UnmanagedLibraryInfo's own equality.
        /// </summary>
        public UnmanagedLibraryInfo AddLibrary(string fileName)
        {
            UnmanagedLibraryInfo item = new UnmanagedLibraryInfo();
            item.FileName = fileName;
            int idx = this._libraries.IndexOf(item);
            if (idx <= -1)
            {
                this._libraries.Add(item);
            }
            else
            {
                item = this._libraries[idx];
            }
            return item;
        }


        /// <summary>
        /// Serialized as an XML attribute. Null becomes empty and other values are trimmed. It also
        /// decides equality and the hash code.
        /// </summary>
        [XmlAttribute]
        [Description("Gets or sets the dll file's name in relative paths.")]
        [Category("Services")]
        public string FileName
        {
            get { return this._fileName; }
            set
            {
                if (this._fileName != value)
                {
                    if (value != null)
                        this._fileName = value.Trim();
                    else
                        this._fileName = string.Empty;
                }
            }
        }
        /// <summary>
        /// When false, FullLibraryFileName ignores RelativePath and uses FileName as given.
        /// </summary>
        [XmlAttribute]
        [Category("Services")]
        [Description("Gets or sets to uses the relative path or fixed path.")]
        public bool UsedRelativePath
        {
            get { return this._isRelativePath; }
            set 
            {
                if (this._isRelativePath != value)
                {
                    this._isRelativePath = value;
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so entries added here are picked up by the next
        /// LoadLibrary.
        /// </summary>
        public List<UnmanagedLibraryInfo> Libraries
        {
            get { return _libraries; }
        }

        /// <summary>
        /// Also the live list; references added through it are loaded, resolved and freed with this
        /// node.
        /// </summary>
        public List<ManagedLibraryInfo> References
        {
            get { return _references; }
        }
        #endregion
    }
}
