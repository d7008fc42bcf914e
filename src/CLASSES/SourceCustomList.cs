/*
 * Implements the COM string-enumerator interface over the public StringList array, using a private
 * cursor that is shared by all four methods. Next copies strings from the cursor onward into the
 * caller's buffer, Skip moves the cursor forward, Reset sets it back to zero, and Clone copies
 * both the cursor and the array. StringList must be set before any call.
 */
using System;
using System.Runtime.InteropServices;

namespace eShiksha.CLASSES
{
    [Guid("00000101-0000-0000-C000-000000000046")]
    [Obsolete("Use System.Runtime.InteropServices.ComTypes.IEnumString instead. https://go.microsoft.com/fwlink/?linkid=14202", false)]
    public class SourceCustomList : UCOMIEnumString
    {
        public string[] StringList;

        /// <summary>
        /// Fetches up to celt strings from the cursor. With 3 strings, the cursor at 1 and celt 5,
        /// it fetches 2 and returns 1, which is S_FALSE.
        /// </summary>
        public int Next(int celt, string[] rgelt, out int pceltFetched)
        {
            pceltFetched = 0;
            while (currentPosition <= StringList.Length - 1 && pceltFetched < celt)
            {
                rgelt[pceltFetched++] = StringList[currentPosition++];
            }
            if (pceltFetched == celt)
                return 0;     // Same as S_OK
            else
                return 1;     // Same as S_FALSE
        }
        public int Skip(int celt)
        {
            // The cursor may pass the end of the array. Later Next calls then fetch nothing.
            currentPosition += celt;
            if (currentPosition > StringList.Length - 1)
                return 1;   // Tells consumer no more elements
            else
                return 0;
        }
        public int Reset()
        {
            currentPosition = 0;
            return 0;
        }
        public void Clone(out UCOMIEnumString ppenum)
        {
            SourceCustomList newList = new SourceCustomList();
            newList.currentPosition = this.currentPosition;
            newList.StringList = (string[])StringList.Clone();

            ppenum = newList;
        }
        private int currentPosition = 0;
    }

}
