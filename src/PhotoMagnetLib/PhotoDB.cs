/*
 * Defines the tag kinds and cache table names, and offers a thin SQL layer over one shared
 * DbConnection that Init must set before any query. ExecuteSQL copies a reader into a new
 * DataTable typed from the reader's columns, and ExecuteSQLQuery returns the affected row count.
 * ToTable fills GV.gvarModDataset lazily, one whole table at a time.
 */
using System;
using System.Data;
using System.Data.Common;

namespace PhotoMagnetLib
{
    /// <summary>
    /// Tag kinds. The home screen shows People, Events and Places; several names share one value.
    /// The order of the names is the order in which Enum.ToString picks them under Mono (Album, Place, URL).
    /// </summary>
    public enum ENUM_Tag
    {
        /// <summary>
        /// Aliases are the same value, so code that compares or casts cannot tell them apart, and a
        /// stored 0 reads back as whichever name ToString picks.
        /// </summary>
        People = 0, Name = 0, Person = 0,
        Album = 1, Events = 1,
        Places = 2, Location = 2, Place = 2,
        Address = 3,
        Phone = 4,
        Email = 5,
        Title = 6, Description = 6,
        Date = 7,
        URL = 8, Weburl = 8,
    }

    /// <summary>
    /// Cached tables in GV.gvarModDataset; names of one value share one table
    /// </summary>
    public enum Enum_Tables
    {
        Settings,
        Photo, Photos = Photo, Photoes = Photo,
        Tag, PhotoTags = Tag, Select = Tag,
        /// <summary>
        /// OrderBy has no query in ToTable, so it becomes an empty table with no columns.
        /// </summary>
        OrderBy,
    }

    public static class GV
    {
        public static DataSet gvarModDataset = new DataSet();
    }

    public static class PhotoDB
    {
        public static DbConnection m_conn;

        public static void Init(DbConnection pConnection)
        {
            m_conn = pConnection;
            if (m_conn.State != ConnectionState.Open) m_conn.Open();
        }

        public static DataTable ExecuteSQL(string pSQL, string pTableName = "")
        {
            DataTable dt = new DataTable(pTableName);
            using (DbCommand cmd = m_conn.CreateCommand())
            {
                cmd.CommandText = pSQL;
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    for (int i = 0; i < dr.FieldCount; i++)
                        dt.Columns.Add(dr.GetName(i), dr.GetFieldType(i));
                    // One buffer serves every row; Rows.Add copies the values into a new row, so
                    // reusing the buffer leaves earlier rows unchanged.
                    object[] values = new object[dr.FieldCount];
                    while (dr.Read())
                    {
                        dr.GetValues(values);
                        dt.Rows.Add(values);
                    }
                }
            }
            return dt;
        }

        public static int ExecuteSQLQuery(string pSQL)
        {
            using (DbCommand cmd = m_conn.CreateCommand())
            {
                cmd.CommandText = pSQL;
                return cmd.ExecuteNonQuery();
            }
        }
    }

    public static class modExtensions
    {
        //a cached table, read from the database on first use
        public static DataTable ToTable(this Enum_Tables pTable)
        {
            string strName = pTable.ToString();
            // Once loaded, the same DataTable instance is returned on every call and never reread,
            // so writers such as Photo must update it themselves.
            if (!GV.gvarModDataset.Tables.Contains(strName))
            {
                switch (pTable)
                {
                    case Enum_Tables.Settings:
                        GV.gvarModDataset.Tables.Add(PhotoDB.ExecuteSQL("Select * From Settings", strName));
                        break;
                    case Enum_Tables.Photo:
                        GV.gvarModDataset.Tables.Add(PhotoDB.ExecuteSQL("Select PhotoID, URL From Photo Order By rowid", strName));
                        break;
                    case Enum_Tables.Tag:
                        GV.gvarModDataset.Tables.Add(PhotoDB.ExecuteSQL("Select PhotoID, TagID, TagValue From Tag Order By rowid", strName));
                        break;
                    default:
                        GV.gvarModDataset.Tables.Add(strName);
                        break;
                }
            }
            return GV.gvarModDataset.Tables[strName];
        }

        public static int ToInt(this Enum pEnum)
        {
            // Gives the underlying number; ENUM_Tag.Places gives 2.
            return Convert.ToInt32(pEnum);
        }

        public static void LogIt(this Exception ex, bool pWriteLog = true)
        {
            // Writes only the message to standard error, with no stack trace; pWriteLog false
            // writes nothing.
            if (pWriteLog) Console.Error.WriteLine(ex.Message);
        }
    }
}
