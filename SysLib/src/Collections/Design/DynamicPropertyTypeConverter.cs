/*
 * Supplies type-conversion support for DynamicProperty values: it names that type and the eight
 * property names the base converter works with, and displays an instance by its PropertyName.
 */
using System;
using SysLib.Design;
using System.Globalization;
using System.ComponentModel;

namespace SysLib.Collections.Design {

    public class DynamicPropertyTypeConverter : CoreTypeConverter {

        protected override Type ObjectType {
            get { return typeof(DynamicProperty); }
        }

        protected override string[] Properties {
            get {
                return new string[] { "PropertyName", "PropertyTypeName", "Category", "Description", "DefaultValue", "Attributes", "ConverterTypeName", "EditorTypeName" };
            }
        }

        #region Method

        protected override string ConvertToDisplayString(CultureInfo culture, object value) {
            // A null value or any other type falls back to the base display string.
            if (value != null && value is DynamicProperty) {
                return ((DynamicProperty)value).PropertyName;
            }

            return base.ConvertToDisplayString(culture, value);
        }

        #endregion

    }
}
