using System;
using System.IO;
using SysLib.CodeDOM;
using SysLib.Components;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// L1: a code model kept by NETCodeDOM, saved and loaded as XML, turned into C# by the
    /// project's generator and compiled.
    /// </summary>
    public class SysLibCodeDomTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "TelreTorCodeDom-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void ModelSavedAndLoadedGeneratesCSharpThatCompiles()
        {
            NETCodeNameSpace ns = new NETCodeNameSpace();
            ns.Namespace = "Generated.Shop";
            ns.Imports.Add(new NETCodeImport("System"));
            ns.Imports.Add(new NETCodeImport("System.ComponentModel"));
            // The enum stands in a later namespace, and a property names it with that namespace.
            NETCodeNameSpace paint = new NETCodeNameSpace();
            paint.Namespace = "Generated.Paint";
            paint.Enums.Add(new NETEnum("Colour", TypeAccess.Public, "System.Int64", "Colours",
                new NETEnumValue[] { new NETEnumValue("Red", "red", "1"), new NETEnumValue("Blue", "blue", "") }));
            NETParameter message = new NETParameter("message", "System.String", "why", false);
            NETClass item = new NETClass("Item", null, TypeAccess.Public, ClassModifier.Default, "System.Exception", null, "An item",
                new NETConstructor[] {
                    new NETConstructor("Item", MemberAccess.Public, MemberModifier.None, "empty", null, ConstructorInitMode.None, null),
                    new NETConstructor("Item", MemberAccess.Public, MemberModifier.None, "with a message", new[] { message }, ConstructorInitMode.Base, new[] { message }) },
                new NETField[] { new NETField("stock", "System.Int32", MemberAccess.Private, MemberModifier.None, "3", "in stock") },
                new NETProperty[] { new NETProperty("Price", null, "System.Int32", MemberAccess.Public, MemberModifier.None, NETPropertyMode.ReadWrite, "price", "Data", null),
                    new NETProperty("Shade", null, "Generated.Paint.Colour", MemberAccess.Public, MemberModifier.None, NETPropertyMode.ReadWrite, "shade", "Data", null) },
                new NETMethod[] {
                    new NETMethod("Twice", "System.Int32", MemberAccess.Public, MemberModifier.None, "twice the price",
                        new NETParameter[] { new NETParameter("extra", "System.Int32", "added", false) }) { Body = "return Price * 2 + extra + stock;" },
                    new NETMethod("Sell", "System.Void", MemberAccess.Public, MemberModifier.None, "sells", null) { Body = "if (Sold != null) Sold(this, EventArgs.Empty);" } });
            item.Events.Add(new NETEvent("Sold", "System.EventHandler", MemberAccess.Public, MemberModifier.None, "sold", "Data"));
            ns.Classes.Add(item);
            ns.Structs.Add(new NETStructure("Point", TypeAccess.Public, null, "A point without constructors", null, null, null, null));
            NETCodeDOM dom = new NETCodeDOM();
            dom.Projects.Add(new NETCodeProject("Shop", new NETCodeNameSpace[] { ns, paint }));

            Assert.True(dom.Save(_file));
            NETCodeDOM loaded = new NETCodeDOM();
            Assert.True(loaded.Load(_file));
            string[] sources = loaded.Generate(NETCodeProvider.CSharp);

            Assert.Single(sources);
            CodeGeneratorOutput output = loaded.CompileCode("", null, new[] { "System.dll" }, sources[0]);
            Assert.False(output.HasError, output.Error + sources[0]);
            Type itemType = output.OutputAssembly.GetType("Generated.Shop.Item");
            object instance = Activator.CreateInstance(itemType, "sold out");
            Assert.Equal("sold out", ((Exception)instance).Message);
            itemType.GetProperty("Price").SetValue(instance, 21);
            Assert.Equal(48, itemType.GetMethod("Twice").Invoke(instance, new object[] { 3 }));
            int sold = 0;
            itemType.GetEvent("Sold").AddEventHandler(instance, new EventHandler((s, e) => sold++));
            itemType.GetMethod("Sell").Invoke(instance, null);
            Assert.Equal(1, sold);
            Type colour = output.OutputAssembly.GetType("Generated.Paint.Colour");
            Assert.Equal(typeof(long), Enum.GetUnderlyingType(colour));
            Assert.Equal(1L, Convert.ToInt64(Enum.Parse(colour, "Red")));
        }
    }
}
