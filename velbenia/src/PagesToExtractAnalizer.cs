/*
 * Turns a comma-separated page list such as "1-3,5-8" into 1-based page numbers as strings, in the
 * order given and keeping duplicates. Closed ranges are clipped to the page count, and open ranges
 * run to the last page. Items that are not whole numbers, or that start past the last page, are
 * skipped.
 */
using System;
using System.Collections.Generic;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Text;
using O2S.Components.PDF4NET.Logging;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.PDFFile;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Linq;
namespace velbenia
{
class PagesToExtractAnalizer
  {
        public static System.Collections.Specialized.StringCollection GetPages(string PagesToExtract, int numPdfPages)
        {
        
            StringCollection collection = new StringCollection();

            if (PagesToExtract != "") //'pages="1-3,5-8" '
            {
                string[] interros;
                interros = PagesToExtract.Split(',');
            
                foreach (string interro in interros)
                {
                    if (interro.IndexOf("-") > -1)
                    {

                        String[] interrarray = interro.Split('-');
                        List<String> interrl = new List<String>(interrarray);
                        // "4-" splits into "4" and an empty string; dropping the empty part marks
                        // the range as open.
                        if(interrl[1]=="")interrl.RemoveAt(1);
                        String valinterrfirst = interrarray[0];
                        // A value that is not a whole number, like "2a", is skipped.
                        if (!Regex.IsMatch(valinterrfirst, @"^\s*\d+\s*$"))
                            continue;
                        // int.Parse accepts the surrounding whitespace that the pattern allows, so
                        // " 3" parses.
                        int valinterrfirsti = int.Parse(valinterrfirst);

                        if (valinterrfirsti > numPdfPages)
                            continue;
                        int valinterrendi = numPdfPages;
                        if (interrl.Count() > 1)
                        {
                            String valinterrend = interrl[1];
                            if (!Regex.IsMatch(valinterrend, @"^\s*\d+\s*$"))
                                continue;

                            valinterrendi = int.Parse(valinterrend);

                            if (valinterrendi > numPdfPages)
                                valinterrendi = numPdfPages;

                            // A range whose end is below its start adds nothing, while "2-99" on a
                            // 10-page file adds 2 through 10.
                            for (int i = valinterrfirsti; i <= valinterrendi; i++)
                            {
                                collection.Add(i.ToString());
                            }
                            continue;
                        }
                        else
                        {
                            for (int i = valinterrfirsti; i <= numPdfPages; i++)
                            {
                                collection.Add(i.ToString());
                            }
                        }
                        // Reached only after an open range, so any items after it are ignored.
                        break;
                    }
                    // A single number is stored as typed, whitespace included, and is dropped when
                    // it is above the page count.
                    if (Regex.IsMatch(interro, @"^\s*\d+\s*$"))
                    {
                        Int32 valinterrfirst = int.Parse(interro);
                        if (valinterrfirst <= numPdfPages)
                            collection.Add(interro);
                    }
                }
            }
            return collection;


        }    
    }
}
