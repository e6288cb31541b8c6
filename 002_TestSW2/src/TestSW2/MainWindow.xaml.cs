/*
 * Collects SolidWorks part paths into an observable list, gathers export options from the menus,
 * and passes each part to a background conversion. Rows come from drag and drop, file and folder
 * dialogs, a text list, the running SolidWorks selection or an assembly, and each source first
 * removes the placeholder hint row. button_Click packs the options into sheetMetalOpitons, the
 * views array, swClass settings and the two parameter objects, then starts backgroundWorker.
 * DoWork hands each list index to swClass.openSW, and the ProgressChanged and RunWorkerCompleted
 * handlers update the progress bar and the Start/Stop button on the UI thread.
 */
using GetSWParameter;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using SWClass;
using SWParameter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MD_SW_ConnectSW;
using CheckEnvironment;

namespace TestSW2
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Taken from the window resources in the constructor, not created here; IsBusy on it is
        /// the guard that stops list edits during a run.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Bound to listView, so adding or removing items updates the view directly; DoWork also
        /// passes it by ref to swClass.openSW for each index.
        /// </summary>
        ObservableCollection<SWFileInfo> swFileInfoList = new ObservableCollection<SWFileInfo>();
        SWAppClass swClass = new SWAppClass();
        string exportFormat = ".dwg";
        string savePath;
        /// <summary>
        /// Rebuilt on every start as a 12-character string of '0'/'1' flags: bounding box, four
        /// fixed zeros, then forming tools, library features, coplanar faces, sketches, bend lines,
        /// hidden edges and geometry.
        /// </summary>
        string sheetMetalOpitons = "";
        string views = "";
        ExportParameter exportParameter = new ExportParameter();
        ExportPublicParameter exportPublicParameter = new ExportPublicParameter();
        /// <summary>
        /// Holds either a string array of the chosen view names or null when no view is checked; it
        /// is set in button_Click and read by DoWork.
        /// </summary>
        object annotationViewParameter;
        bool allConfigs;

        public MainWindow()
        {
            InitializeComponent();
            // If the environment check fails the application is asked to shut down.
            if (!new CheckMethod().CheckData())
            {
                Application.Current.Shutdown();
            }
            // The worker is looked up by resource key, so the resource name in the XAML must match
            // exactly or FindResource throws.
            this.backgroundWorker = ((System.ComponentModel.BackgroundWorker)(this.FindResource("backgroundWorker")));
            listView.ItemsSource = swFileInfoList;
            // Placeholder hint row; every handler that adds files searches for this exact text and
            // removes it, so the text must stay identical in all places.
            swFileInfoList.Add(new SWFileInfo("将钣金件或者文件夹拖到列表框中进行导出。", "", "未成功", ""));
            // Offers 1 to 10 decimal places with 2 preselected; button_Click parses the chosen
            // text into swClass.DecimalPoint.
            for (int i = 1; i <= 10; i++)
            {
                Decimal_ComboBox.Items.Add(i);
            }
            Decimal_ComboBox.SelectedItem = 2;
        }

        #region 列表单击事件

        private void listView_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Accepting every effect lets the drop be allowed anywhere over the list.
            e.Effects = System.Windows.DragDropEffects.All;//整个拖拽过程鼠标显示为任意位置均可放置  
        }

        private void listView_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop, false))
            {
                if (swFileInfoList.Count > 0)
                {
                    // When the hint row is present it is removed from index 0 before dropped files
                    // are added.
                    if (swFileInfoList.Any(p => p.FileName == "将钣金件或者文件夹拖到列表框中进行导出。"))
                    {
                        swFileInfoList.RemoveAt(0);
                    }
                }
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                for (int i = 0; i < files.Length; i++)
                {
                    string file = files[i];
                    //判断是否文件
                    if (File.Exists(file))
                    {
                        // The extension is lower-cased, so "Part.SLDPRT" and "part.sldprt" are
                        // both accepted; other types are ignored silently.
                        if (Path.GetExtension(file).ToLower() == ".sldprt")
                        {
                            // Duplicates are skipped by exact string comparison of the full path.
                            if (!swFileInfoList.Any(p => p.FileName == file))
                            {
                                swFileInfoList.Add(new SWFileInfo(file, "", "未成功", ""));
                            }
                        }
                    }
                    else
                    {
                        DirectoryInfo directory = new DirectoryInfo(file);
                        // GetFiles reads only the folder's top level, so parts in subfolders are
                        // not added.
                        FileInfo[] filesInfo = directory.GetFiles();
                        foreach (FileInfo getFile in filesInfo)
                        {
                            if (Path.GetExtension(getFile.FullName).ToLower() == ".sldprt")
                            {
                                if (!swFileInfoList.Any(p => p.FileName == getFile.FullName))
                                {
                                    swFileInfoList.Add(new SWFileInfo(getFile.FullName, "", "未成功", ""));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void RemoveListViewItem_MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // 转换过程中不能修改列表
            if (backgroundWorker.IsBusy)
            {
                return;
            }
            if (listView.SelectedItem != null)
            {
                //获取当前选择的数量，进行循环删除
                for (int i = 0; i < listView.SelectedItems.Count; )
                {
                    //删除当前选择的单个项
                    swFileInfoList.RemoveAt(listView.SelectedIndex);
                }
            }
        }

        private void ClearListView_MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                return;
            }
            //清空数据
            swFileInfoList.Clear();
        }

        private void ExportTxtFile_MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SaveFileDialog folderpath = new SaveFileDialog();
            folderpath.Filter = "文本文档(*.txt)|*.txt";
            folderpath.Title = "请选择文件夹";
            // The dialog result is ignored; a cancelled dialog leaves FileName empty and the
            // method returns below.
            folderpath.ShowDialog();
            if (string.IsNullOrEmpty(folderpath.FileName))
            {
                return;
            }
            // The writer is opened in append mode, so an existing file keeps its contents and gets
            // one path per line added, including the hint row if it is still in the list.
            StreamWriter sw = new StreamWriter(folderpath.FileName, true);
            foreach (SWFileInfo item in swFileInfoList)
            {
                sw.WriteLine(item.FileName);
            }
            sw.Close();
        }

        private void ImportTxtFile_MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenFileDialog folderpath = new OpenFileDialog();
            folderpath.Multiselect = true;
            folderpath.Title = "请选择文件夹";
            folderpath.Filter = "文本文档(*.txt)|*.txt";
            if (folderpath.ShowDialog() == false)
            {
                return;
            }
            // Lines are read with the system default ANSI code page, so the text file must be
            // saved in that encoding for non-ASCII paths to come through.
            StreamReader sr = new StreamReader(folderpath.FileName, Encoding.Default);
            string mString;
            while ((mString = sr.ReadLine()) != null)
            {
                // Imported lines are added as they are, without the extension or duplicate checks
                // the other sources apply.
                swFileInfoList.Add(new SWFileInfo(mString,"否","否", ""));
            }
            sr.Close();
        }

        #endregion

        private void button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The button caption doubles as the run state: "停止" (Stop) means a conversion is
            // running.
            if (button.Content.ToString() == "停止")
            {
                button.Content = "开始转换";
                // 当前零件转换完之前不能再次开始
                button.IsEnabled = false;
                backgroundWorker.CancelAsync();
                ProgramProgress_ProgressBar.Value = 0;
                ProgramProgress_ProgressBar.Visibility = Visibility.Hidden;
            }
            else
            {
                if (String.IsNullOrEmpty(FileName_ComboBox.Text))
                {
                    MessageBox.Show("请选择或输入命名规则");
                    return;
                }
                exportFormat = ".dwg";
                savePath = SavePath_TextBlock.Text;
                // Both option strings are reset here because the method appends to them; without
                // the reset a second run would carry flags from the first.
                sheetMetalOpitons = "";
                views = "";
                // The (bool) casts throw if a control's IsChecked is null, so these controls must
                // not be three-state.
                allConfigs = (bool)AllConfigs_RadioButton.IsChecked;
                if (ExportToDxf_RadioButton.IsChecked == true)
                {
                    exportFormat = ".dxf";
                }
                //获取(三维模型)输出项的值
                sheetMetalOpitons += BoundingBox_CheckMenu.IsChecked == true ? "1" : "0";
                // Four constant zero flags fill positions two to five. With only bounding box and
                // geometry checked the result is "100000000001".
                sheetMetalOpitons += "0000";
                sheetMetalOpitons += FormingTools_CheckMenu.IsChecked == true ? "1" : "0";
                sheetMetalOpitons += LibraryFeatures_CheckMenu.IsChecked == true ? "1" : "0";
                sheetMetalOpitons += CoplanarFaces_CheckMenu.IsChecked == true ? "1" : "0";
                sheetMetalOpitons += Sketches_CheckMenu.IsChecked == true ? "1" : "0";
                sheetMetalOpitons += BendsLines_CheckMenu.IsChecked == true ? "1" : "0";
                sheetMetalOpitons += HiddenEdges_CheckMenu.IsChecked == true ? "1" : "0";
                sheetMetalOpitons += Geometry_CheckMenu.IsChecked == true ? "1" : "0";
                //========================================
                //获取（工程图）输出项的值
                if ((bool)BackView_CheckMenu.IsChecked)
                {
                    views += "*Back,";
                }
                if ((bool)BottomView_CheckMenu.IsChecked)
                {
                    views += "*Bottom,";
                }
                if ((bool)CurrentView_CheckMenu.IsChecked)
                {
                    views += "*Current,";
                }
                if ((bool)DimetricView_CheckMenu.IsChecked)
                {
                    views += "*Dimetric,";
                }
                if ((bool)IsometricView_CheckMenu.IsChecked)
                {
                    views += "*Isometric,";
                }
                if ((bool)LeftView_CheckMenu.IsChecked)
                {
                    views += "*Left,";
                }
                if ((bool)RightView_CheckMenu.IsChecked)
                {
                    views += "*Right,";
                }
                if ((bool)TopView_CheckMenu.IsChecked)
                {
                    views += "*Top,";
                }
                if ((bool)TrimetricView_CheckMenu.IsChecked)
                {
                    views += "*Trimetric,";
                }
                // The trailing comma is cut before splitting. Checking Back and Top gives
                // "*Back,*Top," then "*Back,*Top" then {"*Back", "*Top"}; with nothing checked the
                // value is null.
                annotationViewParameter = views.Length > 0 ? views.Substring(0, views.Length - 1).Split(',') : null;
                //========================================
                //发送转换参数
                SendParameter(exportParameter, exportPublicParameter);
                //========================================
                swClass.SkipMirrorArray = (bool)SkipMirrorArry_CheckBox.IsChecked;
                swClass.HideBendAnnotation = (bool)HideBendAnnotation_CheckBox.IsChecked;
                swClass.BendLine = (bool)BendsLines_CheckMenu.IsChecked;
                swClass.DecimalPoint = int.Parse(Decimal_ComboBox.Text);
                swClass.AnnotationText = Annotation_TextBox.Text;
                swClass.AddAnnotationText = (bool)AddAnnotationText_CheckBox.IsChecked;
                // Strips the "保存路径：" prefix that SavePath_TextBlock_MouseDown puts in front of the
                // chosen folder.
                swClass.SavePath = SavePath_TextBlock.Text.Replace("保存路径：", "");
                swClass.ClassifyWithThickness = (bool)ClassifyWithThickness_CheckBox.IsChecked;
                swClass.FileName = FileName_ComboBox.Text;
                swClass.ClosePartAfterExport = (bool)ClosePartAfterExport_CheckBox.IsChecked;
                // 提示行不是零件，转换前移除
                foreach (SWFileInfo hint in swFileInfoList.Where(p => p.FileName == "将钣金件或者文件夹拖到列表框中进行导出。").ToList())
                {
                    swFileInfoList.Remove(hint);
                }
                if (swFileInfoList.Count == 0)
                {
                    System.Windows.MessageBox.Show("请先插入钣金图纸再展开！");
                    return;
                }
                else if (swFileInfoList.Count >= 3)
                {
                    ProgramProgress_ProgressBar.Visibility = Visibility.Visible;
                }
                if (button.Content.ToString() == "停止")
                {
                    button.Content = "开始转换";
                    backgroundWorker.CancelAsync();
                    ProgramProgress_ProgressBar.Visibility = Visibility.Hidden;
                    return;
                }
                else
                {
                    // Without a SolidWorks connection the click ends silently with nothing
                    // started.
                    SldWorks swApp = ConnectSW.iSwApp;
                    if (swApp == null)
                    {
                        return;
                    }
                    ModelDoc2 swModel = (ModelDoc2)swApp.ActiveDoc;
                    if (swModel != null)
                    {
                        // An open assembly as the active document blocks the run: Yes closes it
                        // and continues, No aborts the start.
                        if (swModel.GetPathName().ToLower().Contains(".sldasm"))
                        {
                            if (System.Windows.Forms.MessageBox.Show("在进行钣金展开之前需要先关闭装配图！", "现在回去关闭装配体吗？", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Yes)
                            {
                                swApp.CloseDoc(swModel.GetPathName());
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    //==============================展开=====================
                    button.Content = "停止";
                    ProgramProgress_ProgressBar.Minimum = 0;
                    // Maximum equals the file count because DoWork reports the number of finished
                    // files, not a percentage.
                    ProgramProgress_ProgressBar.Maximum = swFileInfoList.Count;
                    ProgramProgress_ProgressBar.Value = 0;
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Copies menu check states into the two parameter objects that DoWork passes on to
        /// swClass.openSW, so it must run before the worker starts.
        /// </summary>
        void SendParameter(ExportParameter exportParameter, ExportPublicParameter exportPublicParameter)
        {
            exportParameter.exportSheetMetal = (bool)ExportSheetMetal_CheckMenu.IsChecked;
            exportParameter.exportFacesOrLoops = (bool)ExportFacesOrLoops_CheckMenu.IsChecked;
            exportParameter.exportAnnotationView = (bool)ExportAnnotationView_CheckMenu.IsChecked;
            exportPublicParameter.exportFile = (bool)ExportFile_CheckMenu.IsChecked;
            exportPublicParameter.reverseX = (bool)ReverseX_CheckMenu.IsChecked;
            exportPublicParameter.reverseY = (bool)ReverseY_CheckMenu.IsChecked;
        }

        private void FindFile_MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (swFileInfoList.Count > 0)
            {
                // Same hint-row removal as the drop handler, done before the dialog so it happens
                // even if the dialog is cancelled.
                if (swFileInfoList.Any(p => p.FileName == "将钣金件或者文件夹拖到列表框中进行导出。"))
                {
                    swFileInfoList.RemoveAt(0);
                }
            }
            OpenFileDialog folderpath = new OpenFileDialog();
            folderpath.Multiselect = true;
            folderpath.Title = "请选择文件夹";
            folderpath.Filter = "零件(*.SLDPRT)|*.SLDPRT";
            if (folderpath.ShowDialog() == false)
            {
                return;
            }
            // Files chosen here are added without the duplicate check the folder and drop paths
            // use.
            foreach (string item in folderpath.FileNames)
            {
                swFileInfoList.Add(new SWFileInfo(item, "", "未成功", ""));
            }
        }

        private void SavePath_TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderpath = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog result is ignored; only a non-empty SelectedPath updates the label, so
            // cancelling keeps the previous path.
            folderpath.ShowDialog();
            if (!String.IsNullOrEmpty(folderpath.SelectedPath))
            {
                // The prefix added here is removed again in button_Click before the path reaches
                // swClass.SavePath.
                SavePath_TextBlock.Text = "保存路径：" + folderpath.SelectedPath;
            }
        }

        private void FindFiles_MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (swFileInfoList.Count > 0)
            {
                if (swFileInfoList.Any(p => p.FileName == "将钣金件或者文件夹拖到列表框中进行导出。"))
                {
                    swFileInfoList.RemoveAt(0);
                }
            }
            System.Windows.Forms.FolderBrowserDialog folderpath = new System.Windows.Forms.FolderBrowserDialog();
            folderpath.ShowDialog();
            if (!String.IsNullOrEmpty(folderpath.SelectedPath))
            {
                DirectoryInfo directory = new DirectoryInfo(folderpath.SelectedPath);
                // As with drops, only the folder's top-level files are scanned.
                FileInfo[] filesInfo = directory.GetFiles();
                foreach (FileInfo getFile in filesInfo)
                {

                    if (Path.GetExtension(getFile.FullName).ToLower() == ".sldprt")
                    {
                        if (!swFileInfoList.Any(p => p.FileName == getFile.FullName))
                        {
                            swFileInfoList.Add(new SWFileInfo(getFile.FullName, "", "未成功", ""));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These three handlers make the export modes behave like radio buttons: the clicked item
        /// is forced on, the other two off.
        /// </summary>
        private void ExportSheetMetal_CheckMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ExportSheetMetal_CheckMenu.IsChecked = true;
            ExportAnnotationView_CheckMenu.IsChecked = false;
            ExportFacesOrLoops_CheckMenu.IsChecked = false;
            // View selection only applies to the annotation-view mode, so it is enabled only by
            // the handler below.
            SelectExportView_MenuItem.IsEnabled = false;
        }

        private void ExportFacesOrLoops_CheckMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ExportSheetMetal_CheckMenu.IsChecked = false;
            ExportAnnotationView_CheckMenu.IsChecked = false;
            ExportFacesOrLoops_CheckMenu.IsChecked = true;
            SelectExportView_MenuItem.IsEnabled = false;
        }

        private void ExportAnnotationView_CheckMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ExportSheetMetal_CheckMenu.IsChecked = false;
            ExportAnnotationView_CheckMenu.IsChecked = true;
            ExportFacesOrLoops_CheckMenu.IsChecked = false;
            SelectExportView_MenuItem.IsEnabled = true;
        }

        private void ExportFile_CheckMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The single-file and multi-file choices are kept mutually exclusive in the same way.
            ExportFiles_CheckMenu.IsChecked = false;
            ExportFile_CheckMenu.IsChecked = true;
        }

        private void ExportFiles_CheckMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ExportFile_CheckMenu.IsChecked = false;
            ExportFiles_CheckMenu.IsChecked = true;
        }

        private void FindCurrentSW_Menu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (swFileInfoList.Count > 0)
            {
                if (swFileInfoList.Any(p => p.FileName == "将钣金件或者文件夹拖到列表框中进行导出。"))
                {
                    swFileInfoList.RemoveAt(0);
                }
            }
            GetSWParameters getParameter = new GetSWParameters();
            // Only .sldprt paths from the returned list are added; the message below appears only
            // when the list is empty, not when it held no parts.
            List<string> pathNames = getParameter.FindCurrentSW();
            for (int i = 0; i < pathNames.Count; i++)
            {
                if (Path.GetExtension(pathNames[i]).ToLower() == ".sldprt")
                {
                    if (!swFileInfoList.Any(p => p.FileName == pathNames[i]))
                    {
                        swFileInfoList.Add(new SWFileInfo(pathNames[i], "", "未成功", ""));
                    }
                }
            }
            if (pathNames.Count == 0)
            {
                System.Windows.MessageBox.Show("未找到任何选中项");
            }
        }

        private void FindAssembly_Menu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (swFileInfoList.Count > 0)
            {
                if (swFileInfoList.Any(p => p.FileName == "将钣金件或者文件夹拖到列表框中进行导出。"))
                {
                    swFileInfoList.RemoveAt(0);
                }
            }
            OpenFileDialog folderpath = new OpenFileDialog();
            // One assembly is chosen; its returned component paths are filtered to parts and
            // deduplicated.
            folderpath.Multiselect = false;
            folderpath.Title = "请选择文件夹";
            folderpath.Filter = "装配体(*.SLDASM)|*.SLDASM";
            if (folderpath.ShowDialog() == false)
            {
                return;
            }
            string filePath = folderpath.FileName;
            GetSWParameters getParameter = new GetSWParameters();
            List<string> pathNames = getParameter.FindAssembly(filePath);
            for (int i = 0; i < pathNames.Count; i++)
            {
                if (Path.GetExtension(pathNames[i]).ToLower() == ".sldprt")
                {
                    if (!swFileInfoList.Any(p => p.FileName == pathNames[i]))
                    {
                        swFileInfoList.Add(new SWFileInfo(pathNames[i], "", "未成功", ""));
                    }
                }
            }
        }

        private void SelectItem_Menu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (swFileInfoList.Count > 0)
            {
                if (swFileInfoList.Any(p => p.FileName == "将钣金件或者文件夹拖到列表框中进行导出。"))
                {
                    swFileInfoList.RemoveAt(0);
                }
            }
            GetSWParameters getParameter = new GetSWParameters();
            // The returned string follows this protocol: a non-empty string without '|' is a
            // message shown to the user, an empty string means nothing was found, otherwise it is
            // a list of paths each ending with '|'.
            string pathName = getParameter.SelectItem();
            if (!pathName.Contains("|") && pathName.Length > 0)
            {
                System.Windows.MessageBox.Show(pathName);
                return;
            }
            else if (!pathName.Contains("|"))
            {
                System.Windows.MessageBox.Show("未找到正确的选中项");
                return;
            }
            // The final '|' is removed before splitting. "a.sldprt|b.sldprt|" gives {"a.sldprt",
            // "b.sldprt"}.
            string[] pathNames = pathName.Substring(0, pathName.Length - 1).Split('|');
            for (int i = 0; i < pathNames.Length; i++)
            {
                if (Path.GetExtension(pathNames[i]).ToLower() == ".sldprt")
                {
                    if (!swFileInfoList.Any(p => p.FileName == pathNames[i]))
                    {
                        swFileInfoList.Add(new SWFileInfo(pathNames[i], "", "未成功", ""));
                    }
                }
            }
        }

        /// <summary>
        /// This also runs after a cancelled run, so the completion message appears in both cases;
        /// an exception thrown by the worker is shown instead.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            System.Windows.MessageBox.Show(e.Error == null ? "转换完成！" : "转换出错：" + e.Error.Message);
            button.Content = "开始转换";
            // Re-enables the button that the Stop branch disabled, so a new run can start only
            // after the worker has ended.
            button.IsEnabled = true;
            backgroundWorker.CancelAsync();
            ProgramProgress_ProgressBar.Visibility = Visibility.Hidden;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports without a user state only move the value; a report that carries one converts
            // it to an int and uses it as the bar's new maximum.
            if (e.UserState == null)
            {
                ProgramProgress_ProgressBar.Value = e.ProgressPercentage;
            }
            else
            {
                ProgramProgress_ProgressBar.Minimum = 0;
                ProgramProgress_ProgressBar.Maximum = Convert.ToInt32(e.UserState);
                ProgramProgress_ProgressBar.Value = e.ProgressPercentage;
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Count is read on each pass, so the loop follows the current list length.
            for (int i = 0; i < swFileInfoList.Count; i++)
            {
                swClass.openSW(ref swFileInfoList, i, exportFormat, allConfigs, exportParameter, sheetMetalOpitons, annotationViewParameter, exportPublicParameter);
                // Cancellation is checked only after openSW returns, so the part in progress is
                // always finished before the loop stops.
                if (backgroundWorker.CancellationPending == true)
                {
                    e.Cancel = true;
                    // The finished part is still reported before breaking, so the bar reflects the
                    // last completed file.
                    backgroundWorker.ReportProgress(i + 1);
                    break;
                }
                // The value reported is the count of files processed, not a percentage; the bar's
                // Maximum is set to the file count when the run starts.
                backgroundWorker.ReportProgress(i + 1);
            }
            // A forced collection runs once after the loop, whether it completed or was cancelled.
            GC.Collect();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The first loop adds 0 through 10 (55 in total) to the width and the second subtracts
            // the same amounts, so the final width is unchanged.
            for (int i = 0; i <= 10; i++)
            {
                wc_Window.Width += i;
            }
            for (int i = 0; i <= 10; i++)
            {
                wc_Window.Width -= i;
            }
        }

        private void Help_CheckMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The manual is looked up relative to the current working directory, not the
            // executable's folder, so the result depends on where the process was started.
            if (System.IO.File.Exists(Environment.CurrentDirectory + @"\Help\钣金展开程序使用手册.pdf"))
            {
                // The PDF path is handed to Process.Start, which opens it with whatever the system
                // has associated with that file type.
                Process.Start(Environment.CurrentDirectory + @"\Help\钣金展开程序使用手册.pdf");
            }
            else
            {
                // A missing manual only shows a message; nothing else changes.
                System.Windows.MessageBox.Show("亲，帮助文档不见啦，请重新安装此插件");
            }
        }
    }
}
