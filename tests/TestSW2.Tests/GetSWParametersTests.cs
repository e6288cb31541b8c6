/*
 * Tests GetSWParameters against a SolidWorks application object that each test instance creates
 * and publishes through the static ConnectSW.iSwApp field before any call. ModelFiles writes model
 * files as plain text lines into a fresh temporary folder, and the tests then open them through
 * the Open helper or pass their paths directly. The tests pin the order of results, the document
 * left active, and the results returned for missing input.
 */
using System.IO;
using GetSWParameter;
using MD_SW_ConnectSW;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace TestSW2.Tests
{
    public class GetSWParametersTests
    {
        private readonly ModelFiles files = new ModelFiles();
        private readonly SldWorksClass swApp = new SldWorksClass();

        public GetSWParametersTests()
        {
            ConnectSW.iSwApp = swApp;
        }

        private ModelDoc2 Open(string path, int type)
        {
            int errors = 0;
            int warnings = 0;
            // The errors and warnings from OpenDoc6 are discarded, so the test relies only on the
            // returned document.
            return swApp.OpenDoc6(path, type, 1, "", ref errors, ref warnings);
        }

        [Fact]
        public void FindCurrentSWReturnsEveryOpenDocument()
        {
            string p1 = files.Write("p1.sldprt", "feature SheetMetal SheetMetal1");
            string p2 = files.Write("p2.sldprt", "feature SheetMetal SheetMetal1");
            Open(p1, 1);
            Open(p2, 1);

            // Paths come back in the order the documents were opened.
            Assert.Equal(new[] { p1, p2 }, new GetSWParameters().FindCurrentSW());
        }

        [Fact]
        public void FindAssemblyReturnsComponentsAtEveryLevel()
        {
            string p1 = files.Write("p1.sldprt");
            string p2 = files.Write(Path.Combine("sub", "p2.sldprt"));
            string p3 = files.Write(Path.Combine("sub", "p3.sldprt"));
            string subAssembly = files.Write(Path.Combine("sub", "s.sldasm"), "component p3.sldprt");
            string assembly = files.Write("a.sldasm", "component p1.sldprt", "component sub/p2.sldprt", "component sub/s.sldasm");

            // Top-level components come first in file order, and the sub-assembly's own p3 follows
            // after all of them.
            Assert.Equal(new[] { p1, p2, subAssembly, p3 }, new GetSWParameters().FindAssembly(assembly));
            // FindAssembly leaves the assembly it opened as the active document.
            Assert.Equal(assembly, ((ModelDoc2)swApp.ActiveDoc).GetPathName());
            // A missing assembly yields an empty result rather than an exception.
            Assert.Empty(new GetSWParameters().FindAssembly(Path.Combine(files.Folder, "missing.sldasm")));
        }

        [Fact]
        public void SelectItemJoinsSelectedComponentsOrReportsNoDocument()
        {
            // With no document open, the result is a non-empty message without the separator.
            string noDocument = new GetSWParameters().SelectItem();
            Assert.DoesNotContain("|", noDocument);
            Assert.NotEmpty(noDocument);

            string p1 = files.Write("p1.sldprt");
            string p2 = files.Write("p2.sldprt");
            files.Write("p3.sldprt");
            AssemblyDoc assembly = (AssemblyDoc)Open(files.Write("a.sldasm", "component p1.sldprt", "component p2.sldprt", "component p3.sldprt"), 2);
            object[] components = (object[])assembly.GetComponents(true);
            ((Component2)components[0]).Select4(false, null, false);
            ((Component2)components[1]).Select4(true, null, false);

            // Select4 with false starts a new selection and with true adds to it, so p1 and p2 are
            // selected; each path is followed by a separator, and the unselected p3 is absent.
            Assert.Equal(p1 + "|" + p2 + "|", new GetSWParameters().SelectItem());
        }
    }
}
