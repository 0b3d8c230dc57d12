using System;
using System.IO;

namespace SysLib.IO
{
    /// <summary>
    /// A BinaryReader over a byte array written by <see cref="SerializationWriter"/>.
    /// </summary>
    public class SerializationReader : BinaryReader
    {
        /// <summary>
        /// Initializes a new reader over the given bytes.
        /// </summary>
        public SerializationReader(byte[] data)
            : base(new MemoryStream(data ?? new byte[0]))
        {
        }

        /// <summary>
        /// Reads an object array written by <see cref="SerializationWriter.Write(object[])"/>;
        /// each element comes back with the type it was written with. A length of -1 gives null.
        /// </summary>
        public object[] ReadObjectArray()
        {
            int count = this.ReadInt32();
            if (count < 0)
            {
                return null;
            }
            object[] values = new object[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = this.ReadObject();
            }
            return values;
        }

        private object ReadObject()
        {
            SerializationWriter.ObjectTypeCode code = (SerializationWriter.ObjectTypeCode)this.ReadByte();
            switch (code)
            {
                case SerializationWriter.ObjectTypeCode.Null: return null;
                case SerializationWriter.ObjectTypeCode.Boolean: return this.ReadBoolean();
                case SerializationWriter.ObjectTypeCode.Byte: return this.ReadByte();
                case SerializationWriter.ObjectTypeCode.SByte: return this.ReadSByte();
                case SerializationWriter.ObjectTypeCode.Char: return this.ReadChar();
                case SerializationWriter.ObjectTypeCode.Int16: return this.ReadInt16();
                case SerializationWriter.ObjectTypeCode.UInt16: return this.ReadUInt16();
                case SerializationWriter.ObjectTypeCode.Int32: return this.ReadInt32();
                case SerializationWriter.ObjectTypeCode.UInt32: return this.ReadUInt32();
                case SerializationWriter.ObjectTypeCode.Int64: return this.ReadInt64();
                case SerializationWriter.ObjectTypeCode.UInt64: return this.ReadUInt64();
                case SerializationWriter.ObjectTypeCode.Single: return this.ReadSingle();
                case SerializationWriter.ObjectTypeCode.Double: return this.ReadDouble();
                case SerializationWriter.ObjectTypeCode.Decimal: return this.ReadDecimal();
                case SerializationWriter.ObjectTypeCode.String: return this.ReadString();
                case SerializationWriter.ObjectTypeCode.DateTime: return DateTime.FromBinary(this.ReadInt64());
                case SerializationWriter.ObjectTypeCode.TimeSpan: return TimeSpan.FromTicks(this.ReadInt64());
            }
            throw new InvalidDataException("Unknown object type code " + (byte)code + " in serialized data.");
        }
    }
}
