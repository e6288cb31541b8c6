// SolidWorks 替身：SolidWorks 是 CAD 宿主程序，此处无法获得，这里代替它的互操作程序集。
// 只声明本项目调用的成员，名称与签名同 SolidWorks API；实现见 SldWorksClass.cs。
namespace SolidWorks.Interop.sldworks
{
    public interface SldWorks
    {
        bool Visible { get; set; }
        object ActiveDoc { get; }
        string RevisionNumber();
        string GetCurrentLanguage();
        bool GetUserPreferenceToggle(int UserPreferenceValue);
        ModelDoc2 OpenDoc6(string FileName, int Type, int Options, string Configuration, ref int Errors, ref int Warnings);
        void CloseDoc(string Name);
        object GetDocuments();
    }

    public interface ModelDoc2
    {
        ModelDocExtension Extension { get; }
        object SelectionManager { get; }
        string GetPathName();
        object GetActiveConfiguration();
        object GetConfigurationNames();
        bool ShowConfiguration2(string ConfigurationName);
        object FeatureByPositionReverse(int Num);
        object InsertNote(string Text);
        object GetUserPreferenceTextFormat(int PreferenceValue);
        void EditDelete();
    }

    public interface PartDoc
    {
        object GetPartBox(bool NoHidden);
        bool ExportToDWG2(string FilePath, string ModelName, int Action, bool ExportToSingleFile, object Alignment,
            bool IsXDirFlipped, bool IsYDirFlipped, int SheetMetalOptions, object Views);
    }

    public interface AssemblyDoc
    {
        object GetComponents(bool ToplevelOnly);
    }

    public interface ModelDocExtension
    {
        bool SetUserPreferenceToggle(int UserPreferenceValue, int UserPreferenceOption, bool OnFlag);
    }

    public interface SelectionMgr
    {
        int GetSelectedObjectCount2(int Mark);
        object GetSelectedObjectsComponent4(int Index, int Mark);
    }

    public interface SelectData
    {
    }

    public interface Component2
    {
        string GetPathName();
        bool Select4(bool Append, SelectData Data, bool ShowPopup);
    }

    public interface Configuration
    {
        string Name { get; set; }
    }

    public interface Feature
    {
        string Name { get; set; }
        string GetTypeName2();
        object GetDefinition();
        bool SetSuppression2(int SuppressionState, int Config_opt, object Config_names);
    }

    public interface SheetMetalFeatureData
    {
        double Thickness { get; set; }
    }

    public interface Note
    {
        double Angle { get; set; }
        bool SetBalloon(int Style, int Size);
        object GetAnnotation();
    }

    public interface Annotation
    {
        bool SetLeader2(bool Leader, int LeaderSide, bool SmartArrow, bool Bent, bool Underlined, bool ZigZag);
        bool SetTextFormat(int TextFormatType, bool UseDoc, object TextFormat);
        bool SetPosition(double X, double Y, double Z);
        bool Select3(bool AppendFlag, SelectData Data);
    }

    public interface TextFormat
    {
        double LineSpacing { get; set; }
    }
}
