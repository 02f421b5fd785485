/*
 * Keeps one photo's tags in memory and moves them between three places: the photo file's comments,
 * through the PhotoParent set in MyPhotoInterface; the Photo and Tag tables, through PhotoDB; and
 * the cached copies of those tables in GV.gvarModDataset. Each database write or delete here is
 * repeated on the cached tables so the two stay in step. MyPhotoInterface must be assigned before
 * ReadPhotoInfo or SavePhoto is called.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PhotoMagnetLib
{
    /// <summary>
    /// One photo: its media store id, its file and its tags (people many, the other tags one each)
    /// </summary>
    public class Photo : IDisposable
    {
        public static PhotoParent MyPhotoInterface;
        /// <summary>
        /// Set to true for the length of each SavePhoto call and then set back to its earlier
        /// value, so during nested saves it stays true until the outermost one returns.
        /// </summary>
        public static bool WritingPhoto = false;
        public string PhotoID = "";
        public string URL = "";
        public List<KeyValuePair<ENUM_Tag, string>> Tags = new List<KeyValuePair<ENUM_Tag, string>>();

        public static Photo ReadPhotoInfo(string pURL)
        {
            return MyPhotoInterface.ReadPhoto(pURL);
        }

        public static Photo PhotoFromID(string pPhotoID)
        {
            // Only tags are read and URL stays empty. Rows pass through UpdateTag in rowid order,
            // so of two rows of one non-People kind the later one wins. A photo with no rows comes
            // back with no tags, not null.
            Photo p = new Photo() { PhotoID = pPhotoID };
            foreach (DataRow row in PhotoDB.ExecuteSQL("Select TagID, TagValue From Tag Where PhotoID='" + pPhotoID.Replace("'", "''") + "' Order By rowid").Rows)
            {
                p.UpdateTag((ENUM_Tag)Convert.ToInt32(row["TagID"]), row["TagValue"].ToString());
            }
            return p;
        }

        public static void DeletePhoto(string pURL)
        {
            foreach (DataRow row in PhotoDB.ExecuteSQL("Select PhotoID From Photo Where URL='" + pURL.Replace("'", "''") + "'").Rows)
            {
                DeletePhotoFromID(row["PhotoID"].ToString());
            }
        }

        public static void DeletePhotoFromID(string pPhotoID)
        {
            // Quotes are doubled once here, and the same string feeds both the SQL and the
            // DataTable.Select filter in RemoveCachedRows, since both escape a quote by doubling
            // it.
            string strID = pPhotoID.Replace("'", "''");
            PhotoDB.ExecuteSQLQuery("Delete From Photo Where PhotoID='" + strID + "'");
            PhotoDB.ExecuteSQLQuery("Delete From Tag Where PhotoID='" + strID + "'");
            RemoveCachedRows(Enum_Tables.Photo, strID);
            RemoveCachedRows(Enum_Tables.Tag, strID);
        }

        //keep the cached tables in step with the database
        private static void RemoveCachedRows(Enum_Tables pTable, string pPhotoID)
        {
            // A table not loaded yet has nothing to remove, and calling ToTable here would read
            // the whole table from the database only to delete from it.
            if (!GV.gvarModDataset.Tables.Contains(pTable.ToString())) return;
            DataTable dt = pTable.ToTable();
            foreach (DataRow row in dt.Select("PhotoID='" + pPhotoID + "'"))
            {
                dt.Rows.Remove(row);
            }
        }

        public void UpdateTag(ENUM_Tag pTag, string pValue)
        {
            // For any kind but People the old value goes first, so a blank value clears it: Places
            // "Rome" then Places " " leaves no Places tag. People values are only added, an exact
            // repeat is skipped and a blank is ignored, so removing a person takes DeleteTag. Name
            // and Person share People's value and act the same.
            pValue = (pValue ?? "").Trim();
            if (pTag != ENUM_Tag.People)
                Tags.RemoveAll(t => t.Key == pTag);
            else if (Tags.Contains(new KeyValuePair<ENUM_Tag, string>(pTag, pValue)))
                return;
            if (pValue != "")
                Tags.Add(new KeyValuePair<ENUM_Tag, string>(pTag, pValue));
        }

        public void DeleteTag(ENUM_Tag pTag, string pValue)
        {
            Tags.Remove(new KeyValuePair<ENUM_Tag, string>(pTag, pValue));
        }

        public bool SavePhoto()
        {
            bool bWriting = WritingPhoto;
            WritingPhoto = true;
            try
            {
                return MyPhotoInterface.WritePhoto(URL, this);
            }
            finally
            {
                WritingPhoto = bWriting;
            }
        }

        /// <summary>
        /// Writes the photo's tags in the database; pNewPhoto also records the photo itself.
        /// </summary>
        public void DumpInDB(bool pNewPhoto)
        {
            string strID = PhotoID.Replace("'", "''");
            if (pNewPhoto)
            {
                PhotoDB.ExecuteSQLQuery("Insert or Replace Into Photo(PhotoID, URL) Values('" + strID + "','" + URL.Replace("'", "''") + "')");
                DataTable dtPhoto = Enum_Tables.Photo.ToTable();
                if (dtPhoto.Select("PhotoID='" + strID + "'").Length == 0)
                    dtPhoto.Rows.Add(new object[] { PhotoID, URL });
            }
            // Tag rows are replaced wholesale and re-inserted in list order, so rowid order
            // follows Tags and PhotoFromID reads them back in that order.
            PhotoDB.ExecuteSQLQuery("Delete From Tag Where PhotoID='" + strID + "'");
            RemoveCachedRows(Enum_Tables.Tag, strID);
            DataTable dtTag = Enum_Tables.Tag.ToTable();
            foreach (var tag in Tags)
            {
                PhotoDB.ExecuteSQLQuery("Insert Into Tag(PhotoID, TagID, TagValue) Values('" + strID + "'," + tag.Key.ToInt() + ",'" + tag.Value.Replace("'", "''") + "')");
                dtTag.Rows.Add(new object[] { PhotoID, (long)tag.Key.ToInt(), tag.Value });
            }
        }

        public void Dispose()
        {
            Tags.Clear();
        }
    }

    /// <summary>
    /// Reads and writes a photo's tags; the tags travel in the photo's comments (EXIF UserComment)
    /// </summary>
    public abstract class PhotoParent
    {
        public abstract Photo ReadPhoto(string pURL);
        public abstract bool WritePhoto(string pURL, Photo pPhoto);

        //one "TagID=Value" pair a tag, separated by ';', values escaped
        public Photo PhotoFromComments(string pComments)
        {
            Photo p = new Photo();
            // A pair is skipped if it has no '=' after its first character, a non-numeric id, or
            // an id outside ENUM_Tag. "0=Ann;0=Bob;2=Rome%20Centre;x=1" gives People Ann, People
            // Bob and Places "Rome Centre". The result is null when no tag survives, and blank
            // values do not survive.
            foreach (string strPair in (pComments ?? "").Split(';'))
            {
                int iPos = strPair.IndexOf('=');
                int iTag;
                if (iPos > 0 && int.TryParse(strPair.Substring(0, iPos), out iTag) && Enum.IsDefined(typeof(ENUM_Tag), iTag))
                    p.UpdateTag((ENUM_Tag)iTag, Uri.UnescapeDataString(strPair.Substring(iPos + 1)));
            }
            return p.Tags.Count == 0 ? null : p;
        }

        public string CommentsFromPhoto(Photo pPhoto)
        {
            List<string> arrPairs = new List<string>();
            foreach (var tag in pPhoto.Tags)
            {
                // Values are escaped so that ';' and '=' inside them cannot split pairs, and
                // aliases are written by number, so Name is written as 0.
                arrPairs.Add(tag.Key.ToInt() + "=" + Uri.EscapeDataString(tag.Value));
            }
            return string.Join(";", arrPairs);
        }
    }
}
