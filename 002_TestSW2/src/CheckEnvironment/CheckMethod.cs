/*
 * Checks only whether the SldWorks.Application ProgID resolves to a registered COM type, without
 * starting SolidWorks; when it does not, the user is told to install it and false lets startup
 * stop.
 */
using System;
using System.Windows;

namespace CheckEnvironment
{
    /// <summary>
    /// 启动时检查运行环境
    /// </summary>
    class CheckMethod
    {
        /// <summary>
        /// 本机是否安装了SolidWorks：ConnectSW 创建的 SldWorks.Application 能否解析为类型
        /// </summary>
        /// <returns>是否可以运行</returns>
        public bool CheckData()
        {
            if (Type.GetTypeFromProgID("SldWorks.Application") != null)
            {
                return true;
            }
            MessageBox.Show("未检测到SolidWorks，请先安装SolidWorks后再运行本程序！");
            return false;
        }
    }
}
