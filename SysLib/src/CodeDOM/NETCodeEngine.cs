/*
 * Compiles a single C# or Visual Basic source string through CodeDOM and returns the outcome as
 * lines of text. GetDomProvider maps the NETCodeProvider value to a provider. Compile passes that
 * provider CompilerParameters built from its arguments, then turns each reported error or warning
 * into one formatted line. When nothing is reported, the array holds one success message instead.
 */
using System.CodeDom.Compiler;
using System.Collections ;
using Microsoft.CSharp ;
using Microsoft.VisualBasic ;

namespace SysLib.CodeDOM {
    /// <summary>
    /// Summary description for NETCodeEngine.
    /// </summary>
    public sealed class NETCodeEngine {
        /// <summary>
        /// Only CSharp and VBNet produce a provider; every other value returns null.
        /// </summary>
        public static CodeDomProvider GetDomProvider ( NETCodeProvider compilerType ) {
            if ( compilerType == NETCodeProvider.CSharp ) {
                return new CSharpCodeProvider ( );
            }
            else if ( compilerType == NETCodeProvider.VBNet ) {
                return new VBCodeProvider ( );
            }
            else{
                return null ;
            }
        }

        public static string[] Compile ( 
                 NETCodeProvider compilerType,
                 string [] reference_assemblies,
                 bool GenerateExecutable,
                 bool GenerateInMemory,
                 string mainClass,
                 string outputAssembly,
                 string source 
            )
        {
            CodeDomProvider provider = GetDomProvider ( compilerType ) ;

            CompilerParameters parameters = new CompilerParameters ( ) ;
            parameters.MainClass = mainClass ;
            parameters.GenerateExecutable = GenerateExecutable ;
            parameters.GenerateInMemory = GenerateInMemory ;
            parameters.OutputAssembly = outputAssembly ;
            // References are added only when the array has entries, so null and empty both compile
            // with no extra references.
            if ( reference_assemblies != null && reference_assemblies.Length > 0 ) {
               parameters.ReferencedAssemblies.AddRange ( reference_assemblies ) ;
            }

            // The text is wrapped in a one-element array, so it compiles as one unit.
            CompilerResults res = provider.CompileAssemblyFromSource(parameters, new string [] { source} ) ;
            if ( res != null && res.Errors != null ) {
                // Warnings alone also produce this list, so a result other than the success
                // message does not always mean the build failed. An entry looks like "Line : 3
                // Column : 5 Error Number : CS1002 Description : ; expected".
                if ( res.Errors.HasErrors || res.Errors.HasWarnings ) {
                    System.Collections.ArrayList errorList = new ArrayList ( ) ;
                    foreach ( CompilerError err in res.Errors ) {
                        errorList.Add(
                                "Line : " + err.Line.ToString ( ) + " "
                              + "Column : " + err.Column.ToString ( ) + " "
                              + "Error Number : " + err.ErrorNumber + " "
                              + "Description : " + err.ErrorText );
                    }

                    string [] errors_list = (string [] ) errorList.ToArray(typeof ( string ) );
                    errorList.Clear ( ) ;
                    errorList = null ;
                    
                    return errors_list ;
                }
            }
            // Reached when res or its Errors collection is null, or when neither errors nor
            // warnings were reported.
            return new string [] { "Build Completed No Error, No Warning." } ;
        }
    }
}
