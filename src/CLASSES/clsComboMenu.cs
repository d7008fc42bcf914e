/*
 * Declares a bit-flag option set and a GUID-bound COM interface that takes an edit control's
 * window handle and a completion source object, and sets or reads those options as one combined
 * integer.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace eShiksha.CLASSES
{
    /// <summary>
    /// Each value is a single bit, so options combine with |; for example ACO_AUTOSUGGEST |
    /// ACO_AUTOAPPEND gives 0x0003.
    /// </summary>
    [Flags]
    public enum AUTOCOMPLETEOPTIONS : int
    {
        ACO_NONE = 0x0000,
        ACO_AUTOSUGGEST = 0x0001,
        ACO_AUTOAPPEND = 0x0002,
        ACO_SEARCH = 0x0004,
        ACO_FILTERPREFIXES = 0x0008,
        ACO_USETAB = 0x0010,
        ACO_UPDOWNKEYDROPSLIST = 0x0020,
        ACO_RTLREADING = 0x0040,
        ACO_WORD_FILTER = 0x0080,
        ACO_NOPREFIXFILTERING = 0x0100
    }

    [ComImport
    , InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    , Guid("EAC04BC0-3791-11D2-BB95-0060977B464C")
]
    public interface IAutoComplete2
    {
        /// <summary>
        /// PreserveSig makes each method return the raw HRESULT as an int instead of throwing, so
        /// callers must check the result themselves.
        /// </summary>
        [PreserveSig]
        int Init(
            IntPtr hwndEdit,
            [MarshalAs(UnmanagedType.IUnknown)] Object punkACL,
            [MarshalAs(UnmanagedType.LPWStr)] string pwszRegKeyPath,
            [MarshalAs(UnmanagedType.LPWStr)] string pwszQuickComplete
        );

        [PreserveSig]
        int Enable(bool value);

        [PreserveSig]
        int SetOptions(AUTOCOMPLETEOPTIONS dwFlag);

        [PreserveSig]
        int GetOptions(out AUTOCOMPLETEOPTIONS pdwFlag);
    }
}
