using System;

namespace SysLib.License
{
    /// <summary>
    /// Names a licence module class: the code stored in the licence data file for it, the
    /// signature features verify it by, and its version. LicenseModuleManager finds module types
    /// by this attribute, and LicenseModule copies its values when constructed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class LicenseModuleInfoAttribute : Attribute
    {
        private uint _code;
        private string _signature;
        private int _version;
        private int _subVersion;

        public LicenseModuleInfoAttribute(uint code, string signature, int version, int subVersion)
        {
            _code = code;
            _signature = signature;
            _version = version;
            _subVersion = subVersion;
        }

        /// <summary>
        /// Gets the module code.
        /// </summary>
        public uint Code
        {
            get { return _code; }
        }

        /// <summary>
        /// Gets the module signature.
        /// </summary>
        public string Signature
        {
            get { return _signature; }
        }

        /// <summary>
        /// Gets the module version.
        /// </summary>
        public int Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Gets the module sub version.
        /// </summary>
        public int SubVersion
        {
            get { return _subVersion; }
        }
    }
}
