/*
 * Edits the tags of the photo held in modCommon.EditPhoto. RenderScreen builds one row per tag
 * type (Address, Album, Place, Phone, Email, Date, URL), each a labelled autocomplete box filled
 * with the photo's current value. It also builds an add-person row and one checkbox per person
 * already tagged. Add writes each new person straight to EditPhoto and records it in
 * modCommon.EditPhotoPeople as added. Apply runs Validate, writes every tag box back, removes
 * checked people, and then returns Ok to a gallery caller or reports EDIT_PHOTOS to the shared
 * home object; Cancel and back return Canceled without writing the tag boxes.
 */
using System;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Media;
using Android.Widget;
using Android.Content.PM;

using Mono.Data.Sqlite;
using System.Collections.Generic;
using PhotoMagnetLib;
using Android.Util;
using Android.Text;

namespace PhotoMagnet
{
    //Child of activity and conataning all photo details
    [Activity(Label = "Photo Magnet", Icon = "@drawable/icon", Theme = "@style/AppTheme", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class PhotoDetails : Activity
    {
        /// <summary>
        /// pnlRemovePeople's first child is a caption label and any later children are person
        /// checkboxes; btnApply_Click relies on this order when it starts at index 1.
        /// </summary>
        LinearLayout pnlTags, pnlAddPeople, pnlRemovePeople;
        Button btnApply,btnCancel;
        ScrollView svRemovePeople;
        /// <summary>
        /// Holds the tag boxes in the order they were built. Each box's Tag holds its tag's
        /// integer, so Validate and btnApply_Click can map it back to an ENUM_Tag.
        /// </summary>
        List<AutoCompleteTextView> arrTagViews = new List<AutoCompleteTextView>();
        AutoCompleteTextView txtPerson;
        /// <summary>
        /// True only when the starting intent has FromGallary "1"; it picks between an activity
        /// result and the home object in btnApply_Click.
        /// </summary>
        bool bFromGallary = false;

        /// <summary>
        /// Wrap-content sizes with weight 1 make each box added with these params stretch over
        /// whatever width its label or Add button leaves in the row. One instance is shared by
        /// every row.
        /// </summary>
        LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, 
                                                                        LinearLayout.LayoutParams.WrapContent, 1);
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.PhotoDetail);
            SetControls();
            string strFromGallary = Intent.GetStringExtra("FromGallary") ?? "";

            if (strFromGallary=="1")
            {
                bFromGallary = true;
            }

           
            RenderScreen();
            // Keeps the keyboard hidden when the screen opens, even though it is full of text
            // boxes.
            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
           
        }

        void SetControls()
        {
           
            pnlTags = FindViewById<LinearLayout>(Resource.Id.pnlTags);
            pnlAddPeople = FindViewById<LinearLayout>(Resource.Id.pnlAddPeople);
            pnlRemovePeople = FindViewById<LinearLayout>(Resource.Id.pnlRemovePeople);
         
            

            btnApply = FindViewById<Button>(Resource.Id.btnApply);
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            
            
            svRemovePeople = FindViewById<ScrollView>(Resource.Id.svRemovePeople);
            btnApply.Click += btnApply_Click;
            btnCancel.Click += btnCancel_Click;
            
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            SetResult(Android.App.Result.Canceled, intent);
            Finish();
        }

        public override void OnBackPressed()
        {
            Intent intent = new Intent();
            SetResult(Android.App.Result.Canceled, intent);
            Finish();
        }

        void RenderScreen()
        {
            //Rerender the screen
            pnlTags.RemoveAllViews();


            // This list sets which tags get a box and in what order; People is handled separately
            // further down.
            List<ENUM_Tag> arrTags = new List<ENUM_Tag>() { ENUM_Tag.Address, ENUM_Tag.Album, ENUM_Tag.Place, ENUM_Tag.Phone, ENUM_Tag.Email, ENUM_Tag.Date, ENUM_Tag.URL };

            foreach (var tag in arrTags)
            {
                //For each item add
                if (tag != ENUM_Tag.People)
                {
                    LinearLayout pnl = new LinearLayout(this);
                    pnl.Orientation = Android.Widget.Orientation.Horizontal;

                    TextView lblTag = new TextView(this);
                    lblTag.Text = tag.ToString();
                    lblTag.TextSize = 12;
                    lblTag.SetTextColor(Color.White);
                    // arrSmallIcons is indexed by the tag's integer, so it needs an entry at each
                    // shown tag's value.
                    lblTag.SetCompoundDrawablesWithIntrinsicBounds(modCommon.arrSmallIcons[PhotoMagnetLib.modExtensions.ToInt(tag)], null, null, null);
                    pnl.AddView(lblTag);
                    //Autocomplete will have a dropdown of previously used options
                    AutoCompleteTextView txtTag = new AutoCompleteTextView(this);
                    txtTag.Hint = "Type " + tag.ToString();
                    txtTag.TextSize = 12;
                    txtTag.SetTextColor(Color.White);
                    // Storing the tag's integer lets the box be mapped back later through
                    // Convert.ToInt32(txt.Tag.ToString()).
                    txtTag.Tag = PhotoMagnetLib.modExtensions.ToInt(tag);
                    // Suggestions come from modCommon.GetAutoList for this tag.
                    var arrayAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleDropDownItem1Line, modCommon.GetAutoList(tag));
                    txtTag.Adapter = arrayAdapter;
                    pnl.AddView(txtTag, param);

                    
                    pnlTags.AddView(pnl);
                    arrTagViews.Add(txtTag);
                    // When the photo has several entries for the same tag, the last one wins the
                    // prefill.
                    foreach (var kp in modCommon.EditPhoto.Tags)
                    {
                        if (PhotoMagnetLib.modExtensions.ToInt(tag) == PhotoMagnetLib.modExtensions.ToInt(kp.Key))
                        {
                            txtTag.Text = kp.Value;
                        }
                    }
                    // A threshold of 1 shows suggestions after the first typed character.
                    txtTag.Threshold = 1;

                    // InputType picks the keyboard: a phone pad for Phone, URI and email layouts
                    // for URL and Email, and plain text for the rest.
                    switch (tag) 
                    { 
                        case ENUM_Tag.Phone :
                            txtTag.InputType = InputTypes.ClassPhone;
                            break ;
                        case ENUM_Tag.URL:
                            txtTag.InputType = InputTypes.ClassText | InputTypes.TextVariationUri;
                            break ;
                        case ENUM_Tag.Email :
                            txtTag.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
                            break ;
                            default:
                            txtTag.InputType = InputTypes.ClassText;
                            break;


                    }
                }
            }


            // The add row is rebuilt from scratch, so name labels added earlier with Add disappear
            // on a re-render.
            pnlAddPeople.RemoveAllViews();
            //Add person option is fixed on top
            LinearLayout pnlAdd = new LinearLayout(this);
            pnlAdd.Orientation = Android.Widget.Orientation.Horizontal;
            txtPerson = new AutoCompleteTextView(this);
            txtPerson.Hint = "Add Person";
            txtPerson.TextSize = 12;
            txtPerson.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
            txtPerson.SetTextColor(Color.White);
            txtPerson.Threshold = 1;
            txtPerson.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleDropDownItem1Line, modCommon.GetAutoList(ENUM_Tag.People));
            pnlAdd.AddView(txtPerson, param);
            TextView imgAdd = new TextView(this);
            imgAdd.Text = "Add";
            imgAdd.TextSize = 12;
            imgAdd.SetTextColor(Color.White);
            imgAdd.SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(Resource.Drawable.action_add), null, null, null);
            imgAdd.SetBackgroundResource(Resource.Drawable.apptheme_btn_default_holo_light);
            pnlAdd.AddView(imgAdd);
            imgAdd.Click += lblAdd_Click;

            pnlAddPeople.AddView(pnlAdd);

            // The remove panel is rebuilt with the caption label first, then one checkbox per
            // person.
            pnlRemovePeople.RemoveAllViews();
            TextView lblShow = new TextView(this);
            lblShow.SetTextColor(Color.White);
            lblShow.TextSize = 12;
            lblShow.Text = "Check to remove people";
            pnlRemovePeople.AddView(lblShow);

            foreach (var kp in modCommon.EditPhoto.Tags)
            {
                // Only People entries get checkboxes, one per name, so a photo tagged with two
                // people shows two.
                if (kp.Key == ENUM_Tag.People)
                {
                    //One check box for each person
                    var chk = new CheckBox(this);
                    chk.Text = kp.Value;
                    chk.TextSize = 12;
                    chk.SetTextColor(Color.White);
                    pnlRemovePeople.AddView(chk);

                }
            }
            //if nothing to delete, then hide it.
            if (pnlRemovePeople.ChildCount == 1)
            {
                svRemovePeople.Visibility = ViewStates.Gone;
            }
        }

        void lblAdd_Click(object sender, EventArgs e)
        {
            //Clicking + will add new person after validation
            txtPerson.Text = txtPerson.Text.Trim();

            if (txtPerson.Text.Length == 0)
            {
                modCommon.ShowMessage("Invalid Person name", ToastLength.Long);
                return;
            }
            TextView lblPeople = new TextView(this);
            lblPeople.Text = txtPerson.Text;
            lblPeople.SetTextColor(Color.White);
            lblPeople.TextSize = 12;
            // Added names appear as plain labels under the add row and have no checkbox, so they
            // cannot be removed on this screen.
            pnlAddPeople.AddView(lblPeople);

            // The person goes into EditPhoto at once rather than at Apply, and is recorded as
            // (name, true) in EditPhotoPeople.
            modCommon.EditPhoto.UpdateTag(ENUM_Tag.People, txtPerson.Text);
            modCommon.EditPhotoPeople.Add(new KeyValuePair<string, bool>(txtPerson.Text, true));
            
            // Clearing the box readies it for the next name.
            txtPerson.Text = "";
        }



        void btnApply_Click(object sender, EventArgs e)
        {
            // If Validate fails it has already shown a toast, and nothing is written.
            if (!Validate())
            {
                return;
            }
            foreach (AutoCompleteTextView txt in arrTagViews)
            {
                // Every box is written back, including empty ones, which go to UpdateTag as an
                // empty string.
                modCommon.EditPhoto.UpdateTag((ENUM_Tag)Convert.ToInt32(txt.Tag.ToString()), txt.Text.Trim());
            }

            // Starting at 1 skips the caption label at index 0.
            for (int i = 1; i < pnlRemovePeople.ChildCount; i++)
            {
                var chk = (CheckBox)pnlRemovePeople.GetChildAt(i);

                if (chk.Checked)
                {
                    // Checked people are removed from EditPhoto and recorded as (name, false), the
                    // counterpart of the true that lblAdd_Click records.
                    modCommon.EditPhoto.DeleteTag(ENUM_Tag.People, chk.Text);
                    modCommon.EditPhotoPeople.Add(new KeyValuePair<string, bool>(chk.Text, false));

                }

            }
            // A gallery caller gets Ok; otherwise the home object is told EDIT_PHOTOS is finished.
            if (bFromGallary)
            {
                Intent intent = new Intent();
                SetResult(Android.App.Result.Ok, intent);
                Finish();
            }
            else
            {
                modCommon.gvarMyHome.TaskDone(myHome.EDIT_PHOTOS, this);
            }
            Finish();
        }

        /// <summary>
        /// Trims each box in place and checks the non-empty Email, Phone and URL boxes against
        /// Android's Patterns; empty boxes always pass. Messages pile up, so a bad email plus a bad
        /// phone give one toast with two lines, and any failure returns false.
        /// </summary>
        private bool Validate()
        {
            //validate email, phone and URL
            string strValidMessage = "";
            foreach (AutoCompleteTextView txt in arrTagViews)
            {
                txt.Text = txt.Text.Trim();
                if (txt.Text != "")
                {
                    switch ((ENUM_Tag)Convert.ToInt32(txt.Tag.ToString()))
                    {
                        case ENUM_Tag.Email:
                            // Matches needs the whole text to fit the pattern; a valid address
                            // with extra words around it fails.
                            if (!global::Android.Util.Patterns.EmailAddress.Matcher(txt.Text).Matches())
                            {
                                strValidMessage += "Invalid email " + System.Environment.NewLine;
                            }
                            break;
                        case ENUM_Tag.Phone:
                            if (!global::Android.Util.Patterns.Phone.Matcher(txt.Text).Matches())
                            {
                                strValidMessage += "Invalid Phone " + System.Environment.NewLine;
                            }
                            break;
                        case ENUM_Tag.URL:

                            if (!global::Android.Util.Patterns.WebUrl.Matcher(txt.Text).Matches())
                            {
                                strValidMessage += "Invalid URL " + System.Environment.NewLine;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            if (strValidMessage != "")
            {
                modCommon.ShowMessage(strValidMessage, ToastLength.Long);
                return false;
            }
            return true;
        }

    }
}
