/*
 * Base for the XML serializer classes, where each subclass converts between one value type and
 * serializable properties.
 */
namespace SysLib.Xml.Serialization
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using SysLib.Xml.Serialization;

    /// <summary>
    /// base abstract class for serialiser
    /// </summary>
    [Serializable]
    public abstract class Serializer
    {
        protected abstract void InitDefaultValue();
        public abstract void ConvertFrom(object value);
        public abstract object ConvertTo();

        public Serializer()
        {
            // Runs the subclass override before the subclass constructor body.
            this.InitDefaultValue();
        }
    }
}
