/*
 * Shows the home screen. OnCreate hides the title bar, inflates the Home layout and runs
 * modCommon.InitApp. SetControls then finds the tag, values, add and delete controls and the photo
 * grid, hooks their click handlers, and binds a new PhotoAdaptor to the grid. The click handlers
 * have empty bodies. Pressing back finishes the activity and kills the app's own process.
 */
using System;
using System.Security;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using Android.Util;
using System.Net.Security;
using Java.Security;
using Java.Math;
using Java.Net;
using Javax.Net.Ssl;
using Android.App;
using Org.Json;
using PhotoMagnetLib;
using Android.Provider;
using Android.Media;
using Android.Graphics.Drawables;
using Android.Content.PM;

namespace PhotoMagnet
{
	[Activity (Label = "Photo Magnet",  Icon = "@drawable/icon", Theme = "@style/AppTheme", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]

	public class Home : Activity
	{
		private TextView lblTag, lblValues;
		private TextView imgAdd, imgDelete;
		private GridView gvPhotos;
		/// <summary>
		/// The field initializer builds an adaptor with no grid; SetControls replaces it with one
		/// bound to gvPhotos.
		/// </summary>
		public PhotoAdaptor MyPhotoAdaptor = new PhotoAdaptor(null, true);

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// This must run before SetContentView, because Android throws if a window feature is
			// requested after content has been added.
			RequestWindowFeature(WindowFeatures.NoTitle);

			SetContentView(Resource.Layout.Home);
			modCommon.InitApp(this,true);
			SetControls();


		}

		//just connect all the controls.
		private void SetControls()
		{
			lblTag =FindViewById<TextView>(Resource.Id.lblTag);
			lblValues = FindViewById<TextView>(Resource.Id.lblValues);
			imgAdd = FindViewById<TextView>(Resource.Id.imgAdd);
			imgDelete = FindViewById<TextView>(Resource.Id.imgDelete);
			gvPhotos = FindViewById<GridView>(Resource.Id.gvPhotos);

			lblTag.Click += lblTag_Click;
			lblValues.Click += lblValues_Click;
			imgAdd.Click += imgAdd_Click;
			imgDelete.Click += imgDelete_Click;


			// AutoFit lets the grid fit as many 96-pixel columns, with 1-pixel gaps, as its width
			// allows, so the column count changes with the screen width.
			gvPhotos.SetNumColumns(GridView.AutoFit);
			gvPhotos.SetColumnWidth(96);
			gvPhotos.SetHorizontalSpacing(1);
			gvPhotos.SetVerticalSpacing(1);

			MyPhotoAdaptor = new PhotoAdaptor(gvPhotos, true);
			gvPhotos.Adapter = MyPhotoAdaptor;

			// Notifying and invalidating straight after binding makes the grid and its parent draw
			// the adaptor's rows right away.
			MyPhotoAdaptor.NotifyDataSetChanged();
			gvPhotos.InvalidateViews();
			((View)gvPhotos.Parent).Invalidate();


			

		}

		void imgDelete_Click(object sender, EventArgs e)
		{
		}

		void imgAdd_Click(object sender, EventArgs e)
		{
		}

		void lblValues_Click(object sender, EventArgs e)
		{
		}
		void lblTag_Click(object sender, EventArgs e)
		{
		}


		public override void OnBackPressed()
		{
			base.OnBackPressed();
			Finish();
			// After Finish, killing its own process ends the whole app, including any activities
			// still on the stack and static state such as modCommon's.
			Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
		}
		
	}
}
