/*
 * Provides a chainable wrapper for working with COM objects through COMInstance. A caller
 * constructs a root with a COMModel, calls Begin with a COMInstance, then chains Read, Write, Get,
 * CallSub, CallFunc, Find and ForEach. Each of these returns without doing anything unless Begin
 * has been called and End has not. Get, CallFunc and Find return a new child bound to the result
 * that shares the parent's model, and EndSub ends and disposes that child and hands back the
 * parent. Results are appended to the model unless a handler marks them handled, and every
 * instance stays in the static registry until it is disposed.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SysLib.Reflection;

namespace SysLib.Office
{
    /// <summary>
    /// Class: COMAccess
    /// 
    /// Description: COM object access utilities.
    /// 
    /// </summary>
    public partial class COMAccess : COMDisposableBase
    {
        #region Definition.


        #region Variant.

        /// <summary>
        /// Set by Begin and cleared by End. While it is false, every chained operation returns this
        /// without touching COM, and IsNull and IsNotNull are the only calls that still read
        /// _comInstance.
        /// </summary>
        private          bool _onOperation;
        /// <summary>
        /// The COM object this link of the chain operates on. It may be null for a child created
        /// after a failed Get, CallFunc or Find, and in that case later calls on the child fall
        /// through without results.
        /// </summary>
        private   COMInstance _comInstance;
        private     COMModel _model;
        /// <summary>
        /// Null for a root built from a COMModel. For a child it is the object that created it, and
        /// EndSub returns it to continue the parent's chain.
        /// </summary>
        private    COMAccess _parent;

        #endregion
        #region Constructor.

        private COMAccess() {}

        /// <summary>
        /// The field initializers run before this body, so _objectId and _objectGuid are already
        /// assigned when Register keys the instance by its Guid.
        /// </summary>
        public COMAccess(COMModel model)
            : this()
        {
            _model = model;

            Info(string.Format("[Constructor:1]", _objectId));

            Register(this);
        }

        /// <summary>
        /// Used only by BeginSub. The child takes the parent's model, so results from any depth of
        /// the chain are appended to the same COMModel, and a null parent leaves the model null.
        /// </summary>
        private COMAccess(COMAccess parent)
            : this()
        {
            _parent = parent;
            _model  = _parent == null ? null : _parent.Model;

            Info(string.Format("[Constructor:2]", _objectId));

            Register(this);
        }
       /// <summary>
       /// The finalizer disposes the instance, which removes it from the registry through the
       /// Dispose(bool) override, then drops its references to parent and model.
       /// </summary>
       ~COMAccess()
        {
            Dispose();

            _parent = null;
            _model  = null;
        }

        #endregion
        #region Private.

        /// <summary>
        /// Passes a non-null result to COMInstance.WriteErrorLog, naming the model's caller type
        /// and method, or this method when there is no model. It then calls the handler with
        /// arguments built from this instance and the result. It returns the handler's Handled
        /// flag, which tells callers to skip Model.Append, and returns false when there is no
        /// handler.
        /// </summary>
        private bool RaiseHandler(COMAccessHandler handler, COMInstance obj)
        {
            bool handled = false;

            if(obj != null)
            {
                if(_model != null)
                {
                    COMInstance.WriteErrorLog(_model.CallerType, _model.CallingMethod, obj);
                }
                else
                {
                    COMInstance.WriteErrorLog(typeof(COMAccess), MethodInfo.GetCurrentMethod(), obj);
                }
            }

            if(handler != null)
            {
                COMAccessArgs args = COMAccessArgs.Create(this, obj);

                handler(args); handled = args == null ? false : args.Handled;

                args = null;
            }

            return handled;
        }

        #endregion
        #endregion
        #region Override.

        /// <summary>
        /// Unregistering here keeps ObjectCount and Reclaim from seeing disposed objects;
        /// Unregister ignores instances already removed, so repeated disposal is harmless to the
        /// counters.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Info(string.Format("[   Release   ]", _objectId));

            Unregister(this);

            base.Dispose(disposing);
        }

        #endregion
        #region Extend.


        #region Private.

        /// <summary>
        /// Counts up from 1 and wraps back to 1 after MaxValue - 1, because the test resets to 0
        /// just before the increment.
        /// </summary>
        private static UInt64 GetNextCounter()
        {
            if(_objCounter + 0x01 >= UInt64.MaxValue) _objCounter = 0; // 從 0 開始重新計算。

            return ++_objCounter;
        }

        #endregion
        #region Public.

        /// <summary>
        /// Method: Begin
        /// 
        /// Description: Begin COM object operations.
        /// 
        /// Parameters:
        /// 
        /// Return:
        /// 
        /// </summary>
        public COMAccess Begin(COMInstance comInstance)
        {
            // A second Begin while an operation is open is ignored, so the original target and
            // times are kept and the new comInstance is discarded.
            if(_onOperation) return this;

            _onOperation = true;

            _comInstance = comInstance;
            _beginOpTime = DateTime.Now;
            _endOpTime   = DateTime.Now;

            return this;
        }

        /// <summary>
        /// Creates and registers a child that shares this instance's model, then begins it on
        /// comInstance, which may be null. The child must be closed with EndSub to leave the
        /// registry other than by Reclaim or finalization.
        /// </summary>
        private COMAccess BeginSub(COMAccess parent, COMInstance comInstance)
        {
            COMAccess instance = new COMAccess(parent);

            return instance.Begin(comInstance);
        }

        /// <summary>
        /// Method: Read
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Read<T>(string propertyName, out T output)
        {
            return Read<T>(propertyName, default(T), out output);
        }

        /// <summary>
        /// Method: Read
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Read<T>(string propertyName, T defaultValue, out T output)
        {
            // The default is assigned first, so output holds defaultValue whenever the chain is
            // not open, the target is missing or in error, or the read fails.
            output = defaultValue;

            if(!_onOperation) return this;

            if(_comInstance == null || _comInstance.HasError) return this;

            COMInstance obj = COMInstance.Read(_comInstance.Instance, propertyName);

            if(obj != null)
            {
                if(!obj.HasError) output = obj.As<T>();

                // A non-null result is appended to the model even when it carries an error; only
                // the typed conversion into output depends on success.
                if(Model != null) Model.Append(obj);
            }

            return this;
        }

        /// <summary>
        /// Method: Read
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Read(string propertyName, COMAccessHandler handler)
        {
            return Read(_comInstance, propertyName, handler);
        }

        /// <summary>
        /// Method: Read
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Read(COMInstance target, string propertyName, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            if(target == null || target.HasError) return this;

            // Unlike the typed Read, the handler runs even when the read result is null or in
            // error, and such a result is still appended to the model when the handler does not
            // mark it handled.
            COMInstance obj = COMInstance.Read(target.Instance, propertyName);

            if(!RaiseHandler(handler, obj))
            {
                if(Model != null) Model.Append(obj);
            }

            return this;
        }

        /// <summary>
        /// Method: Write
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Write<T>(string propertyName, object value)
        {
            // The cast happens before any COM call, so a value that cannot be cast to T throws an
            // InvalidCastException here rather than being reported through COMInstance.
            return Write<T>(propertyName, (T)value);
        }

        /// <summary>
        /// Method: Write
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Write<T>(string propertyName, T value)
        {
            if(!_onOperation) return this;

            if(_comInstance == null || _comInstance.HasError) return this;

            COMInstance obj = COMInstance.Write(_comInstance.Instance, propertyName, value);

            if(obj != null)
            {
                // Only successful writes are appended to the model, whereas the typed Read also
                // appends results that carry an error.
                if(Model != null && !obj.HasError) Model.Append(obj);
            }

            return this;
        }

        /// <summary>
        /// Method: Write
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Write(string propertyName, object value, COMAccessHandler handler)
        {
            return Write(_comInstance, propertyName, value, handler);
        }

        /// <summary>
        /// Method: Write
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Write(COMInstance target, string propertyName, object value, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            if(target == null || target.HasError) return this;

            COMInstance obj = COMInstance.Write(target.Instance, propertyName, value);

            // The handler sees every result, including failed ones, and only results it leaves
            // unhandled are appended.
            if(!RaiseHandler(handler, obj))
            {
                if(Model != null) Model.Append(obj);
            }

            return this;
        }

        /// <summary>
        /// Method: Get
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Get(string propertyName)
        {
            COMInstance newOne = null;

            return Get(propertyName, out newOne);
        }

        /// <summary>
        /// Method: Get
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Get(string propertyName, out COMInstance output)
        {
            // Whenever the chain is open, the return value is a new child, not this; before Begin
            // or after End it is this, and calling EndSub on that would end this instance instead.
            output = null;

            if(!_onOperation) return this;

            COMInstance obj = null; COMAccess instance = null;

            if(_comInstance != null)
            {
                obj = COMInstance.Get(_comInstance.Instance, propertyName);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        if(Model != null) Model.Append(obj);

                        output   = obj;
                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        // A failed result is disposed at once and not exposed through output, and
                        // the child falls back to a null target below.
                        obj.Dispose(); obj = null;
                    }
                }
            }

            // A child is created even on failure, so a chain such as Get(...).Read(...).EndSub()
            // still returns to this instance.
            if(instance == null) instance = BeginSub(this, null);

            return instance;
        }

        /// <summary>
        /// Method: Get
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Get(string propertyName, COMAccessHandler handler)
        {
            return Get(_comInstance, propertyName, handler);
        }

        /// <summary>
        /// Method: Get
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Get(COMInstance target, string propertyName, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            COMAccess instance = null; COMInstance obj = null;

            if(target != null)
            {
                obj = COMInstance.Get(target.Instance, propertyName);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        // The handler runs only for a successful result, and the child is created
                        // whether or not the handler marked it handled.
                        bool handled = RaiseHandler(handler, obj);

                        if(!handled && Model != null) Model.Append(obj);

                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            if(instance == null) instance = BeginSub(this, null);

            return instance;
        }

        /// <summary>
        /// Method: CallSub
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallSub(string methodName, params object[] parameters)
        {
            COMInstance newOne = null;

            return CallSub(methodName, parameters, out newOne);
        }

        /// <summary>
        /// Method: CallSub
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallSub(string methodName, object[] parameters, out COMInstance output)
        {
            // Unlike CallFunc, no child is created: the call is made on the current target and the
            // chain continues on this instance, with the result available only through output.
            output = null;

            if(!_onOperation) return this;

            COMInstance obj = null;

            if(_comInstance != null)
            {
                obj = COMInstance.Call(_comInstance.Instance, methodName, parameters);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        if(Model != null) Model.Append(obj);

                        output = obj;
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Method: CallSub
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallSub(string methodName, object[] parameters, COMAccessHandler handler)
        {
            return CallSub(_comInstance, methodName, parameters, handler);
        }

        /// <summary>
        /// Method: CallSub
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallSub(COMInstance target, string methodName, object[] parameters, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            COMInstance obj = null;

            if(target != null)
            {
                obj = COMInstance.Call(target.Instance, methodName, parameters);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        // The handler and model see only successful results; a failed call result
                        // is disposed and nothing else is reported.
                        bool handled = RaiseHandler(handler, obj);

                        if(!handled && Model != null) Model.Append(obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Method: CallFunc
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallFunc(string methodName, params object[] parameters)
        {
            COMInstance newOne = null;

            return CallFunc(methodName, parameters, out newOne);
        }

        /// <summary>
        /// Method: CallFunc
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallFunc(string methodName, object[] parameters, out COMInstance output)
        {
            // Same flow as Get, but with a method invocation: the result becomes the target of a
            // returned child, or the child has a null target if the call failed.
            output = null;

            if(!_onOperation) return this;

            COMInstance obj = null; COMAccess instance = null;

            if(_comInstance != null)
            {
                obj = COMInstance.Call(_comInstance.Instance, methodName, parameters);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        if(Model != null) Model.Append(obj);

                        output   = obj;
                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            if(instance == null) instance = BeginSub(this, null);

            return instance;
        }

        /// <summary>
        /// Method: CallFunc
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallFunc(string methodName, object[] parameters, COMAccessHandler handler)
        {
            return CallFunc(_comInstance, methodName, parameters, handler);
        }

        /// <summary>
        /// Method: CallFunc
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess CallFunc(COMInstance target, string methodName, object[] parameters, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            COMAccess instance = null; COMInstance obj = null;

            if(target != null)
            {
                obj = COMInstance.Call(target.Instance, methodName, parameters);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        bool handled = RaiseHandler(handler, obj);

                        if(!handled && Model != null) Model.Append(obj);

                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            if(instance == null) instance = BeginSub(this, null);

            return instance;
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(string key)
        {
            bool found = false;

            return Find(key, out found);
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(string key, out bool found)
        {
            found = false;

            if(!_onOperation) return this;

            COMInstance obj = null; COMAccess instance = null;

            if(_comInstance != null)
            {
                obj = COMInstance.GetItem(_comInstance.Instance, key);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        if(Model != null) Model.Append(obj);

                        // GetItem can succeed with an empty item, so found is true only when the
                        // result holds a non-null COM object; the child is returned either way.
                        found    = (obj.Instance != null);
                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            if(instance == null) instance = BeginSub(this, null);

            return instance;
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(string key, COMAccessHandler handler)
        {
            return Find(_comInstance, key, handler);
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(COMInstance target, string key, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            COMAccess instance = null; COMInstance obj = null;

            if(target != null)
            {
                obj = COMInstance.GetItem(target.Instance, key);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        bool handled = RaiseHandler(handler, obj);

                        if(!handled && Model != null) Model.Append(obj);

                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            if(instance == null) instance = BeginSub(this, null);

            return instance;
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(int index)
        {
            bool found = false;

            return Find(index, out found);
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(int index, out bool found)
        {
            found = false;

            if(!_onOperation) return this;

            // Unlike the key-based Find, a missing or errored target returns this instead of an
            // empty child, so EndSub after this Find would end this instance.
            if(_comInstance == null || _comInstance.HasError) return this;

            COMInstance obj = null; COMAccess instance = null;

            if(_comInstance != null)
            {
                obj = COMInstance.GetItem(_comInstance.Instance, index);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        if(Model != null) Model.Append(obj);

                        found    = (obj.Instance != null);
                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            if(_comInstance == null || instance == null)
            {
                instance = BeginSub(this, null);
            }

            return instance;
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(int index, COMAccessHandler handler)
        {
            return Find(_comInstance, index, handler);
        }

        /// <summary>
        /// Method: Find
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess Find(COMInstance target, int index, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            COMAccess instance = null; COMInstance obj = null;

            // An errored target is skipped here, whereas the key-based handler overload only
            // checks for null.
            if(target != null && !target.HasError)
            {
                obj = COMInstance.GetItem(target.Instance, index);

                if(obj != null)
                {
                    if(!obj.HasError)
                    {
                        bool handled = RaiseHandler(handler, obj);

                        if(!handled && Model != null) Model.Append(obj);

                        instance = BeginSub(this, obj);
                    }
                    else
                    {
                        obj.Dispose(); obj = null;
                    }
                }
            }

            if(target == null || instance == null) instance = BeginSub(this, null);

            return instance;
        }

        /// <summary>
        /// Method: ForEach
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess ForEach(int count, COMAccessHandler handler)
        {
            if(!_onOperation) return this;

            if(_comInstance == null || _comInstance.HasError) return this;

            COMInstance obj = null;

            // Indices run from 0 to count - 1, and a count of zero or less does nothing. Each
            // item, even a null or failed one, is passed to the handler and, when not handled,
            // appended to the model; no child is created.
            for(int i = 0; i < count; i ++)
            {
                obj = COMInstance.GetItem(_comInstance.Instance, i);

                bool handled = RaiseHandler(handler, obj);

                if(!handled && Model != null) Model.Append(obj);
            }

            return this;
        }

        /// <summary>
        /// Method: IsNull
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess IsNull(out bool value)
        {
            // A missing or errored target counts as null. The check ignores _onOperation, so it
            // also works after End.
            value = (_comInstance == null || _comInstance.HasError) ? true : _comInstance.IsNull();

            return this;
        }

        /// <summary>
        /// Method: IsNotNull
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess IsNotNull(out bool value)
        {
            // A missing or errored target counts as not non-null, so this always gives the
            // opposite of IsNull.
            value = (_comInstance == null || _comInstance.HasError) ? false : _comInstance.IsNotNull();

            return this;
        }

        /// <summary>
        /// Method: EndSub
        /// 
        /// Description:
        /// 
        /// Parameters:
        /// 
        /// </summary>
        public COMAccess EndSub()
        {
            // End runs before Dispose so the final _endOpTime is recorded before the instance
            // leaves the registry. A root built from a COMModel has no parent, so EndSub returns
            // null for it.
            End();
            Dispose();

            return _parent;
        }

        /// <summary>
        /// Method: End
        /// 
        /// Description: End COM object operations.
        /// 
        /// Parameters:
        /// 
        /// Return:
        /// 
        /// </summary>
        public void End()
        {
            // Reclaim measures idle time from this stamp, so objects that are ended but never
            // disposed become candidates for disposal once the timeout passes.
            _endOpTime   = DateTime.Now;
            _onOperation = false;
        }

        /// <summary>
        /// Property: Model
        /// 
        /// Description:
        /// 
        /// </summary>
        [Browsable(false)]
        public COMModel Model
        {
            get
            {
                return _model;
            }
        }

        /// <summary>
        /// Property: ObjectId
        /// 
        /// Description: Get object Id.
        /// 
        /// Return:
        ///     Object Id.
        /// 
        /// </summary>
        [Browsable(false)]
        public UInt64 ObjectId
        {
            get
            {
                return _objectId;
            }
        }

        /// <summary>
        /// Property: ObjectGuid
        /// 
        /// Description: Get object Guid.
        /// 
        /// Return:
        ///     Object Guid.
        /// 
        /// </summary>
        [Browsable(false)]
        public System.Guid ObjectGuid
        {
            get
            {
                return _objectGuid;
            }
        }

        #endregion
        #endregion
    }
}
