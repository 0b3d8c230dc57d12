/*
 * Works out, once per method, how an interface method maps to a database command and caches the
 * result. The SqlImport attribute gives the command type and text, and the method name is used
 * when the text is empty. The return type decides whether rows or a value come back, and each
 * method parameter becomes a prototype DbParameter whose direction follows its in, out or ref
 * modifiers. A SqlReturn attribute, on the return value or on one out parameter, adds a parameter
 * that receives the return value or a named output. Invalid combinations throw ArgumentException
 * before the entry is stored, so a faulty method fails on every call and is never cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;

namespace SysLib.DataAccess {
    /// <summary>
    /// SQL 객체에 대한 파라메터 케시 엔트리
    /// </summary>
    internal static class SqlParameterCache {

        /// <summary>
        /// Keyed by MethodInfo alone, so the entry built with the first factory used for a method
        /// is returned for later calls with any factory.
        /// </summary>
        private static Hashtable cache = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// 캐시된 MethodInfo 정보를 조회한다.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="Method"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public static SqlParameterCacheEntry GetEntry(ConnectionFactory factory, MethodInfo Method) {

            if (factory == null) {
                throw new ArgumentException("Factory cannot be null.");
            }

            // This is the fast path without the lock; two threads may both build an entry, and the
            // locked block below keeps whichever was added first.
            if (cache.ContainsKey(Method)) {
                return (SqlParameterCacheEntry)cache[Method];
            }

            // Inherited attributes are included, and only the first SqlImport found is used.
            object[] SqlImports = Method.GetCustomAttributes(typeof(SqlImportAttribute), true);

            if (SqlImports.Length == 0) {
                throw new ArgumentException("Method has no SqlImport attribute");
            }

            SqlImportAttribute sqlImportAttribute = (SqlImportAttribute)SqlImports[0];

            CommandType commandType = sqlImportAttribute.Type;
            string commandText = sqlImportAttribute.CommandText;

            if (string.IsNullOrEmpty(commandText)) {
                commandText = Method.Name;
            }

            List<DbParameter> paramList = new List<DbParameter>();

            // Add params
            ParameterInfo[] parameters = Method.GetParameters();

            Type returnType = Method.ReturnType;

            //Return 값이 있는지 확인
            bool hasReturnValue = false;

            // Only these three return types read result sets; every other non-void return needs a
            // SqlReturn to produce a value.
            bool returnsRecordset = returnType == typeof(DataSet) || returnType == typeof(DataTable) || returnType == typeof(SingleRow);

            // Stays the factory's default unless a SqlReturn on the return value gives it a name.
            string returnParameterName = factory.GetDefaultReturnParameterName();
            // Method에 SqlReturn이 지정된경우 Method.ReturnType의 값으로 파라메터를 추가 한다.
            if (!returnsRecordset && returnType != null && returnType.FullName != typeof(void).FullName) {

                // The SqlReturn and SqlType attributes placed on the return value decide whether
                // the result comes from a return or output parameter and what its database type
                // is.
                object[] attrs = Method.ReturnTypeCustomAttributes.GetCustomAttributes(typeof(SqlReturnAttribute), false);
                object[] paramAttrs = Method.ReturnTypeCustomAttributes.GetCustomAttributes(typeof(SqlTypeAttribute), false);

                /// - return 값을 Output 파라메터로 지정 할 수 있다.
                /// - ex) 
                /// - [return : SqlReturn("pOutput")]
                /// - int CallOutputProc([SqlType(SqlDbType.Int)] int pInput, out string pOutput);

                if (attrs.Length == 1) {

                    SqlReturnAttribute attr = (SqlReturnAttribute)attrs[0];

                    if (returnType.IsInterface) {
                        throw new ArgumentException("Return value cannot be an Interface", "Return value");
                    }

                    //class나 Nullable의 경우 체크
                    if (!returnType.IsClass) {
                        // Comparing generic type names lets Nullable<T> through; for example int?
                        // passes while int throws, because a database null must map to null.
                        if (!(returnType.IsGenericType && returnType.Name == typeof(Nullable<>).Name)) {
                            throw new ArgumentException("Return value must be reference type or Nullable<value type>", "Return value");
                        }
                    }

                    // Starts as a return-value parameter under the factory's default return name.
                    DbParameter param = factory.CreateParameter(factory.GetDefaultReturnParameterName(), null);
                    param.Direction = ParameterDirection.ReturnValue;


                    // Return value를 받기위한 파라메터를 Output으로 설정 할 수 있도록 한다.
                    if (attr.IsNameSet) {
                        // A name turns it into an Output parameter called prefix plus that name,
                        // for example prefix + pOutput, and then a SqlType must give its type.
                        param.ParameterName = factory.GetParameterPrefix() + attr.ParameterName;
                        param.Direction = ParameterDirection.Output;

                        if (paramAttrs.Length == 0) {
                            throw new ArgumentException("SqlType attribute must be specified for Output parameters", "Return value");
                        }
                    }

                    // Invoke reads the result from the parameter stored under this name.
                    returnParameterName = param.ParameterName;

                    if (paramAttrs.Length == 1) {
                        ((SqlTypeAttribute)paramAttrs[0]).Apply(param);
                    } 

                    paramList.Add(param);

                    hasReturnValue = true;
                }
            }

            // Captured before the loop, so a SqlReturn on a parameter sets hasReturnValue below
            // but leaves returnsValue as it was.
            bool returnsValue = hasReturnValue;

            // Ref나 Out이 지정된 파라메터를 처리하기 위한 부분
            foreach (ParameterInfo pinfo in parameters) {

                Type paramType = pinfo.ParameterType;

                bool isByRef = paramType.IsByRef;

                object[] rAttrs = pinfo.GetCustomAttributes(typeof(SqlReturnAttribute), false);
                object[] sAttrs = pinfo.GetCustomAttributes(typeof(SqlTypeAttribute), false);

                if (rAttrs.Length == 1) {
                    SqlReturnAttribute rAttr = (SqlReturnAttribute)rAttrs[0];

                    if (rAttr.IsNameSet) {
                        throw new ArgumentException("Named SqlReturn attribute can be applied only to return value", pinfo.Name);
                    }

                    // Only one SqlReturn per method is allowed; one on the return value takes the
                    // slot first.
                    if (hasReturnValue) {
                        throw new ArgumentException("Only one SqlReturn attribute is allowed", pinfo.Name);
                    }

                    // The parameter must be a pure out parameter: IsOut set, IsIn clear, and
                    // passed by reference.
                    if (!(pinfo.IsOut && !pinfo.IsIn && isByRef)) {
                        throw new ArgumentException("SqlReturn parameter must be Out either", pinfo.Name);
                    }

                    if (paramType.IsInterface) {
                        throw new ArgumentException("Return value cannot be an Interface", pinfo.Name);
                    }

                    // By-ref type names end in &, so an out Nullable<T> is named Nullable`1&; any
                    // other by-ref value type throws.
                    if (!paramType.IsClass || (isByRef && paramType.HasElementType && paramType.GetElementType().IsValueType)) {
                        if (paramType.Name != (typeof(Nullable<>).Name + "&")) {
                            throw new ArgumentException("SqlReturn parameter must be reference type or Nullable<value type>", pinfo.Name);
                        }
                    }

                    DbParameter param = factory.CreateParameter(factory.GetDefaultReturnParameterName(), null);
                    param.Direction = ParameterDirection.ReturnValue;

                    if (sAttrs.Length == 1) {
                        ((SqlTypeAttribute)sAttrs[0]).Apply(param);
                    } 

                    paramList.Add(param);
                    hasReturnValue = true;
                } else {
                    /// 일반 파라메터 정보의 Direction을 변경 할 수 있도록 한다.

                    /// Out 메소드 에러를 예외 처리 함.
                    if (pinfo.IsOut && !isByRef) // Out method must be ByRef
                    {
                        // A parameter marked out but not passed by reference is rejected.
                        throw new ArgumentException("Out arguments must be passed by reference", pinfo.Name);
                    }

                    // Created with the method parameter's own name and DBNull, so Invoke's
                    // positional name check compares against this name.
                    var param = factory.CreateParameter(pinfo.Name, DBNull.Value);
                    // 기본 Input 속성으로 Parameter 생성
                    param.Direction = ParameterDirection.Input;

                    // Parameter 방향 속성 지정
                    if ((pinfo.IsIn == pinfo.IsOut) && isByRef) // InputOut
                    {
                        // A plain ref parameter has IsIn and IsOut both false and becomes
                        // InputOutput, while out (IsOut only) becomes Output.
                        param.Direction = ParameterDirection.InputOutput;
                    }
                    else if (pinfo.IsOut && !pinfo.IsIn) // only Out
                    {
                        param.Direction = ParameterDirection.Output;
                    }

                    if (sAttrs.Length == 1) {
                        ((SqlTypeAttribute)sAttrs[0]).Apply(param);
                    }

                    // Output and InputOutput parameters must be able to receive a database null,
                    // so only reference types or Nullable<T> are accepted.
                    if (param.Direction != ParameterDirection.Input) {

                        // Output, InputOut 속성 에러 처리
                        if (paramType.IsInterface) {
                            throw new ArgumentException("InputOutput/Output parameters cannot be Interfaces", pinfo.Name);
                        }
                        if (!paramType.IsClass || (isByRef && paramType.HasElementType && paramType.GetElementType().IsValueType)) {
                            if (paramType.Name != (typeof(Nullable<>).Name + "&")) {
                                throw new ArgumentException("Output/InputOutput parameter must be reference type or Nullable<value type>", pinfo.Name);
                            }
                        }
                        // An Output parameter needs a SqlType, because it has no input value to
                        // take its type from.
                        if ((param.Direction == ParameterDirection.Output) && sAttrs.Length == 0) {
                            throw new ArgumentException("SqlType attribute must be applied to Output params", pinfo.Name);
                        }
                    }
                    paramList.Add(param);
                }
            }

            // Parameters keep the method's parameter order, with a return-value parameter placed
            // first, which Invoke's index matching relies on.
            SqlParameterCacheEntry entry = new SqlParameterCacheEntry(factory, commandType, commandText,paramList.ToArray(),returnsRecordset, returnsValue);

            entry.ReturnParameter = returnParameterName;
            // The check is repeated under the lock: if another thread added an entry in the
            // meantime, that one is returned and this one is dropped, so all callers share one
            // entry per method.
            lock (cache.SyncRoot) {
                if (cache.ContainsKey(Method)) {
                    return (SqlParameterCacheEntry)cache[Method];
                }
                cache.Add(Method, entry);
            }

            return entry;
        }
    }
}
