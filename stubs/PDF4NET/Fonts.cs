// Stand-in for O2S.Components.PDF4NET's fonts (a commercial PDF library that can't be had here):
// Standard-14 faces, TrueType files and the CJK faces, measured and drawn with PdfPig. The CJK
// faces draw with TrueType fonts from Debian's packages: the Japanese and Chinese faces with IPA
// Gothic (fonts-ipafont-gothic), the Korean faces with Nanum Gothic (fonts-nanum).
using System;
using System.Collections.Generic;
using System.IO;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace O2S.Components.PDF4NET.Graphics.Fonts
{
    public enum PDFFontFace { Helvetica }

    public enum CJKFontFace
    {
        HeiseiKakuGothicW5, HeiseiMinchoW3, HYGothicMedium, HYSMyeongJoMedium,
        MonotypeHeiMedium, MonotypeSungLight, SinoTypeSongLight
    }

    /// <summary>A face at a size in points.</summary>
    public abstract class PDFFontBase
    {
        /// <summary>A page of a builder that is never saved, used to measure text in each face.</summary>
        private static readonly Dictionary<string, KeyValuePair<PdfPageBuilder, PdfDocumentBuilder.AddedFont>> rulers =
            new Dictionary<string, KeyValuePair<PdfPageBuilder, PdfDocumentBuilder.AddedFont>>();

        protected PDFFontBase(double size)
        {
            Size = size;
        }

        public double Size { get; private set; }

        /// <summary>Same key, same face.</summary>
        internal abstract string Key { get; }

        internal abstract PdfDocumentBuilder.AddedFont AddTo(PdfDocumentBuilder builder);

        /// <summary>Width of the text in millimetres, the unit its callers compare it with.</summary>
        public double MeasureString(string text)
        {
            IReadOnlyList<Letter> letters = Measure(text);
            if (letters.Count == 0)
                return 0;
            return (letters[letters.Count - 1].EndBaseLine.X - letters[0].StartBaseLine.X) * 25.4 / 72;
        }

        /// <summary>Points from the top of the face's box down to the baseline.</summary>
        internal double Ascent(string text)
        {
            IReadOnlyList<Letter> letters = Measure(text);
            return letters.Count == 0 ? 0 : letters[0].GlyphRectangleLoose.Top - letters[0].StartBaseLine.Y;
        }

        private IReadOnlyList<Letter> Measure(string text)
        {
            KeyValuePair<PdfPageBuilder, PdfDocumentBuilder.AddedFont> ruler;
            if (!rulers.TryGetValue(Key, out ruler))
            {
                PdfDocumentBuilder builder = new PdfDocumentBuilder();
                ruler = new KeyValuePair<PdfPageBuilder, PdfDocumentBuilder.AddedFont>(builder.AddPage(1000, 1000), AddTo(builder));
                rulers.Add(Key, ruler);
            }
            return ruler.Key.MeasureText(text, Size, new PdfPoint(0, 0), ruler.Value);
        }
    }

    /// <summary>A Standard-14 face (not embedded).</summary>
    public class PDFFont : PDFFontBase
    {
        private readonly PDFFontFace face;

        public PDFFont(PDFFontFace face, double size) : base(size)
        {
            this.face = face;
        }

        internal override string Key
        {
            get { return "std:" + face; }
        }

        internal override PdfDocumentBuilder.AddedFont AddTo(PdfDocumentBuilder builder)
        {
            return builder.AddStandard14Font(Standard14Font.Helvetica);
        }
    }

    /// <summary>A TrueType font file, embedded (PdfPig always embeds a subset).</summary>
    public class TrueTypeFont : PDFFontBase
    {
        private static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly string path;

        /// <summary>A file that can't be read throws here.</summary>
        public TrueTypeFont(string path, double size, bool embed, bool subset) : base(size)
        {
            this.path = Path.GetFullPath(path);
            if (!files.ContainsKey(this.path))
                files.Add(this.path, File.ReadAllBytes(this.path));
        }

        internal override string Key
        {
            get { return "ttf:" + path; }
        }

        internal override PdfDocumentBuilder.AddedFont AddTo(PdfDocumentBuilder builder)
        {
            return builder.AddTrueTypeFont(files[path]);
        }
    }

    /// <summary>A CJK face, drawn with IPA Gothic (Japanese, Chinese) or Nanum Gothic (Korean).</summary>
    public class CJKFont : PDFFontBase
    {
        private readonly TrueTypeFont font;

        public CJKFont(CJKFontFace face, double size) : base(size)
        {
            bool korean = face == CJKFontFace.HYGothicMedium || face == CJKFontFace.HYSMyeongJoMedium;
            font = new TrueTypeFont(korean ? "/usr/share/fonts/truetype/nanum/NanumGothic.ttf"
                : "/usr/share/fonts/opentype/ipafont-gothic/ipag.ttf", size, true, true);
        }

        internal override string Key
        {
            get { return font.Key; }
        }

        internal override PdfDocumentBuilder.AddedFont AddTo(PdfDocumentBuilder builder)
        {
            return font.AddTo(builder);
        }
    }
}
