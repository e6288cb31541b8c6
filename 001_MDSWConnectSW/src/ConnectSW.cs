/*
 * Provides one shared SolidWorks application object. The iSwApp getter attaches to a running
 * SLDWORKS process through the COM running object table, or starts a new instance, and keeps the
 * result in the static iswapp field for later calls. GetActiveSldWorks does the attach lookups and
 * writes directly into that same field, so the getter checks iswapp after each call instead of
 * using the return value. The version and language properties call iSwApp on first use and cache
 * their results in static fields that start at -1.
 */
using System;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MD_SW_ConnectSW
{
    public class ConnectSW
    {
        static SldWorks iswapp = null;

        static int iswversion = -1;

        /// <summary>
        /// 连接solidworks
        /// 连接已存在的solidworks
        /// 或新建solidworks进程
        /// </summary>
        public static SldWorks iSwApp
        {
            get
            {
                // A cached reference skips the process lookup, but it still goes through the
                // Visible check below on every call.
                if (iswapp == null)
                {
                    // 获得指定名字的程序对应的进程
                    System.Diagnostics.Process[] myProcesses = System.Diagnostics.Process.GetProcessesByName("SLDWORKS");
                    if (myProcesses.Length == 0)//没有获得任何进程
                    {
                        // No SLDWORKS process exists, so a new instance is created from the ProgID
                        // and made visible.
                        iswapp = (SldWorks)Activator.CreateInstance(Type.GetTypeFromProgID("SldWorks.Application"));
                        iswapp.Visible = true;
                    }
                    else if (myProcesses.Length != 0)//获得了进程返回进程数
                    {
                        // With a SLDWORKS process present, this makes up to nine attach attempts
                        // (i = 1..9), a second apart, since the process may not yet have
                        // registered its object for GetActiveObject.
                        for (int i = 1; i < 10; i++)
                        {
                            // The bool result is ignored here; success shows up as a non-null
                            // iswapp.
                            GetActiveSldWorks();
                            if (iswapp != null)
                                break;
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }
                // Reading Visible doubles as a liveness probe for the COM reference, whether it
                // was just attached or cached from an earlier call.
                if (iswapp != null)
                {
                    try
                    {
                        if (!iswapp.Visible)
                        {
                            iswapp.Visible = true;
                        }
                    }
                    catch
                    {
                        // A reference whose Visible throws (SolidWorks was closed) is dropped, so
                        // the step below starts a fresh instance instead of returning it.
                        iswapp = null;
                    }
                }

                // This is reached when all nine attach attempts fail or the cached reference was
                // dropped. A new instance is started even though a SLDWORKS process may already
                // exist.
                if (iswapp == null)
                {
                    iswapp = (SldWorks)Activator.CreateInstance(Type.GetTypeFromProgID("SldWorks.Application"));
                    iswapp.Visible = true;
                }

                if (iswapp == null)
                {
                    throw new System.Exception("无法连接到Solidworks,请检查!");
                }
                return iswapp;
            }
            // The value must be non-null, because Visible is set on it at once. Replacing the
            // connection here does not reset the cached version or language values.
            set
            { iswapp = value; iswapp.Visible = true; }
        }
        /// <summary>
        /// 获得一个solidworks
        /// </summary>
        /// <returns>是否成功</returns>
        public static bool GetActiveSldWorks()
        {
            // Lookups run in this order: the generic ProgID, then SldWorks.SldWorks, then numbered
            // ProgIDs with suffixes 18 through 29. The first object the running object table
            // returns wins, and each failure is swallowed.
            try
            {
                iswapp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");

            }
            catch
            { }
            // iswapp is not cleared before the lookups, so if every lookup fails, an earlier
            // reference stays and the method still returns true.
            if (iswapp == null)
            {
                try
                {
                    iswapp = (SldWorks)Marshal.GetActiveObject("SldWorks.SldWorks");

                }
                catch
                { }
                if (iswapp == null)
                {
                    try
                    {
                        // This loop stops at the first suffix that yields an object. The check at
                        // the top also stops it once an earlier pass has set iswapp.
                        for (int i = 18; i < 30; i++)
                        {
                            if (iswapp != null)
                                break;
                            try
                            {
                                string str = "SldWorks.Application." + i.ToString();
                                iswapp = (SldWorks)Marshal.GetActiveObject(str);
                                if (iswapp != null)
                                {
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }

                    }
                    catch
                    {
                    }
                }
            }
            if (iswapp == null)
                return false;
            return true;
        }

        /// <summary>
        /// Holds its result in a local swApp, not in the shared iswapp field, so its only outward
        /// effect is the exception thrown when no connection is made.
        /// </summary>
        private static void ConnectSwWZH()//此函数需引入NameSpace:System.Runtime.InteropServices
        {
            SldWorks swApp = null;

            //Is SolidWorks running
            if (swApp == null)
            {
                // 获得指定名字的程序对应的进程
                System.Diagnostics.Process[] myProcesses = System.Diagnostics.Process.GetProcessesByName("SLDWORKS");
                if (myProcesses.Length != 0) //获得了进程返回进程数
                {
                    //If so, get the most recent dispatch
                    try
                    {
                        swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
                    }
                    catch (System.Exception e)
                    {

                    }

                    if (swApp == null)
                        // If not, try to get all the most recent dispatches
                        for (int idisp = 18; idisp < 28; idisp++)
                        {
                            try
                            {
                                string progId = "SldWorks.Application." + idisp.ToString();
                                swApp = (SldWorks)Marshal.GetActiveObject(progId);
                                if (swApp != null)
                                {
                                    break;
                                }
                            }
                            catch (System.Exception e)
                            {

                            }
                        }

                    if (swApp == null)
                    {
                        try
                        {
                            // As a last step, an instance is created by class ID when a process
                            // exists but no lookup returned an object.
                            swApp = (SldWorks)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("6894540C-3171-484F-9E97-6A962559BA30")));
                        }
                        catch (System.Exception e)
                        {

                        }
                    }
                }

            }

            //Set SolidWorks to visible

            if (swApp != null)
            {
                if (!swApp.Visible)
                {
                    try
                    {
                        swApp.Visible = true;
                    }
                    catch
                    {
                        swApp = null;
                    }
                }
            }

            // When no SLDWORKS process is running, none of the lookups run, so execution always
            // reaches this throw in that case.
            if (swApp == null)
            {
                throw new System.Exception("无法连接到Solidworks,请检查!");
            }
        }

        /// <summary>
        ///The Revision No. / 软件的版本编号 
        /// 13 for sw2004, 14 for sw2005
        /// </summary>
        static int iSWVersion
        {
            get
            {
                // Computed once per process from the text before the first '.', for example a
                // RevisionNumber of "25.1.0" gives "25" and then 25.
                if (iswversion == -1)
                {
                    var rn = iSwApp.RevisionNumber();
                    iswversion = Convert.ToInt16(rn.Remove(rn.IndexOf('.')));
                }
                return iswversion;
            }
        }

        static int iswlanguagename = -1;
        /// <summary>
        /// 语言    1是简体、2是繁体、3是英语
        /// </summary>
        static int iSWLanguage
        {
            get
            {
                // Cached after the first read. The codes are 2 for "english", 3 for "chinese" and
                // 1 for "chinese-simplified". Either English-feature-name toggle being on turns
                // the two Chinese results into 2.
                if (iswlanguagename == -1)
                {
                    var currentLanguage = iSwApp.GetCurrentLanguage();
                    var useEnglishFeatureNames = iSwApp.GetUserPreferenceToggle((int)swUserPreferenceToggle_e.swUseEnglishFeatureNames);
                    var showEnglishInHistory = iSwApp.GetUserPreferenceToggle((int)swUserPreferenceToggle_e.swFeatureManagerShowEnglishInHistoryFolder);
                    if (currentLanguage == "english")
                    {
                        iswlanguagename = 2;

                    }
                    else if (currentLanguage == "chinese")
                    {
                        iswlanguagename = 3;
                        if (useEnglishFeatureNames || showEnglishInHistory)
                        {
                            iswlanguagename = 2;
                        }
                    }
                    else if (currentLanguage == "chinese-simplified")
                    {
                        iswlanguagename = 1;
                        if (useEnglishFeatureNames || showEnglishInHistory)
                        {
                            iswlanguagename = 2;
                        }
                    }
                    else if (useEnglishFeatureNames || showEnglishInHistory)
                    {
                        // Any other language string gives 2 when either English toggle is on, and
                        // 1 otherwise.
                        iswlanguagename = 2;
                    }
                    else
                    {
                        iswlanguagename = 1;

                    }
                }
                return iswlanguagename;

            }
        }
    }
}
