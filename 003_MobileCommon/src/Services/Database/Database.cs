/*
 * Abstract source of SQLite async connections, opened by database file name.
 */
using SQLite;

namespace Mobile.Common.Services.Database
{
    public abstract class Database
    {
        public abstract SQLiteAsyncConnection GetAsyncConnection(string filename);
    }
}
