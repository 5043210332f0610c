// Stand-in for O2S.Components.PDF4NET's pages (a commercial PDF library that can't be had here).
// A new page keeps what is drawn on its canvas until the document is saved; an imported page is
// a page of a PDF opened with PdfPig, copied as it is (with its rotation) when saved, and read
// for its text runs and images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.Graphics.Fonts;
using O2S.Components.PDF4NET.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;

namespace O2S.Components.PDF4NET
{
    public class PDFPage
    {
        public PDFPage()
        {
            // A4 portrait until the caller sets the size.
            Width = 595;
            Height = 842;
            Canvas = new PDFGraphics(this);
        }

        /// <summary>Width in points.</summary>
        public virtual double Width { get; set; }

        /// <summary>Height in points.</summary>
        public virtual double Height { get; set; }

        public PDFRotationMode Rotation { get; set; }

        public PDFGraphics Canvas { get; private set; }

        public PDFPageOrientation Orientation
        {
            get { return Width > Height ? PDFPageOrientation.Landscape : PDFPageOrientation.Portrait; }
        }

        internal virtual PdfPageBuilder Begin(PdfDocumentBuilder builder)
        {
            return builder.AddPage(Width, Height);
        }

        internal void Write(PageWriter writer)
        {
            PdfPageBuilder page = Begin(writer.Builder);
            page.SetRotation(new PageRotationDegrees((int)Rotation));
            Canvas.Replay(writer, page);
        }
    }

    /// <summary>Adds the fonts that pages use to one builder, once each.</summary>
    internal class PageWriter
    {
        private readonly Dictionary<string, PdfDocumentBuilder.AddedFont> fonts = new Dictionary<string, PdfDocumentBuilder.AddedFont>();

        public PageWriter(PdfDocumentBuilder builder)
        {
            Builder = builder;
        }

        public PdfDocumentBuilder Builder { get; private set; }

        public PdfDocumentBuilder.AddedFont Font(PDFFontBase font)
        {
            PdfDocumentBuilder.AddedFont added;
            if (!fonts.TryGetValue(font.Key, out added))
            {
                added = font.AddTo(Builder);
                fonts.Add(font.Key, added);
            }
            return added;
        }
    }
}

namespace O2S.Components.PDF4NET.PDFFile
{
    /// <summary>A page of an opened PDF (PdfPig page number is 1-based).</summary>
    public class PDFImportedPage : PDFPage
    {
        private readonly PdfDocument source;
        private readonly int number;

        internal PDFImportedPage(PdfDocument source, int number)
        {
            this.source = source;
            this.number = number;
            Page page = source.GetPage(number);
            PdfPigBox = page.MediaBox.Bounds;
            Rotation = (PDFRotationMode)page.Rotation.Value;
        }

        private UglyToad.PdfPig.Core.PdfRectangle PdfPigBox { get; set; }

        public override double Width
        {
            get { return PdfPigBox.Width; }
        }

        public override double Height
        {
            get { return PdfPigBox.Height; }
        }

        internal override PdfPageBuilder Begin(PdfDocumentBuilder builder)
        {
            return builder.AddPage(source, number);
        }

        /// <summary>
        /// The page's letters in content order, one run while the font, size and orientation stay
        /// the same and each letter starts where the one before it ended. PdfPig gives the letters
        /// from the bottom left of the page as shown (turned by /Rotate), so that is their frame.
        /// </summary>
        public PDFTextRunCollection ExtractTextRuns()
        {
            Page page = source.GetPage(number);
            UglyToad.PdfPig.Core.PdfRectangle shown = new UglyToad.PdfPig.Core.PdfRectangle(0, 0, page.Width, page.Height);
            PDFTextRunCollection runs = new PDFTextRunCollection();
            PDFTextRun run = null;
            Letter last = null;
            foreach (Letter letter in page.Letters)
            {
                if (run == null || !Continues(last, letter))
                {
                    run = new PDFTextRun(letter, shown);
                    runs.Add(run);
                }
                run.Add(letter);
                last = letter;
            }
            return runs;
        }

        private static bool Continues(Letter last, Letter next)
        {
            double dx = next.StartBaseLine.X - last.EndBaseLine.X;
            double dy = next.StartBaseLine.Y - last.EndBaseLine.Y;
            return last.FontName == next.FontName && last.FontSize == next.FontSize
                && last.PointSize == next.PointSize
                && PDFTextRun.Degrees(last) == PDFTextRun.Degrees(next)
                && Math.Sqrt(dx * dx + dy * dy) < 0.1 * Math.Max(last.PointSize, 1);
        }

        /// <summary>The page's images as Bitmaps; 1-bit images as Format1bppIndexed.</summary>
        public Bitmap[] ExtractImages()
        {
            List<Bitmap> bitmaps = new List<Bitmap>();
            foreach (IPdfImage image in source.GetPage(number).GetImages())
            {
                byte[] png;
                // TryGetPng does not take JPEG data, which System.Drawing reads as it is.
                byte[] data = image.TryGetPng(out png) ? png : image.RawMemory.ToArray();
                Bitmap bitmap = new Bitmap(new MemoryStream(data));
                if (image.BitsPerComponent == 1 && bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                {
                    Bitmap bw = ToOneBit(bitmap);
                    bitmap.Dispose();
                    bitmap = bw;
                }
                bitmaps.Add(bitmap);
            }
            return bitmaps.ToArray();
        }

        private static Bitmap ToOneBit(Bitmap bitmap)
        {
            Bitmap bw = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format1bppIndexed);
            bw.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
            BitmapData bits = bw.LockBits(new Rectangle(0, 0, bw.Width, bw.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            byte[] row = new byte[bits.Stride];
            for (int y = 0; y < bw.Height; y++)
            {
                Array.Clear(row, 0, row.Length);
                for (int x = 0; x < bw.Width; x++)
                    if (bitmap.GetPixel(x, y).GetBrightness() >= 0.5f)
                        row[x >> 3] |= (byte)(0x80 >> (x & 7));
                Marshal.Copy(row, 0, bits.Scan0 + y * bits.Stride, row.Length);
            }
            bw.UnlockBits(bits);
            return bw;
        }
    }

    /// <summary>An opened PDF whose pages are taken one by one.</summary>
    public class PDFFile
    {
        private readonly PdfDocument source;

        private PDFFile(PdfDocument source)
        {
            this.source = source;
        }

        public static PDFFile FromFile(string path)
        {
            return new PDFFile(PdfDocument.Open(path));
        }

        public int PagesCount
        {
            get { return source.NumberOfPages; }
        }

        /// <summary>The zero-based page.</summary>
        public PDFImportedPage ExtractPage(int index)
        {
            return new PDFImportedPage(source, index + 1);
        }
    }
}
