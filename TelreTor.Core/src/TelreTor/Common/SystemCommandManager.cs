/*
 * Discovers command objects by reflection. It walks every assembly loaded in the current AppDomain
 * and keeps each non-abstract type whose interface lookup by name resolves to ISystemCommand. It
 * creates one instance per such type through DynamicAccess.Create and returns them sorted by
 * Category, then CommandOrder. Nothing is cached, so each call rescans the assemblies and builds
 * new instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using SysLib.Reflection;
using SysLib;

namespace TelreTor.Common
{
    public sealed class SystemCommandManager
    {
        #region interface
        /// <summary>
        /// Returns a new list on every call; when nothing matches, the list is empty rather than
        /// null.
        /// </summary>
        public static List<ISystemCommand> GetCommands()
        {
            List<ISystemCommand> cmds = new List<ISystemCommand>();
            Type t_interface = typeof(ISystemCommand);
            Assembly[] assenblys= AppDomain.CurrentDomain.GetAssemblies();
            if (assenblys != null && assenblys.Length != 0)
            {
                foreach (Assembly assembly in assenblys)
                {
                    DebugManager.Instance.Info(string.Format("Load assembly : {0}", assembly.FullName), typeof(SystemCommandManager), MethodBase.GetCurrentMethod());
                    Type[] types = null;
                    // If the assembly's types cannot be loaded, types stays null and the whole
                    // assembly is skipped. For a ReflectionTypeLoadException each loader exception
                    // is logged one by one; any other failure is logged once.
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException excp)
                    {
                        types = null;
                        DebugManager.Instance.Error("Load types Failed", typeof(SystemCommandManager), MethodBase.GetCurrentMethod());
                        foreach (Exception innerExp in excp.LoaderExceptions)
                        {
                            DebugManager.Instance.Error(innerExp, typeof(SystemCommandManager), MethodBase.GetCurrentMethod());
                        }
                    }
                    catch (Exception e)
                    {
                        types = null;
                        DebugManager.Instance.Error("Load types Failed", typeof(SystemCommandManager),MethodBase.GetCurrentMethod());
                        DebugManager.Instance.Error(e, typeof(SystemCommandManager), MethodBase.GetCurrentMethod());
                    }
                    if (types == null || types.Length == 0)
                    {
                        continue;
                    }
                    foreach (Type t in types)
                    {
                        // Abstract types cannot be instantiated, and interfaces count as abstract,
                        // so ISystemCommand itself and any abstract bases drop out here.
                        if (t.IsAbstract)
                        {
                            continue;
                        }
                        // The lookup is by simple name with case ignored, so the identity check
                        // below is what rejects a same-named interface from another namespace.
                        Type t_1 = t.GetInterface(t_interface.Name, true);
                        if (t_1 != t_interface)
                        {
                            continue;
                        }
                        // If the factory returns null, only that type is skipped and the scan goes
                        // on.
                        object obj = DynamicAccess.Create(t);
                        if (obj == null)
                        {
                            continue;
                        }
                        if (obj is  ISystemCommand)
                        {
                            cmds.Add(obj as ISystemCommand);
                        }
                    }
                }
            }
            SystemCommandComparer cmdComparer = new SystemCommandComparer();
            cmds.Sort(cmdComparer);
            return cmds;
        }
        #endregion

        /// <summary>
        /// Orders commands by Category, then by CommandOrder within one Category; null commands
        /// sort first.
        /// </summary>
        private class SystemCommandComparer : IComparer<ISystemCommand>
        {

            #region IComparer<ISystemCommand> 成员

            public int Compare(ISystemCommand x, ISystemCommand y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null && y != null)
                {
                    return -1;
                }
                else if (x != null && y == null)
                {
                    return 1;
                }
                // Example: x with Category 1 and order 5 against y with Category 1 and order 2
                // falls to the order comparison, which is positive, so y sorts ahead of x.
                if (x.Category == y.Category)
                {
                    return Comparer.Default.Compare(x.CommandOrder, y.CommandOrder);
                }
                else
                {
                    return Comparer.Default.Compare(x.Category, y.Category);
                }
            }
            #endregion
        }
    }
}
