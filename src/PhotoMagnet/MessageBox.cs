/*
 * Shows a message either as a toast or as a blocking Yes/No or Yes/No/Cancel dialog that returns
 * the pressed button. For a dialog, a worker thread prepares its own Looper, builds and shows the
 * AlertDialog, then loops. Button callbacks set the shared result and the static bClicked flag.
 * The calling thread polls that flag, then quits the worker's looper and aborts the thread.
 */
using Android.Widget;
using DialogInterface = Android.Content.DialogInterface;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Android.OS;
using System.Threading;
using Toast = Android.Widget.Toast;

namespace PhotoMagnet
{
    public static class MessageBox
    {
        /// <summary>
        /// Static, so every dialog call resets and watches this same flag.
        /// </summary>
        public static bool bClicked = false;
        public static DialogResult Show(string pMessage, Context pActivity = null, string pTitle = "", MessageBoxButtons pButtons = MessageBoxButtons.None, ToastLength duration = ToastLength.Long)
        {
            // With no buttons the toast returns DialogResult.None at once, and pActivity and
            // pTitle are ignored.
            if (pButtons == MessageBoxButtons.None)
            {
                Toast.MakeText(Android.App.Application.Context, pMessage, duration).Show();
                return DialogResult.None;
            }
            else
            {

                DialogResult result = DialogResult.None;
                bClicked = false;
                Looper dlgLooper = null;

                Thread dlgThread = new Thread
                    (new ThreadStart(
                        delegate
                    {

                        // The worker needs its own Looper for the dialog to run on it; dlgLooper
                        // is captured so the caller can stop Looper.Loop later.
                        Looper.Prepare();
                        dlgLooper = Looper.MyLooper();

                        AlertDialog.Builder builder = new AlertDialog.Builder(pActivity);
                        builder.SetTitle(pTitle);
                        builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        builder.SetMessage(pMessage);
                        builder.SetPositiveButton("Yes", delegate
                        {
                            result = DialogResult.Yes;
                            bClicked = true;
                        });
                        builder.SetNegativeButton("No", delegate
                        {
                            result = DialogResult.No;
                            bClicked = true;
                        });
                        if (pButtons == MessageBoxButtons.YesNoCancel)
                        {
                            builder.SetNeutralButton("Cancel", delegate
                            {
                                result = DialogResult.Cancel;
                                bClicked = true;
                            });
                        }
                        // Since the dialog can't be cancelled with the back key, only a button
                        // press sets bClicked, and only that ends the wait loop.
                        builder.SetCancelable(false);

                        builder.Show();
                        Looper.Loop();
                    })
                                                  );

                dlgThread.Start();
                // Each pass sleeps about 2.5 seconds, so the answer can reach the caller up to
                // that long after the click.
                while (bClicked == false)
                {
                    Android.OS.SystemClock.Sleep(1500);
                    Thread.Sleep(1000);
                }

                dlgLooper.Quit();
                dlgThread.Abort();
                return result;
            }
        }

    }
}
