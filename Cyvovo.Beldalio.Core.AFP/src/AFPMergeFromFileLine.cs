/*
 * Holds the column values of one parsed file line. The count constructor pre-fills that many empty
 * strings, so a line with fewer values still has every column index up to the count. Trim strips
 * surrounding whitespace from each value in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPMergeFromFileLine
    {
        public List<string> Values { get; set; }

        public AFPMergeFromFileLine()
        {
            Values = new List<string>();
        }

        public AFPMergeFromFileLine(int count)
        {
            Values = new List<string>(Enumerable.Repeat("", count));
        }

        public void Trim()
        {
            for(int count = 0; count < Values.Count; count++)
            {
                Values[count] = Values[count].Trim();
            }
        }
    }
}
