// Stand-in for O2S.Components.PDF4NET's document classes (a commercial PDF library that can't be
// had here): a document of new or imported pages, document information, bookmarks and PDF/A.
// Pages are kept until Save, which writes them with PdfPig's PdfDocumentBuilder; a document
// opened from a file reads its pages with PdfPig's PdfDocument.
using System;
using System.Collections.Generic;
using System.IO;
using O2S.Components.PDF4NET.Actions;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.Graphics.ColorSpaces;
using O2S.Components.PDF4NET.PDFFile;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Outline;
using UglyToad.PdfPig.Outline.Destinations;
using UglyToad.PdfPig.Tokens;
using UglyToad.PdfPig.Writer;

namespace O2S.Components.PDF4NET
{
    public enum PDFRotationMode { Rotate0 = 0, Rotate90 = 90, Rotate180 = 180, Rotate270 = 270 }

    public enum PDFPageOrientation { Portrait, Landscape }

    public enum PDFDisplayMode { UseNone, Bookmarks }

    public enum PDFDocumentSaveFormat { PDF, PDFA }

    public enum PDFOutputIntentType { PDFA1 }

    public enum PDFBookmarkDisplayStyle { Normal }

    public class PDFDocumentInformation
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Keywords { get; set; }
        public string Creator { get; set; }
        public string Producer { get; set; }
    }

    public class PDFDocumentSaveOptions
    {
        public PDFDocumentSaveFormat SaveFormat { get; set; }
    }

    /// <summary>Stored with the document; PdfPig writes its own sRGB output intent for PDF/A.</summary>
    public class PDFOutputIntent
    {
        public PDFOutputIntentType Type { get; set; }
        public string Info { get; set; }
        public string OutputConditionIdentifier { get; set; }
        public PDFICCColorSpace DestinationOutputProfile { get; set; }
    }

    public class PDFOutputIntentCollection : List<PDFOutputIntent>
    {
    }

    /// <summary>An outline entry; title and go-to destination are written, colour and style are kept.</summary>
    public class PDFBookmark
    {
        public string Title { get; set; }
        public PDFRgbColor Color { get; set; }
        public PDFBookmarkDisplayStyle DisplayStyle { get; set; }
        public PDFGoToAction Action { get; set; }
    }

    public class PDFBookmarkCollection : List<PDFBookmark>
    {
    }

    public class PDFPageCollection : List<PDFPage>
    {
    }

    public class PDFDocument : IDisposable
    {
        private readonly PdfDocument source;

        public PDFDocument()
        {
            Pages = new PDFPageCollection();
            Bookmarks = new PDFBookmarkCollection();
            DisplayMode = PDFDisplayMode.UseNone;
        }

        /// <summary>Opens a PDF file; its pages come as PDFImportedPage.</summary>
        public PDFDocument(string path) : this()
        {
            source = PdfDocument.Open(path);
            for (int n = 1; n <= source.NumberOfPages; n++)
                Pages.Add(new PDFImportedPage(source, n));
        }

        /// <summary>
        /// The serial number is stored and never read in this stub; PDF4NET takes it as its licence
        /// key.
        /// </summary>
        public string SerialNumber { get; set; }
        public PDFDocumentInformation DocumentInformation { get; set; }
        public PDFPageCollection Pages { get; private set; }
        public PDFBookmarkCollection Bookmarks { get; private set; }
        public PDFDisplayMode DisplayMode { get; set; }
        public PDFOutputIntentCollection OutputIntents { get; set; }

        public PDFPage AddPage()
        {
            PDFPage page = new PDFPage();
            Pages.Add(page);
            return page;
        }

        public void Save(string path)
        {
            Save(path, new PDFDocumentSaveOptions());
        }

        public void Save(string path, PDFDocumentSaveOptions options)
        {
            using (PdfDocumentBuilder builder = new PdfDocumentBuilder())
            {
                if (options.SaveFormat == PDFDocumentSaveFormat.PDFA)
                    builder.ArchiveStandard = PdfAStandard.A1B;
                if (DocumentInformation != null)
                {
                    builder.DocumentInformation.Title = DocumentInformation.Title;
                    builder.DocumentInformation.Author = DocumentInformation.Author;
                    builder.DocumentInformation.Subject = DocumentInformation.Subject;
                    builder.DocumentInformation.Keywords = DocumentInformation.Keywords;
                    builder.DocumentInformation.Creator = DocumentInformation.Creator;
                    builder.DocumentInformation.Producer = DocumentInformation.Producer;
                }
                PageWriter writer = new PageWriter(builder);
                foreach (PDFPage page in Pages)
                    page.Write(writer);

                List<BookmarkNode> nodes = new List<BookmarkNode>();
                foreach (PDFBookmark bookmark in Bookmarks)
                {
                    PDFPageDestination destination = bookmark.Action.Destination;
                    int pageNumber = Pages.IndexOf(destination.Page) + 1;
                    ExplicitDestinationCoordinates at = new ExplicitDestinationCoordinates(null,
                        destination.Page.Height - Math.Max(destination.Top, 0));
                    nodes.Add(new DocumentBookmarkNode(bookmark.Title, 0,
                        new ExplicitDestination(pageNumber, ExplicitDestinationType.XyzCoordinates, at),
                        new List<BookmarkNode>()));
                }
                if (nodes.Count > 0)
                    builder.Bookmarks = new Bookmarks(nodes);

                byte[] pdf = builder.Build();
                File.WriteAllBytes(path, DisplayMode == PDFDisplayMode.Bookmarks ? OpenOnBookmarks(pdf) : pdf);
            }
        }

        /// <summary>
        /// PdfPig's builder writes no /PageMode, so an update of the catalog with /PageMode
        /// /UseOutlines is appended to the written file (an incremental update).
        /// </summary>
        private static byte[] OpenOnBookmarks(byte[] pdf)
        {
            using (PdfDocument written = PdfDocument.Open(pdf))
            using (MemoryStream stream = new MemoryStream())
            {
                Structure structure = written.Structure;
                IndirectReference root = structure.Trailer.Root;
                DictionaryToken catalog = structure.Catalog.CatalogDictionary.With(NameToken.PageMode, NameToken.Create("UseOutlines"));
                Dictionary<NameToken, IToken> trailer = new Dictionary<NameToken, IToken>
                {
                    { NameToken.Size, new NumericToken(structure.Trailer.Size) },
                    { NameToken.Root, new IndirectReferenceToken(root) },
                    { NameToken.Prev, new NumericToken(structure.XrefOffset) }
                };
                if (structure.Trailer.Info != null)
                    trailer.Add(NameToken.Info, structure.Trailer.Info);
                if (structure.Trailer.Identifier != null && structure.Trailer.Identifier.Count > 0)
                    trailer.Add(NameToken.Id, new ArrayToken(structure.Trailer.Identifier));

                stream.Write(pdf, 0, pdf.Length);
                long offset = stream.Length + 1;
                Write(stream, "\n" + root.ObjectNumber + " " + root.Generation + " obj\n");
                TokenWriter.Instance.WriteToken(catalog, stream);
                Write(stream, "\nendobj\n");
                long xref = stream.Length;
                Write(stream, "xref\n0 1\n0000000000 65535 f \n" + root.ObjectNumber + " 1\n"
                    + offset.ToString("D10") + " " + root.Generation.ToString("D5") + " n \ntrailer\n");
                TokenWriter.Instance.WriteToken(new DictionaryToken(trailer), stream);
                Write(stream, "\nstartxref\n" + xref + "\n%%EOF\n");
                return stream.ToArray();
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (source != null)
                source.Dispose();
        }
    }
}
