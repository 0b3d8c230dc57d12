/*
 * Carries a DbType plus optional size, precision and scale for a parameter or return value, and
 * copies them onto a DbParameter through Apply. Each optional value has a flag raised by its
 * property setter, so Apply writes only what was explicitly given and leaves the parameter's other
 * settings as they were.
 */
using System;
using System.Data;
using System.Data.Common;

namespace SysLib.DataAccess
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
    public sealed class SqlTypeAttribute : System.Attribute
    {
        private DbType type;
        private int size;
        private byte precision;
        private byte scale;
        /// <summary>
        /// These flags tell an unset value from an explicit zero: Size = 0 still raises issetSize
        /// and is applied.
        /// </summary>
        private bool issetSize;
        private bool issetPrecision;
        private bool issetScale;

        public SqlTypeAttribute(DbType Type)
        {
            this.type = Type;
        }

        /// <summary>
        /// A null parameter is ignored. DbType is always written; precision and scale also need the
        /// parameter to be an IDbDataParameter.
        /// </summary>
        public void Apply(System.Data.Common.DbParameter p)
        {
            if (p == null)
                return;
            p.DbType = this.type;
            if (this.issetSize)
                p.Size = this.size;
            if (this.issetPrecision && p is System.Data.IDbDataParameter)
                ((System.Data.IDbDataParameter)p).Precision = this.precision;
            if (this.issetScale && p is System.Data.IDbDataParameter)
                ((System.Data.IDbDataParameter)p).Scale = this.scale;
        }

        public int Size
        {
            get { return this.size; }
            // Setting marks the value as given, so [SqlType(DbType.String, Size = 50)] makes Apply
            // set p.Size to 50.
            set
            {
                this.size = value;
                this.issetSize = true;
            }
        }

        public byte Precision
        {
            get { return this.precision; }
            set
            {
                this.precision = value;
                this.issetPrecision = true;
            }
        }

        public byte Scale
        {
            get { return this.scale; }
            set
            {
                this.scale = value;
                this.issetScale = true;
            }
        }

        public DbType Type
        {
            get { return this.type; }
        }

        public bool IsSetSize
        {
            get { return this.issetSize; }
        }

        public bool IsSetPrecision
        {
            get { return this.issetPrecision; }
        }

        public bool IsSetScale
        {
            get { return this.issetScale; }
        }
    }
}
