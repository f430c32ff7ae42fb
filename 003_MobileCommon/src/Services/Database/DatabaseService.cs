/*
 * Keeps one SQLite table of a derived type and reads it in pages of 50 rows. CreateDatabase
 * records the file name and recreates the table; until it has run, every other operation returns
 * without touching the database. Derived classes supply the sort key and an optional filter, which
 * GetQuery combines with the current sort direction and page window. NextTableItems moves a shared
 * position forward page by page, while CurrentTableItems re-reads everything up to that position.
 * Reset, which also runs when the sort direction changes, sends the position back to the start.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using Mobile.Common.Core;
using Mobile.Common.Services.Sockets;
using System;
using SQLite;
using System.Threading.Tasks;

namespace Mobile.Common.Services.Database
{
    public abstract class DatabaseService : IService
    {
        const int _bufferSize = 50;

        /// <summary>
        /// Number of rows already handed out by NextTableItems; the next page starts here.
        /// </summary>
        int _bufferPos = 0;

        bool _isAscending = false;

        Database _database = null;

        string _filename = null;

        protected DatabaseService()
        {
            // Connections come from the platform-specific Database held by AppCore.
            _database = AppCore.Instance.NativeComponents.DatabaseHelper;
        }

        public int BufferSize
        {
            get
            {
                return _bufferSize;
            }
        }

        public void Start()
        {
            NetLogger.LogMessage(string.Format("{0} DatabaseService was started", DateTime.Now));
        }

        public void Stop()
        {
            NetLogger.LogMessage(string.Format("{0} DatabaseService was stoped", DateTime.Now));
        }

        public void Resume()
        {
        }

        /// <summary>
        /// Also turns the filter off, so callers must set SelectEnabled again after each reset.
        /// </summary>
        public void Reset()
        {
            SelectEnabled = false;

            _bufferPos = 0;
        }

        public bool OrderAscending
        {
            get
            {
                return _isAscending;
            }
            set
            {
                // Changing direction restarts paging, since row positions from the old order no
                // longer apply.
                if (_isAscending != value)
                {
                    Reset();

                    _isAscending = value;
                }
            }
        }

        public bool SelectEnabled
        {
            get;
            set;
        }

        public async Task CreateDatabase<T>(string filename) where T : new()
        {
            try
            {
                _filename = filename;

                SQLiteAsyncConnection connection = _database.GetAsyncConnection(_filename);

                // Dropping first discards any existing rows, so each call starts with an empty
                // table.
                await connection.DropTableAsync<T>();

                await connection.CreateTableAsync<T>();

                Reset();
            }
            catch (SQLiteException ex)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.CreateDatabase - SQLiteException: {1}", DateTime.Now, ex.Message));
            }
        }

        protected abstract Expression<Func<T, object>> GetOrderFunc<T>();

        protected abstract Expression<Func<T, bool>> GetSelectFunc<T>();

        public async Task AddTableItem<T>(T item)
        {
            if (string.IsNullOrEmpty(_filename))
            {
                return;
            }

            try
            {
                SQLiteAsyncConnection connection = _database.GetAsyncConnection(_filename);

                await connection.InsertAsync(item);
            }
            catch (SQLiteException e)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.AddTableItem - SQLiteException: {1} /// Data: {2}", DateTime.Now, e.Message, item.ToString()));
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.AddTableItem - Exception: {1}", DateTime.Now, ex.Message));
            }
        }

        /// <summary>
        /// Returns null when the derived class gives no sort key; callers then return null or
        /// default without querying. The filter is applied only when SelectEnabled is set and a
        /// filter exists.
        /// </summary>
        AsyncTableQuery<T> GetQuery<T>(SQLiteAsyncConnection connection, int pos, int size) where T:new()
        {
            AsyncTableQuery<T> result = null;

            var orderFunc = GetOrderFunc<T>();
            if (orderFunc != null)
            {
                if (OrderAscending)
                {
                    result = connection.Table<T>().OrderBy(orderFunc).Skip(pos).Take(size);
                }
                else
                {
                    result = connection.Table<T>().OrderByDescending(orderFunc).Skip(pos).Take(size);
                }
            }

            var selectFunc = GetSelectFunc<T>();
            if (SelectEnabled && selectFunc != null && result != null)
            {
                result = result.Where(selectFunc);
            }

            return result;
        }

        public async Task<List<T>> NextTableItems<T>() where T : new()
        {
            List<T> result = null;

            if (string.IsNullOrEmpty(_filename))
            {
                return result;
            }

            try
            {
                SQLiteAsyncConnection connection = _database.GetAsyncConnection(_filename);

                AsyncTableQuery<T> query = GetQuery<T>(connection, _bufferPos, _bufferSize);
                if (query != null)
                {
                    result = await query.ToListAsync();

                    UpdatePosition(result.Count);
                }
            }
            catch (SQLiteException ex)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.NextTableItems - SQLiteException: {1}", DateTime.Now, ex.Message));
            }

            return result;
        }

        public async Task<List<T>> CurrentTableItems<T>() where T : new()
        {
            List<T> result = null;

            if (string.IsNullOrEmpty(_filename))
            {
                return result;
            }

            try
            {
                SQLiteAsyncConnection connection = _database.GetAsyncConnection(_filename);

                // Reads from the start up to the position reached, and at least one page. After
                // pages of 50, 50 and 20 the position is 120, so 120 rows are read.
                int size = _bufferPos > _bufferSize ? _bufferPos : _bufferSize;
                AsyncTableQuery<T> query = GetQuery<T>(connection, 0, size);
                if (query != null)
                {
                    result = await query.ToListAsync();

                    // Here the position never shrinks, but it grows if more rows come back than
                    // expected.
                    _bufferPos = Math.Max(_bufferPos, result.Count);
                }
            }
            catch (SQLiteException ex)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.CurrentTableItems - SQLiteException: {1}", DateTime.Now, ex.Message));
            }

            return result;
        }

        public async Task<T> FirstTableItem<T>() where T : new()
        {
            T result = default(T);

            if (string.IsNullOrEmpty(_filename))
            {
                return result;
            }

            try
            {
                SQLiteAsyncConnection connection = _database.GetAsyncConnection(_filename);

                AsyncTableQuery<T> query = GetQuery<T>(connection, 0, 1);
                if (query != null)
                {
                    // An empty result makes FirstAsync throw. The general catch below logs it and
                    // default(T) is returned.
                    result = await query.FirstAsync();
                }
            }
            catch (SQLiteException ex)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.FirstTableItem - SQLiteException: {1}", DateTime.Now, ex.Message));
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.FirstTableItem - Exception: {1}", DateTime.Now, ex.Message));
            }

            return result;
        }

        public async Task DropTable<T>() where T : new()
        {
            if (string.IsNullOrEmpty(_filename))
            {
                return;
            }

            try
            {
                SQLiteAsyncConnection connection = _database.GetAsyncConnection(_filename);

                await connection.DropTableAsync<T>();
            }
            catch (SQLiteException ex)
            {
                NetLogger.LogMessage(string.Format("{0} DatabaseService.DropTable - SQLiteException: {1}", DateTime.Now, ex.Message));
            }
        }

        /// <summary>
        /// Adds the count, capped at one page. An empty page leaves the position unchanged, so the
        /// next call asks for the same window again.
        /// </summary>
        void UpdatePosition(int lastItemsCount)
        {
            if (lastItemsCount > 0)
            {
                if (lastItemsCount < _bufferSize)
                {
                    _bufferPos += lastItemsCount;
                }
                else
                {
                    _bufferPos += _bufferSize;
                }
            }
        }
    }
}
