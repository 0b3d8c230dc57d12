using System;
using System.Collections;
using SysLib.Reflection.Emit;

namespace SysLib.Reflection {
    /// <summary>
    /// Process-wide cache holding one TypeAccess per Type, created lazily on first request.
    /// </summary>
    internal class __PropertyAccess {
        private static __PropertyAccess _instance;
        public static __PropertyAccess Instance {
            get {
                if (_instance == null) {
                    lock (typeof(__PropertyAccess)) {
                        if (_instance == null) {
                            _instance = new __PropertyAccess();
                        }
                    }
                }
                return _instance;
            }
        }

        Hashtable _types = new Hashtable();
        private __PropertyAccess() {
            _types = new Hashtable();
        }
        ~__PropertyAccess() {
            if (_types != null) {
                _types.Clear();
            }
            _types = null;
        }

        public TypeAccess this[Type type] {
            get {
                // Checked again under the lock so TypeAccess.Create runs at most once per type.
                // The unlocked read relies on Hashtable allowing concurrent readers alongside one
                // writer.
                if (!_types.Contains(type)) {
                    lock (this) {
                        if (!_types.Contains(type)) {
                            _types.Add(type, TypeAccess.Create(type));
                        }
                    }
                }
                if (!_types.Contains(type)) {
                    return null;
                }
                return (TypeAccess)_types[type];
            }
        }
    }
}
