// Stand-in for O2S.Components.PDF4NET's drawing classes (a commercial PDF library that can't be
// had here): a page canvas that draws images and text, brushes, colours, millimetre units and
// the ICC colour space. What is drawn is kept until the document is saved and then written with
// PdfPig's PdfPageBuilder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using O2S.Components.PDF4NET.Graphics.Fonts;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace O2S.Components.PDF4NET.Graphics
{
    public enum PDFKeepAspectRatio { None }

    public class PDFRgbColor
    {
        /// <summary>Black.</summary>
        public PDFRgbColor() : this(System.Drawing.Color.Black)
        {
        }

        public PDFRgbColor(System.Drawing.Color color)
        {
            Color = color;
        }

        internal System.Drawing.Color Color { get; private set; }
    }

    public class PDFBrush
    {
        public PDFBrush(PDFRgbColor color)
        {
            Color = color;
        }

        internal PDFRgbColor Color { get; private set; }
    }

    /// <summary>Text outlines; the callers draw text with a brush only and pass no pen.</summary>
    public class PDFPen
    {
    }

    /// <summary>Millimetres as the canvas unit.</summary>
    public class PDFMMLogicalUnit
    {
        internal const double PointsPerUnit = 72 / 25.4;
    }

    /// <summary>
    /// Draws on one page. Coordinates are from the page's top-left corner, in points until
    /// SetLogicalUnit changes the unit; font sizes are in points.
    /// </summary>
    public class PDFGraphics
    {
        private readonly PDFPage page;
        private readonly List<Action<PageWriter, PdfPageBuilder>> drawn = new List<Action<PageWriter, PdfPageBuilder>>();
        private double pointsPerUnit = 1;
        private TextRenderingMode textMode = TextRenderingMode.Fill;

        internal PDFGraphics(PDFPage page)
        {
            this.page = page;
        }

        public void SetLogicalUnit(PDFMMLogicalUnit unit)
        {
            pointsPerUnit = PDFMMLogicalUnit.PointsPerUnit;
        }

        /// <summary>100 makes the text drawn after it invisible (still searchable); less draws it filled.</summary>
        public void SetTransparency(int transparency)
        {
            textMode = transparency >= 100 ? TextRenderingMode.Neither : TextRenderingMode.Fill;
        }

        /// <summary>
        /// Draws the image file stretched over the box. JPEG and 8-bit RGB(A) PNG files go in as
        /// they are, any other image (a TIFF scan or a 1-bit PNG, say) as PNG through System.Drawing.
        /// </summary>
        public void DrawImage(string path, double x, double y, double width, double height, double angle, PDFKeepAspectRatio keepAspectRatio)
        {
            if (angle != 0)
                throw new NotSupportedException("Only unrotated images are drawn.");
            byte[] data = File.ReadAllBytes(path);
            bool jpeg = data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
            // PdfPig embeds PNGs of 8-bit RGB or RGBA (colour type 2 or 6 in the header) only.
            bool png = data.Length > 25 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
                && data[24] == 8 && (data[25] == 2 || data[25] == 6);
            if (!jpeg && !png)
            {
                data = ToPng(path);
                png = true;
            }
            double left = x * pointsPerUnit, top = y * pointsPerUnit;
            double right = left + width * pointsPerUnit, bottom = top + height * pointsPerUnit;
            drawn.Add((writer, builder) =>
            {
                PdfRectangle box = new PdfRectangle(left, page.Height - bottom, right, page.Height - top);
                if (png)
                    builder.AddPng(data, box);
                else
                    builder.AddJpeg(data, box);
            });
        }

        private static byte[] ToPng(string path)
        {
            using (Image image = Image.FromFile(path))
            using (Bitmap rgb = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
            using (MemoryStream stream = new MemoryStream())
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(rgb))
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                rgb.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Draws text whose box starts at (x, y), its top at y. Text the font can't show throws
        /// here, at the call.
        /// </summary>
        public void DrawText(string text, PDFFontBase font, PDFPen pen, PDFBrush brush, double x, double y)
        {
            double ascent = font.Ascent(text);
            double left = x * pointsPerUnit, top = y * pointsPerUnit;
            TextRenderingMode mode = textMode;
            System.Drawing.Color color = brush.Color.Color;
            drawn.Add((writer, builder) =>
            {
                builder.SetTextAndFillColor(color.R, color.G, color.B);
                builder.SetTextRenderingMode(mode);
                builder.AddText(text, font.Size, new PdfPoint(left, page.Height - top - ascent), writer.Font(font));
            });
        }

        internal void Replay(PageWriter writer, PdfPageBuilder builder)
        {
            foreach (Action<PageWriter, PdfPageBuilder> draw in drawn)
                draw(writer, builder);
        }
    }
}

namespace O2S.Components.PDF4NET.Graphics.ColorSpaces
{
    /// <summary>An ICC profile; kept with the output intent (PdfPig writes its own sRGB profile).</summary>
    public class PDFICCColorSpace
    {
        public byte[] ProfileData { get; set; }
    }
}

namespace O2S.Components.PDF4NET.Actions
{
    public class PDFPageDestination
    {
        public PDFPage Page { get; set; }

        /// <summary>Top of the view in points from the page top; negative opens at the page top.</summary>
        public double Top { get; set; }

        /// <summary>Zoom; 0 keeps the viewer's (PdfPig writes none).</summary>
        public double Zoom { get; set; }
    }

    public class PDFGoToAction
    {
        public PDFPageDestination Destination { get; set; }
    }
}
