/*
 * Wraps a NETCodeFactory of code projects as a designer component. The factory can be written to
 * and read back from an XML file through the static XmlManager, turned into source text per
 * project, and compiled with the C# CodeDOM provider. Generate walks the projects and, for the
 * CSharp provider only, hands each one to a CSharpCodeGenerator; any other provider yields empty
 * strings. One CompileCode overload writes a DLL or EXE to disk and returns the raw error
 * collection. The other compiles in memory and packs either the assembly or a formatted error list
 * into a CodeGeneratorOutput.
 */
using System;
using System.Configuration;
using System.Collections ;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.CodeDom.Compiler ;
using System.CodeDom ;
using System.IO  ;
using Microsoft.CSharp ;
using Microsoft.VisualBasic ;
using SysLib.CodeDOM ;
using SysLib.Xml ;
using System.ComponentModel ;

namespace SysLib.Components
{
    /// <summary>
    /// CodeDOM IDE Methods.
    /// </summary>
    /// <remarks>
    /// <para>
    /// NETCodeDOM use CSharpCodeProvider (refer to following) to Compile code.
    /// </para>
    /// <para>
    /// LINKS:
    ///		http://www.c-sharpcorner.com/Code/2004/March/DynamicCodeGeneration1.asp
    ///		http://www.c-sharpcorner.com/Code/2004/Sep/CodeDomImplementationAsWrappersInTransitionFromDotNetToNetCF.asp
    /// </para>
    /// </remarks>
    [System.ComponentModel.ToolboxItem ( false )  ]
    public class NETCodeDOM : System.ComponentModel.Component
    {
 

        /// <summary>
        /// Chooses the XmlManager exception mode that Save and Load set before each call; exposed
        /// through ShowException.
        /// </summary>
        bool _showException = false;
        /// <summary>
        /// Load replaces this instance with whatever LoadFromFile returns, and Load reports false
        /// when that is null.
        /// </summary>
        private NETCodeFactory _factory = new NETCodeFactory();

        /// <summary>
        /// Constructor
        /// </summary>
        public NETCodeDOM()
        {
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~NETCodeDOM()
        {
            _factory = null;
        }

        /// <summary>
        /// A new C# provider is created on each call, so each compile uses its own provider
        /// instance.
        /// </summary>
        private CodeDomProvider GetCodeDomProvider()
        {
            return new CSharpCodeProvider();
        }

 

        /// <summary>
        /// Save Component Setting
        /// </summary>
        /// <param name="FileName">Save file name</param>
        /// <returns></returns>
        public bool Save(string FileName)
        {
 
            // XmlManager settings are static and shared, so they are set again on every call: true
            // selects ShowException, false selects ThrowNoException.
            XmlManager.ExceptionMode = (ExceptionMode) ( _showException ? ExceptionMode.ShowException :
                ExceptionMode.ThrowNoException) ;

            // Cleared so that extra types left by an earlier caller of the shared XmlManager do
            // not carry into this save.
            XmlManager.ExtraTypes = null;

            bool ret = XmlManager.SaveToFile<NETCodeFactory>(FileName, _factory);

            return ret;
        }

        /// <summary>
        /// Load Component Setting From XML File
        /// </summary>
        /// <param name="FileName">File Name</param>
        /// <returns></returns>
        public bool Load(string FileName)
        {


            XmlManager.ExceptionMode = (ExceptionMode) ( _showException ? ExceptionMode.ShowException :
                ExceptionMode.ThrowNoException) ;

            XmlManager.ExtraTypes = null;


            // The previous factory is replaced even when the result is null, and a null result
            // makes the return below report failure.
            _factory = XmlManager.LoadFromFile<NETCodeFactory>(FileName);

            return _factory != null;


        }

        /// <summary>
        /// Generate Code for specific Provider Language
        /// </summary>
        /// <param name="provider">Provider Language</param>
        /// <returns>Generated Code</returns>
        public string[] Generate(  NETCodeProvider provider)
        {
            // One entry per project, in collection order; an empty factory gives an empty array.
            string[] ret = new string[_factory.Projects.Count];

            for (int i = 0; i < _factory.Projects.Count; i++)
            {
                ret[i] = Generate(provider, _factory.Projects[i]);
            }

            return ret;

 

        }

        /// <summary>
        /// Generate Code for specific Provider Language
        /// </summary>
        /// <param name="provider">Provider Language</param>
        /// <returns>Generated Code</returns>
        public string Generate(  NETCodeProvider provider, NETCodeProject project )
        {
            // Only CSharp produces code; every other provider falls through to the empty string
            // below.
            if (provider == NETCodeProvider.CSharp)
            {
                NETCodeGenerator gen = new CSharpCodeGenerator();
                return gen.Generate(project);
            }

            return "";

        }

        /// <summary>
        /// Compile Code 
        /// </summary>
        /// <param name="GenerateType">Target Type, DLL/EXE</param>
        /// <param name="OutputAssembly">Out file</param>
        /// <param name="CompilerOption"></param>
        /// <param name="MainClass"></param>
        /// <param name="assem"></param>
        /// <param name="Source">Source code</param>
        /// <returns></returns>
        public ICollection CompileCode(TargetAssemblyType  GenerateType ,  string OutputAssembly
            , string CompilerOption, string MainClass,
            string[]  assem ,  string Source)
        {

            // Builds the assembly on disk at OutputAssembly and returns only the compiler's error
            // collection, which holds warnings as well as errors.
            CodeDomProvider provider = GetCodeDomProvider();

            CompilerParameters compilerParams = new CompilerParameters();
            // EXE builds an executable; every other target type is compiled as a library.
            if ( TargetAssemblyType.EXE  == GenerateType  )
            {
                compilerParams.GenerateExecutable = true;
            }
            else
            {
                compilerParams.GenerateExecutable = false;
            }
            compilerParams.GenerateInMemory = false;
            compilerParams.IncludeDebugInformation = true;
            compilerParams.OutputAssembly = OutputAssembly;
            compilerParams.CompilerOptions = CompilerOption;
            // The doc file sits beside the output with its extension swapped, so bin/App.dll gives
            // bin/App.xml. The next statement adds /doc for it, /DEBUG and /OPTIMIZE, and
            // /target:library when no executable is built, all after the caller's options.
            string xmlFile = Path.ChangeExtension(OutputAssembly, ".xml");

            /*
             * 13/Jun/2007
             *   - Support /DEBUG   -->  Create pdb file 
             *   - support /doc     -->  Create XML Document Comment
             *   - support /target:library
             */
            compilerParams.CompilerOptions = compilerParams.CompilerOptions + " /doc:\"" + xmlFile + "\" /DEBUG /OPTIMIZE" + (compilerParams.GenerateExecutable ? "" : " /target:library");

            compilerParams.MainClass = MainClass;
            // The caller's references are added unchanged; AddRange throws if assem is null.
            compilerParams.ReferencedAssemblies.AddRange(assem);

            CompilerResults results = provider.CompileAssemblyFromSource(compilerParams, Source);

            return results.Errors;


        }


        /// <summary>
        /// Compile the code into memory
        /// </summary>
        /// <param name="CompilerOption"></param>
        /// <param name="MainClass"></param>
        /// <param name="assem"></param>
        /// <param name="Source">Source code</param>
        /// <returns></returns>
        public CodeGeneratorOutput CompileCode(   string CompilerOption, string MainClass,
                string[] assem, string Source)
        {

            // In-memory build: no output path is set, and only the caller's options are passed,
            // without the /doc, /DEBUG and /OPTIMIZE switches of the other overload.
            CodeDomProvider provider = GetCodeDomProvider() ;

            CompilerParameters compilerParams = new CompilerParameters();

            compilerParams.GenerateInMemory = true;
            compilerParams.CompilerOptions = CompilerOption;
            compilerParams.IncludeDebugInformation = true;
            compilerParams.MainClass = MainClass;
            compilerParams.ReferencedAssemblies.AddRange(assem);

            CompilerResults results = provider.CompileAssemblyFromSource(compilerParams, Source);

            CodeGeneratorOutput ret = new CodeGeneratorOutput();

            // HasErrors ignores warnings, so a build that has only warnings still returns an
            // assembly.
            if (results.Errors.HasErrors)
            {
                string msg = "";
                // Count and the loop cover warnings too. For example, two entries give "2 Errors:"
                // followed by one "Line: n - text" line for each entry.
                msg = results.Errors.Count.ToString() + " Errors:";
                for (int x = 0; x < results.Errors.Count; x++)
                {
                    msg = msg + "\r\nLine: " + results.Errors[x].Line.ToString() +
                                " - " + results.Errors[x].ErrorText;
                }

                ret.HasError = true;
                // The message ends with a blank line.
                ret.Error = msg + "\r\n\r\n";
                ret.OutputAssembly = null;
            }
            else
            {
                ret.HasError = false;
                ret.Error = "";
                // CompiledAssembly gives the assembly that was built in memory.
                ret.OutputAssembly = results.CompiledAssembly;
            }

            return ret;

         
 
        }


        #region Component Properties

        /// <summary>
        /// Get/Set Is Show Exception
        /// </summary>
        [Category("Exceptions"), Description("Get/Set Is Show Exception"), DefaultValue(false)]
        public bool ShowException
        {
            set { _showException = value; }
            get { return _showException; }
        }

        /// <summary>
        /// Access Project Collection 
        /// </summary>
        [Category("Projects"), Description("Access Project Collection"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content )]
        public NETCodeProjectCollection Projects
        {
            // Returns the live collection of the current factory, so edits made here are what Save
            // writes and what Generate reads.
            get { return _factory.Projects; }

        }
        #endregion

    }
 
}
