/*
 * Numbers the home screen's main menu actions from 1 to 11, with one value for each menu entry.
 */
using Android.Content;
using Android.Widget;
using PhotoMagnetLib;
using Android.Provider;
using Android.Database;
using Java.IO;
using Android.Hardware;
using Android.OS;

namespace PhotoMagnet
{
    /// <summary>
    /// Main menu enum
    /// </summary>        
    internal enum ENUM_HOMEMENU
    {
        /// <summary>
        /// Values start at 1, so 0 is not a menu action.
        /// </summary>
        AddPhotos = 1,
        MultiSelect = 2,
        Wizard = 3,
        Edit = 4,
        Refresh = 5,
        ScanPhotos = 6,
        Reset = 7,
        Erase = 8,
        Facebook = 9,
        Share=10,
        About=11,
    }  
}
