/*
 * Loads a Windows native library into the process and releases it again, using kernel32
 * LoadLibrary and FreeLibrary. The library is described by a file name, an optional relative
 * folder and a flag that chooses between them. The handle field is the only load state.
 * LoadLibrary and FreeLibrary each return early when the handle already matches, so repeated calls
 * do nothing. Dispose and the finalizer both route to FreeLibrary. Failures are logged through
 * DebugManager or ExceptionManager and leave the handle at zero instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web.Security;
using System.Xml;
using System.Xml.Serialization;
using SysLib.DataAccess.Models;
using SysLib.DataAccess.Models.Sql;




namespace SysLib.Services
{
    [System.Serializable]
    public sealed class  UnmanagedLibraryInfo : IDisposable
    {
        private String _relativePath = String.Empty;
        private String _fileName = String.Empty;
        private Boolean _isRelativePath = true;
        /// <summary>
        /// Zero means not loaded, and Loaded reads only this value.
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;

        public UnmanagedLibraryInfo()
        {
        }

        ~UnmanagedLibraryInfo()
        {
            // Frees the module if Dispose was never called; a second FreeLibrary call returns
            // early because the handle is already zero.
            this.Dispose();
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [Browsable(false)]
        internal String RelativePath
        {
            get { return this._relativePath; }
            set
            {
                if(this._relativePath != value)
                {
                    // Null becomes empty and other values are trimmed, so FullLibraryFileName's
                    // empty check covers both cases.
                    if(value != null)
                    {
                        this._relativePath = value.Trim();
                    }
                    else
                    {
                        this._relativePath = String.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// With UsedRelativePath true, RelativePath "lib" and FileName "a.dll" combine to
        /// lib\a.dll. If the flag is false or the folder is empty, FileName alone is used, and
        /// File.Exists resolves a relative name against the current directory.
        /// </summary>
        internal String FullLibraryFileName
        {
            get
            {
                if(this._isRelativePath)
                {
                    if(this._relativePath != String.Empty)
                    {
                        return Path.Combine(this._relativePath, this._fileName);
                    }
                    else
                    {
                        return this._fileName;
                    }
                }
                else
                {
                    return this._fileName;
                }
            }
        }


        public override bool Equals(Object obj)
        {
            if(obj == null || !(obj is UnmanagedLibraryInfo))
            {
                return false;
            }

            UnmanagedLibraryInfo uliInfo = obj as UnmanagedLibraryInfo;
            // Two infos count as equal when their FileName strings give the same hash code;
            // RelativePath and UsedRelativePath are not compared.
            return this.GetHashCode() == uliInfo.GetHashCode();
        }

        public override int GetHashCode()
        {
            return this._fileName.GetHashCode();
        }

        public void Dispose()
        {
            this.FreeLibrary();
        }

        public void LoadLibrary()
        {
            if(this.Loaded)
            {
                return;
            }

            String strFullFile = this.FullLibraryFileName;
            // An empty or missing file is logged at info level and the handle stays zero, so
            // Loaded remains false.
            if(strFullFile == String.Empty || !File.Exists(strFullFile))
            {
                DebugManager.Instance.Info("Library not found : " + strFullFile, this.GetType(), MethodInfo.GetCurrentMethod());
                return;
            }
            try
            {
                // Win32 LoadLibrary returns zero on failure rather than throwing, which also
                // leaves Loaded false.
                this._handle = NativeMethods.LoadLibrary(strFullFile);
            }
            catch(Exception ex)
            {
                ExceptionManager.Instance.Report("Cannot load library : " + strFullFile, ex, ExceptionMode.Ignore, this.GetType(), MethodInfo.GetCurrentMethod());
                this._handle = IntPtr.Zero;
            }
        }

        public void FreeLibrary()
        {
            if(!this.Loaded)
            {
                return;
            }
            
            String strFullFile = this.FullLibraryFileName;
            try
            {
                // The Boolean result of the native call is ignored.
                NativeMethods.FreeLibrary(this.Handle);
            }
            catch(Exception ex)
            {
                ExceptionManager.Instance.Report("Free library error : " + strFullFile, ex, ExceptionMode.Ignore, this.GetType(), MethodInfo.GetCurrentMethod());
            }
            finally
            {
                // The handle is cleared even when the native call throws, so later calls see the
                // library as unloaded.
                this._handle = IntPtr.Zero;
            }
        }


        /// <summary>
        /// These are P/Invoke entry points into kernel32 and are used only by LoadLibrary and
        /// FreeLibrary above.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
            public static extern IntPtr LoadLibrary(String dllToLoad);

            [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
            public static extern bool FreeLibrary(IntPtr hModule);
        }

        [Browsable(false)]
        [XmlIgnore]
        public IntPtr Handle
        {
            get { return this._handle; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Boolean Loaded
        {
            get
            {
                return this._handle != IntPtr.Zero;
            }
        }

        [XmlAttribute]
        [Description("Gets or sets the dll file's name in relative paths.")]
        [Category("Services")]
        public String FileName
        {
            get { return this._fileName; }
            set
            {
                if(this._fileName != value)
                {
                    if(value != null)
                    {
                        // Trimmed here too, and equality and hashing use this trimmed value.
                        this._fileName = value.Trim();
                    }
                    else
                    {
                        this._fileName = String.Empty;
                    }
                }
            }
        }

        [XmlAttribute]
        [Description("Gets or sets to uses the relative path or fixed path.")]
        [Category("Services")]
        public Boolean UsedRelativePath
        {
            get { return this._isRelativePath; }
            set
            {
                if(this._isRelativePath != value)
                {
                    this._isRelativePath = value;
                }
            }
        }

    }
}
