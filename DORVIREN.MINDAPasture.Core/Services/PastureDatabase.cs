using DORVIREN.MINDAPasture.Core.Domain.Model;
using SQLite;

namespace DORVIREN.MINDAPasture.Core.Services
{
    public static class PastureDatabase
    {
        /// <summary>
        /// Opens the database with its tables. Dates are stored as text "yyyy-MM-dd HH:mm:ss",
        /// the form QueryService.DeleteUploadedPastureCovers compares them in.
        /// </summary>
        public static SQLiteConnection Open(string path)
        {
            // FullMutex serializes SQLite calls on this one shared connection. The date format
            // must stay the same as the string QueryService builds, because
            // DeleteUploadedPastureCovers compares dates as text.
            var connection = new SQLiteConnection(new SQLiteConnectionString(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, false, dateTimeStringFormat: "yyyy-MM-dd HH:mm:ss"));
            connection.CreateTable<Farm>();
            connection.CreateTable<Paddock>();
            connection.CreateTable<PastureCover>();
            return connection;
        }
    }
}
