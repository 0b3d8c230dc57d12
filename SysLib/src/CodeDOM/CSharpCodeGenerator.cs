/*
 * Turns a NETCodeProject model into C# source text by string concatenation, adding XML doc
 * comments and #region blocks around each group of declarations. Generate resets the indent,
 * collects enum names through AddEnumNames, and then calls CreateNamespace for each namespace.
 * CreateNamespace writes the usings, then delegates, enums, interfaces, structs and classes, and
 * CreateClasses recurses for nested types. The emitters share two fields. IndentLevel is raised by
 * each method that opens a brace before it writes the body and lowered afterwards, so Indent
 * matches the nesting on every line. EnumNames is read by GetReturnValue to choose defaults for
 * fields, properties and method stubs.
 */
using System;
using System.CodeDom;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using Microsoft.VisualBasic.CompilerServices;

namespace SysLib.CodeDOM
{
    public class CSharpCodeGenerator : NETCodeGenerator
    {

        #region Constants

        private const String NewLine = "\n";
        private const String IndentText = "\t";

        #endregion

        #region Internal Variable and Properties

        /// <summary>
        /// Number of tab stops read by Indent. Emitters raise it by one for each brace they open
        /// and lower it before writing the closing brace. It must return to its starting value
        /// after every call, or everything written afterwards is shifted.
        /// </summary>
        int IndentLevel = 0;

        // The names of the model's enums; GetReturnValue gives them default(...), written bare or qualified.
        System.Collections.Generic.List<string> EnumNames = new System.Collections.Generic.List<string>();

        string Indent
        {
            get
            {
                // Rebuilt on every read from IndentLevel. At level 2 the loop appends IndentText
                // twice, giving two tabs; a level of zero or below gives no indent.
                if (IndentLevel <= 0)
                    return string.Empty;

                string indent = string.Empty;

                for (int i = 0; i < IndentLevel; i++)
                    indent += IndentText;
                return indent;
            }
        }

        #endregion

        #region Big functions

        /// <summary>
        /// Maps a class modifier to its keyword. Default and unknown values give an empty string,
        /// which the caller still follows with a space.
        /// </summary>
        private string GetModifier(ClassModifier modifier)
        {
            string data = "";
            switch (modifier)
            {
                case ClassModifier.Default:
                    break;
                case ClassModifier.Sealed:
                    data = "sealed";
                    break;
                case ClassModifier.Abstract:
                    data = "abstract";
                    break;
                default:
                    break;
            }
            return data;
        }

        /// <summary>
        /// Maps a member modifier to its keyword; None and unknown values give an empty string.
        /// Every caller checks that the modifier is not None before calling it.
        /// </summary>
        private string GetModifier(MemberModifier modifier)
        {
            string data = "";
            switch (modifier)
            {
                case MemberModifier.None:
                    break;
                case MemberModifier.New:
                    data = "new";
                    break;
                case MemberModifier.Virtual:
                    data = "virtual";
                    break;
                case MemberModifier.Override:
                    data = "override";
                    break;
                case MemberModifier.Abstract:
                    data = "abstract";
                    break;
                case MemberModifier.Static:
                    data = "static";
                    break;
                default:
                    break;
            }
            return data;
        }

        /// <summary>
        /// Gives the access keyword for members. An unlisted value gives an empty string, so the
        /// declaration then starts with the space the caller appends.
        /// </summary>
        private string GetMemberAccess(MemberAccess scope)
        {
            string data = "";
            switch (scope)
            {
                case MemberAccess.Private:
                    data = "private";
                    break;
                case MemberAccess.Internal:
                    data = "internal";
                    break;
                case MemberAccess.Protected:
                    data = "protected";
                    break;
                case MemberAccess.ProtectedInternal:
                    data = "protected internal";
                    break;
                case MemberAccess.Public:
                    data = "public";
                    break;
                default:
                    break;
            }
            return data;
        }

        /// <summary>
        /// Same mapping as GetMemberAccess, used for delegate, enum, interface, struct and class
        /// declarations.
        /// </summary>
        private string GetTypeAccess(TypeAccess scope)
        {
            string data = "";
            switch (scope)
            {
                case TypeAccess.Private:
                    data = "private";
                    break;
                case TypeAccess.Internal:
                    data = "internal";
                    break;
                case TypeAccess.Protected:
                    data = "protected";
                    break;
                case TypeAccess.ProtectedInternal:
                    data = "protected internal";
                    break;
                case TypeAccess.Public:
                    data = "public";
                    break;
                default:
                    break;
            }
            return data;
        }


        /// <summary>
        /// Chooses the C# expression used as a default: for field initializers, for class property
        /// backing fields, and for the return statement of a method with no body. Type.GetType
        /// resolves only names it can find without an assembly qualifier, such as "System.Int32". A
        /// keyword such as "int" resolves to nothing, so it is checked only against the enum names.
        /// </summary>
        public string GetReturnValue(string typeName)
        {
            System.Type type = System.Type.GetType(typeName);
            if (type != null)
            {
                // The literal 0 serves every listed numeric type, because C# converts the constant
                // 0 implicitly to each of them.
                if (type == typeof(System.Int16) ||
                    type == typeof(System.Int32) ||
                    type == typeof(System.Int64) ||
                    type == typeof(System.Decimal) ||
                    type == typeof(System.Double) ||
                    type == typeof(System.Single) ||
                    type == typeof(System.Byte) ||
                    type == typeof(System.SByte) ||
                    type == typeof(System.UInt16) ||
                    type == typeof(System.UInt32) ||
                    type == typeof(System.UInt64)
                    )
                    return "0";

                if (type == typeof(System.Boolean))
                    return "false";

                if (type == typeof(System.String))
                    return "string.Empty";

                // Guid and DateTime have no literal, so their static empty or minimum value is
                // written fully qualified.
                if (type == typeof(System.Guid))
                    return "System.Guid.Empty";

                if (type == typeof(System.DateTime))
                    return "System.DateTime.MinValue";

                // An empty result tells CreateFields and CreateProperties to write no initializer.
                // In CreateMethods it yields "return ;" for a void method with no body.
                if (type == typeof(void))
                    return "";
            }
            // Matches on the part after the last dot, so "Shapes.Color" is checked as "Color" and
            // gives "default(Shapes.Color)". With no dot, LastIndexOf gives -1, the Substring
            // starts at 0, and the whole name is used.
            if (EnumNames.Contains(typeName.Substring(typeName.LastIndexOf('.') + 1)))
                return "default(" + typeName + ")";
            // Reference types, other unresolved names and value types not listed above all get
            // "null" as their default.
            return "null";
        }


        /// <summary>
        /// Int32 and UInt32 map to a C# keyword; every other base type name is written as given
        /// ("System.Byte").
        /// </summary>
        private string GetEnumType(string typeName)
        {
            if (typeName == "System.Int32")
                return "int";

            if (typeName == "System.UInt32")
                return "uint";

            return typeName;
        }


        /// <summary>
        /// Writes each delegate as an XML doc block followed by its declaration, then wraps them
        /// all in a Delegates region at the current indent. An empty collection gives an empty
        /// string, so callers can append the result unconditionally.
        /// </summary>
        private string CreateDelegates(NETDelegateCollection delegates)
        {
            string data = "";
            if (delegates.Count > 0)
            {
                foreach (NETDelegate _delegate in delegates)
                {

                    // The declaration is built first and appended after the doc block, so the doc
                    // comment still comes before it in the output.
                    string declaration = GetTypeAccess(_delegate.Scope) + " delegate ";
                    // "System.Void" is written as the keyword void; any other return type name is
                    // copied as given.
                    if (_delegate.ReturnType == "System.Void")
                        declaration += "void " + _delegate.Name;
                    else
                        declaration += _delegate.ReturnType + " " + _delegate.Name;


                    declaration += "(";

                    int i = 0;
                    int count = _delegate.Parameters.Count;

                    foreach (NETParameter para in _delegate.Parameters)
                    {
                        // A ref parameter gets the keyword before its type; no other parameter
                        // modifier is written.
                        if (para.IsRef)
                            declaration += "ref ";

                        declaration += para.ParameterType + " " + para.Name;

                        // A separator follows every parameter but the last. With three parameters,
                        // ", " is added when i is 0 and 1, giving "A a, B b, C c".
                        if (i < (count - 1))
                            declaration += ", ";

                        i++;
                    }
                    declaration += ")";


                    // 注釋開始
                    data += Indent + "/// <summary>\n";
                    data += Indent + "/// " + _delegate.Description + "\n";
                    data += Indent + "/// </summary>\n";

                    foreach (NETParameter para in _delegate.Parameters)
                    {
                        data += Indent + "/// <param name=\"" + para.Name + "\">" + para.Description + "</param>\n";
                    }

                    // A returns tag is added only for a real return type, whether void is written
                    // as "", "void" or "System.Void".
                    if (_delegate.ReturnType != "" && _delegate.ReturnType != "void" && _delegate.ReturnType != "System.Void")
                        data += Indent + "/// <returns></returns>\n";
                    // 注釋結束

                    data += Indent + declaration + ";\n";
                }


                // Always true inside the outer check. The region header is prefixed after the
                // items are built and uses the same Indent, because the level is back where it
                // started.
                if (delegates.Count > 0)
                {
                    data = "\n" + Indent + "#region Delegates\n\n" + data + "\n";
                    data += Indent + "#endregion";
                    data += "\n";
                }
            }
            return data;
        }


        /// <summary>
        /// Records the names of the enums and of those nested in the classes, at any depth.
        /// </summary>
        private void AddEnumNames(NETEnumCollection enums, NETClassCollection classes)
        {
            // Duplicate names are added as they come; GetReturnValue only asks whether a name is
            // present, so repeats have no effect. The walk descends into nested classes only.
            foreach (NETEnum _enum in enums)
                EnumNames.Add(_enum.Name);
            foreach (NETClass _class in classes)
                AddEnumNames(_class.Enums, _class.Classes);
        }


        /// <summary>
        /// Writes each enum with its doc comment, an optional base type from GetEnumType, and its
        /// values one per line at one extra indent, all inside an Enums region.
        /// </summary>
        private string CreateEnums(NETEnumCollection enums)
        {
            string data = "";
            if (enums.Count > 0)
            {
                foreach (NETEnum _enum in enums)
                {
                    data += Indent + "/// <summary>\n";
                    data += Indent + "/// " + _enum.Description + "\n";
                    data += Indent + "/// </summary>\n";

                    data += Indent + GetTypeAccess(_enum.Scope) + " ";
                    data += "enum " + _enum.Name;
                    // An empty BaseType leaves out the ": type" part, so the enum keeps C#'s
                    // default underlying type, int.
                    if (_enum.BaseType.Length > 0)
                        data += " : " + GetEnumType(_enum.BaseType);

                    data += "\n";
                    data += Indent + "{\n";

                    // Raised before the values and lowered after them, so each value sits one tab
                    // inside the braces.
                    IndentLevel++;

                    int i = 0;
                    int count = _enum.Values.Count;
                    foreach (NETEnumValue value in _enum.Values)
                    {
                        data += Indent + "/// <summary>\n";
                        data += Indent + "/// " + value.Description + "\n";
                        data += Indent + "/// </summary>\n";

                        data += Indent + value.Name;

                        // A blank EnumValue leaves the member to C#'s implicit numbering, which is
                        // one more than the previous member.
                        if (value.EnumValue.Length > 0)
                            data += " = " + value.EnumValue;

                        // The comma goes after each value but the last, before the newline: "Red =
                        // 1, " then "Green" on the next line.
                        if (i < (count - 1))
                            data += ", ";

                        data += "\n";
                        i++;
                    }

                    IndentLevel--;

                    data += Indent + "}\n";
                }


                if (enums.Count > 0)
                {
                    data = "\n" + Indent + "#region Enums\n\n" + data + "\n";
                    data += Indent + "#endregion";
                    data += "\n";
                }
            }
            return data;
        }


        /// <summary>
        /// Writes interfaces with an optional base list, their method signatures and their property
        /// signatures only. Passing true for forInterface makes CreateMethods and CreateProperties
        /// drop access keywords and bodies.
        /// </summary>
        private string CreateInterfaces(NETInterfaceCollection interfaces)
        {
            string data = "";
            if (interfaces.Count > 0)
            {
                foreach (NETInterface _interface in interfaces)
                {
                    data += Indent + "/// <summary>\n";
                    data += Indent + "/// " + _interface.Description + "\n";
                    data += Indent + "/// </summary>\n";

                    data += Indent + GetTypeAccess(_interface.Scope) + " ";

                    data += "interface " + _interface.Name;

                    // Null and empty base lists both skip the colon. Otherwise the names are
                    // joined, so ["IA", "IB"] gives " : IA, IB".
                    if (_interface.BaseInterfaces != null && _interface.BaseInterfaces.Length > 0)
                    {
                        int i = 0;
                        int count = _interface.BaseInterfaces.Length;

                        data += " : ";

                        foreach (String s in _interface.BaseInterfaces)
                        {
                            data += s;

                            if (i < (count - 1))
                                data += ", ";

                            i++;
                        }
                    }
                    data += "\n";

                    data += Indent + "{\n";

                    IndentLevel++;

                    data += CreateMethods(_interface.Methods, true);
                    data += CreateProperties(_interface.Properties, true, false);

                    IndentLevel--;

                    data += Indent + "}\n";
                }

                if (interfaces.Count > 0)
                {
                    data = "\n" + Indent + "#region Interfaces\n\n" + data + "\n";
                    data += Indent + "#endregion";
                    data += "\n";
                }
            }
            return data;
        }

        /// <summary>
        /// Structs get the class layout without nested types or events. Passing false for isClass
        /// leaves fields and property backing fields without initializers and keeps out the default
        /// constructor and the destructor.
        /// </summary>
        private string CreateStructs(NETStructureCollection structs)
        {
            string data = "";
            if (structs.Count > 0)
            {
                foreach (NETStructure _structure in structs)
                {
                    data += Indent + "/// <summary>\n";
                    data += Indent + "/// " + _structure.Description + "\n";
                    data += Indent + "/// </summary>\n";

                    data += Indent + GetTypeAccess(_structure.Scope) + " ";

                    data += "struct " + _structure.Name;

                    if (_structure.BaseInterfaces != null && _structure.BaseInterfaces.Length > 0)
                    {
                        int i = 0;
                        int count = _structure.BaseInterfaces.Length;

                        data += " : ";

                        foreach (String s in _structure.BaseInterfaces)
                        {
                            data += s;

                            if (i < (count - 1))
                                data += ", ";

                            i++;
                        }
                    }
                    data += "\n";

                    data += Indent + "{\n";

                    IndentLevel++;

                    data += CreateFields(_structure.Fields, false);
                    data += CreateConstructors(_structure.Name, _structure.Constructors, false);
                    data += CreateMethods(_structure.Methods, false);
                    data += CreateProperties(_structure.Properties, false, false);

                    IndentLevel--;

                    data += Indent + "}\n";
                }

                if (structs.Count > 0)
                {
                    data = "\n" + Indent + "#region Structs\n\n" + data + "\n";
                    data += Indent + "#endregion";
                    data += "\n";
                }
            }
            return data;
        }


        /// <summary>
        /// Writes each class inside its own region named after it. Nested types come first, through
        /// the same emitters and this method recursively, one indent deeper; the members follow.
        /// </summary>
        private string CreateClasses(NETClassCollection classes)
        {
            string data = "";
            if (classes.Count > 0)
            {
                foreach (NETClass _class in classes)
                {
                    // Each class region opens before the doc comment and closes after the class's
                    // closing brace, at the same indent.
                    data += Indent + "#region " + _class.Name + "\n\n";

                    data += Indent + "/// <summary>\n";
                    data += Indent + "/// " + _class.Description + "\n";
                    data += Indent + "/// </summary>\n";


                    // Attribute strings are trimmed and written on their own lines as given, so
                    // they must include their brackets; blank entries are skipped.
                    String[] attrs = _class.Attributes;
                    if (attrs != null && attrs.Length > 0)
                    {
                        foreach (String attr in attrs)
                        {
                            String at = attr.Trim();
                            if (at == string.Empty) continue;
                            data += Indent + at + "\n";
                        }
                    }



                    data += Indent + GetTypeAccess(_class.Scope) + " ";

                    data += Indent + GetModifier(_class.Modifier) + " ";

                    data += "class " + _class.Name;

                    // Builds the base list. BaseType "Form" with interfaces ["IA", "IB"] gives " :
                    // Form, IA, IB". No base type with ["IA"] gives " : IA". A base type with no
                    // interfaces gives " : Form".
                    if (_class.BaseType.Length > 0 ||
                        (_class.BaseInterfaces != null && _class.BaseInterfaces.Length > 0)
                        )
                    {
                        if (_class.BaseType.Length > 0)
                            data += " : " + _class.BaseType;

                        int i = 0;
                        int count = _class.BaseInterfaces == null ? 0 : _class.BaseInterfaces.Length;

                        // The colon is written here only when no base type has already written it.
                        // After a base type, a comma is added only if interfaces follow.
                        if (_class.BaseType.Length == 0)
                            data += " : ";
                        else if (count > 0)
                            data += ", ";

                        if (_class.BaseInterfaces != null)
                        {
                            foreach (String s in _class.BaseInterfaces)
                            {
                                data += s;
                                if (i < (count - 1)) data += ", ";
                                i++;
                            }
                        }
                    }

                    data += "\n";
                    data += Indent + "{\n";

                    IndentLevel++;

                    // Each nested-type emitter already returns an empty string for an empty
                    // collection; these checks only skip the call.
                    if (_class.Delegates.Count > 0)
                        data += CreateDelegates(_class.Delegates);

                    if (_class.Enums.Count > 0)
                        data += CreateEnums(_class.Enums);

                    if (_class.Interfaces.Count > 0)
                        data += CreateInterfaces(_class.Interfaces);

                    if (_class.Structs.Count > 0)
                        data += CreateStructs(_class.Structs);

                    if (_class.Classes.Count > 0)
                        data += CreateClasses(_class.Classes);

                    // Class members follow the nested types in the order fields, events,
                    // constructors, methods, properties.
                    data += CreateFields(_class.Fields, true);
                    data += CreateEvents(_class.Events);
                    data += CreateConstructors(_class.Name, _class.Constructors, true);
                    data += CreateMethods(_class.Methods, false);
                    data += CreateProperties(_class.Properties, false, true);

                    IndentLevel--;

                    data += Indent + "}\n\n";
                    data += Indent + "#endregion\n\n";
                }


                if (classes.Count > 0)
                {
                    data = "\n" + Indent + "#region Classes\n\n" + data + "\n";
                    data += Indent + "#endregion";
                    data += "\n";
                }
            }
            return data;
        }




        /// <summary>
        /// Always emits a constructor region. With no constructors supplied, a class gets a public
        /// parameterless one using the type name (a struct may not declare one).
        /// </summary>
        private string CreateConstructors(string name, NETConstructorCollection constructors, Boolean isClass)
        {
            String data = "";
            data += "\n";
            data += Indent + "#region Constructor and Destructor\n\n";

            // A struct with no constructors falls to the else branch, whose loop does nothing,
            // leaving an empty region.
            if (constructors.Count <= 0 && isClass)
            {
                data += Indent + "/// <summary>\n";
                data += Indent + "/// Default Constructor\n";
                data += Indent + "/// </summary>\n";

                // The generated default constructor is public and empty.
                data += Indent + "public " + name + "() {}\n";
            }
            else
            {
                foreach (NETConstructor con in constructors)
                {
                    data += Indent + "/// <summary>\n";
                    data += Indent + "/// Constructor\n";
                    data += Indent + "/// </summary>\n";

                    foreach (NETParameter para in con.Parameters)
                    {
                        data += Indent + "/// <param name=\"" + para.Name + "\">" + para.Description + "</param>\n";
                    }

                    data += Indent + GetMemberAccess(con.Scope) + " ";

                    // The modifier keyword sits between the access keyword and the type name.
                    if (con.Modifier != MemberModifier.None)
                        data += GetModifier(con.Modifier) + " ";

                    data += name + "(";

                    int i = 0;
                    int count = con.Parameters.Count;
                    foreach (NETParameter para in con.Parameters)
                    {
                        if (para.IsRef)
                            data += "ref ";

                        data += para.ParameterType + " " + para.Name;
                        if (i < (count - 1))
                            data += ", ";
                        i++;
                    }

                    data += ")\n";

                    // Base or This calls that constructor with the init parameters' names as
                    // arguments, e.g. ": base(message)".
                    if (con.InitMode != ConstructorInitMode.None)
                    {
                        // The initializer goes on its own line, one tab deeper than the
                        // constructor header.
                        data += Indent + IndentText + ": " + (con.InitMode == ConstructorInitMode.Base ? "base" : "this") + "(";
                        i = 0;
                        foreach (NETParameter para in con.InitParameters)
                        {
                            data += para.Name;
                            if (i < (con.InitParameters.Count - 1))
                                data += ", ";
                            i++;
                        }
                        data += ")\n";
                    }

                    // Constructor bodies are always written empty.
                    data += Indent + "{\n";
                    IndentLevel++;

                    IndentLevel--;
                    data += Indent + "}\n";
                }
            }


            // Only classes get a destructor, named with a tilde before the type name, with an
            // empty body.
            if (isClass)
            {
                // Destructor
                data += Indent + "/// <summary>\n";
                data += Indent + "/// Destructor\n";
                data += Indent + "/// </summary>\n";
                data += Indent + "~" + name + "() {}\n";
            }

            data += "\n" + Indent + "#endregion\n";
            return data;
        }

        #region Internal variables

        /// <summary>
        /// Writes each field with its doc comment, access keyword, optional modifier, type and
        /// name. An empty collection returns nothing at all, so no empty region appears.
        /// </summary>
        private String CreateFields(NETFieldCollection fields, Boolean isClass)
        {
            String data = "";
            if (fields.Count <= 0) return data;

            data += Indent + "#region Internal Variables\n\n";

            foreach (NETField field in fields)
            {
                data += Indent + "/// <summary>\n";
                data += Indent + "/// " + field.Description + "\n";
                data += Indent + "/// </summary>\n";

                data += Indent + GetMemberAccess(field.Scope) + " ";

                if (field.Modifier != MemberModifier.None)
                    data += GetModifier(field.Modifier) + " ";

                data += field.DataType + " " + field.Name;

                // isClass is false for structs, whose fields are written without initializers.
                if (isClass)
                {
                    // A given InitValue is the initializer; else the type's default.
                    String returnStr = (field.InitValue != null && field.InitValue.Length > 0) ?
                        field.InitValue : GetReturnValue(field.DataType);
                    // A type whose default is empty, such as System.Void, gets no " = " part. For
                    // example, DataType "System.Int32" with no InitValue gives " = 0".
                    if (returnStr.Length > 0)
                        data += " = " + returnStr;
                }

                data += ";\n";
            }

            // Always true here, because the empty case has already returned.
            if (fields.Count > 0)
                data += "\n";

            data += Indent + "#endregion\n";
            return data;
        }

        /// <summary>
        /// Writes events as field-like declarations of their delegate type, each preceded by
        /// Category and Description attributes. Those attribute names resolve only where the
        /// generated file imports System.ComponentModel.
        /// </summary>
        private String CreateEvents(NETEventCollection events)
        {
            String data = "";
            if (events.Count <= 0) return data;

            data += "\n" + Indent + "#region Events\n\n";

            foreach (NETEvent _event in events)
            {
                data += Indent + "/// <summary>\n";
                data += Indent + "/// " + _event.Description + "\n";
                data += Indent + "/// </summary>\n";

                data += Indent + "[Category(\"" + _event.Category + "\")]\n";
                data += Indent + "[Description(\"" + _event.Description + "\")]\n";

                data += Indent + GetMemberAccess(_event.Scope) + " ";

                if (_event.Modifier != MemberModifier.None)
                    data += GetModifier(_event.Modifier) + " ";

                data += "event " + _event.DelegateType + " " + _event.Name + ";\n";
            }

            data += "\n" + Indent + "#endregion\n";
            return data;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Writes each property in its own region and collects the results into public, protected
        /// and private strings by scope, returned in the order private, protected, public.
        /// forInterface produces bare signatures; isClass decides whether the backing field gets a
        /// default initializer.
        /// </summary>
        private String CreateProperties(NETPropertyCollection properties, Boolean forInterface, Boolean isClass)
        {
            if (properties.Count <= 0) return "";

            String privatePro = "";
            String protectedPro = "";
            String publicPro = "";

            foreach (NETProperty property in properties)
            {
                // The backing field name is an underscore followed by the lowercased, trimmed
                // property name, so "UserName" becomes "_username". Indexers use this name as
                // well, since it comes from Name.
                String name = "_" + property.Name.ToLower().Trim();
                String propData = "";
                propData += Indent + "#region " + property.Name + "\n\n";

                if (!forInterface)
                {
                    // Abstract properties have no body, so no backing field is written for them.
                    if (property.Modifier != MemberModifier.Abstract)
                    {
                        propData += Indent + "private ";

                        // A static property needs a static backing field, because its static
                        // accessors cannot reach an instance field.
                        if (property.Modifier == MemberModifier.Static)
                            propData += "static ";

                        propData += property.DataType + " ";
                        propData += name;

                        if (isClass)
                        {
                            String returnStr = GetReturnValue(property.DataType);
                            if (returnStr.Length > 0)
                                propData += " = " + returnStr;
                        }

                        propData += ";";

                        propData += "\n";
                        propData += "\n";
                    }


                    propData += Indent + "/// <summary>\n";
                    propData += Indent + "/// " + property.Description + "\n";
                    propData += Indent + "/// </summary>\n";

                    if (property.IndexerParameters.Count > 0)
                    {
                        foreach (NETParameter para in property.IndexerParameters)
                        {
                            propData += Indent + "/// <param name=\"" + para.Name + "\">" + para.Description + "</param>\n";
                        }
                    }

                    propData += Indent + "[Category(\"" + property.Category + "\")]\n";
                    propData += Indent + "[Description(\"" + property.Description + "\")]\n";

                    String[] attrs = property.Attributes;
                    if (attrs != null && attrs.Length > 0)
                    {
                        foreach (String attr in attrs)
                        {
                            String at = attr.Trim();
                            if (at == string.Empty) continue;
                            propData += Indent + at + "\n";
                        }
                    }

                    // The access keyword and any modifier come after the attributes, on the
                    // declaration line.
                    propData += Indent;
                    propData += GetMemberAccess(property.Scope) + " ";

                    if (property.Modifier != MemberModifier.None)
                        propData += GetModifier(property.Modifier) + " ";
                }
                else
                {
                    // Comment
                    propData += Indent + "/// <summary>\n";
                    propData += Indent + "/// " + property.Description + "\n";
                    propData += Indent + "/// </summary>\n";

                    if (property.IndexerParameters.Count > 0)
                    {
                        foreach (NETParameter para in property.IndexerParameters)
                        {
                            propData += Indent + "/// <param name=\"" + para.Name + "\">" + para.Description + "</param>\n";
                        }
                    }

                    // Interface members take no access keyword.
                    propData += Indent;
                }

                propData += property.DataType + " ";

                // Indexer parameters replace the name with "this[T a, U b]"; they are written
                // without ref.
                if (property.IndexerParameters.Count > 0)
                {
                    propData += "this[";
                    int i = 0;
                    int count = property.IndexerParameters.Count;
                    foreach (NETParameter para in property.IndexerParameters)
                    {
                        propData += para.ParameterType + " " + para.Name;
                        if (i < (count - 1))
                            propData += ", ";
                        i++;
                    }
                    propData += "]";
                }
                else
                {
                    propData += property.Name;
                }

                // Interface and abstract properties end with accessor stubs. ReadWrite gives get
                // and set; any other mode gives only get.
                if (forInterface || property.Modifier == MemberModifier.Abstract)
                {
                    if (property.PropertyMode == NETPropertyMode.ReadWrite)
                        propData += " { get; set; }\n";
                    else
                        propData += " { get; }\n";
                }
                else
                {
                    propData += "\n";
                    propData += Indent + "{\n";
                    IndentLevel++;

                    propData += Indent + "get\n";
                    propData += Indent + "{\n";
                    IndentLevel++;

                    // The getter returns the backing field directly.
                    propData += Indent + "return " + name + ";\n";

                    IndentLevel--;
                    propData += Indent + "}\n";

                    if (property.PropertyMode == NETPropertyMode.ReadWrite)
                    {
                        propData += Indent + "set\n";
                        propData += Indent + "{\n";
                        IndentLevel++;

                        // The setter assigns only when the value differs, comparing with != on the
                        // field's type.
                        propData += Indent + "if (" + name + " != value)\n";
                        propData += Indent + "{\n";
                        IndentLevel++;
                        propData += Indent + name + " = value;\n";
                        IndentLevel--;
                        propData += Indent + "}\n";

                        IndentLevel--;
                        propData += Indent + "}\n";
                    }

                    IndentLevel--;
                    propData += Indent + "}\n";
                }

                propData += "\n" + Indent + "#endregion\n";


                // Internal and any other scope fall into the private group.
                if (property.Scope == MemberAccess.Public)
                {
                    publicPro += propData + "\n";
                }
                else if (property.Scope == MemberAccess.Protected ||
                         property.Scope == MemberAccess.ProtectedInternal)
                {
                    protectedPro += propData + "\n";
                }
                else
                {
                    privatePro += propData + "\n";
                }
            }

            if (publicPro.Length > 0)
            {
                publicPro = "\n" + Indent + "#region Public Properties\n\n" + publicPro + "\n" + Indent + "#endregion\n";
            }
            if (protectedPro.Length > 0)
            {
                protectedPro = "\n" + Indent + "#region Protected Properties\n\n" + protectedPro + "\n" + Indent + "#endregion\n";
            }
            if (privatePro.Length > 0)
            {
                privatePro = "\n" + Indent + "#region Private Properties\n\n" + privatePro + "\n" + Indent + "#endregion\n";
            }
            return privatePro + protectedPro + publicPro;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Writes each method in a region titled by its Description, with a doc comment, a
        /// signature, and either a semicolon or a body. Methods are grouped by scope as in
        /// CreateProperties and returned in the order private, protected, public.
        /// </summary>
        private String CreateMethods(NETMethodCollection methods, Boolean forInterface)
        {
            if (methods.Count <= 0) return "";

            String privateMethod = "";
            String protectedMethod = "";
            String publicMethod = "";

            foreach (NETMethod method in methods)
            {
                String methodData = "";
                methodData += Indent + "#region " + method.Description + "\n";

                methodData += "\n";
                methodData += Indent + "/// <summary>\n";
                methodData += Indent + "/// " + method.Description + "\n";
                methodData += Indent + "/// </summary>\n";

                foreach (NETParameter para in method.Parameters)
                {
                    methodData += Indent + "/// <param name=\"" + para.Name + "\">" + para.Description + "</param>\n";
                }

                methodData += Indent;

                // Interface methods get neither an access keyword nor a modifier.
                if (!forInterface)
                {
                    methodData += GetMemberAccess(method.Scope) + " ";

                    if (method.Modifier != MemberModifier.None)
                        methodData += GetModifier(method.Modifier) + " ";
                }

                // "System.Void" is written as "void", as for delegates.
                if (method.ReturnType == "System.Void")
                    methodData += "void ";
                else
                    methodData += method.ReturnType + " ";
                methodData += method.Name;

                methodData += "(";

                int i = 0;
                int count = method.Parameters.Count;
                foreach (NETParameter para in method.Parameters)
                {
                    if (para.IsRef)
                        methodData += "ref ";
                    methodData += para.ParameterType + " " + para.Name;
                    if (i < (count - 1))
                        methodData += ", ";
                    i++;
                }

                methodData += ")";

                // Interface and abstract methods end at the signature with a semicolon.
                if (forInterface || method.Modifier == MemberModifier.Abstract)
                {
                    methodData += ";\n";
                }
                else
                {
                    methodData += "\n";
                    methodData += Indent + "{\n";
                    IndentLevel++;

                    // An empty Body gives a one-line stub returning GetReturnValue's default, such
                    // as "return 0;" for System.Int32 or "return null;" for a class type.
                    if (method.Body == string.Empty)
                    {
                        methodData += Indent + "return " + GetReturnValue(method.ReturnType) + ";\n";
                    }
                    else
                    {
                        // A supplied body is split on '\n' and each line is written at the body's
                        // indent, with its own leading whitespace kept after that indent.
                        String[] methArray = method.Body.Split('\n');
                        if (methArray != null && methArray.Length > 0)
                        {
                            foreach (String s in methArray)
                                methodData += Indent + s + "\n";
                        }
                        else
                        {
                            methodData += Indent + method.Body;
                        }
                    }
                    IndentLevel--;
                    methodData += Indent + "}\n";

                    methodData += "\n";
                }

                methodData += Indent + "#endregion \n";


                // Grouping mirrors CreateProperties. Protected and ProtectedInternal share the
                // protected group; Private, Internal and any other scope go to the private group.
                if (method.Scope == MemberAccess.Public)
                {
                    publicMethod += methodData + "\n";
                }
                else if (method.Scope == MemberAccess.Protected ||
                         method.Scope == MemberAccess.ProtectedInternal)
                {
                    protectedMethod += methodData + "\n";
                }
                else
                {
                    privateMethod += methodData + "\n";
                }
            }

            if (publicMethod.Length > 0)
                publicMethod = "\n" + Indent + "#region Public Methods\n\n" + publicMethod + "\n" + Indent + "#endregion\n";

            if (protectedMethod.Length > 0)
                protectedMethod = "\n" + Indent + "#region Protected Methods\n\n" + protectedMethod + "\n" + Indent + "#endregion\n";

            if (privateMethod.Length > 0)
                privateMethod = "\n" + Indent + "#region Private Methods\n\n" + privateMethod + "\n" + Indent + "#endregion\n";


            return privateMethod + protectedMethod + publicMethod;
        }

        #endregion


        #endregion 




        #region Controller

        /// <summary>
        /// Writes the namespace braces at column zero and everything inside them one tab deeper.
        /// The usings come first, in their own region inside the namespace, then delegates, enums,
        /// interfaces, structs and classes in that order.
        /// </summary>
        private string CreateNamespace(NETCodeNameSpace nameSpace)
        {
            String data = "";
            data += "namespace " + nameSpace.Namespace + "\n";
            data += "{\n";

            IndentLevel++;

            data += Indent + "#region Using\n\n";
            // Each import becomes a using line; a blank line before #endregion is added only when
            // there is at least one import.
            foreach (NETCodeImport imp in nameSpace.Imports)
                data += Indent + "using " + imp.ImportNamespace + ";\n";

            if (nameSpace.Imports.Count > 0)
                data += "\n";

            data += Indent + "#endregion\n";


            data += CreateDelegates(nameSpace.Delegates);
            data += CreateEnums(nameSpace.Enums);
            data += CreateInterfaces(nameSpace.Interfaces);
            data += CreateStructs(nameSpace.Structs);
            data += CreateClasses(nameSpace.Classes);

            IndentLevel--;

            data += "}\n";
            return data;
        }


        public override string Generate(NETCodeProject value)
        {
            // A null project gives an empty string.
            if (value == null)
                return "";

            String data = "";
            // Resetting the level makes each call start at column zero, whatever a previous call
            // left behind.
            IndentLevel = 0;
            // Every enum's name is recorded first, so a member typed with an enum declared later gets its default.
            foreach (NETCodeNameSpace nameSpace in value.Namespaces)
                AddEnumNames(nameSpace.Enums, nameSpace.Classes);
            foreach (NETCodeNameSpace nameSpace in value.Namespaces)
            {
                // A newline separates consecutive namespaces.
                data += CreateNamespace(nameSpace) + "\n";
            }
            return data;
        }

        #endregion
    }
}
