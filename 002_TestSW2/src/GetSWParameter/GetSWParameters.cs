/*
 * Reads data from the running SolidWorks: the paths of its open documents, of an assembly's
 * components at every level, and of the components selected in the active document, plus the
 * sheet-metal thickness of a part. ConnectSW.iSwApp must be set before the first three methods are
 * called. GetSheetMetalThickness uses only the document it is given.
 */
using System.Collections.Generic;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace GetSWParameter
{
    /// <summary>
    /// 从SolidWorks读取零件路径与钣金参数。
    /// The connection is taken on each call, not when the class is created, and no message is
    /// shown here: the callers show them.
    /// </summary>
    class GetSWParameters
    {
        // 获取SolidWorks中打开的全部文档路径
        public List<string> FindCurrentSW()
        {
            List<string> pathNames = new List<string>();
            // 没有打开的文档时SolidWorks可能不返回数组
            foreach (object swDoc in (object[])MD_SW_ConnectSW.ConnectSW.iSwApp.GetDocuments() ?? new object[0])
            {
                pathNames.Add(((ModelDoc2)swDoc).GetPathName());
            }
            return pathNames;
        }

        // 静默打开装配体，获取各级零部件的路径；装配体保持打开
        public List<string> FindAssembly(string filePath)
        {
            List<string> pathNames = new List<string>();
            int errors = 0;
            int warnings = 0;
            // Errors and warnings are not read, so an assembly that fails to open gives the same
            // empty list as an assembly with no components.
            ModelDoc2 swDoc = MD_SW_ConnectSW.ConnectSW.iSwApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocASSEMBLY, (int)swOpenDocOptions_e.swOpenDocOptions_Silent, "", ref errors, ref warnings);
            if (swDoc == null)
            {
                return pathNames;
            }
            // 没有零部件时同样可能不返回数组
            foreach (object swComponent in (object[])((AssemblyDoc)swDoc).GetComponents(false) ?? new object[0])
            {
                pathNames.Add(((Component2)swComponent).GetPathName());
            }
            return pathNames;
        }

        // 获取当前文档中选中的零部件路径，每个路径后接'|'
        public string SelectItem()
        {
            ModelDoc2 swDoc = (ModelDoc2)MD_SW_ConnectSW.ConnectSW.iSwApp.ActiveDoc;
            if (swDoc == null)
            {
                return "未打开任何文档";
            }
            SelectionMgr swSelectionMgr = (SelectionMgr)swDoc.SelectionManager;
            string pathName = "";
            // Selection indices start at 1, and Mark -1 counts selections whatever their mark.
            for (int i = 1; i <= swSelectionMgr.GetSelectedObjectCount2(-1); i++)
            {
                Component2 swComponent = (Component2)swSelectionMgr.GetSelectedObjectsComponent4(i, -1);
                // A selected item that belongs to no component gives null and is skipped.
                if (swComponent != null)
                {
                    // For example, two selected components give "a.sldprt|b.sldprt|", and nothing
                    // selected gives "".
                    pathName += swComponent.GetPathName() + "|";
                }
            }
            return pathName;
        }

        // 获取钣金厚度，单位毫米
        public double GetSheetMetalThickness(ModelDoc2 swDoc)
        {
            // Position 0 is the last feature in the tree, so the SheetMetal feature nearest the
            // end is used; a part without one gives 0.
            for (int i = 0; ; i++)
            {
                Feature swFeature = (Feature)swDoc.FeatureByPositionReverse(i);
                if (swFeature == null)
                {
                    return 0;
                }
                if (swFeature.GetTypeName2() == "SheetMetal")
                {
                    SheetMetalFeatureData swSheetMetalData = (SheetMetalFeatureData)swFeature.GetDefinition();
                    // The definition holds metres: 0.0015 becomes 1.5 mm.
                    return swSheetMetalData.Thickness * 1000;
                }
            }
        }
    }
}
