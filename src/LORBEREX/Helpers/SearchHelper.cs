/*
 * Finds a topic in a list whose entries are ';'-separated records, comparing only each entry's
 * first field.
 */
using System.Collections.Generic;

namespace LORBEREX.Helpers
{
    public class SearchHelper
    {

        #region public static methods

        /// <summary>
        /// return index of srcList if the string haved matched
        /// </summary>
        /// <param name="srcList"></param>
        /// <param name="compareStr"></param>
        /// <returns></returns>
        public static int MatchedTopic(List<string> srcList, string compareStr)
        {
            int k=0;
            int ind=-1;
            string[] arrSrc;
            string cmpTo;

            foreach (string str in srcList)
            {
                // An entry with no ';' yields one field, so both "T1;a;b" and "T1" match "T1".
                arrSrc = str.Split(new char[]{';'});

               
                cmpTo = arrSrc[0];
           

                // Exact, case-sensitive equality, and the first match wins: for ["A;x", "B;y",
                // "B;z"] and "B" the loop stops with k at 1.
                if (cmpTo == compareStr)
                {
                    ind = k;
                    break;
                }
                else
                {
                    k++;
                }
            }//for-each

            // Stays -1 when nothing matches, including for an empty list.
            return ind;
        }
        #endregion

    }
}
