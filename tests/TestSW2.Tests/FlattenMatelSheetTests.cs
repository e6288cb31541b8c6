using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using MD_SW_ConnectSW;
using SolidWorks.Interop.sldworks;
using SWClass;
using SWParameter;
using Xunit;

namespace TestSW2.Tests
{
    /// <summary>
    /// openSW cannot run under Mono (its body uses WPF's MessageBox), so these set SWAppClass as
    /// MainWindow and openSW set it and call FlattenMatelSheet by reflection.
    /// </summary>
    public class FlattenMatelSheetTests
    {
        private readonly ModelFiles files = new ModelFiles();
        private readonly SldWorksClass swApp = new SldWorksClass();
        private readonly ObservableCollection<SWFileInfo> swFileList = new ObservableCollection<SWFileInfo>();
        private readonly SWAppClass swClass = new SWAppClass();

        public FlattenMatelSheetTests()
        {
            // FlattenMatelSheet and the private fields below are prepared here; reflection needs
            // the exact field names.
            ConnectSW.iSwApp = swApp;
            // 按 MainWindow 的默认设置
            swClass.DecimalPoint = 2;
            swClass.FileName = "文件名";
            swClass.SavePath = "";
            // 按 openSW 的准备
            SetField("swApp", swApp);
            // This value comes back in the export as "action: 1".
            SetField("swExportParameter", 1);
            SetField("exportSheetMetalOption", Convert.ToInt32("000000000101", 2));
            SetField("dataAlignment", new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1 });
            SetField("saveFileName", "");
            // Both fields are overwritten by FlattenMatelSheet; they only need a starting value.
            SetField("insertAnnotationText", "");
        }

        private void SetField(string name, object value)
        {
            // GetField returns null for a renamed or missing field, so SetValue then throws.
            typeof(SWAppClass).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(swClass, value);
        }

        private ModelDoc2 OpenPart(params string[] lines)
        {
            int errors = 0;
            int warnings = 0;
            string path = files.Write("part.sldprt", lines);
            // Each test opens one part, so this entry is index 0, which matches swFileListCount 0
            // passed by Flatten.
            swFileList.Add(new SWFileInfo(path, "", "未成功", ""));
            return swApp.OpenDoc6(path, 1, 1, null, ref errors, ref warnings);
        }

        private bool Flatten(string configuration, ModelDoc2 swDoc)
        {
            // swFlatBodyFeature is null so the method finds the flat pattern itself. The
            // "*Current" view list, exportFile true and reverseX true come back as "views:
            // *Current", "single file: False" and "flip x: True".
            object[] arguments = { configuration, null, swDoc, swFileList, 0, new ExportParameter { exportSheetMetal = true },
                new[] { "*Current" }, new ExportPublicParameter { exportFile = true, reverseX = true }, ".dxf" };
            // Invoke wraps any exception from the method in TargetInvocationException.
            return (bool)typeof(SWAppClass).GetMethod("FlattenMatelSheet", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(swClass, arguments);
        }

        [Fact]
        public void ExportsEachConfigurationWithTheChosenOptions()
        {
            // Thickness 0.0015 m becomes 1.5 mm, formatted "1.50" with DecimalPoint 2. The flat
            // pattern starts suppressed in both configurations, so "unfolded" below proves the
            // method unsuppressed it.
            ModelDoc2 swDoc = OpenPart("configuration Default", "configuration Long", "feature SheetMetal 钣金1",
                "feature FlatPattern 平板型式1 suppressed", "thickness 0.0015", "box 0 0 0 0.2 0.1 0.0015");
            swClass.FileName = "文件名_配置名_厚度";
            swClass.SavePath = Path.Combine(files.Folder, "out");
            Directory.CreateDirectory(swClass.SavePath);
            swClass.ClassifyWithThickness = true;
            swClass.HideBendAnnotation = true;
            swClass.AddAnnotationText = true;
            swClass.AnnotationText = "注解A";

            // Both configurations are exported from the same open document, one after the other.
            Assert.True(Flatten("Default", swDoc));
            Assert.True(Flatten("Long", swDoc));

            Assert.Equal("是", swFileList[0].SheetMetal);
            foreach (string configuration in new[] { "Default", "Long" })
            {
                // The template 文件名_配置名_厚度 gives part_Default_1.50 and part_Long_1.50, written
                // under out/1.50mm because ClassifyWithThickness is set.
                string[] export = File.ReadAllLines(Path.Combine(files.Folder, "out", "1.50mm", "part_" + configuration + "_1.50.dxf"));
                Assert.Contains("model: " + swDoc.GetPathName(), export);
                Assert.Contains("configuration: " + configuration, export);
                Assert.Contains("action: 1", export);
                Assert.Contains("single file: False", export);
                Assert.Contains("sheet metal options: 101", export);
                Assert.Contains("flip x: True", export);
                Assert.Contains("views: *Current", export);
                Assert.Contains("flat pattern: unfolded", export);
                Assert.Contains("bend notes: hidden", export);
                // Exactly one note shows that the note from the first export was deleted before
                // the second.
                Assert.Single(export, line => line.StartsWith("note: ") && line.Contains("注解A"));
            }
            // 导出后展开特征重新压缩
            string after = Path.Combine(files.Folder, "after.dxf");
            ((PartDoc)swDoc).ExportToDWG2(after, swDoc.GetPathName(), 1, false, null, false, false, 1, null);
            // Long was shown last, and the flat pattern was suppressed again there after its
            // export.
            Assert.Contains("flat pattern: folded", File.ReadAllLines(after));
        }

        [Fact]
        public void GetVisonTellsSolidWorks2022AndLater()
        {
            MethodInfo getVison = typeof(SWAppClass).GetMethod("GetVison", BindingFlags.NonPublic | BindingFlags.Instance);
            // GetVison gives false for major revision 29 and true for 30.
            swApp.Revision = "29.5.0";
            Assert.False((bool)getVison.Invoke(swClass, new object[] { swApp }));
            swApp.Revision = "30.0.0";
            Assert.True((bool)getVison.Invoke(swClass, new object[] { swApp }));
        }

        [Fact]
        public void PartWithoutSheetMetalIsNotExported()
        {
            // With no configuration line the part has one configuration, named Default.
            ModelDoc2 swDoc = OpenPart("feature Extrusion 凸台-拉伸1");

            Assert.False(Flatten("Default", swDoc));
            Assert.Equal("否", swFileList[0].SheetMetal);
            Assert.EndsWith("，", swFileList[0].CauseOfError);
            // The method returns before ExportToDWG2, so no file is written.
            Assert.Empty(Directory.GetFiles(files.Folder, "*.dxf"));
        }

        [Fact]
        public void SkipMirrorArraySkipsAPartWithAPattern()
        {
            // LPattern counts as a pattern because its type name contains "Pattern".
            ModelDoc2 swDoc = OpenPart("feature SheetMetal 钣金1", "feature LPattern 阵列(线性)1", "thickness 0.002");

            swClass.SkipMirrorArray = true;
            // With SkipMirrorArray set, the method returns before any export.
            Assert.False(Flatten("Default", swDoc));
            Assert.EndsWith("，", swFileList[0].CauseOfError);
            Assert.Empty(Directory.GetFiles(files.Folder, "*.dxf"));

            swClass.SkipMirrorArray = false;
            Assert.True(Flatten("Default", swDoc));
            // With the default template 文件名 and an empty SavePath, the output is part.dxf in the
            // part's own folder, without a thickness subfolder.
            Assert.True(File.Exists(Path.Combine(files.Folder, "part.dxf")));
        }
    }
}
