/*
 * Copies chosen pages of a PDF into separate one-page PDF files. ExtractPages opens the input,
 * falling back to a temp copy, and turns the selection string into 1-based page numbers with
 * PagesToExtractAnalizer.GetPages. It then loops over that list, or over every page from the first
 * when the selection is empty. Each page is added to a new document and saved under a name
 * carrying the output sequence, page index and total. Errors go to the console and to
 * Program.WriteOutXml with code 1.
 */
using System;
using System.IO;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Text;
using O2S.Components.PDF4NET.Logging;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.PDFFile;
using System.Collections.Specialized;
namespace velbenia
{
/// <summary>
/// Writes each selected page as its own PDF named prefix_NNNNN_PPPPP_TTTTT: output sequence,
/// 0-based page and total count.
/// </summary>
class PDFExtractPages
  {
        /// <summary>
        /// Returns false when the input is missing, cannot be opened even from a copy, or a
        /// selected page index is past the end; otherwise true, including after a stop file.
        /// </summary>
        public bool ExtractPages(String infile, String outFile, String outxml, string PagesToExtract)
        {

            if (!System.IO.File.Exists(infile))
            {
                Console.WriteLine("File " + infile + " does not exist.");
                Program.WriteOutXml(1, outxml, "File " + infile + " does not exist");
                return false;
            }

             string tmpfile = "";
            PDFDocument doc;
            try
            {
                doc = new PDFDocument(infile);
            }
            catch (Exception e)
            {
                try
                {
                    // Fallback when opening in place throws: the input is copied to a fresh temp
                    // path and opened there, and tmpfile stays non-empty so each later exit
                    // deletes that copy.
                    tmpfile = System.IO.Path.GetTempFileName();
                    System.IO.File.Delete(tmpfile);
                    System.IO.File.Copy(infile, tmpfile);
                    doc = new PDFDocument(tmpfile);
                }
                catch (Exception e1)
                {
                    if (tmpfile != "")
                        System.IO.File.Delete(tmpfile);
                    Console.WriteLine("Error opening coping: {0} - {1} - {2}", infile, tmpfile, e1.Message);
                    Console.WriteLine("Error opening file: " + infile + e.Message);
                    Program.WriteOutXml(1, outxml, e.Message);
                    return false;
                }

            } 
            
            doc.SerialNumber = "PDF4NET-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";



            System.Collections.Specialized.StringCollection repPagesToExtract = PagesToExtractAnalizer.GetPages(PagesToExtract, doc.Pages.Count);
            int numToExtract;
            // Total used in every output name: the number of selected pages, e.g. "2-4" gives 3.
            numToExtract = repPagesToExtract.Count;
            // With no selection the total count is the page count of the document.
            if (numToExtract == 0) numToExtract = doc.Pages.Count;
            Int32 page = 0;
            Int32 nextPage = 0;
            
            while (true)
            {
              
                if (PagesToExtract != "")
                {
                    // A non-empty selection with no valid entries, such as "x", ends the loop at
                    // once and the call returns true with no files written.
                    if (repPagesToExtract.Count <= 0) { break; }
                    // Entries are 1-based and indexes 0-based, so "3" reads page index 2.
                    page = Int32.Parse(repPagesToExtract[0]) - 1;
                    repPagesToExtract.RemoveAt(0);
                }

                // A selected page past the end fails the whole call after logging it.
                if (doc.Pages.Count > page)
                {

                    // E.g. prefix "out", second file (nextPage 1), page index 4, total 7 gives
                    // "out_00001_00004_00007.pdf".
                    string image_file = outFile + "_" + String.Format("{0:00000}_{1:00000}_{2:00000}", nextPage,page, numToExtract) + ".pdf";
                
                    PDFDocument doc1 = new PDFDocument();
                    doc1.SerialNumber = "PDF4NET-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
                    doc1.Pages.Add(doc.Pages[page]);
                    doc1.Save(image_file);
                    doc1.Dispose();

                    // A file named prefix plus ".end" stops the run after the current page and is
                    // deleted.
                    if (System.IO.File.Exists(outFile + ".end"))
                    {
                        System.IO.File.Delete(outFile + ".end");
                        break;
                    }
                      
                    // In selection mode this increment is overwritten by the next entry; it only
                    // drives the walk over every page.
                    page++;
                    if (PagesToExtract == "" && page >= doc.Pages.Count)
                    {
                        break;
                    }

                    // nextPage counts files written, so output names stay consecutive even when
                    // the selected pages are not.
                    nextPage++;
                }
                else
                {
                  // The reported page is the 0-based index.
                  Console.WriteLine("File {0}, page {1} does not exist.",infile, page);
                  Program.WriteOutXml(1, outxml, String.Format("File {0}, page {1} does not exist.", infile, page));
                  if (tmpfile != "")
                      System.IO.File.Delete(tmpfile);
                  return false;
                }


            }
            doc.Dispose();
            if (tmpfile != "")
                System.IO.File.Delete(tmpfile);

            return true;

        }
        
    }
}
