namespace SysLib.License
{
    /**********************************************************************************************************************/
    #region Using Directives
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using SysLib;
    using SysLib.IO;
    using SysLib.IO.Binary;
    using SysLib.Security;
    #endregion

    /**********************************************************************************************************************/
    /// <summary>
    /// Implements license definition file format.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class LicenseDefinitionFileFormat : LicenseFileFormat
    {
        /******************************************************************************************************************/
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LicenseDefinitionFileFormat class.
        /// </summary>
        public LicenseDefinitionFileFormat()
        {
        }
        /// <summary>
        /// Released all resources used by this LicenseDefinitionFileFormat.
        /// </summary>
        ~LicenseDefinitionFileFormat()
        {
        }
        #endregion

        #region Fields & Property
        /// <summary>
        /// Returns null when the format is not attached to a LicenseDefinitionFile. Reading then
        /// fails at ModuleDefs.Clear, so the format must be attached first.
        /// </summary>
        internal List<LicenseModuleDefinition> ModuleDefs
        {
            get
            {
                if (this.LicenseFile == null ||
                    (!(this.LicenseFile is LicenseDefinitionFile)))
                {
                    return null;
                }
                return (this.LicenseFile as LicenseDefinitionFile).ModuleDefs;
            }
        }
        #endregion

        /******************************************************************************************************************/
        #region License Definition Formatter
        /// <summary>
        /// Writes header to the specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool WriteHeader(BinaryFileAccess fileAccess)
        {
            bool ret = null != this.HeaderFormat && null != fileAccess;
            if (ret)
            {
                // Uses the same fixed 1024-byte, zero-padded header block as the data file format.
                // ReadHeader must read the same size.
                byte[] buf = new byte[1024];
                byte[] temp = this.HeaderFormat.GetBuffer();
                BitwiseOps.FillByteArray(buf, 0);
                for (int i = 0; i < temp.Length; i++)
                {
                    buf[i] = temp[i];
                }
                bool err = false;
                fileAccess.Write(buf, out err);
            }
            return ret;
        }
        /// <summary>
        /// Writes all definitions into a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool WriteDefinitionList(BinaryFileAccess fileAccess)
        {
            bool ret = null != fileAccess;
            if (ret)
            {
                bool err = false;
                // A null or empty list is written as count 0, so the reader adds nothing.
                if (ModuleDefs == null || ModuleDefs.Count <= 0)
                {
                    fileAccess.Write(0, out err);
                }
                else
                {
                    fileAccess.Write(ModuleDefs.Count, out err);
                    foreach (LicenseModuleDefinition module in ModuleDefs)
                    {
                        this.WriteModuleDef(fileAccess, module);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Writes a specific moduleinto a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        /// <param name="moduleDef">Gets a specific module definition to write.</param>
        private bool WriteModuleDef(BinaryFileAccess fileAccess, LicenseModuleDefinition moduleDef)
        {
            // Record layout: a uint length, then a masked payload of four (int length, string)
            // pairs in this order: Signature, Key, Value, TypeName.
            bool ret = false;
            if (fileAccess == null || moduleDef == null)
            {
                return ret;
            }
            BinaryBufferAccess bufAccess = new BinaryBufferAccess();
            bufAccess.Open();
            // All four fields must be non-null because .Length is taken on each. The int written
            // is the string's character count.
            bufAccess.Write(moduleDef.Signature.Length, out ret);
            bufAccess.Write(moduleDef.Signature, out ret);
            bufAccess.Write(moduleDef.Key.Length, out ret);
            bufAccess.Write(moduleDef.Key, out ret);
            bufAccess.Write(moduleDef.Value.Length, out ret);
            bufAccess.Write(moduleDef.Value, out ret);
            bufAccess.Write(moduleDef.TypeName.Length, out ret);
            bufAccess.Write(moduleDef.TypeName, out ret);
            bufAccess.Position = 0;
            byte[] buffer = bufAccess.ReadBytes(0, (int)bufAccess.Length);
            // The masks come from the header format. For LicenseDefinitionHeaderFormat they are
            // the bytes of CustomerSerialNumber, so that value must match on write and read.
            byte[] masks = this.HeaderFormat.GetMasks();
            buffer = BitwiseOps.Xor(buffer, masks);
            fileAccess.Write((uint)bufAccess.Length, out ret);
            fileAccess.Write(buffer, out ret);
            bufAccess.Close();
            fileAccess.Flush();
            return ret;
        }
        #endregion

        #region License Definition Deformatter
        /// <summary>
        /// Reads header from a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool ReadHeader(BinaryFileAccess fileAccess)
        {
            bool ret = null != this.HeaderFormat && null != fileAccess;
            if (ret)
            {
                bool err = false;
                byte[] buffer = fileAccess.ReadBytes(1024, out err);
                ret = this.HeaderFormat.SetBuffer(buffer);
            }
            return ret;
        }
        /// <summary>
        /// Reads all modules from a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool ReadDefinitionList(BinaryFileAccess fileAccess)
        {
            bool ret = null != fileAccess;
            if (ret)
            {
                lock (this)
                {
                    // Clearing first makes a reload replace the definitions rather than add to
                    // them.
                    this.ModuleDefs.Clear();
                    bool err = false;
                    // The count comes from the file. Zero or a negative value adds no definitions.
                    int modDefCount = fileAccess.Read<int>(out err);
                    LicenseModuleDefinition moduleDef = null;
                    for (int i = 0; i < modDefCount; i++)
                    {
                        moduleDef = this.ReadModuleDef(fileAccess);
                        // A failed record has already been consumed by ReadModuleDef, so the next
                        // record stays aligned.
                        if (moduleDef != null)
                        {
                            this.ModuleDefs.Add(moduleDef);
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads a module from a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private LicenseModuleDefinition ReadModuleDef(BinaryFileAccess fileAccess)
        {
            int errCount = 0;
            bool err = false;
            LicenseModuleDefinition ret = null;
            if (fileAccess == null)
            {
                return ret;
            }
            // Must mirror WriteModuleDef: a uint length, then that many masked bytes.
            uint size = fileAccess.Read<uint>(out err);
            byte[] buffer = fileAccess.ReadBytes((int)size, out err);
            byte[] masks = this.HeaderFormat.GetMasks();
            buffer = BitwiseOps.Xor(buffer, masks);
            BinaryBufferAccess bufAccess = new BinaryBufferAccess();
            bufAccess.Open();
            bufAccess.WriteBytes(0, buffer);
            bufAccess.Position = 0;
            // The length fields are read to keep the order but are not used. The string reads
            // alone give the field contents.
            int signLen = bufAccess.Read<int>(out err);
            if (err) { errCount++; }
            string signature = bufAccess.Read<string>(out err);
            if (err) { errCount++; }
            int keyLen = bufAccess.Read<int>(out err);
            if (err) { errCount++; }
            string key = bufAccess.Read<string>(out err);
            if (err) { errCount++; }
            int valueLen = bufAccess.Read<int>(out err);
            if (err) { errCount++; }
            string value = bufAccess.Read<string>(out err);
            if (err) { errCount++; }
            int typeLen = bufAccess.Read<int>(out err);
            if (err) { errCount++; }
            string typeName = bufAccess.Read<string>(out err);
            if (err) { errCount++; }
            bufAccess.Close();
            bufAccess = null;
            // A read error on any of the eight fields discards the whole definition.
            if (errCount == 0)
            {
                ret = new LicenseModuleDefinition();
                ret.Signature = signature;
                ret.Key = key;
                ret.Value = value;
                ret.TypeName = typeName;
            }
            return ret;
        }
        #endregion

        #region Binary File Format
        /// <summary>
        /// Writes the contents to the specified file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        /// <returns>Returns true if the contents is written successfully, otherwise returns false.</returns>
        protected override bool WriteFile(BinaryFileAccess fileAccess)
        {
            bool ret = null != fileAccess;
            if (ret)
            {
                // Both writing and reading start at offset 0, with the header first.
                fileAccess.Position = 0;
            }
            if (ret)
            {
                ret = this.WriteHeader(fileAccess);
            }
            if (ret)
            {
                ret = this.WriteDefinitionList(fileAccess);
            }
            return ret;
        }
        /// <summary>
        /// Reads the specified file to load the contents into this file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        /// <returns>Returns true if the contents is loaded successfully, otherwise returns false.</returns>
        protected override bool ReadFile(BinaryFileAccess fileAccess)
        {
            bool ret = null != fileAccess;
            if (ret)
            {
                fileAccess.Position = 0;
            }
            if (ret)
            {
                ret = this.ReadHeader(fileAccess);
            }
            if (ret)
            {
                ret = this.ReadDefinitionList(fileAccess);
            }
            return ret;
        }
        #endregion
    }
}
