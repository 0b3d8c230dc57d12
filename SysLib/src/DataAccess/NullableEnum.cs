using System;

namespace SysLib.DataAccess
{
    /// <summary>
    /// Provides methods for converting to/from nullable enums and nullable structs.
    /// </summary>
    /// <remarks>
    /// This class provides methods to convert a nullable enum <typeparamref name="T"/> to and from
    /// a nullable primitive struct.
    /// </remarks>
    public static class NullableEnum<T> where T : struct
    {
        /// <summary>
        /// Converts a nullable struct value to a nullable enum.
        /// </summary>
        /// <param name="value">The underlying value to convert</param>
        /// <returns>The corresponding nullable enum, if not null, or null when a null value is supplied.</returns>
        public static Nullable<T> From<V>(V? value) where V : struct
        {
            // C# constraints cannot require an enum, so T is checked at run time; these checks
            // come before the null test, so they throw even for null.
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T must be enum type", "T");

            if (!typeof(V).IsPrimitive)
                throw new ArgumentException("V must be primitive type", "value");

            if (!value.HasValue)
                return null;

            // Undefined values are not rejected: From<int>(99) returns (T)99 even if no member has
            // that value.
            return (T)Enum.ToObject(typeof(T), value.Value);
        }

        /// <summary>
        /// Converts a nullable enum value to a nullable struct.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The corresponding nullable struct, if not null, or null when a null value is supplied.</returns>
        public static Nullable<V> To<V>(Nullable<T> value) where V : struct
        {
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T must be enum type", "value");

            if (!typeof(V).IsPrimitive)
                throw new ArgumentException("V must be primitive type", "V");

            if (!value.HasValue)
                return null;

            // Converts the enum's numeric value; a value that does not fit V throws
            // OverflowException, e.g. 300 to byte.
            return (V)Convert.ChangeType(value.Value, typeof(V));
        }
    }
}
