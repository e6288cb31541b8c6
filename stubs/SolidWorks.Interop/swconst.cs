// SolidWorks 替身：代替 swconst 程序集，只有本项目用到的枚举与名称。
namespace SolidWorks.Interop.swconst
{
    public enum swDocumentTypes_e
    {
        swDocNONE = 0,
        swDocPART = 1,
        swDocASSEMBLY = 2,
        swDocDRAWING = 3
    }

    public enum swOpenDocOptions_e
    {
        swOpenDocOptions_Silent = 1
    }

    public enum swFileLoadError_e
    {
        swGenericError = 1,
        swFileNotFoundError = 2
    }

    public enum swFeatureSuppressionAction_e
    {
        swSuppressFeature = 0,
        swUnSuppressFeature = 1
    }

    public enum swInConfigurationOpts_e
    {
        swThisConfiguration = 1,
        swAllConfiguration = 2,
        swSpecifyConfiguration = 3
    }

    public enum swUserPreferenceToggle_e
    {
        /// <summary>
        /// These members get implicit values 0, 1 and 2 in this stub, unlike the SolidWorks enum,
        /// which numbers them differently.
        /// </summary>
        swUseEnglishFeatureNames,
        swFeatureManagerShowEnglishInHistoryFolder,
        swSheetMetalMBDDisplaySheetMetalBendNotes
    }

    public enum swUserPreferenceOption_e
    {
        swDetailingNoOptionSpecified = 0
    }

    public enum swUserPreferenceTextFormat_e
    {
        swDetailingNoteTextFormat
    }
}
