using System;
using System.IO;
using UglyToad.PdfPig.Writer;

// Under Mono, test classes that first load PdfPig at the same time on two threads fail now and
// then with "Method has zero rva"; the classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Temp folders and PDFs that the tests make.</summary>
    static class TestFiles
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "suite-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A PDF with one blank page per (width, height) pair, in points.</summary>
        public static string Pdf(string dir, string name, params double[] sizes)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            for (int i = 0; i + 1 < sizes.Length; i += 2)
                builder.AddPage(sizes[i], sizes[i + 1]);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, builder.Build());
            return path;
        }
    }
}
