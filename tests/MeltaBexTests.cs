/*
 * Tests MeltaBex's page rendering and page selection, using PDFs made by TestFiles.Pdf and opened
 * as PDFFile.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using MeltaBex;
using O2S.Components.PDFRender4NET;
using Xunit;

namespace Tests
{
    public class MeltaBexTests
    {
        [Fact]
        public void RenderWritesPageImagesOfThePagesSize()
        {
            string dir = TestFiles.NewFolder();
            string pdf = TestFiles.Pdf(dir, "in.pdf", 612, 792, 200, 100);
            using (PDFFile file = PDFFile.Open(pdf))
            {
                string jpg = Path.Combine(dir, "out_00000_00001_00002.jpg");
                string png = Path.Combine(dir, "out_00000_00001_00002.png");
                // At 144 dpi a point is two pixels, so the expected 400x200 images match 200x100
                // points, not the 612x792 sheet. This holds for both the colour JPEG and the black
                // and white PNG.
                Assert.True(Program.SaveRasterPage(file, 1, jpg, 144, "COLOR", ImageFormat.Jpeg, pdf));
                Assert.True(Program.SaveRasterPage(file, 1, png, 144, "BW", ImageFormat.Png, pdf));
                foreach (string written in new[] { jpg, png })
                    using (Image image = Image.FromFile(written))
                        Assert.Equal(new Size(400, 200), image.Size);
            }
        }

        /// <summary>
        /// Pages come back as strings in the order given. Out-of-range numbers are dropped, ranges
        /// are cut at the page count and unreadable parts are skipped. An open range such as 4-
        /// runs to the last page and the entries after it are not added, while one starting past
        /// the end adds nothing and later entries still count.
        /// </summary>
        [Theory]
        [InlineData("2,1,9", 5, "2,1")]
        [InlineData("2-4,1", 5, "2,3,4,1")]
        [InlineData("3-9", 5, "3,4,5")]
        [InlineData("4-,1", 5, "4,5")]
        [InlineData("9-,2", 5, "2")]
        [InlineData("x,a-b,2", 5, "2")]
        [InlineData("", 5, "")]
        public void PageSelectionRules(string selection, int pageCount, string expected)
        {
            string pages = string.Join(",", PagesToExtractAnalizer.GetPages(selection, pageCount).Cast<string>());
            Assert.Equal(expected, pages);
        }

        [Fact]
        public void FailedSaveReturnsFalseAndWritesNoFile()
        {
            string dir = TestFiles.NewFolder();
            string pdf = TestFiles.Pdf(dir, "in.pdf", 100, 100);
            // The target's folder does not exist and the page index is 0; either way, the call
            // must return false and leave no file.
            string target = Path.Combine(dir, "missing", "out.png");
            using (PDFFile file = PDFFile.Open(pdf))
                Assert.False(Program.SaveRasterPage(file, 0, target, 72, "COLOR", ImageFormat.Png, pdf));
            Assert.False(File.Exists(target));
        }
    }
}
