// Stand-in for O2S.Components.PDF4NET's text runs (a commercial PDF library that can't be had
// here): glyphs read from a page by PdfPig, with their boxes from the bottom left and from the
// top left of the page as shown.
using System;
using System.Collections.Generic;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;

namespace O2S.Components.PDF4NET.Text
{
    /// <summary>A box in points from the bottom left of the page as shown.</summary>
    public class PDFBounds
    {
        public double LLX { get; internal set; }
        public double LLY { get; internal set; }
        public double URX { get; internal set; }
        public double URY { get; internal set; }
    }

    /// <summary>A box in points from the page's top-left corner.</summary>
    public class PDFDisplayBounds
    {
        public double Left { get; internal set; }
        public double Top { get; internal set; }
        public double Width { get; internal set; }
        public double Height { get; internal set; }
    }

    public class PDFGlyph
    {
        internal PDFGlyph(Letter letter, PdfRectangle page)
        {
            Text = letter.Value;
            PdfRectangle box = letter.GlyphRectangleLoose;
            double left = Math.Min(Math.Min(box.TopLeft.X, box.TopRight.X), Math.Min(box.BottomLeft.X, box.BottomRight.X));
            double right = Math.Max(Math.Max(box.TopLeft.X, box.TopRight.X), Math.Max(box.BottomLeft.X, box.BottomRight.X));
            double bottom = Math.Min(Math.Min(box.TopLeft.Y, box.TopRight.Y), Math.Min(box.BottomLeft.Y, box.BottomRight.Y));
            double top = Math.Max(Math.Max(box.TopLeft.Y, box.TopRight.Y), Math.Max(box.BottomLeft.Y, box.BottomRight.Y));
            Bounds = new PDFBounds { LLX = left, LLY = bottom, URX = right, URY = top };
            DisplayBounds = new PDFDisplayBounds
            {
                Left = left - page.Left,
                Top = page.Top - top,
                Width = right - left,
                Height = top - bottom
            };
        }

        public string Text { get; private set; }

        public PDFDisplayBounds DisplayBounds { get; private set; }

        internal PDFBounds Bounds { get; private set; }
    }

    /// <summary>Letters of one font, size and orientation that follow one another.</summary>
    public class PDFTextRun
    {
        private readonly PdfRectangle page;

        internal PDFTextRun(Letter first, PdfRectangle page)
        {
            this.page = page;
            Glyphs = new List<PDFGlyph>();
            FontName = first.FontName;
            int plus = FontName == null ? -1 : FontName.IndexOf('+');
            if (plus == 6)
                FontName = FontName.Substring(plus + 1);
            FontSize = first.FontSize;
            ScaledFontSize = first.PointSize;
            Orientation = Degrees(first);
        }

        public List<PDFGlyph> Glyphs { get; private set; }

        public string FontName { get; private set; }

        /// <summary>The size given to the font in the content stream.</summary>
        public double FontSize { get; private set; }

        /// <summary>The size in points after the text and page transforms.</summary>
        public double ScaledFontSize { get; private set; }

        /// <summary>Direction of the baseline in degrees counter-clockwise: 0, 90 (up), 180, 270 (down).</summary>
        public double Orientation { get; private set; }

        /// <summary>The box around all glyphs, in PDF coordinates.</summary>
        public PDFBounds PDFBounds { get; private set; }

        internal void Add(Letter letter)
        {
            PDFGlyph glyph = new PDFGlyph(letter, page);
            Glyphs.Add(glyph);
            PDFBounds b = glyph.Bounds;
            if (PDFBounds == null)
                PDFBounds = new PDFBounds { LLX = b.LLX, LLY = b.LLY, URX = b.URX, URY = b.URY };
            else
            {
                PDFBounds.LLX = Math.Min(PDFBounds.LLX, b.LLX);
                PDFBounds.LLY = Math.Min(PDFBounds.LLY, b.LLY);
                PDFBounds.URX = Math.Max(PDFBounds.URX, b.URX);
                PDFBounds.URY = Math.Max(PDFBounds.URY, b.URY);
            }
        }

        internal static double Degrees(Letter letter)
        {
            switch (letter.TextOrientation)
            {
                case TextOrientation.Horizontal: return 0;
                case TextOrientation.Rotate270: return 90;
                case TextOrientation.Rotate180: return 180;
                case TextOrientation.Rotate90: return 270;
            }
            double angle = Math.Atan2(letter.EndBaseLine.Y - letter.StartBaseLine.Y,
                letter.EndBaseLine.X - letter.StartBaseLine.X) * 180 / Math.PI;
            return angle < 0 ? angle + 360 : angle;
        }
    }

    public class PDFTextRunCollection : List<PDFTextRun>
    {
    }
}
