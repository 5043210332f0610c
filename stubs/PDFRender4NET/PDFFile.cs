// Stand-in for O2S.Components.PDFRender4NET, a commercial PDF renderer that can't be had here.
// It draws nothing: each page comes back as a blank white image of the page's size at the asked
// resolution. PdfPig opens the PDF and gives the page count and the page sizes.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using UglyToad.PdfPig;

namespace O2S.Components.PDFRender4NET
{
    public class PDFFile : IDisposable
    {
        private readonly PdfDocument document;

        private PDFFile(PdfDocument document)
        {
            this.document = document;
        }

        public string SerialNumber { get; set; }

        public int PageCount
        {
            get { return document.NumberOfPages; }
        }

        public static PDFFile Open(string path)
        {
            return new PDFFile(PdfDocument.Open(path));
        }

        /// <summary>A white 24-bit image of the zero-based page at dpi.</summary>
        public Bitmap GetPageImage(int page, int dpi)
        {
            Bitmap b = NewPageBitmap(page, dpi, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(b))
                g.Clear(Color.White);
            return b;
        }

        /// <summary>A white 1-bit image of the zero-based page at dpi.</summary>
        public Bitmap GetBWPageImage(int page, int dpi)
        {
            Bitmap b = NewPageBitmap(page, dpi, PixelFormat.Format1bppIndexed);
            BitmapData data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.WriteOnly, b.PixelFormat);
            byte[] white = new byte[data.Stride * b.Height];
            for (int i = 0; i < white.Length; i++)
                white[i] = 0xFF;
            System.Runtime.InteropServices.Marshal.Copy(white, 0, data.Scan0, white.Length);
            b.UnlockBits(data);
            return b;
        }

        private Bitmap NewPageBitmap(int page, int dpi, PixelFormat format)
        {
            UglyToad.PdfPig.Content.Page p = document.GetPage(page + 1);
            int width = (int)Math.Round(p.Width / 72.0 * dpi);
            int height = (int)Math.Round(p.Height / 72.0 * dpi);
            Bitmap b = new Bitmap(width, height, format);
            b.SetResolution(dpi, dpi);
            return b;
        }

        public void Dispose()
        {
            document.Dispose();
        }
    }
}
