/*
 * Opens one part file from a shared list silently in SolidWorks and picks either every
 * configuration or only the active one. It hands each configuration to FlattenMatelSheet and
 * writes a success or failure text back into that list entry. openSW first resets the per-run
 * fields so that no value from a previous file carries over. InsertAnnotation places a horizontal
 * note without a leader, shifted left by an estimate of its width. ArrayFeature collects the
 * digits from sheet-metal feature names, and GetVison compares the program's major revision with
 * 30.
 */
using System;
using System.Collections.Generic;
using SWParameter;
using System.Collections.ObjectModel;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Text.RegularExpressions;
using System.Windows;

namespace SWClass
{
    partial class SWAppClass
    {
        internal bool SkipMirrorArray;                   // 跳过阵列、镜像
        internal bool HideBendAnnotation;                // 折弯注释隐藏
        internal bool BendLine;                       // 显示折弯线
        internal bool AddAnnotationText;           // 追加注释文字
        internal bool ClassifyWithThickness;             // 按厚度分类
        internal bool ClosePartAfterExport;              // 导出完成后是否关闭文档文件
        internal int DecimalPoint;                       // 尺寸保留小数点位数
        internal string AnnotationText;                   // 注释文字       

        internal string SavePath;                         // 导出文件参数
        internal string FileName;                         // 导出文件参数

        //内部属性设置
        private int IErrors;                                      // 错误ID   
        private int IWarnings;                                    // 警告ID
        /// <summary>
        /// Holds 1, 2 or 3 for the chosen export mode, or -1 when no mode flag is set; it is
        /// rebuilt at the start of every openSW call.
        /// </summary>
        private int swExportParameter;                            // 钣金件导出参数
        private int exportSheetMetalOption;                     //导出SheetMetal选项
        private object dataAlignment;                           // 转换算法配置数组
        private string saveFileName;                            // 导出文件名称
        private string insertAnnotationText;                    // 插入注解文本
        private bool NewVison;                                 //判断是否是SW2022版本之后
        private GetSWParameter.GetSWParameters getSWParameters = new GetSWParameter.GetSWParameters();
        private SldWorks swApp;                                 // sldWorks程序连接
        /// <summary>
        /// swFileListCount is used as the index of the entry to process, not as a count. The method
        /// returns nothing, so its outcome shows only in that entry's Successful and CauseOfError
        /// properties.
        /// </summary>
        internal void openSW(ref ObservableCollection<SWFileInfo> swFileList, int swFileListCount, string exportFormat,
            bool allConfig, ExportParameter exportParameter, string exportSheetMetalOptions,
            object annotationViewParameter, ExportPublicParameter exportPublicParameter)
        {
            // These are passed by ref to OpenDoc6, so they are cleared first to hold only this
            // file's open result.
            IErrors = 0;
            IWarnings = 0;
            swExportParameter = -1;                                       // 钣金件导出参数
            // The array is rebuilt on every call: a zero triple followed by unit vectors along X,
            // Y and Z.
            dataAlignment = new double[]{                           // 转换算法配置数组
                    0.0, 0.0, 0.0,
                    1.0, 0.0, 0.0,
                    0.0, 1.0, 0.0,
                    0.0, 0.0, 1.0,
                };
            saveFileName = "";                                            // 转换后的文件名称
            insertAnnotationText = "";                                    // 插入注解文本

            // The flags are checked in this order, so the first true one wins: sheet metal and
            // annotation view both set gives 1. With none set, the value stays -1.
            if (exportParameter.exportSheetMetal) swExportParameter = 1;
            else if (exportParameter.exportFacesOrLoops) swExportParameter = 2;
            else if (exportParameter.exportAnnotationView) swExportParameter = 3;

            // The option string is read as base-2 digits, so "101" becomes 5 and "011" becomes 3;
            // any other character makes Convert throw.
            exportSheetMetalOption = Convert.ToInt32(exportSheetMetalOptions, 2);

            // The connection comes from a static field, so openSW reports "未连接" and returns
            // without touching the list entry when nothing has connected yet.
            swApp = MD_SW_ConnectSW.ConnectSW.iSwApp;                     // sldWorks程序连接
            if (swApp == null)
            {
                MessageBox.Show("未连接");
                return;
            }
            
            // 打开文件的引用声明与定义
            ModelDoc2 swDoc = swApp.OpenDoc6(swFileList[swFileListCount].FileName, (int)swDocumentTypes_e.swDocPART, (int)swOpenDocOptions_e.swOpenDocOptions_Silent, null, ref IErrors, ref IWarnings);
            swApp.Visible = true;
            Feature swFlatBodyFeature = null;                     // 钣金件特征的引用声明与定义
            // The document is the one OpenDoc6 returns, so a silent open failure gives null rather
            // than whatever document is already active.
            if (swDoc == null)
            {
                // An open failure returns here before any configuration is processed or the
                // document is closed.
                swFileList[swFileListCount].Successful = "失败";
                swFileList[swFileListCount].CauseOfError = "打开文件失败";
                return;
            }

            Configuration swActiveConfiguration = (Configuration)swDoc.GetActiveConfiguration();
            // 判断是否导出全部模型
            string[] swConfigurationNameArray;                    // 模型配置的引用声明与定义
            // GetConfigurationNames returns every configuration name, including flat-pattern ones,
            // which the loop below filters out.
            if (allConfig == true) swConfigurationNameArray = (string[])swDoc.GetConfigurationNames();
            else swConfigurationNameArray = new string[1] { swActiveConfiguration.Name };

            // This starts false, so a part whose only configurations contain "SM-FLAT-PATTERN"
            // never reaches the success branch, and its status is left as it was before the call.
            bool swConfigurationFlattened = false;
            // Processing stops at the first configuration that fails to flatten, so later
            // configurations are not tried; a failure clears the success flag, so the file stays
            // marked as failed even if an earlier configuration was exported.
            foreach (string swConfigurationName in swConfigurationNameArray)
            {
                // 排除展开钣金件可能存在的干扰
                if (swConfigurationName.Contains("SM-FLAT-PATTERN")) continue;
                // 展开件打平
                if (FlattenMatelSheet(swConfigurationName, swFlatBodyFeature, swDoc, ref swFileList, swFileListCount, exportParameter, annotationViewParameter, exportPublicParameter, exportFormat))
                {
                    swConfigurationFlattened = true;
                }
                else
                {
                    swFileList[swFileListCount].Successful = "失败";
                    // The text is appended with += rather than assigned, so any message already in
                    // CauseOfError is kept in front of it.
                    swFileList[swFileListCount].CauseOfError += "展开失败";
                    swConfigurationFlattened = false;
                    break;
                }
            }

            // 文件导出状态描述兼容处理
            if (swConfigurationFlattened)
            {
                // CauseOfError is cleared here so that text from an earlier run of the same entry
                // does not remain next to a success status.
                swFileList[swFileListCount].Successful = "成功";
                swFileList[swFileListCount].CauseOfError = "";
            }

            // 导出完成后关闭文档文件
            if (ClosePartAfterExport) swApp.CloseDoc(swFileList[swFileListCount].FileName);
        }

        //判断版本为2022及以上
        private bool GetVison(SldWorks swApp)
        {
            string version = swApp.RevisionNumber();
            // The revision string is cut at the first dot and its leading number compared with 30,
            // the revision of SolidWorks 2022; a string without a dot makes IndexOf return -1 and
            // Remove throw.
            if (Convert.ToInt32(version.Remove(version.IndexOf('.'))) >= 30)
            {
                return true;
            }
            else { return false; }
        }

        // 插入注解文本
        private Annotation InsertAnnotation(ModelDoc2 modelDoc, string annotationText, double positionX, double positionY)
        {
            string text = "<FONT size=5MM>" + annotationText;
            Note swNote = (Note)modelDoc.InsertNote(text);           // 插入注解文本
            swNote.Angle = 0;                                         // 设置角度为0,横向
            swNote.SetBalloon(0, 0);                                  // 文本移动到(0,0)
            Annotation swAnnotation = (Annotation)swNote.GetAnnotation();        // 获取文本对象
            swAnnotation.SetLeader2(false, 0, false, false, false, false);

            TextFormat swNoteAnntextFont = (TextFormat)modelDoc.GetUserPreferenceTextFormat((int)swUserPreferenceTextFormat_e.swDetailingNoteTextFormat);
            swNoteAnntextFont.LineSpacing = 0.005;
            swAnnotation.SetTextFormat(7, false, swNoteAnntextFont);

            try
            {
                char[] myCharArray = annotationText.ToCharArray();
                int chineseCharNum = 0;
                for (int i = 0; i < myCharArray.Length; i++)
                {
                    // Characters with a code below 255 count as one width unit and all others as
                    // two, so "AB中" gives 1 + 1 + 2 = 4.
                    chineseCharNum = Convert.ToInt32(myCharArray[i]) < 255 ? chineseCharNum + 1 : chineseCharNum + 2;
                }
                double swNoteAnntextCharWidth = 5.0 / 1000;
                // Each unit is the line spacing plus a 5 mm character width (0.01 m), and a
                // quarter of the total is used. For "AB中" this gives 0.25 × 4 × 0.01 = 0.01, so
                // the note moves 10 mm to the left.
                positionX = positionX - 0.25 * (chineseCharNum * (swNoteAnntextFont.LineSpacing + swNoteAnntextCharWidth));             // 文本向左移动
            }
            catch { }

            // 设置注解文本位置

            try { swAnnotation.SetPosition(positionX, positionY, 0); }
            catch { }
            // Whether SetPosition throws or not, the note's annotation is returned, so callers
            // always receive the object.
            try
            {
                swAnnotation.SetPosition(positionX, positionY, 0);
                return swAnnotation;
            }
            catch { return swAnnotation; }
        }

        // 获取各钣金特征名中的编号
        private List<string> ArrayFeature(ModelDoc2 modelDoc2)
        {
            List<string> swSheetMetalNumbers = new List<string>();
            // Features are read from the end of the tree backwards, at most 500 of them. A null
            // position ends the walk early, so the list follows reverse tree order.
            for (int i = 0; i < 500; ++i)
            {
                Feature swFeature = (Feature)modelDoc2.FeatureByPositionReverse(i);
                if (swFeature == null) break;

                string swSheetMetalNumber = swFeature.Name;
                if (swFeature.GetTypeName2() == "SheetMetal")
                {
                    // Every non-digit is removed, so "Sheet-Metal12" gives "12"; a name without
                    // digits adds an empty string.
                    swSheetMetalNumber = Regex.Replace(swSheetMetalNumber, @"[^\d]*", "");
                    swSheetMetalNumbers.Add(swSheetMetalNumber);
                }
            }
            return swSheetMetalNumbers;
        }
    }
}
