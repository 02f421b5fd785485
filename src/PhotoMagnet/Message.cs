using Android.Content;
using Android.App;

namespace PhotoMagnet
{
    public enum DialogResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7
    }
    public enum MessageBoxButtons
    {
        /// <summary>
        /// The message box displays an OK button. 
        /// </summary>
        OK = 0,
        /// <summary>
        /// The message box displays Yes, No, and Cancel buttons.
        /// </summary>
        YesNoCancel = 3,
        /// <summary>
        /// The message box displays Yes and No buttons.
        /// </summary>
        YesNo = 4,
        /// <summary>
        /// Uses -1 because 0 already belongs to OK, so a default-initialized value means OK, not
        /// None.
        /// </summary>
        None = -1

    }
}
