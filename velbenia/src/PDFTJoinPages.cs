/*
 * Reads a job XML, copies every page of each listed source PDF into one new document in order,
 * fills the document information from the XML with fixed fallbacks, and saves it as plain PDF or
 * PDF/A. DoGeneratePDFt drives the whole run and, for each imported page with a non-empty bookmark
 * attribute, calls CreateBookmark to tie an entry to that page through a go-to action. The PDF/A
 * path also reads an ICC profile from the installation directory just before saving. Errors in
 * loading the job XML or a source PDF are not caught here and reach the caller, while bookmark and
 * save errors are only printed.
 */
using O2S.Components.PDF4NET.PDFFile;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Graphics.ColorSpaces;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.Graphics.Fonts;
using O2S.Components.PDF4NET.Graphics.Filters;
using O2S.Components.PDF4NET.Graphics.Text;
using O2S.Components.PDF4NET.Graphics.Shapes;
using O2S.Components.PDF4NET.Graphics.Resources;
using O2S.Components.PDF4NET.Actions;
using System;
using System.IO;
using System.Drawing;
using System.Xml;

namespace velbenia
{
    /// <summary>
    /// Joins the pages of several PDF files into one document and can add a bookmark for each page.
    /// </summary>
    class PDFTJoinPages
    {

        /// <summary>
        /// The outxml argument is not used here.
        /// </summary>
        public void DoGeneratePDFt(string infile, string outxml)
        {

            String outputfilename = "";
            XmlTextReader reader = null;
            XmlDocument doc = null;
            reader = new XmlTextReader(infile);
            reader.XmlResolver = null;
            doc = new XmlDocument();

            reader.WhitespaceHandling = WhitespaceHandling.None;
            doc.Load(reader);
            reader.Close();

            // The output path is required; without it the method returns before any PDF object
            // exists, so there is nothing to dispose.
            var output = doc.SelectSingleNode("//velbenia/document/outputfilename");
            if (output == null)
            {
                Console.WriteLine("No input docoutputfilename node");
                return;
            }

            outputfilename = output.InnerText;
            Console.WriteLine("Generating PDF: " + outputfilename);

            var xlpages = doc.SelectNodes("//velbenia/pages/page");
            if (xlpages == null)
            {
                Console.WriteLine("No input pages");
                return;
            }

            PDFDocument document = new PDFDocument();
            document.SerialNumber = "PDF4NET-SERIAL-NUMBER-PLACEHOLDER";
            document.DocumentInformation = new PDFDocumentInformation();
            var doctitle = doc.SelectSingleNode("//velbenia/document/Title");
            if (doctitle != null)
            {
                document.DocumentInformation.Title = doctitle.InnerText;
            }
            else
            {
                document.DocumentInformation.Title = "IxsaLix";
            }
            var docauthor = doc.SelectSingleNode("//velbenia/document/Author");
            if (docauthor != null)
            {
                document.DocumentInformation.Author = docauthor.InnerText;
            }
            else
            {
                document.DocumentInformation.Author = "Digital File";
            }
            var docsubject = doc.SelectSingleNode("//velbenia/document/Subject");
            if (docsubject != null)
            {
                document.DocumentInformation.Subject = docsubject.InnerText;
            }
            else
            {
                document.DocumentInformation.Subject = "IxsaLixExport";
            }
            // Creator and Producer are fixed values and take nothing from the job XML.
            document.DocumentInformation.Creator = "IxsaLix";
            document.DocumentInformation.Producer = "IxsaLix (http://www.pdftool.example)";
            // Unlike title, author and subject, keywords have no fallback, so they stay unset when
            // the node is missing.
            var dockeywords = doc.SelectSingleNode("//velbenia/document/Keywords");
            if (dockeywords != null)
                document.DocumentInformation.Keywords = dockeywords.InnerText;

            // With no bookmarkopen node the bookmarks panel opens by default; it stays closed only
            // when the node is present and not "true".
            var bookmarkopen = doc.SelectSingleNode("//velbenia/document/bookmarkopen");
            if (bookmarkopen != null)
            {
                if (bookmarkopen.InnerText == "true")
                {
                    document.DisplayMode = PDFDisplayMode.Bookmarks;
                }
            }
            else
            {
                document.DisplayMode = PDFDisplayMode.Bookmarks;
            }
			// With no installationdir node this stays empty, and the ICC path below becomes
			// "\rgb.icc", which Windows resolves from the root of the current drive.
			String installdir = "";
			var ins_dir = doc.SelectSingleNode("//velbenia/document/installationdir");
			if (ins_dir != null)
			{
				installdir = ins_dir.InnerText;
			}

			// The flag is local, so each call starts at false and only the exact, case-sensitive
			// text "true" turns PDF/A on.
			bool bPDFa = false;
            var docpdfa = doc.SelectSingleNode("//velbenia/document/pdfa");
            if (docpdfa != null)
            {
                if (docpdfa.InnerText == "true")
                {
                    bPDFa = true;
                }
            }

            int i = 1;

            foreach (XmlNode xlpage in xlpages)
            {
                // Here srcimage is a PDF file path, not an image; all its pages are copied in
                // order.
                string scan = xlpage.Attributes["srcimage"].Value;
                // This call sits outside any try, so a missing or unreadable source PDF ends the
                // whole job with an exception and nothing is saved.
                PDFFile file = PDFFile.FromFile(scan);
                for (int c = 0; c < file.PagesCount; c++)
                {
                    PDFImportedPage p = null;
                    // Page indexes run from 0 to PagesCount - 1; the same imported page object is
                    // both added to the document and used as the bookmark target, so the bookmark
                    // points at the copy, not at the source file.
                    p = file.ExtractPage(c);
					document.Pages.Add(p);
                    try
                    {
                        // A missing bookmark attribute throws here and is printed once per page,
                        // but the page itself is still added.
                        var bookmark = xlpage.Attributes["bookmark"].Value;
                        if (bookmark != null)
                        {
                            // An empty attribute is the way to add a page without a bookmark and
                            // without the printed exception.
                            if (bookmark != "")
                            {
                                // Each page of a source file gets its own bookmark with the same
                                // title, so a three-page file gives three equal entries.
                                PDFBookmark bookmarkPage = CreateBookmark(bookmark, new PDFRgbColor(Color.Black), PDFBookmarkDisplayStyle.Normal, p);
                                document.Bookmarks.Add(bookmarkPage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception adding bookmarks: "+ex.Message.ToString());
                    }
					i++;
				}

            }

            {
                // Reading the ICC file and both saves share this one catch, and Dispose below runs
                // whether the save worked or not.
                try
                {

                    //save the file here - in PDF
                    if (bPDFa)
                    {
                        FileStream fs_icc = new FileStream(installdir + "\\rgb.icc", FileMode.Open, FileAccess.Read);
                        // The whole profile is read in one call into an array sized from the
                        // stream length.
                        byte[] icc_data = new byte[(int)fs_icc.Length];
                        fs_icc.Read(icc_data, 0, icc_data.Length);
                        fs_icc.Close();
                        PDFICCColorSpace ICcolorSpace = new PDFICCColorSpace();
                        ICcolorSpace.ProfileData = icc_data;
                        // The profile bytes become the destination profile of a PDF/A-1 output
                        // intent, which the PDF/A save expects the document to carry.
                        PDFOutputIntent outputIntent = new PDFOutputIntent();
                        outputIntent.Type = PDFOutputIntentType.PDFA1;
                        outputIntent.Info = "sRGB IEC61966-2.1";
                        outputIntent.OutputConditionIdentifier = "Custom";
                        outputIntent.DestinationOutputProfile = ICcolorSpace;

                        document.OutputIntents = new PDFOutputIntentCollection();
                        document.OutputIntents.Add(outputIntent);

                        PDFDocumentSaveOptions saveOptions = new PDFDocumentSaveOptions();
                        saveOptions.SaveFormat = PDFDocumentSaveFormat.PDFA;
                        // The PDF/A save format is set only on this path; the other branch saves
                        // with default options and adds no output intent.
                        document.Save(outputfilename, saveOptions);

                    }
                    else {
                        document.Save(outputfilename);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception saving pdf"+ex.Message.ToString());
                }
                document.Dispose();
            }
        }

        /// <summary>
        /// Builds one bookmark whose action jumps to destinationPage and only returns it, so the
        /// caller must add it to a bookmark collection for it to appear. An imported page can be
        /// passed here because PDFImportedPage converts to PDFPage.
        /// </summary>
        public static PDFBookmark CreateBookmark(string title, PDFRgbColor bookmarkColor,
            PDFBookmarkDisplayStyle displayStyle, PDFPage destinationPage)
        {
            PDFBookmark bookmark = new PDFBookmark();
            bookmark.Title = title;
            bookmark.Color = bookmarkColor;
            bookmark.DisplayStyle = displayStyle;

            // The go-to action needs its own destination object before Page, Top and Zoom can be
            // set on it, so the order of these lines matters.
            PDFGoToAction goToDestinationPageAction = new PDFGoToAction();
            goToDestinationPageAction.Destination = new PDFPageDestination();
            goToDestinationPageAction.Destination.Page = destinationPage;
            // Top -1 and Zoom 0 are passed to the destination as they stand.
            goToDestinationPageAction.Destination.Top = -1;
            goToDestinationPageAction.Destination.Zoom = 0;

            // The bookmark takes effect through this action; without it the entry would show its
            // title but go nowhere.
            bookmark.Action = goToDestinationPageAction;
            return bookmark;
        }
    }
}
