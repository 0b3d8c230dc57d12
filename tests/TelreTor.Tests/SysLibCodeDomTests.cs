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
            ns.Enums.Add(new NETEnum("Colour", TypeAccess.Public, "System.Int32", "Colours",
                new NETEnumValue[] { new NETEnumValue("Red", "red", "1"), new NETEnumValue("Blue", "blue", "") }));
            NETClass item = new NETClass("Item", null, TypeAccess.Public, ClassModifier.Default, "", null, "An item", null,
                null,
                new NETProperty[] { new NETProperty("Price", null, "System.Int32", MemberAccess.Public, MemberModifier.None, NETPropertyMode.ReadWrite, "price", "Data", null) },
                new NETMethod[] { new NETMethod("Twice", "System.Int32", MemberAccess.Public, MemberModifier.None, "twice the price",
                    new NETParameter[] { new NETParameter("extra", "System.Int32", "added", false) }) { Body = "return Price * 2 + extra;" } });
            ns.Classes.Add(item);
            NETCodeDOM dom = new NETCodeDOM();
            dom.Projects.Add(new NETCodeProject("Shop", new NETCodeNameSpace[] { ns }));

            Assert.True(dom.Save(_file));
            NETCodeDOM loaded = new NETCodeDOM();
            Assert.True(loaded.Load(_file));
            string[] sources = loaded.Generate(NETCodeProvider.CSharp);

            Assert.Single(sources);
            Assert.Contains("enum Colour : int", sources[0]);
            CodeGeneratorOutput output = loaded.CompileCode("", null, new[] { "System.dll" }, sources[0]);
            Assert.False(output.HasError, output.Error + sources[0]);
            Type itemType = output.OutputAssembly.GetType("Generated.Shop.Item");
            object instance = Activator.CreateInstance(itemType);
            itemType.GetProperty("Price").SetValue(instance, 21);
            Assert.Equal(45, itemType.GetMethod("Twice").Invoke(instance, new object[] { 3 }));
            Assert.Equal(1, (int)Enum.Parse(output.OutputAssembly.GetType("Generated.Shop.Colour"), "Red"));
        }
    }
}
