using System;
using System.IO;

namespace TestSW2.Tests
{
    /// <summary>
    /// Writes stand-in SolidWorks files into a new temporary folder.
    /// </summary>
    class ModelFiles
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public string Write(string relativePath, params string[] lines)
        {
            string path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
            return path;
        }
    }
}
