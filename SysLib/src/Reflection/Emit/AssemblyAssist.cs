using System;
using System.Reflection;
using System.Reflection.Emit;

namespace SysLib.Reflection.Emit {
    /// <summary>
    /// A dynamic assembly and its module, into which accessor types are emitted.
    /// </summary>
    public class AssemblyAssist {
        private AssemblyBuilder _assemblyBuilder;
        private ModuleBuilder _moduleBuilder;

        /// <summary>
        /// Defines a run-only dynamic assembly.
        /// </summary>
        /// <param name="name">Assembly name.</param>
        public AssemblyAssist(string name) {
            _assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Run);
            _moduleBuilder = _assemblyBuilder.DefineDynamicModule(name);
        }

        /// <summary>
        /// The assembly; its emitted types are created by name with CreateInstance.
        /// </summary>
        public AssemblyBuilder AssemblyBuilder {
            get { return _assemblyBuilder; }
        }

        /// <summary>
        /// The module the types are emitted into.
        /// </summary>
        public ModuleBuilder ModuleBuilder {
            get { return _moduleBuilder; }
        }
    }
}
