namespace SysLib.License
{
    /**********************************************************************************************************************/
    #region Using Directives
    using System;
    using System.Text;
    using System.Reflection;
    using System.ComponentModel;
    using System.IO;
    using System.Security.Cryptography;
    using SysLib;
    using SysLib.IO;
    using SysLib.IO.Binary;
    using SysLib.Security;
    #endregion

    /**********************************************************************************************************************/
    /// <summary>
    /// Implements a license data file format
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class LicenseDataFileFormat : LicenseFileFormat
    {
        /******************************************************************************************************************/
        #region License Module Formatter
        /// <summary>
        /// Writes header to the specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool WriteHeader(BinaryFileAccess fileAccess)
        {
            // The header always takes a fixed 1024-byte block, with the header bytes at the front
            // and zeros after them. For example, a 200-byte header is followed by 824 zero bytes.
            // ReadHeader reads back exactly 1024 bytes, so both sizes must change together.
            bool ret = null != this.HeaderFormat && null != fileAccess;
            if (ret)
            {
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
        /// Checks whether the module table can be written into a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool WriteModuleTable(BinaryFileAccess fileAccess)
        {
            // Nothing is written here. The method only checks the same preconditions as the list,
            // so no table sits between the header and the module count. ReadModuleTable must stay
            // in step with it.
            bool ret = null != this.Module && null != fileAccess;
            return ret;
        }
        /// <summary>
        /// Writes all modules into a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool WriteModuleList(BinaryFileAccess fileAccess)
        {
            // After the header the layout is an int module count, followed by that many module
            // records.
            bool ret = null != this.Module && null != fileAccess;
            if (ret)
            {
                LicenseModule[] modules = null;
                lock (this)
                {
                    modules = this.Module.GetModules();
                    bool err = false;
                    if (modules != null)
                    {
                        // A null module list is written as count 0, so the reader's loop runs zero
                        // times.
                        fileAccess.Write(modules.Length, out err);
                    }
                    else
                    {
                        fileAccess.Write(0, out err);
                    }
                    if (modules != null)
                    {
                        foreach (LicenseModule module in modules)
                        {
                            this.WriteModule(fileAccess, module);
                        }
                    }
                    fileAccess.Flush();
                }
            }
            return ret;
        }
        /// <summary>
        /// Writes a specific moduleinto a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        /// <param name="module">Gets a specific module to write.</param>
        private bool WriteModule(BinaryFileAccess fileAccess, LicenseModule module)
        {
            // Module record layout: a uint length, then a masked payload. The payload holds the
            // module Code, an int value count, and each value as an int length followed by its
            // serialized bytes.
            bool ret = false;
            if (fileAccess == null || module == null)
            {
                return false;
            }
            // Serialized runs before Code and DataModule are read, so anything it sets is included
            // in the payload.
            module.Serialized();
            BinaryBufferAccess bufAccess = new BinaryBufferAccess();
            bufAccess.Open();
            bufAccess.Write(module.Code, out ret);
            if (module.DataModule == null)
            {
                // A module without a DataModule is written with value count 0. ReadDataValueList
                // returns early for counts of 0 or less.
                bufAccess.Write(0, out ret);
            }
            else
            {
                bufAccess.Write(module.DataModule.Count, out ret);
            }
            if (module.DataModule != null)
            {
                this.WriteDataValueList(bufAccess, module.DataModule);
            }
            // Rewind so that the whole payload just built is read back for masking.
            bufAccess.Position = 0;
            byte[] buffer = bufAccess.ReadBytes(0, (int)bufAccess.Length);
            // The masks come from the header format, so the header must hold the same values on
            // write and read. ReadModule applies the same XOR with the same masks to recover the
            // payload.
            byte[] masks = this.HeaderFormat.GetMasks();
            buffer = BitwiseOps.Xor(buffer, masks);
            // The reader reads exactly this many bytes for the masked payload that follows.
            fileAccess.Write((uint)bufAccess.Length, out ret);
            fileAccess.Write(buffer, out ret);
            bufAccess.Close();
            bufAccess = null;
            fileAccess.Flush();
            return ret;
        }
        /// <summary>
        /// Writes data value list into a specific buffer access instance.
        /// </summary>
        /// <param name="bufferAccess">Gets buffer access instance to set valueList.</param>
        /// <param name="dataModule">Gets dataModule instance to write value list.</param>
        private void WriteDataValueList(BinaryBufferAccess bufferAccess, LicenseDataModule dataModule)
        {
            if (bufferAccess == null || dataModule == null)
            {
                return;
            }
            bool err = false;
            byte[] flatValue = null;
            BinaryDataFormatter formatter = null;
            MemoryStream stream = null;

            // The values are copied out under the lock, then serialized outside it.
            LicenseDataValue[] values = null;
            lock (this)
            {
                values = dataModule.ToArray();
            }
            foreach (LicenseDataValue value in values)
            {
                stream = new MemoryStream();
                formatter = new BinaryDataFormatter();
                formatter.Serialize(stream, value);
                // The length prefix is the length of the stream's buffer array. The reader reads
                // that many bytes and hands them to the formatter.
                flatValue = stream.GetBuffer();

                bufferAccess.Write(Convert.ToInt32(flatValue.Length), out err);
                bufferAccess.Write(flatValue, out err);

                stream.Close();
                stream = null;
            }
        }
        #endregion

        #region License Module Deformatter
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
                // Reads the fixed 1024-byte header block. If SetBuffer rejects it, ReadFile stops
                // before any module is read.
                byte[] buffer = fileAccess.ReadBytes(1024, out err);
                ret = this.HeaderFormat.SetBuffer(buffer);
            }
            return ret;
        }
        /// <summary>
        /// Checks whether the module table can be read from a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool ReadModuleTable(BinaryFileAccess fileAccess)
        {
            bool ret = null != this.Module && null != fileAccess;
            return ret;
        }
        /// <summary>
        /// Reads all modules from a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private bool ReadModuleList(BinaryFileAccess fileAccess)
        {
            bool ret = null != this.Module && null != fileAccess;
            if (ret)
            {
                lock (this)
                {
                    // Clearing first makes a reload replace the registered modules rather than add
                    // to them.
                    this.Module.Clear();
                    bool err = false;
                    // The count comes from the file. Zero or a negative value registers no
                    // modules.
                    int modCount = fileAccess.Read<int>(out err);
                    LicenseModule module = null;
                    for (int i = 0; i < modCount; i++)
                    {
                        module = this.ReadModule(fileAccess);
                        // ReadModule has already consumed the whole record, even when no module
                        // could be created for its code. A skipped record therefore leaves the
                        // next one correctly aligned.
                        if (module != null)
                        {
                            this.Module.Register(module);
                        }
                    }
                    // Modules are loaded only after every record has been registered.
                    this.Module.LoadLicenseModules();
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads a module from a specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        private LicenseModule ReadModule(BinaryFileAccess fileAccess)
        {
            bool err = false;
            LicenseModule ret = null;
            if (fileAccess == null)
            {
                return ret;
            }
            // Must mirror WriteModule: a uint length, then that many masked bytes.
            uint size = fileAccess.Read<uint>(out err);
            byte[] buffer = fileAccess.ReadBytes((int)size, out err);
            byte[] masks = this.HeaderFormat.GetMasks();
            buffer = BitwiseOps.Xor(buffer, masks);
            BinaryBufferAccess bufAccess = new BinaryBufferAccess();
            bufAccess.Open();
            bufAccess.WriteBytes(0, buffer);
            bufAccess.Position = 0;
            // Must match the write order: the module code first, then the value count.
            uint moduleCode = bufAccess.Read<uint>(out err);
            int valueCount = bufAccess.Read<int>(out err);

            // The module instance is created from its code. A null or non-LicenseModule result
            // makes this method return null.
            object obj = this.Module.Create(moduleCode);
            if (obj != null && obj is LicenseModule)
            {
                ret = (LicenseModule)obj;
                if (ret != null)
                {
                    this.ReadDataValueList(bufAccess, ret, valueCount);
                    // Deserialized runs after all values are set, mirroring Serialized, which runs
                    // before writing.
                    ret.Deserialized();
                }
            }
            bufAccess.Close();
            bufAccess = null;
            return ret;
        }
        /// <summary>
        /// Reads data value list from a specific buffer access instance.
        /// </summary>
        /// <param name="bufferAccess">Gets buffer access instance to read value list.</param>
        /// <param name="module">Gets module instance to set values.</param>
        /// <param name="valueCount">Count of values.</param>
        private void ReadDataValueList(BinaryBufferAccess bufferAccess, LicenseModule module, int valueCount)
        {
            if (bufferAccess == null ||
                module == null ||
                valueCount <= 0)
            {
                return;
            }
            bool err = false;
            int flatValueSize = 0;
            byte[] flatValue = null;
            BinaryDataFormatter formatter = null;
            MemoryStream stream = null;
            for (int i = 0; i < valueCount; i++)
            {
                // Each value is an int length followed by that many serialized bytes, matching
                // WriteDataValueList.
                flatValueSize = bufferAccess.Read<int>(out err);
                flatValue = bufferAccess.ReadBytes(flatValueSize, out err);
                stream = new MemoryStream();
                stream.Write(flatValue, 0, flatValue.Length);
                stream.Position = 0;
                formatter = new BinaryDataFormatter();
                ISerializeObject obj = formatter.Deserialize(stream);
                if (obj != null && obj is LicenseDataValue)
                {
                    LicenseDataValue data = obj as LicenseDataValue;
                    // Values are applied by key. The module created by the manager must have a
                    // DataModule whenever valueCount is above 0.
                    module.DataModule.SetValue(data.Key, data.Value);
                }
                stream.Close();
                stream = null;
            }
        }
        #endregion

        #region License Module Converter
        /// <summary>
        /// Converts license modules those are too old.
        /// </summary>
        private void ConvertModules()
        {
            // For each module from GetModules, every module from ToArray with the same Signature
            // and an older version is passed to Convert. A version is older if its Version is
            // lower, or its Version is equal and its SubVersion is lower. For example, 1.4 against
            // 2.0 converts, while 2.0 against 2.0 and 2.3 against 2.1 do not.
            if (this.Module != null)
            {
                LicenseModule[] oldMods = null;
                LicenseModule[] newMods = null;
                lock (this)
                {
                    oldMods = this.Module.ToArray();
                    newMods = this.Module.GetModules();
                    foreach (LicenseModule newMod in newMods)
                    {
                        if (newMod != null)
                        {
                            foreach (LicenseModule oldMod in oldMods)
                            {
                                if (oldMod != null &&
                                    oldMod.Signature == newMod.Signature)
                                {
                                    bool ret = false;
                                    if (oldMod.Version < newMod.Version)
                                    {
                                        ret = true;
                                    }
                                    else if (oldMod.Version == newMod.Version &&
                                        oldMod.SubVersion < newMod.SubVersion)
                                    {
                                        ret = true;
                                    }
                                    if (ret)
                                    {
                                        newMod.Convert(oldMod);
                                    }
                                }
                            }
                        }
                    }
                }
            }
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
                // Conversion runs before writing, so the file holds the converted modules.
                this.ConvertModules();
            }
            // Writing always starts at offset 0, with the header first.
            fileAccess.Position = 0;
            if (ret)
            {
                ret = this.WriteHeader(fileAccess);
            }
            if (ret)
            {
                ret = this.WriteModuleTable(fileAccess);
            }
            if (ret)
            {
                ret = this.WriteModuleList(fileAccess);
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
                ret = this.ReadHeader(fileAccess);
            }
            if (ret)
            {
                ret = this.ReadModuleTable(fileAccess);
            }
            if (ret)
            {
                ret = this.ReadModuleList(fileAccess);
            }
            if (ret)
            {
                // Conversion runs after loading, so modules read from an older file are carried
                // into the current ones.
                this.ConvertModules();
            }
            return ret;
        }
        #endregion

        #region Property
        /// <summary>
        /// Gets module manager instance.
        /// </summary>
        internal LicenseModuleManager Module
        {
            get
            {
                // Returns null when the format is not attached to a LicenseDataFile. The module
                // readers and writers then return false.
                if (this.LicenseFile == null || 
                    (!(this.LicenseFile is LicenseDataFile)))
                {
                    return null;
                }
                return (this.LicenseFile as LicenseDataFile).Module; 
            }
        }
        #endregion
    }
}
