// SolidWorks 替身：SolidWorks 是 CAD 宿主程序，此处无法获得。这是一个很小的内存中的 SolidWorks，
// 让本项目的代码能在没有 SolidWorks 的机器上运行和测试，不是它的重写。
//
// Documents are read from a plain text format of the stand-in's own, one entry a line, its words
// separated by spaces; blank lines and lines starting with '#' are skipped. A file ending in
// .sldasm is an assembly, any other file a part.
//   configuration NAME             a configuration; the first one is active when the file opens
//                                  (none given: one named Default)
//   feature TYPE NAME [suppressed] a feature, in feature-tree order; TYPE is the type name that
//                                  GetTypeName2 gives (SheetMetal, FlatPattern, LPattern, ...);
//                                  suppressed: suppressed in every configuration
//   thickness T                    the sheet-metal thickness in metres, read through the
//                                  SheetMetal feature's definition
//   box X1 Y1 Z1 X2 Y2 Z2          the part's box in metres
//   component PATH                 an assembly's component file, relative to the assembly's
//                                  folder; a component that is an assembly brings its own
// ExportToDWG2 writes a plain text file that says what it exported instead of a drawing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// The application: opens documents from files, keeps them open, tracks the active one and
    /// closes them.
    /// </summary>
    public class SldWorksClass : SldWorks
    {
        private readonly List<Model> documents = new List<Model>();
        private Model activeDoc;

        public bool Visible { get; set; }

        public object ActiveDoc
        {
            get { return activeDoc; }
        }

        // The revision number, "major.minor.minor"; by default the stand-in's own assembly version.
        public string Revision { get; set; } = typeof(SldWorksClass).Assembly.GetName().Version.ToString();

        public string RevisionNumber()
        {
            return Revision;
        }

        public string GetCurrentLanguage()
        {
            // This stub reads the process UI culture and returns only these two values; SolidWorks
            // reports the language it is set to run in.
            return CultureInfo.CurrentUICulture.Name.StartsWith("zh") ? "chinese-simplified" : "english";
        }

        // Nothing sets a system option here, so each keeps its default, off.
        public bool GetUserPreferenceToggle(int UserPreferenceValue)
        {
            return false;
        }

        /// <summary>
        /// Options and Warnings are ignored here, while SolidWorks honours open options such as
        /// read-only; an already open file is returned again without being re-read.
        /// </summary>
        public ModelDoc2 OpenDoc6(string FileName, int Type, int Options, string Configuration, ref int Errors, ref int Warnings)
        {
            Model doc = documents.Find(d => SamePath(d.PathName, FileName));
            if (doc == null)
            {
                if (!File.Exists(FileName))
                {
                    Errors = (int)swFileLoadError_e.swFileNotFoundError;
                    return null;
                }
                bool assembly = Path.GetExtension(FileName).ToLower() == ".sldasm";
                if (Type != (int)(assembly ? swDocumentTypes_e.swDocASSEMBLY : swDocumentTypes_e.swDocPART))
                {
                    Errors = (int)swFileLoadError_e.swGenericError;
                    return null;
                }
                doc = assembly ? (Model)new AssemblyModel(FileName, null) : new PartModel(FileName);
                documents.Add(doc);
            }
            if (!string.IsNullOrEmpty(Configuration))
            {
                doc.ShowConfiguration2(Configuration);
            }
            activeDoc = doc;
            return doc;
        }

        public void CloseDoc(string Name)
        {
            documents.RemoveAll(d => SamePath(d.PathName, Name));
            if (!documents.Contains(activeDoc))
            {
                activeDoc = documents.LastOrDefault();
            }
        }

        public object GetDocuments()
        {
            return documents.Cast<object>().ToArray();
        }

        internal static bool SamePath(string first, string second)
        {
            return string.Equals(Path.GetFullPath(first), Path.GetFullPath(second), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// An open document read from its file, with its configurations, features, notes, document
    /// options and selection.
    /// </summary>
    internal abstract class Model : ModelDoc2, ModelDocExtension, SelectionMgr
    {
        internal readonly string PathName;
        internal readonly string[] ConfigurationNames;
        internal readonly List<FeatureItem> Features;
        internal readonly List<NoteItem> Notes = new List<NoteItem>();
        internal string ActiveConfiguration;
        private readonly List<string> lines = new List<string>();
        private readonly List<object> selection = new List<object>();
        private readonly Dictionary<int, bool> toggles = new Dictionary<int, bool>();

        protected Model(string path)
        {
            PathName = Path.GetFullPath(path);
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0 && !line.Trim().StartsWith("#"))
                {
                    lines.Add(line.Trim());
                }
            }
            ConfigurationNames = Entries("configuration").DefaultIfEmpty("Default").ToArray();
            ActiveConfiguration = ConfigurationNames[0];
            double thickness = Entries("thickness").Select(Number).FirstOrDefault();
            Features = Entries("feature").Select(entry => new FeatureItem(this, Words(entry), thickness)).ToList();
        }

        /// <summary>
        /// What follows the key on each line that starts with it.
        /// </summary>
        protected IEnumerable<string> Entries(string key)
        {
            return lines.Where(line => line.StartsWith(key + " ")).Select(line => line.Substring(key.Length).Trim());
        }

        protected static string[] Words(string text)
        {
            return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }

        protected static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        internal void Select(object item, bool append)
        {
            if (!append)
            {
                selection.Clear();
            }
            if (!selection.Contains(item))
            {
                selection.Add(item);
            }
        }

        internal bool Toggle(swUserPreferenceToggle_e toggle, bool byDefault)
        {
            bool value;
            return toggles.TryGetValue((int)toggle, out value) ? value : byDefault;
        }

        public ModelDocExtension Extension
        {
            get { return this; }
        }

        public object SelectionManager
        {
            get { return this; }
        }

        public string GetPathName()
        {
            return PathName;
        }

        public object GetActiveConfiguration()
        {
            return new ConfigurationItem { Name = ActiveConfiguration };
        }

        public object GetConfigurationNames()
        {
            return ConfigurationNames.Clone();
        }

        public bool ShowConfiguration2(string ConfigurationName)
        {
            if (!ConfigurationNames.Contains(ConfigurationName))
            {
                return false;
            }
            ActiveConfiguration = ConfigurationName;
            return true;
        }

        public object FeatureByPositionReverse(int Num)
        {
            return Num >= 0 && Num < Features.Count ? Features[Features.Count - 1 - Num] : null;
        }

        public object InsertNote(string Text)
        {
            NoteItem note = new NoteItem(this, Text);
            Notes.Add(note);
            return note;
        }

        public object GetUserPreferenceTextFormat(int PreferenceValue)
        {
            // The argument is ignored and a fresh blank format is returned; SolidWorks returns the
            // document's format for the named option.
            return new TextFormatItem();
        }

        // Deletes the selected notes.
        public void EditDelete()
        {
            // Only selected notes are removed; selected components stay, unlike SolidWorks, which
            // deletes whatever is selected.
            Notes.RemoveAll(note => selection.Contains(note));
            selection.Clear();
        }

        public bool SetUserPreferenceToggle(int UserPreferenceValue, int UserPreferenceOption, bool OnFlag)
        {
            toggles[UserPreferenceValue] = OnFlag;
            return true;
        }

        public int GetSelectedObjectCount2(int Mark)
        {
            // Mark is ignored and every selection is counted; SolidWorks counts only selections
            // with the given mark unless Mark is -1.
            return selection.Count;
        }

        public object GetSelectedObjectsComponent4(int Index, int Mark)
        {
            // Only a selected item that is itself a component is returned; SolidWorks also returns
            // the component that owns a selected face or edge.
            return Index >= 1 && Index <= selection.Count ? selection[Index - 1] as Component2 : null;
        }
    }

    internal class PartModel : Model, PartDoc
    {
        internal PartModel(string path) : base(path)
        {
        }

        public object GetPartBox(bool NoHidden)
        {
            // NoHidden is ignored, and a file without a box line gives null, whereas SolidWorks
            // always returns six numbers.
            return Entries("box").Select(box => Words(box).Select(Number).ToArray()).FirstOrDefault();
        }

        public bool ExportToDWG2(string FilePath, string ModelName, int Action, bool ExportToSingleFile, object Alignment,
            bool IsXDirFlipped, bool IsYDirFlipped, int SheetMetalOptions, object Views)
        {
            if (!SldWorksClass.SamePath(ModelName, PathName) || !Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(FilePath))))
            {
                return false;
            }
            FeatureItem flatPattern = Features.Find(feature => feature.GetTypeName2() == "FlatPattern");
            StringBuilder text = new StringBuilder();
            text.AppendLine("model: " + ModelName);
            text.AppendLine("configuration: " + ActiveConfiguration);
            text.AppendLine("action: " + Action);
            text.AppendLine("single file: " + ExportToSingleFile);
            text.AppendLine("sheet metal options: " + Convert.ToString(SheetMetalOptions, 2));
            text.AppendLine("flip x: " + IsXDirFlipped);
            text.AppendLine("flip y: " + IsYDirFlipped);
            text.AppendLine("views: " + (Views == null ? "" : string.Join(",", (string[])Views)));
            text.AppendLine("flat pattern: " + (flatPattern != null && !flatPattern.SuppressedIn.Contains(ActiveConfiguration) ? "unfolded" : "folded"));
            text.AppendLine("bend notes: " + (Toggle(swUserPreferenceToggle_e.swSheetMetalMBDDisplaySheetMetalBendNotes, true) ? "shown" : "hidden"));
            foreach (NoteItem note in Notes)
            {
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "note: {0} at {1} {2}", note.Text, note.X, note.Y));
            }
            File.WriteAllText(FilePath, text.ToString());
            return true;
        }
    }

    internal class AssemblyModel : Model, AssemblyDoc
    {
        private readonly List<ComponentItem> topLevel = new List<ComponentItem>();
        private readonly List<ComponentItem> allLevels = new List<ComponentItem>();

        // root: the open assembly whose selection the components join; null for that assembly.
        internal AssemblyModel(string path, AssemblyModel root) : base(path)
        {
            foreach (string entry in Entries("component"))
            {
                string file = Path.Combine(Path.GetDirectoryName(PathName), entry);
                ComponentItem component = new ComponentItem(root ?? this, Path.GetFullPath(file));
                topLevel.Add(component);
                allLevels.Add(component);
                if (Path.GetExtension(file).ToLower() == ".sldasm" && File.Exists(file))
                {
                    allLevels.AddRange(new AssemblyModel(file, root ?? this).allLevels);
                }
            }
        }

        public object GetComponents(bool ToplevelOnly)
        {
            return (ToplevelOnly ? topLevel : allLevels).Cast<object>().ToArray();
        }
    }

    internal class ComponentItem : Component2
    {
        private readonly Model owner;
        private readonly string path;

        internal ComponentItem(Model owner, string path)
        {
            this.owner = owner;
            this.path = path;
        }

        public string GetPathName()
        {
            return path;
        }

        public bool Select4(bool Append, SelectData Data, bool ShowPopup)
        {
            owner.Select(this, Append);
            return true;
        }
    }

    internal class FeatureItem : Feature, SheetMetalFeatureData
    {
        private readonly Model owner;
        private readonly string typeName;
        internal readonly HashSet<string> SuppressedIn = new HashSet<string>();

        // words: type name, feature name and, optionally, "suppressed".
        internal FeatureItem(Model owner, string[] words, double thickness)
        {
            this.owner = owner;
            typeName = words[0];
            Name = words.Length > 1 ? words[1] : words[0];
            Thickness = thickness;
            if (words.Contains("suppressed"))
            {
                SuppressedIn.UnionWith(owner.ConfigurationNames);
            }
        }

        public string Name { get; set; }

        public double Thickness { get; set; }

        public string GetTypeName2()
        {
            return typeName;
        }

        public object GetDefinition()
        {
            // Feature types other than SheetMetal give null here; in SolidWorks, GetDefinition
            // returns a data object for most feature types.
            return typeName == "SheetMetal" ? this : null;
        }

        public bool SetSuppression2(int SuppressionState, int Config_opt, object Config_names)
        {
            IEnumerable<string> configurations = Config_opt == (int)swInConfigurationOpts_e.swAllConfiguration ? owner.ConfigurationNames
                : Config_opt == (int)swInConfigurationOpts_e.swSpecifyConfiguration ? (string[])Config_names
                : new[] { owner.ActiveConfiguration };
            foreach (string configuration in configurations)
            {
                if (SuppressionState == (int)swFeatureSuppressionAction_e.swSuppressFeature)
                {
                    SuppressedIn.Add(configuration);
                }
                else
                {
                    SuppressedIn.Remove(configuration);
                }
            }
            return true;
        }
    }

    internal class NoteItem : Note, Annotation
    {
        private readonly Model owner;
        internal readonly string Text;
        internal double X;
        internal double Y;

        internal NoteItem(Model owner, string text)
        {
            this.owner = owner;
            Text = text;
        }

        public double Angle { get; set; }

        // Balloons, leaders and text formats change only how a note looks, which the stand-in
        // does not draw.
        public bool SetBalloon(int Style, int Size)
        {
            return true;
        }

        public object GetAnnotation()
        {
            return this;
        }

        public bool SetLeader2(bool Leader, int LeaderSide, bool SmartArrow, bool Bent, bool Underlined, bool ZigZag)
        {
            return true;
        }

        public bool SetTextFormat(int TextFormatType, bool UseDoc, object TextFormat)
        {
            return TextFormat is TextFormat;
        }

        public bool SetPosition(double X, double Y, double Z)
        {
            this.X = X;
            this.Y = Y;
            return true;
        }

        public bool Select3(bool AppendFlag, SelectData Data)
        {
            owner.Select(this, AppendFlag);
            return true;
        }
    }

    internal class ConfigurationItem : Configuration
    {
        public string Name { get; set; }
    }

    internal class TextFormatItem : TextFormat
    {
        public double LineSpacing { get; set; }
    }
}
