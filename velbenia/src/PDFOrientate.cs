/*
 * Sets each page's rotation from the direction most of its text runs face, and saves the document
 * to outfile only when at least one page was changed. Opening falls back to a temp copy of the
 * input, which is deleted after the document is disposed. A missing or unopenable file is reported
 * to the console, and nothing is written.
 */
using System;
using System.IO;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Text;
using O2S.Components.PDF4NET.Logging;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.PDFFile;
namespace velbenia
{
class PDFOrientate
  {
        
        public void DoOrientatePDF(string infile, string outfile)
        {
      

            if (!System.IO.File.Exists(infile))
            {
                Console.WriteLine("File " + infile + " does not exist.");
                return;
            }

            string tmpfile="";
            PDFDocument doc;
            try
            {
                doc = new PDFDocument(infile);
            }
            catch (Exception e)
            {
                try
                {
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
                    return;
                }
                
            } 
            
            // Records whether any page's rotation was set, which decides whether the output is
            // saved.
            bool doinorientate=false;
            doc.SerialNumber = "PDF4NET-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";

            doinorientate = false;
            for (int page = 0; page < doc.Pages.Count; page++)
            {
                PDFPage pg = doc.Pages[page];
                

                PDFImportedPage ip = doc.Pages[page] as PDFImportedPage;
                PDFTextRunCollection textRuns = ip.ExtractTextRuns();

                #region "get page orientation"
                // Runs are counted at exactly 90 degrees, and within one degree either side of 270
                // and 180, so 270.5 counts but 90.5 does not.
                int runs90 = 0;
                int runs270 = 0;
                int runs180 = 0;
                for (int i = 0; i < textRuns.Count; i++)
                {
                    PDFTextRun x = textRuns[i];

                    if (x.Orientation==90)
                        runs90++;
                    if (x.Orientation > 269 && x.Orientation < 271)
                        runs270++;
                    if (x.Orientation > 179 && x.Orientation < 181)
                        runs180++;

                }

                // 180 wins only when it strictly beats both other counts. After that, Portrait and
                // Landscape pages get the same result: the larger of the 90 and 270 counts picks
                // the rotation, so 5 at 90, 2 at 270 and 3 at 180 give Rotate90. Ties leave the
                // page to the check below.
                if (runs180 > runs90 && runs180 > runs270)
                {
                    pg.Rotation = PDFRotationMode.Rotate180;
                      doinorientate = true;
                    continue;
                }
                if (pg.Orientation == PDFPageOrientation.Portrait && runs90 > runs270)
                {
                    pg.Rotation = PDFRotationMode.Rotate90;
                    doinorientate = true;
                    continue;
                }

                if (pg.Orientation == PDFPageOrientation.Portrait && runs270 > runs90)
                {
                    pg.Rotation = PDFRotationMode.Rotate270;
                    doinorientate = true;
                    continue;
                }

                if (pg.Orientation == PDFPageOrientation.Landscape && runs270 > runs90)
                {
                    pg.Rotation = PDFRotationMode.Rotate270;
                    doinorientate = true;
                    continue;
                }

                if (pg.Orientation == PDFPageOrientation.Landscape && runs90 >runs270)
                {
                    pg.Rotation = PDFRotationMode.Rotate90;
                    doinorientate = true;
                    continue;
                }

                #endregion 
                // A page marked Landscape whose height exceeds its width, and which has text but
                // no dominant direction, has its rotation reset to 0.
                if (pg.Orientation == PDFPageOrientation.Landscape && pg.Height > pg.Width && textRuns.Count > 0)
                {
                    pg.Rotation = PDFRotationMode.Rotate0;
                    doinorientate = true;
                }

            }
            // When no page was changed nothing is written, so outfile may not exist afterwards.
            if (doinorientate)
                doc.Save(outfile);
            doc.Dispose();
            if (tmpfile != "")
                System.IO.File.Delete(tmpfile);


        }
    }
}
