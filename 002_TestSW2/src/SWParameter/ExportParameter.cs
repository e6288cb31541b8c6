/*
 * Plain option holders passed into SWAppClass. ExportParameter selects the export mode, and the
 * others carry sheet-metal, view and shared output choices as independent flags.
 */
namespace SWParameter
{
    /// <summary>
    /// openSW checks these flags in order and uses only the first true one, mapping them to modes
    /// 1, 2 and 3.
    /// </summary>
    class ExportParameter
    {
        public bool exportSheetMetal { get; set; } //钣金
        public bool exportFacesOrLoops { get; set; } //标记面或边
        public bool exportAnnotationView { get; set; }//2D出图
    }

    class ExportSheetMetalParameter
    {
        public bool geometry{ get; set; } // 几何体

        public bool hiddenEdges { get; set; } // 折弯隐藏的几何体

        public bool bendsLines { get; set; } // 折弯注释线

        public bool sketches { get; set; } // 钣金件草图

        public bool coplanarFaces { get; set; } // 加载平面

        public bool libraryFeatures { get; set; } // 钣金折弯特征

        public bool formingTools { get; set; } // 成形工具中心线

        public bool boundingBox { get; set; } // 边框
    }

    class ExportAnnotationViewParameter
    {
        public bool currentView { get; set; }
        public bool leftView { get; set; }
        public bool rightView { get; set; }
        public bool topView { get; set; }
        public bool backView { get; set; }
        public bool bottomView { get; set; }
        public bool dimetricView { get; set; }
        public bool isometricView { get; set; }
        public bool trimetricView { get; set; }
    }

    /// <summary>
    /// reverseX and reverseY travel with the shared export options; exportFile applies to PDF, DXF
    /// or TIF output.
    /// </summary>
    class ExportPublicParameter
    {
        public bool reverseX { get; set; }
        public bool reverseY { get; set; }

        public bool exportFile { get; set; }//导出格式为PDF或DXF或TIF时是否导出文件
                    
    }
}
