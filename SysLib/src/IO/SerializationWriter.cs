using System;
using System.IO;

namespace SysLib.IO
{
    /// <summary>
    /// A BinaryWriter over its own memory buffer. Besides the plain BinaryWriter values it writes
    /// object arrays whose elements carry a type code, so <see cref="SerializationReader.ReadObjectArray"/>
    /// gives each element back with its exact type.
    /// </summary>
    public class SerializationWriter : BinaryWriter
    {
        /// <summary>
        /// Type codes written before each object-array element.
        /// </summary>
        internal enum ObjectTypeCode : byte
        {
            Null = 0,
            Boolean,
            Byte,
            SByte,
            Char,
            Int16,
            UInt16,
            Int32,
            UInt32,
            Int64,
            UInt64,
            Single,
            Double,
            Decimal,
            String,
            DateTime,
            TimeSpan,
        }

        /// <summary>
        /// Initializes a new writer on an empty memory buffer.
        /// </summary>
        public SerializationWriter()
            : base(new MemoryStream())
        {
        }

        /// <summary>
        /// Gets everything written so far.
        /// </summary>
        public byte[] ToArray()
        {
            this.Flush();
            return ((MemoryStream)this.BaseStream).ToArray();
        }

        /// <summary>
        /// Writes an object array: its length (-1 for null), then each element as a type code and
        /// its value. Elements must be null, a primitive, decimal, string, DateTime or TimeSpan.
        /// </summary>
        public void Write(object[] values)
        {
            if (values == null)
            {
                base.Write(-1);
                return;
            }
            base.Write(values.Length);
            foreach (object value in values)
            {
                this.WriteObject(value);
            }
        }

        private void WriteObject(object value)
        {
            if (value == null)
            {
                base.Write((byte)ObjectTypeCode.Null);
                return;
            }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: base.Write((byte)ObjectTypeCode.Boolean); base.Write((bool)value); return;
                case TypeCode.Byte: base.Write((byte)ObjectTypeCode.Byte); base.Write((byte)value); return;
                case TypeCode.SByte: base.Write((byte)ObjectTypeCode.SByte); base.Write((sbyte)value); return;
                case TypeCode.Char: base.Write((byte)ObjectTypeCode.Char); base.Write((char)value); return;
                case TypeCode.Int16: base.Write((byte)ObjectTypeCode.Int16); base.Write((short)value); return;
                case TypeCode.UInt16: base.Write((byte)ObjectTypeCode.UInt16); base.Write((ushort)value); return;
                case TypeCode.Int32: base.Write((byte)ObjectTypeCode.Int32); base.Write((int)value); return;
                case TypeCode.UInt32: base.Write((byte)ObjectTypeCode.UInt32); base.Write((uint)value); return;
                case TypeCode.Int64: base.Write((byte)ObjectTypeCode.Int64); base.Write((long)value); return;
                case TypeCode.UInt64: base.Write((byte)ObjectTypeCode.UInt64); base.Write((ulong)value); return;
                case TypeCode.Single: base.Write((byte)ObjectTypeCode.Single); base.Write((float)value); return;
                case TypeCode.Double: base.Write((byte)ObjectTypeCode.Double); base.Write((double)value); return;
                case TypeCode.Decimal: base.Write((byte)ObjectTypeCode.Decimal); base.Write((decimal)value); return;
                case TypeCode.String: base.Write((byte)ObjectTypeCode.String); base.Write((string)value); return;
                case TypeCode.DateTime: base.Write((byte)ObjectTypeCode.DateTime); base.Write(((DateTime)value).ToBinary()); return;
            }
            if (value is TimeSpan)
            {
                base.Write((byte)ObjectTypeCode.TimeSpan);
                base.Write(((TimeSpan)value).Ticks);
                return;
            }
            throw new NotSupportedException("SerializationWriter cannot write a value of type " + value.GetType().FullName + ".");
        }
    }
}
