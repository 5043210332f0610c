using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Outline;
using UglyToad.PdfPig.Writer;
using velbenia;
using Xunit;

namespace Tests
{
    public class VelbeniaTests
    {
        /// <summary>
        /// A grey PNG or JPEG of width x height pixels at dpi. libgdiplus writes no resolution, so
        /// it is set in the file: a pHYs chunk (PNG), the JFIF density (JPEG).
        /// </summary>
        static string Image(string dir, string name, int width, int height, int dpi, ImageFormat format)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(Color.LightGray);
                b.Save(path, format);
            }
            List<byte> data = File.ReadAllBytes(path).ToList();
            if (format.Equals(ImageFormat.Jpeg))
                data.RemoveRange(13, 5);
            byte[] density = format.Equals(ImageFormat.Jpeg) ? new byte[] { 1, (byte)(dpi >> 8), (byte)dpi, (byte)(dpi >> 8), (byte)dpi }
                : Png("pHYs", Int(dpi * 10000 / 254).Concat(Int(dpi * 10000 / 254)).Concat(new byte[] { 1 }).ToArray());
            data.InsertRange(format.Equals(ImageFormat.Jpeg) ? 13 : 33, density);
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }

        static byte[] Int(long value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        static byte[] Png(string type, byte[] content)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(content).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return Int(content.Length).Concat(body).Concat(Int(~crc)).ToArray();
        }

        /// <summary>A PDF of 612 x 792 pt pages turned by /Rotate, each with one text in Helvetica 20 at (72, 700) turned by its angle (degrees, counter-clockwise).</summary>
        static string TextPdf(string dir, string name, int rotate, params (string text, int angle)[] pages)
        {
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            List<string> kids = new List<string>();
            foreach (var (text, angle) in pages)
            {
                int cos = (int)System.Math.Round(System.Math.Cos(angle * System.Math.PI / 180)), sin = (int)System.Math.Round(System.Math.Sin(angle * System.Math.PI / 180));
                string content = "BT /F1 20 Tf " + cos + " " + sin + " " + -sin + " " + cos + " 72 700 Tm (" + text + ") Tj ET";
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Rotate " + rotate + " /Contents " + objects.Count + " 0 R /Resources << /Font << /F1 3 0 R >> >> >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            System.Text.StringBuilder pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, pdf.ToString());
            return path;
        }

        static string Job(string dir, string document, params string[] pages)
        {
            string path = Path.Combine(dir, "job.xml");
            File.WriteAllText(path, "<velbenia><document>" + document + "</document><pages>"
                + string.Concat(pages.Select(p => "<page " + p + "/>")) + "</pages></velbenia>");
            return path;
        }

        /// <summary>A folder holding a TrueType font and an ICC profile from Debian packages as Verdana.ttf and rgb.icc.</summary>
        static string InstallDir(string dir)
        {
            string install = Path.Combine(dir, "install");
            Directory.CreateDirectory(install);
            File.Copy("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(install, "Verdana.ttf"));
            File.Copy("/usr/share/color/icc/sRGB.icc", Path.Combine(install, "rgb.icc"));
            return install;
        }

        static string ResultText(string outxml)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(outxml);
            return doc.SelectSingleNode("/velbenia_info/@outcode").Value + ":" + doc.SelectSingleNode("/velbenia_info/errortext").InnerText;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GeneratePdfTDrawsImagesAtTheirSizeWithInvisibleWords(bool pdfa)
        {
            string dir = TestFiles.NewFolder();
            string scan = Image(dir, "scan.png", 1016, 508, 254, ImageFormat.Png);
            string hocr = Path.Combine(dir, "scan.html");
            File.WriteAllText(hocr, "<html><body><div class='ocr_page'><span class='ocr_line'>"
                + "<span class='ocrx_word' id='w1' title='bbox 127 254 508 381'>Hello</span>"
                + "<span class='ocrx_word' id='w2' title='bbox 600 254 1000 381'>World</span></span></div></body></html>");
            string photo = Image(dir, "scan2.jpg", 200, 400, 100, ImageFormat.Jpeg);
            string output = Path.Combine(dir, "out.pdf");
            string job = Job(dir, "<outputfilename>" + output + "</outputfilename><Title>T1</Title><Author>A1</Author>"
                + "<Subject>S1</Subject><Keywords>K1</Keywords><pdfa>" + (pdfa ? "true" : "false") + "</pdfa>"
                + "<installationdir>" + InstallDir(dir) + "</installationdir>",
                "srcimage='" + scan + "' srchocr='" + hocr + "'", "srcimage='" + photo + "'");

            new PDFTGenerator().DoGeneratePDFt(job, Path.Combine(dir, "result.xml"));

            using (PdfDocument pdf = PdfDocument.Open(output))
            {
                Assert.Equal(new[] { "T1", "A1", "S1", "K1" }, new[] { pdf.Information.Title, pdf.Information.Author, pdf.Information.Subject, pdf.Information.Keywords });
                Page first = pdf.GetPage(1);
                Assert.Equal(new[] { 288.0, 144.0 }, new[] { first.Width, first.Height });
                Assert.Single(first.GetImages());
                Assert.Equal("HelloWorld", string.Concat(first.Letters.Select(l => l.Value)));
                Word hello = first.GetWords().Single(w => w.Text == "Hello");
                // bbox 127 254 at 254 dpi is 36 pt from the left, 72 pt from the top.
                Assert.Equal(36, hello.BoundingBox.Left, 0);
                Assert.InRange(144 - hello.BoundingBox.Top, 70, 74);
                Assert.All(first.Letters, l => Assert.Equal(TextRenderingMode.Neither, l.RenderingMode));
                Assert.Equal(pdfa ? "DejaVuSans" : "Helvetica", first.Letters[0].FontName.Split('+').Last());
                Page second = pdf.GetPage(2);
                Assert.Equal(new[] { 144.0, 288.0 }, new[] { second.Width, second.Height });
                Assert.Single(second.GetImages());
                Assert.Empty(second.Letters);
            }
            Assert.Equal(pdfa, File.ReadAllText(output).Contains("/GTS_PDFA1"));
        }

        [Fact]
        public void GeneratePdfTWithoutOutputFileNameWritesNothing()
        {
            string dir = TestFiles.NewFolder();
            string scan = Image(dir, "scan.png", 100, 100, 72, ImageFormat.Png);
            string job = Job(dir, "<Title>T</Title>", "srcimage='" + scan + "'");
            new PDFTJoinPages().DoGeneratePDFt(job, Path.Combine(dir, "result.xml"));
            new PDFTGenerator().DoGeneratePDFt(job, Path.Combine(dir, "result.xml"));
            Assert.Empty(Directory.GetFiles(dir, "*.pdf"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void JoinPdfTCopiesAllPagesInOrderWithABookmarkEach(bool pdfa)
        {
            string dir = TestFiles.NewFolder();
            string a = TestFiles.Pdf(dir, "a.pdf", 100, 200, 110, 200);
            string b = TestFiles.Pdf(dir, "b.pdf", 120, 200);
            string output = Path.Combine(dir, "joined.pdf");
            string job = Job(dir, "<outputfilename>" + output + "</outputfilename><Title>J</Title><pdfa>" + (pdfa ? "true" : "false")
                + "</pdfa><installationdir>" + InstallDir(dir) + "</installationdir>",
                "srcimage='" + a + "' bookmark='First'", "srcimage='" + b + "' bookmark='Second'");

            new PDFTJoinPages().DoGeneratePDFt(job, Path.Combine(dir, "result.xml"));

            using (PdfDocument pdf = PdfDocument.Open(output))
            {
                Assert.Equal(new[] { 100.0, 110, 120 }, pdf.GetPages().Select(p => p.Width));
                Assert.Equal("J", pdf.Information.Title);
                Assert.True(pdf.TryGetBookmarks(out Bookmarks bookmarks));
                var nodes = bookmarks.GetNodes().OfType<DocumentBookmarkNode>().ToArray();
                Assert.Equal(new[] { "First:1", "First:2", "Second:3" }, nodes.Select(n => n.Title + ":" + n.PageNumber));
                // Each opens at the top of its 200 pt high page.
                Assert.All(nodes, n => Assert.Equal(200, n.Destination.Coordinates.Top));
            }
            string raw = File.ReadAllText(output);
            Assert.Contains("/UseOutlines", raw);
            Assert.Equal(pdfa, raw.Contains("/GTS_PDFA1"));
        }

        [Fact]
        public void ExtractTextWritesHocrWordsWithPixelBoxes()
        {
            string dir = TestFiles.NewFolder();
            // "D" is drawn 3 pt after "R&", a run of its own that ends the page and joins the word before it.
            string pdf = TextPdf(dir, "in.pdf", 0, ("Hello R&) Tj [-150] TJ (D", 0), ("x", 0));
            string prefix = Path.Combine(dir, "out");
            Assert.True(new PDFExtractText().ExtractText(pdf, prefix, Path.Combine(dir, "result.xml"), "1", 144, 144));

            var words = HocrWords(prefix + "_00000_00000_00001.html");
            Assert.Equal(new[] { "Hello", "R&D" }, words.Select(w => w.text));
            // Helvetica 20 at x 72 pt, baseline 92 pt below the top, at 144 dpi.
            int[] box = words[0].box;
            Assert.Equal(144, box[0]);
            Assert.InRange(box[1], 184 - 2 * 20, 184 - 2 * 14);
            Assert.InRange(box[2], 144 + 2 * 45, 144 + 2 * 55);
            Assert.InRange(box[3], 184, 184 + 2 * 6);
            Assert.Single(Directory.GetFiles(dir, "*.html"));
        }

        [Fact]
        public void ExtractTextKeepsTheWordsOfATurnedPageInsideIt()
        {
            string dir = TestFiles.NewFolder();
            // Text going up on a page turned a quarter clockwise reads across its 792 x 612 pt view.
            string pdf = TextPdf(dir, "in.pdf", 90, ("Turn me", 90));
            string prefix = Path.Combine(dir, "out");
            Assert.True(new PDFExtractText().ExtractText(pdf, prefix, Path.Combine(dir, "result.xml"), "1", 144, 144));

            var words = HocrWords(prefix + "_00000_00000_00001.html");
            Assert.Equal(new[] { "Turn", "me" }, words.Select(w => w.text));
            // "Turn" starts 700 pt from the left of the view, its baseline 72 pt below the top, at 144 dpi.
            Assert.Equal(1400, words[0].box[0]);
            Assert.InRange(words[0].box[3], 144, 144 + 2 * 6);
            Assert.All(words, w =>
            {
                Assert.InRange(w.box[0], 0, w.box[2]);
                Assert.InRange(w.box[2], w.box[0], 792 * 2);
                Assert.InRange(w.box[1], 0, w.box[3]);
                Assert.InRange(w.box[3], w.box[1], 612 * 2);
            });
        }

        /// <summary>The hOCR file's words with their boxes (x0 y0 x1 y1 in pixels).</summary>
        static (string text, int[] box)[] HocrWords(string file)
        {
            XmlDocument hocr = new XmlDocument { XmlResolver = null };
            hocr.Load(file);
            XmlNamespaceManager ns = new XmlNamespaceManager(hocr.NameTable);
            ns.AddNamespace("h", "http://www.w3.org/1999/xhtml");
            return hocr.SelectNodes("//h:span[@class='ocrx_word']", ns).Cast<XmlNode>().Select(w => (w.InnerText,
                w.Attributes["title"].Value.Split(';')[0].Split(' ').Skip(1).Select(int.Parse).ToArray())).ToArray();
        }

        [Fact]
        public void ExtractPagesWritesOneSinglePagePdfPerSelectedPage()
        {
            string dir = TestFiles.NewFolder();
            string pdf = TestFiles.Pdf(dir, "in.pdf", 100, 200, 110, 200, 120, 200);
            string prefix = Path.Combine(dir, "out");
            Assert.True(new PDFExtractPages().ExtractPages(pdf, prefix, Path.Combine(dir, "result.xml"), "1,3,9"));

            Assert.Equal(new[] { "out_00000_00000_00002.pdf", "out_00001_00002_00002.pdf" },
                Directory.GetFiles(dir, "out_*.pdf").Select(Path.GetFileName).OrderBy(n => n));
            using (PdfDocument first = PdfDocument.Open(prefix + "_00000_00000_00002.pdf"))
                Assert.Equal(new[] { 100.0 }, first.GetPages().Select(p => p.Width));
            using (PdfDocument second = PdfDocument.Open(prefix + "_00001_00002_00002.pdf"))
                Assert.Equal(new[] { 120.0 }, second.GetPages().Select(p => p.Width));
        }

        [Theory]
        [InlineData("EXTRACT_PAGES")]
        [InlineData("EXTRACT_TEXT")]
        public void EndFileStopsAfterTheCurrentPage(string mode)
        {
            string dir = TestFiles.NewFolder();
            string pdf = TextPdf(dir, "in.pdf", 0, ("one", 0), ("two", 0), ("three", 0));
            string prefix = Path.Combine(dir, "out");
            File.WriteAllText(prefix + ".end", "");
            string outxml = Path.Combine(dir, "result.xml");
            Assert.True(mode == "EXTRACT_PAGES" ? new PDFExtractPages().ExtractPages(pdf, prefix, outxml, "")
                : new PDFExtractText().ExtractText(pdf, prefix, outxml, "", 72, 72));
            Assert.Equal(new[] { "out_00000_00000_00003" }, Directory.GetFiles(dir, "out_*").Select(Path.GetFileNameWithoutExtension));
            Assert.False(File.Exists(prefix + ".end"));
        }

        [Theory]
        [InlineData("EXTRACT_PAGES")]
        [InlineData("EXTRACT_TEXT")]
        public void ASelectionWithTheLastPageFirstGoesOnToTheOtherPages(string mode)
        {
            string dir = TestFiles.NewFolder();
            string pdf = TextPdf(dir, "in.pdf", 0, ("one", 0), ("two", 0));
            string prefix = Path.Combine(dir, "out");
            string outxml = Path.Combine(dir, "result.xml");
            Assert.True(mode == "EXTRACT_PAGES" ? new PDFExtractPages().ExtractPages(pdf, prefix, outxml, "2,1")
                : new PDFExtractText().ExtractText(pdf, prefix, outxml, "2,1", 72, 72));
            Assert.Equal(new[] { "out_00000_00001_00002", "out_00001_00000_00002" },
                Directory.GetFiles(dir, "out_*").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
        }

        [Theory]
        [InlineData("EXTRACT_PAGES")]
        [InlineData("EXTRACT_TEXT")]
        public void MissingInputWritesOutcodeOneAndTheReason(string mode)
        {
            string dir = TestFiles.NewFolder();
            string missing = Path.Combine(dir, "missing.pdf");
            string outxml = Path.Combine(dir, "result.xml");
            Assert.False(mode == "EXTRACT_PAGES" ? new PDFExtractPages().ExtractPages(missing, Path.Combine(dir, "out"), outxml, "")
                : new PDFExtractText().ExtractText(missing, Path.Combine(dir, "out"), outxml, "", 72, 72));
            Assert.Equal("1:File " + missing + " does not exist", ResultText(outxml));
        }

        [Theory]
        [InlineData(180, 180)]
        [InlineData(90, 90)]
        [InlineData(270, 270)]
        public void OrientatePdfTurnsAPageByTheDirectionOfItsText(int textAngle, int rotation)
        {
            string dir = TestFiles.NewFolder();
            string pdf = TextPdf(dir, "in.pdf", 0, ("upright", 0), ("turned text", textAngle));
            string output = Path.Combine(dir, "out.pdf");
            new PDFOrientate().DoOrientatePDF(pdf, output);
            using (PdfDocument result = PdfDocument.Open(output))
                Assert.Equal(new[] { 0, rotation }, result.GetPages().Select(p => p.Rotation.Value));
        }

        [Fact]
        public void OrientatePdfWritesNoFileWhenNothingChanged()
        {
            string dir = TestFiles.NewFolder();
            string pdf = TextPdf(dir, "in.pdf", 0, ("upright", 0), ("also upright", 0));
            string output = Path.Combine(dir, "out.pdf");
            new PDFOrientate().DoOrientatePDF(pdf, output);
            Assert.False(File.Exists(output));
        }
    }
}
