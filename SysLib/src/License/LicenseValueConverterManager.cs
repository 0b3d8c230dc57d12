/*
 * Turns license value text into typed objects, choosing a converter by a type full-name string. A
 * single lazily created instance registers converters for bool, string, DateTime, TimeSpan, the
 * eight integer types and LicenseMode while it is constructed. Register can then add or replace
 * any entry. Convert looks up the handler and calls it, and an unknown type name yields null. The
 * built-in converters other than the string pass-through catch parse failures and return a fixed
 * fallback value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SysLib.License
{
    public class LicenseValueConverterManager  
    {
        #region singleton
        private static LicenseValueConverterManager _instance = null;
        /// <summary>
        /// The first read creates the instance; its constructor runs InitDefaultHandlers, so the
        /// default converters are in place before Instance returns.
        /// </summary>
        public static LicenseValueConverterManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(LicenseValueConverterManager))
                    {
                        _instance = new LicenseValueConverterManager();
                    }
                }
                return _instance;
            }
        }
        #endregion

        private LicenseValueConverterManager()
        {
            InitDefaultHandlers();
        }

        ~LicenseValueConverterManager()
        {
            if (_converts != null)
            {
                _converts.Clear();
            }
            _converts = null;
        }

        /// <summary>
        /// 保存已经注册信息
        /// </summary>
        private Dictionary<string, LicenseValueConverterHandler> _converts = new Dictionary<string, LicenseValueConverterHandler>();

        /// <summary>
        /// Keys are Type.FullName strings such as "System.Int32", so callers of Convert must pass
        /// that exact form.
        /// </summary>
        private void InitDefaultHandlers()
        {
            Register(typeof(System.Boolean).FullName, new LicenseValueConverterHandler(BoolValueConvertor));
            Register(typeof(System.String).FullName, new LicenseValueConverterHandler(StringValueConvertor));
            Register(typeof(System.DateTime).FullName, new LicenseValueConverterHandler(DateTimeValueConvertor));
            Register(typeof(System.TimeSpan).FullName, new LicenseValueConverterHandler(TimeSpanValueConvertor));
            Register(typeof(System.Byte).FullName, new LicenseValueConverterHandler(ByteValueConvertor));
            Register(typeof(System.SByte).FullName, new LicenseValueConverterHandler(SByteValueConvertor));
            Register(typeof(System.Int16).FullName, new LicenseValueConverterHandler(Int16ValueConvertor));
            Register(typeof(System.UInt16).FullName, new LicenseValueConverterHandler(UInt16ValueConvertor));
            Register(typeof(System.Int32).FullName, new LicenseValueConverterHandler(Int32ValueConvertor));
            Register(typeof(System.UInt32).FullName, new LicenseValueConverterHandler(UInt32ValueConvertor));
            Register(typeof(System.Int64).FullName, new LicenseValueConverterHandler(Int64ValueConvertor));
            Register(typeof(System.UInt64).FullName, new LicenseValueConverterHandler(UInt64ValueConvertor));
            Register(typeof(LicenseMode).FullName, new LicenseValueConverterHandler(LicenseModeValueConvertor));
        }
        #region Default Handlers
        /// <summary>
        /// Convert.ToBoolean returns false for null, and any unparsable text such as "yes" is
        /// caught and also gives false.
        /// </summary>
        private object BoolValueConvertor(string value)
        {
            System.Boolean rs = false;
            try
            {
                rs = System.Convert.ToBoolean(value);
            }
            catch
            {
                rs = false;
            }
            return rs;
        }
        private object StringValueConvertor(string value)
        {
            return value;
        }
        /// <summary>
        /// Parses with the invariant culture; a failure gives DateTime.MinValue, which callers can
        /// test for.
        /// </summary>
        private object DateTimeValueConvertor(string value)
        {
            System.DateTime rs = System.DateTime.MinValue;
            try
            {
                rs = System.DateTime.Parse(value, DateTimeFormatInfo.InvariantInfo);
            }
            catch
            {
                rs = System.DateTime.MinValue;
            }
            return rs;
        }
        /// <summary>
        /// TimeSpan.Parse reads text such as "1.02:03:04" as 1 day, 2 hours, 3 minutes and 4
        /// seconds; a failure gives TimeSpan.MinValue.
        /// </summary>
        private object TimeSpanValueConvertor(string value)
        {
            System.TimeSpan rs = System.TimeSpan.MinValue;
            try
            {
                rs = TimeSpan.Parse(value);
            }
            catch
            {
                rs = System.TimeSpan.MinValue;
            }
            return rs;
        }
        /// <summary>
        /// Out-of-range input such as "300" is caught and gives 0, the same result as "0". The
        /// other unsigned converters behave the same way.
        /// </summary>
        private object ByteValueConvertor(string value)
        {
            System.Byte rs = 0;
            try
            {
                rs = System.Convert.ToByte(value);
            }
            catch
            {
                rs = 0;
            }
            return rs;
        }
        /// <summary>
        /// The signed converters fall back to their type's MinValue rather than 0, so a failed
        /// parse can be told apart from the text "0".
        /// </summary>
        private object SByteValueConvertor(string value)
        {
            System.SByte rs = System.SByte.MinValue;
            try
            {
                rs = System.Convert.ToSByte(value);
            }
            catch
            {
                rs = System.SByte.MinValue;
            }
            return rs;
        }
        private object Int16ValueConvertor(string value)
        {
            System.Int16 rs = System.Int16.MinValue;
            try
            {
                rs = System.Convert.ToInt16(value);
            }
            catch
            {
                rs = System.Int16.MinValue;
            }
            return rs;
        }
        private object UInt16ValueConvertor(string value)
        {
            System.UInt16 rs = 0;
            try
            {
                rs = System.Convert.ToUInt16(value);
            }
            catch
            {
                rs = 0;
            }
            return rs;
        }
        /// <summary>
        /// Example: "42" gives 42, while "abc" or "3000000000" gives Int32.MinValue. A null string
        /// gives 0, because Convert.ToInt32 returns 0 for null without throwing.
        /// </summary>
        private object Int32ValueConvertor(string value)
        {
            System.Int32 rs = System.Int32.MinValue;
            try
            {
                rs = System.Convert.ToInt32(value);
            }
            catch
            {
                rs = System.Int32.MinValue;
            }
            return rs;
        }
        private object UInt32ValueConvertor(string value)
        {
            System.UInt32 rs = 0;
            try
            {
                rs = System.Convert.ToUInt32(value);
            }
            catch
            {
                rs = 0;
            }
            return rs;
        }
        private object Int64ValueConvertor(string value)
        {
            System.Int64 rs = System.Int64.MinValue;
            try
            {
                rs = System.Convert.ToInt64(value);
            }
            catch
            {
                rs = System.Int64.MinValue;
            }
            return rs;
        }
        private object UInt64ValueConvertor(string value)
        {
            System.UInt64 rs = 0;
            try
            {
                rs = System.Convert.ToUInt64(value);
            }
            catch
            {
                rs = 0;
            }
            return rs;
        }
        /// <summary>
        /// Enum.Parse matches member names case-sensitively and also accepts a numeric string,
        /// whether or not a member has that value. Null or unmatched text falls back to Trial.
        /// </summary>
        private object LicenseModeValueConvertor(string value)
        {
            LicenseMode mode = LicenseMode.Trial;
            try
            {
                mode = (LicenseMode)Enum.Parse(typeof(LicenseMode), value);
            }
            catch
            {
                mode = LicenseMode.Trial;
            }
            // The result is a boxed byte, not a LicenseMode, so a caller that unboxes it must use
            // byte.
            return (byte)mode;
        }
        #endregion

        /// <summary>
        /// 是否已注册该类型的转换方法
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public bool Exists(string typeName)
        {
            if (_converts == null)
            {
                return false;
            }
            // A null typeName throws ArgumentNullException from the dictionary.
            return _converts.ContainsKey(typeName);
        }

        /// <summary>
        /// 向数据类型值转换器注册类型
        /// </summary>
        /// <param name="typeName">数据类型 外匹类名</param>
        /// <param name="handler">转换方法</param>
        public void Register(string typeName, LicenseValueConverterHandler handler)
        {
            // A null handler is ignored, so an existing converter cannot be removed this way.
            if (_converts == null || handler == null)
            {
                return;
            }
            // The last registration for a name wins; registering under "System.Int32", for
            // example, replaces the default Int32 converter.
            if (!_converts.ContainsKey(typeName))
            {
                _converts.Add(typeName, handler);
            }
            else
            {
                _converts[typeName] = handler;
            }
        }

        /// <summary>
        /// 根据不同类型使用不同转换方法进行转换
        /// </summary>
        /// <param name="typeName">数据类型 使用类型的FullName来匹配</param>
        /// <param name="value">数据值</param>
        /// <returns></returns>
        public object Convert(string typeName, string value)
        {
            // The name must match a key exactly, since the dictionary compares case-sensitively;
            // an unknown name returns null, and a null name throws ArgumentNullException.
            if (_converts.ContainsKey(typeName) && _converts[typeName] != null)
            {
                // The built-in handlers do not throw, but an exception from a handler added
                // through Register propagates to the caller.
                return _converts[typeName](value);
            }
            return null;
        }
    }
}
