/*
 * Hands out one lazily created T per closed generic type, built by DynamicAccess<T>.Create on the
 * first access to Instance. Creation uses a double-checked lock on typeof(T). If creation throws
 * once, _hasError stays set and Instance returns null from then on without retrying.
 */
using System;
using SysLib.Reflection;

namespace SysLib
{
    /// <summary>
    /// 인스턴스를 단일 오브젝트만 사용할 수 있도록 하는 클레스
    /// </summary>
    public class SingletonInstance<T> where T : class
    {
        private static bool _hasError = false;
        private static T _instance = null;

        /// <summary>
        /// Creates a new instance of a Class.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null && !_hasError)
                {
                    Type type = typeof(T);
                    lock (type)
                    {
                        if (_instance == null && !_hasError)
                        try
                        {
                            _instance = DynamicAccess<T>.Create();
                        }
                        catch (Exception)
                        {
                            _instance = null;
                            _hasError = true;
                        }
                    }
                }
                return _instance;
            }
        }
    }
}
