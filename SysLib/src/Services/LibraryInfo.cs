/*
 * Holds a library's size and loaded flag and turns them into a byte array and back. GetBytes runs
 * BinaryFormatter, which calls GetObjectData to pack both fields into one "data" byte array.
 * GetInstance deserializes through a binder that admits only LibraryInfo and byte[], and the
 * serialization constructor then unpacks the fields in the same order.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SysLib.IO;

namespace SysLib.Services {
    [Serializable()]
    public class LibraryInfo : ISerializable {

        private uint _size;
        private Boolean _loaded;

        private LibraryInfo() {
        }
        public LibraryInfo(uint size, Boolean isLoad) {
            this._size = size;
            this._loaded = isLoad;
        }
        public LibraryInfo(SerializationInfo info, StreamingContext ctxt) {
            //Get the values from info and assign them to the appropriate properties
            SerializationReader Rdr = new SerializationReader((byte[])info.GetValue("data", typeof(byte[])));
            // The size is read before the flag to match the write order in GetObjectData, so
            // changing either side alone misreads the data.
            this._size = Rdr.ReadUInt32();
            this._loaded = Rdr.ReadBoolean();
        }
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            SerializationWriter Wrtr = new SerializationWriter();
            // This order (size, then flag) is the layout the serialization constructor expects.
            Wrtr.Write(this._size);
            Wrtr.Write(this._loaded);
            //the actual assignment occurs here.
            info.AddValue("data", Wrtr.ToArray());
        }

        public uint Size {
            get { 
                return this._size;
            }
        }
        public Boolean IsLoaded {
            get {
                return this._loaded;
            }
        }

        #region Fncs

        /// <summary>
        /// LibaryInfo instance to byte[]
        /// </summary>
        public static byte[] GetBytes(LibraryInfo instance) {

            MemoryStream memStrm= new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(memStrm, instance);
            // The stream is rewound because Serialize leaves the position at the end, and
            // ReadBytes would otherwise return nothing.
            memStrm.Position = 0;
            BinaryReader br = new BinaryReader(memStrm);
            byte[] binaryData = br.ReadBytes((int)memStrm.Length);
            br.Close();
            memStrm.Dispose();
            br = null; memStrm = null;
            return binaryData;

        }

        /// <summary>
        /// byte[] to LibraryInfo instance
        /// </summary>
        public static LibraryInfo GetInstance(byte[] buffer) {

            LibraryInfo instance = null;
            // A null or empty buffer gives back null instead of throwing.
            if (buffer == null || buffer.Length <= 0) {
                return instance;
            }
            MemoryStream memStrm = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(memStrm);
            bw.Write(buffer, 0, buffer.Length);

            bw.Flush();
            // The stream is rewound after the write so that Deserialize starts at the first byte.
            memStrm.Position = 0;
            BinaryFormatter bf1 = new BinaryFormatter();
            bf1.Binder = new LibraryInfoBinder();
            instance = (LibraryInfo)bf1.Deserialize(memStrm);
            bw.Close();
            memStrm.Dispose();
            bw = null;memStrm = null;
            return instance;

        }

        private sealed class LibraryInfoBinder : SerializationBinder {
            public override Type BindToType(string assemblyName, string typeName) {
                // Only the type name is compared, and assemblyName is not checked.
                if (typeName == typeof(LibraryInfo).FullName) {
                    return typeof(LibraryInfo);
                }
                if (typeName == typeof(byte[]).FullName) {
                    return typeof(byte[]);
                }
                // Any other type name in the stream stops deserialization with this exception.
                throw new SerializationException("Unexpected type in LibraryInfo data: " + typeName);
            }
        }
        #endregion
    }
}
