/*
 * Exports one configuration of an open part as a flat pattern. It shows the configuration and
 * stops, recording why, for a part that is not sheet metal or, when SkipMirrorArray is set, one
 * with mirror or pattern features. Otherwise it builds the output path from the FileName template,
 * the thickness and SavePath. It then unsuppresses the flat pattern, sets bend-note display,
 * optionally inserts annotation text at the part's centre, and calls ExportToDWG2. Afterwards it
 * deletes that text and suppresses the flat pattern again. The swFileList entry at swFileListCount
 * receives the results; the export fields set beforehand are passed straight through, and
 * saveFileName keeps the chosen path.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using SWParameter;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SWClass
{
    partial class SWAppClass
    {
        /// <summary>
        /// 展开一个配置的钣金件并按设置导出
        /// </summary>
        /// <returns>是否导出成功</returns>
        private bool FlattenMatelSheet(string swConfigurationName, Feature swFlatBodyFeature, ModelDoc2 swDoc,
            ref ObservableCollection<SWFileInfo> swFileList, int swFileListCount, ExportParameter exportParameter,
            object annotationViewParameter, ExportPublicParameter exportPublicParameter, string exportFormat)
        {
            // The configuration stays shown even when the method returns early below.
            swDoc.ShowConfiguration2(swConfigurationName);                // 显示配置

            // 没有钣金特征的零件不是钣金件
            if (ArrayFeature(swDoc).Count == 0)
            {
                swFileList[swFileListCount].SheetMetal = "否";
                swFileList[swFileListCount].CauseOfError = "不是钣金件，";
                return false;
            }
            swFileList[swFileListCount].SheetMetal = "是";

            // 查找展开特征，以及镜像和阵列特征
            bool hasMirrorArray = false;
            for (int i = 0; ; i++)
            {
                Feature swFeature = (Feature)swDoc.FeatureByPositionReverse(i);
                if (swFeature == null) break;
                string swTypeName = swFeature.GetTypeName2();
                // FlatPattern is tested before the Mirror/Pattern check because its type name also
                // contains "Pattern". The scan runs backwards, so with several FlatPattern
                // features the one nearest the top of the tree wins. If none is found, the
                // passed-in feature is kept.
                if (swTypeName == "FlatPattern") swFlatBodyFeature = swFeature;
                else if (swTypeName.Contains("Mirror") || swTypeName.Contains("Pattern")) hasMirrorArray = true;
            }
            if (SkipMirrorArray && hasMirrorArray)
            {
                swFileList[swFileListCount].CauseOfError = "含有镜像或阵列，已跳过，";
                return false;
            }

            // 厚度(毫米)与命名规则
            string thickness = Math.Round(getSWParameters.GetSheetMetalThickness(swDoc), DecimalPoint).ToString("F" + DecimalPoint);
            string name = FileName.Replace("文件名", Path.GetFileNameWithoutExtension(swDoc.GetPathName()))
                .Replace("配置名", swConfigurationName).Replace("厚度", thickness);

            // 未选择保存路径时保存到零件所在文件夹
            string folder = String.IsNullOrEmpty(SavePath) ? Path.GetDirectoryName(swDoc.GetPathName()) : SavePath;
            if (ClassifyWithThickness)
            {
                // For example, SavePath "out" with thickness "1.50" gives "out/1.50mm", created if
                // missing.
                folder = Path.Combine(folder, thickness + "mm");
                Directory.CreateDirectory(folder);
            }
            saveFileName = Path.Combine(folder, name + exportFormat);

            // 解压展开特征，设置折弯注释，插入注解文本
            if (swFlatBodyFeature != null)
            {
                swFlatBodyFeature.SetSuppression2((int)swFeatureSuppressionAction_e.swUnSuppressFeature, (int)swInConfigurationOpts_e.swThisConfiguration, null);
            }
            swDoc.Extension.SetUserPreferenceToggle((int)swUserPreferenceToggle_e.swSheetMetalMBDDisplaySheetMetalBendNotes,
                (int)swUserPreferenceOption_e.swDetailingNoOptionSpecified, !HideBendAnnotation);
            Annotation swAnnotation = null;
            if (AddAnnotationText)
            {
                insertAnnotationText = AnnotationText;
                double[] swPartBox = (double[])((PartDoc)swDoc).GetPartBox(true);
                // The note goes at the XY centre of the part box: box 0 0 0 0.2 0.1 0.0015 gives
                // (0.1, 0.05).
                swAnnotation = InsertAnnotation(swDoc, insertAnnotationText, (swPartBox[0] + swPartBox[3]) / 2, (swPartBox[1] + swPartBox[4]) / 2);
            }

            // ExportToSingleFile is the negation of exportFile, so exportFile true exports as
            // separate files.
            bool exported = ((PartDoc)swDoc).ExportToDWG2(saveFileName, swDoc.GetPathName(), swExportParameter, !exportPublicParameter.exportFile,
                dataAlignment, exportPublicParameter.reverseX, exportPublicParameter.reverseY, exportSheetMetalOption, annotationViewParameter);

            // 删除注解文本，重新压缩展开特征
            if (swAnnotation != null)
            {
                swAnnotation.Select3(false, null);
                swDoc.EditDelete();
            }
            if (swFlatBodyFeature != null)
            {
                // The flat pattern ends suppressed in this configuration whatever its state was
                // before the call.
                swFlatBodyFeature.SetSuppression2((int)swFeatureSuppressionAction_e.swSuppressFeature, (int)swInConfigurationOpts_e.swThisConfiguration, null);
            }
            return exported;
        }
    }
}
