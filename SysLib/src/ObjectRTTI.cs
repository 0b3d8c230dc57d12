/*
 * Caches reflection metadata per Type and uses it to create, copy and compare objects.
 * ObjectFactory's static methods get an ObjectRTTI through ObjectTypeManager, whose single
 * __ObjectReflecionManager builds one ObjectRTTI per Type under a lock and keeps it. Each
 * ObjectRTTI wraps every instance property in a PropertyRTTI, builds a comparer over the writable
 * property names, and fills a default-value table the first time Create yields an instance.
 * PropertyRTTI and ObjectRTTI each keep a per-attribute-type dictionary of GetCustomAttributes
 * results, wrapped in PropertyAttributeRTTI or ObjectAttributeRTTI, so each attribute type is
 * looked up at most once per member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;

namespace SysLib {
	/// <summary>
	/// 屬性 Attribute 執行時期資訊
	/// </summary>
	public sealed class PropertyAttributeRTTI {
		private PropertyAttributeRTTI() { }
		/// <summary>
		/// Built only by PropertyRTTI after a GetCustomAttributes call, so attributes is the array
		/// that call returned, which is empty when nothing matched.
		/// </summary>
		internal PropertyAttributeRTTI(Type attributeType, object[] attributes) : this() {
			_attributeType = attributeType;
			_attributes = attributes;
		}
		~PropertyAttributeRTTI() {
			_attributes = null;
			_attributeType = null;
		}
		private Type _attributeType = null;
		/// <summary>
		/// 屬性之 Attribute 類型
		/// </summary>
		public Type AttributeType {
			get { return _attributeType; }
		}
		private object[] _attributes = null;
		/// <summary>
		/// 表示是否含有屬性之 Attribute
		/// </summary>
		public bool HasAttribute {
			// Both a null and an empty array give false, so callers need not tell the two apart.
			get { return _attributes==null?false:_attributes.Length>0; }
		}
		/// <summary>
		/// 屬性之 Attribute 集合
		/// </summary>
		public object[] Attributes {
			get { return _attributes; }
		}
	}
	/// <summary>
	/// 屬性 (Property) 執行時期資訊
	/// </summary>
	public sealed class PropertyRTTI {
		private PropertyRTTI() { }
		internal PropertyRTTI(PropertyInfo propInfo) : this() {
			_prop = propInfo;
		}
		~PropertyRTTI() {
			if(_attrCache!=null)
				_attrCache.Clear();
			_attrCache = null;
			_prop = null;
		}
		private PropertyInfo _prop = null;
		/// <summary>
		/// Shared by HasAttribute and GetAttributes: whichever runs first for an attribute type
		/// does the lookup, with inherit set to true, and both then read the stored entry.
		/// </summary>
		private Dictionary<Type, PropertyAttributeRTTI> _attrCache = new Dictionary<Type, PropertyAttributeRTTI>();
		/// <summary>
		/// 是否含有指定之 Attribute
		/// </summary>
		/// <param name="attributeType">Attribute 類型</param>
		public bool HasAttribute(Type attributeType) {
			// A null attribute type returns before the dictionary is touched, since a null key
			// would throw there.
			if(_prop==null||attributeType==null)
				return false;
			if(!_attrCache.ContainsKey(attributeType)) {
				object[] attrs = _prop.GetCustomAttributes(attributeType, true);
				PropertyAttributeRTTI rtti = new PropertyAttributeRTTI(attributeType, attrs);
				_attrCache.Add(attributeType, rtti);
			}
			return _attrCache[attributeType].HasAttribute;
		}
		/// <summary>
		/// 取得指定 Attribute 集合
		/// </summary>
		/// <param name="attributeType">Attribute 類型</param>
		public object[] GetAttributes(Type attributeType) {
			// Null here means bad input; a property that lacks the attribute instead yields the
			// cached empty array.
			if(_prop==null||attributeType==null)
				return null;
			if(!_attrCache.ContainsKey(attributeType)) {
				object[] attrs = _prop.GetCustomAttributes(attributeType, true);
				PropertyAttributeRTTI rtti = new PropertyAttributeRTTI(attributeType, attrs);
				_attrCache.Add(attributeType, rtti);
			}
			// The cached array itself is returned, so a caller that writes into it changes what
			// later calls see.
			return _attrCache[attributeType].Attributes;
		}
		/// <summary>
		/// 屬性描述成員
		/// </summary>
		public PropertyInfo PropertyInfo {
			get { return _prop; }
		}
		/// <summary>
		/// 表示可寫入
		/// </summary>
		public bool CanWrite {
			get {
				return _prop==null?false:_prop.CanWrite;
			}
		}
		/// <summary>
		/// 表示可讀取
		/// </summary>
		public bool CanRead {
			get {
				return _prop==null?false:_prop.CanRead;
			}
		}
		/// <summary>
		/// 屬性名稱
		/// </summary>
		public string PropertyName {
			get {
				// The empty string for a missing PropertyInfo is what InitComparer checks for when
				// it skips entries.
				return _prop==null?string.Empty:_prop.Name;
			}
		}
		/// <summary>
		/// 屬性型別
		/// </summary>
		public Type PropertyType {
			get {
				return _prop==null?null:_prop.PropertyType;
			}
		}
	}
	/// <summary>
	/// 物件 Attribute 執行時期資訊
	/// </summary>
	public sealed class ObjectAttributeRTTI {
		private ObjectAttributeRTTI() { }
		/// <summary>
		/// Built only by ObjectRTTI from a GetCustomAttributes call on the whole type.
		/// </summary>
		internal ObjectAttributeRTTI(Type attributeType, object[] attributes) : this() {
			_attributeType = attributeType;
			_attributes = attributes;
		}
		~ObjectAttributeRTTI() {
			_attributes = null;
			_attributeType = null;
		}
		private Type _attributeType = null;
		/// <summary>
		/// 屬性之 Attribute 類型
		/// </summary>
		public Type AttributeType {
			get { return _attributeType; }
		}
		private object[] _attributes = null;
		/// <summary>
		/// 表示是否含有屬性之 Attribute
		/// </summary>
		public bool HasAttribute {
			get { return _attributes==null?false:_attributes.Length>0; }
		}
		/// <summary>
		/// 屬性之 Attribute 集合
		/// </summary>
		public object[] Attributes {
			get { return _attributes; }
		}
	}
	/// <summary>
	/// 物件 (Class Object) 執行時期資訊
	/// </summary>
	public sealed class ObjectRTTI {
		private ObjectRTTI() { }
		/// <summary>
		/// A null type leaves _props and _comparer null, so Create then returns null and IsEquals
		/// falls back to Equals.
		/// </summary>
		internal ObjectRTTI(Type objectType) : this() {
			_objectType = objectType;
			if(_objectType!=null) {
                {
                    // The result fixes IsAutoImplement once, and Create uses it to pick the proxy
                    // path or the plain DynamicAccess path.
                    object[] attrs = _objectType.GetCustomAttributes(typeof(SysLib.Design.AutoImplementAttribute), true);
                    if (attrs == null || attrs.Length <= 0)
                        _autoImplement = false;
                    else
                        _autoImplement = true;
                }
				// Non-public instance properties are included, so they also appear in Properties,
				// the comparer list and the default table.
				PropertyInfo[] props = objectType.GetProperties(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
				if(props!=null && props.Length>0) {
					_props = new PropertyRTTI[props.Length];
					for(int i=0; i<props.Length; i++) {
						_props[i] = new PropertyRTTI(props[i]);
					}
				}
				else
					_props = null;
				// InitComparer reads _props, so it must run after the array is filled.
				InitComparer();
			}
		}
		~ObjectRTTI() {
			if(_attrCache!=null)
				_attrCache.Clear();
			_attrCache = null;
			_props = null;
			_comparer = null;
			_objectType = null;
		}

		/// <summary>
		/// 初始化全部屬性比較函數
		/// </summary>
		private void InitComparer() {
			SysLib.Collections.EnhanceMultiPropertyComparer comparer = new SysLib.Collections.EnhanceMultiPropertyComparer();
			comparer.UsedDynamicAccess = true;
			// Returning here skips the assignment below, so a type with no properties keeps a null
			// ObjectComparer.
			if(_props==null)
				return;
			List<string> list = new List<string>();
			for(int i=0; i<_props.Length; i++) {
				// Only writable, named properties are compared; for a type with Name {get;set;}
				// and Id {get;}, two objects differing only in Id compare equal.
				if(_props[i].PropertyInfo!=null && _props[i].CanWrite && _props[i].PropertyName!=string.Empty)
					list.Add(_props[i].PropertyName);
			}
			comparer.Properties = list.ToArray();
			_comparer = comparer;
			if(list!=null)
				list.Clear();
			list = null;
		}
		
		internal object Create() {
			if(_objectType==null)
				return null;
			object o = null;
			// AutoImplementAttribute on the type sends creation through ProxyClassFactory;
			// otherwise DynamicAccess builds the instance.
			if(IsAutoImplement)
				o = SysLib.Reflection.ProxyClassFactory.Create(_objectType);
			else
				o = SysLib.Reflection.DynamicAccess.Create(_objectType);
			if(o!=null) {
				// The table is built once, on the first call that yields an instance, and later
				// calls reuse the three parallel arrays.
				if(defaultValuePropertyNames == null || defaultValues==null) {
					List<string> propList = new List<string>();
					List<Type> valueTypeList = new List<Type>();
					List<object> valueList = new List<object>();
					int n = this.Properties==null ? 0 : this.Properties.Length;
					PropertyRTTI prop;
					for(int i=0;i<n;i++) {
						prop = this.Properties[i];
						if(prop.PropertyInfo!=null && prop.CanWrite) {
							object[] attrs = prop.GetAttributes(typeof(System.ComponentModel.DefaultValueAttribute));
							// Only the first DefaultValueAttribute found is used, and its Value is
							// stored as declared, before any conversion.
							if(attrs!=null && attrs.Length>0 && attrs[0] is DefaultValueAttribute) {
								DefaultValueAttribute defAttr = attrs[0] as DefaultValueAttribute;
								propList.Add(prop.PropertyName);
								valueTypeList.Add(prop.PropertyType);
								valueList.Add(defAttr.Value);
							}
							else {
								object value = null;
								if(prop.PropertyType==typeof(string))
									value = string.Empty;
								else if(prop.PropertyType==typeof(byte))
									value = 0;
								else if(prop.PropertyType==typeof(ushort))
									value = 0;
								else if(prop.PropertyType==typeof(short))
									value = 0;
								else if(prop.PropertyType==typeof(uint))
									value = 0;
								else if(prop.PropertyType==typeof(int))
									value = 0;
								else if(prop.PropertyType==typeof(ulong))
									value = 0;
								else if(prop.PropertyType==typeof(long))
									value = 0;
								else if(prop.PropertyType==typeof(DateTime))
									value = DateTime.Now;
								else if(prop.PropertyType==typeof(Guid))
									value = Guid.Empty;
								else if(prop.PropertyType==typeof(bool))
									value = false;
								else if(prop.PropertyType==typeof(decimal))
									value = new decimal(0);
								else if(prop.PropertyType==typeof(float))
									value = 0f;
								else if(prop.PropertyType==typeof(double))
									value = 0f;
								
								// Every writable property gets an entry, even one whose value
								// stays null.
								propList.Add(prop.PropertyName);
								valueTypeList.Add(prop.PropertyType);
								valueList.Add(value);
							}
						}
					}
					// The lists always grow together, so counts match; with no writable
					// properties, empty arrays are stored so the null test at 226 does not rebuild
					// the table on each call.
					if(propList.Count>0 && valueList.Count>0 && propList.Count==valueList.Count) {
						defaultValuePropertyNames = propList.ToArray();
						defaultValueTypes = valueTypeList.ToArray();
						defaultValues = valueList.ToArray();
					}
					else {
						defaultValuePropertyNames = new string[] {};
						defaultValueTypes = new Type[] {};
						defaultValues = new object[] {};
					}
				}
				if(defaultValuePropertyNames.Length>0 && defaultValues.Length>0 && defaultValueTypes.Length>0 && defaultValuePropertyNames.Length==defaultValues.Length
				&& defaultValueTypes.Length==defaultValues.Length) {
					for(int i=0;i<defaultValues.Length;i++) {
						string propName = defaultValuePropertyNames[i];
						object value = defaultValues[i];
						Type valueType = defaultValueTypes[i];
						try {
							// Unwrapping Nullable lets an int? property take a converted 0. Any
							// failure, such as converting null to a value type, is swallowed, and
							// that property keeps whatever the constructor set.
							SysLib.Reflection.DynamicAccess.Set(o, propName, Convert.ChangeType(value, Nullable.GetUnderlyingType(valueType) ?? valueType));
						}
						catch { }
					}
				}
			}
			return o;
		}

		/// <summary>
		/// Returns false only for null or mismatched arguments; per-property failures still end in
		/// true. Each value read is passed straight to Set, with no further copying here.
		/// </summary>
		internal bool CloneData(object source, object dest) {
			if(source==null || dest==null)
				return false;
			Type sourceType = source.GetType();
			Type destType = dest.GetType();
			// The runtime types must match exactly, so a subclass source with a base-class
			// destination copies nothing.
			if(sourceType != destType)
				return false;
			int n = this.Properties==null ? 0 : this.Properties.Length;
			PropertyRTTI prop;
			for(int i=0; i<n; i++) {
				try {
					prop = this.Properties[i];
					if(prop!=null&&prop.PropertyInfo!=null&&prop.CanRead&&prop.CanWrite) {
						object valueObj = SysLib.Reflection.DynamicAccess.Get(source, prop.PropertyName);
						// Enum.ToObject turns a non-null value into the property's enum type
						// before it is set.
						if(valueObj != null && prop.PropertyType.IsEnum)
							valueObj = Enum.ToObject(prop.PropertyType, valueObj);
						SysLib.Reflection.DynamicAccess.Set(dest, prop.PropertyName, valueObj);
					}
				}
				catch(Exception ex) {
					// Failures are reported in Ignore mode and the loop moves on to the next
					// property.
					ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, this.GetType(), MethodInfo.GetCurrentMethod());
				}
			}
			return true;
		}
		/// <summary>
		/// Without a comparer this calls source.Equals, so on that path source must be non-null.
		/// </summary>
		internal bool IsEquals(object source, object dest) {
			if(ObjectComparer == null)
				return source.Equals(dest);
			return (ObjectComparer.Compare(source, dest)==0);
		}

		/// <summary>
		/// 是否含有指定之 Attribute
		/// </summary>
		/// <param name="attributeType">Attribute 類型</param>
		public bool HasAttribute(Type attributeType) {
			if(_objectType==null||attributeType==null)
				return false;
			// Same scheme as PropertyRTTI: one GetCustomAttributes call with inherit true per
			// attribute type, then reuse.
			if(!_attrCache.ContainsKey(attributeType)) {
				object[] attrs = _objectType.GetCustomAttributes(attributeType, true);
				ObjectAttributeRTTI rtti = new ObjectAttributeRTTI(attributeType, attrs);
				_attrCache.Add(attributeType, rtti);
			}
			return _attrCache[attributeType].HasAttribute;
		}
		/// <summary>
		/// 取得指定 Attribute 集合
		/// </summary>
		/// <param name="attributeType">Attribute 類型</param>
		public object[] GetAttributes(Type attributeType) {
			if(_objectType==null||attributeType==null)
				return null;
			if(!_attrCache.ContainsKey(attributeType)) {
				object[] attrs = _objectType.GetCustomAttributes(attributeType, true);
				ObjectAttributeRTTI rtti = new ObjectAttributeRTTI(attributeType, attrs);
				_attrCache.Add(attributeType, rtti);
			}
			return _attrCache[attributeType].Attributes;
		}

		private bool _autoImplement = false;
		/// <summary>
		/// 表示此物件是否有實作屬性
		/// </summary>
		public bool IsAutoImplement {
			get { return _autoImplement; }
		}
		/// <summary>
		/// 存取指定索引之 PropertyRTTI
		/// </summary>
		public PropertyRTTI this[int index] {
			get {
				// The index is not range-checked here; an out-of-range index throws from the array
				// access.
				return _props==null ? null : _props[index];
			}
		}
		/// <summary>
		/// 存取指定名稱之 PropertyRTTI
		/// </summary>
		public PropertyRTTI this[string name] {
			get {
				if(_props==null)
					return null;
				PropertyRTTI rtti = null;
				foreach(PropertyRTTI p in _props) {
					// Names match case-insensitively, and the first match in _props wins.
					if(string.Compare(p.PropertyName, name, true)==0) {
						rtti = p;
						break;
					}
				}
				return rtti;
			}
		}
		private System.Type _objectType = null;
		/// <summary>
		/// 屬性陣列
		/// </summary>
		public PropertyRTTI[] Properties {
			get { return _props; }
		}
		private PropertyRTTI[] _props = null;
		/// <summary>
		/// 預設屬性比較器
		/// </summary>
		public IComparer ObjectComparer {
			get { return _comparer; }
		}
		private IComparer _comparer = null;

		private Dictionary<Type, ObjectAttributeRTTI> _attrCache = new Dictionary<Type, ObjectAttributeRTTI>();

        /// <summary>
        /// Parallel arrays: index i in each refers to the same property. Create fills them.
        /// </summary>
        private System.Type[] defaultValueTypes = null;
        private string[] defaultValuePropertyNames = null;
        private object[] defaultValues = null;
    }
	/// <summary>
	/// 物件執行時期資訊管理員
	/// </summary>
	internal class __ObjectReflecionManager {
		public __ObjectReflecionManager() { }
		~__ObjectReflecionManager() {
			if(this._caches!=null)
				this._caches.Clear();
			_caches = null;
		}
		/// <summary>
		/// One entry per Type; entries are never removed.
		/// </summary>
		private Dictionary<Type, ObjectRTTI> _caches = new Dictionary<Type, ObjectRTTI>();
		/// <summary>
		/// 存所指定型別 (Type) 之執行時期資訊
		/// </summary>
		public ObjectRTTI this[Type type] {
			get {
				// The check-and-add runs under the lock, so concurrent first requests for a type
				// store one ObjectRTTI and all callers receive it.
				lock(_caches) {
					if(!_caches.ContainsKey(type)) {
						ObjectRTTI t = new ObjectRTTI(type);
						_caches.Add(type, t);
					}
					return _caches[type];
				}
			}
		}
	}
	/// <summary>
	/// 物件資訊管理者
	/// </summary>
	internal sealed class ObjectTypeManager {
		public static ObjectRTTI GetRTTI(Type type) {
			return rm[type];
		}

		/// <summary>
		/// A single static instance, so all ObjectFactory calls share one cache.
		/// </summary>
		private static __ObjectReflecionManager rm = new __ObjectReflecionManager();
	}
	/// <summary>
	/// 物件工廠
	/// </summary>
	public sealed class ObjectFactory {
		private ObjectFactory() { }
		/// <summary>
		/// 建立物件
		/// </summary>
		public static T Create<T>() {
			// The manager stores an entry for every type it is asked for, so this lookup yields an
			// object for any non-null type.
			ObjectRTTI rtti = ObjectTypeManager.GetRTTI(typeof(T));
			if(rtti!=null) {
				object object_ = rtti.Create();
				return (T)object_;
			}
			return default(T);
		}
		/// <summary>
		/// 複製物件(深)
		/// </summary>
		public static T Clone<T>(T source) {
			if(source==null)
				return default(T);
			ObjectRTTI rtti = ObjectTypeManager.GetRTTI(typeof(T));
			if(rtti!=null) {
				object object_ = rtti.Create();
				if(object_!=null) {
					// CloneData's result is ignored. When source's runtime type is a subclass of
					// T, nothing is copied and the new default-filled object is returned.
					rtti.CloneData(source, object_);
				}
				return (T)object_;
			}
			return default(T);
		}
		/// <summary>
		/// 複製物件(深)
		/// </summary>
		public static void Clone<T>(T source, T target) {
			// Copies into an existing target rather than creating one; a type mismatch copies
			// nothing.
			if(source==null || target==null)
				return;
			ObjectRTTI rtti = ObjectTypeManager.GetRTTI(typeof(T));
			if(rtti!=null)
				rtti.CloneData(source, target);
		}
		/// <summary>
		/// 比較物體內容
		/// </summary>
		/// <typeparam name="T">泛型</typeparam>
		/// <param name="obj1">物件1</param>
		/// <param name="obj2">物件2</param>
		public static bool IsEquals<T>(T obj1, T obj2) {
			// The comparer comes from the static type T, so only T's writable properties are
			// compared, whatever the runtime types are.
			ObjectRTTI rtti = ObjectTypeManager.GetRTTI(typeof(T));
			if(rtti != null)
				return rtti.IsEquals(obj1, obj2);
            // Equals fallback: two nulls are equal, and one null alone is not.
            if(obj1!=null && obj2!=null)
                return obj1.Equals(obj2);
            if(obj1==null && obj2==null)
                return true;
			return false;
		}

		/// <summary>
		/// 取得物件資訊
		/// </summary>
		public static ObjectRTTI GetRTTI<T>() {
			ObjectRTTI rtti = ObjectTypeManager.GetRTTI(typeof(T));
			return rtti;
		}
		/// <summary>
		/// 取得物件資訊
		/// </summary>
		public static ObjectRTTI GetRTTI(Type objectType) {
			// A null objectType reaches the manager's dictionary, which throws
			// ArgumentNullException for a null key.
			ObjectRTTI rtti = ObjectTypeManager.GetRTTI(objectType);
			return rtti;
		}
	}
}
