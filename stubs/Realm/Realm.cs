// Stand-in for the Realm .NET package, pre-10 API (not served here): the realm, its configuration,
// migrations and transactions, with only the members Core calls. Every instance for one file
// shares one in-memory store, saved to that file after each write and loaded on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Realms
{
    public class Realm
    {
        static readonly Dictionary<string, RealmStore> Open = new Dictionary<string, RealmStore>();

        readonly RealmStore _store;

        internal Realm(RealmStore store) { _store = store; }

        /// <summary>
        /// Opens the configured file. The first call in a process loads it; when its stored schema
        /// version is older than SchemaVersion, MigrationCallback runs (inside a write) with it.
        /// </summary>
        public static Realm GetInstance(RealmConfiguration config)
        {
            if (config == null)
                throw new ArgumentNullException(nameof(config));
            lock (Open)
            {
                var path = config.DatabasePath;
                if (!Open.TryGetValue(path, out var store))
                {
                    store = new RealmStore(path);
                    if (!store.Load())
                    {
                        store.Version = config.SchemaVersion;
                        store.Save();
                    }
                    Open[path] = store;
                }
                var realm = new Realm(store);
                if (store.Version > config.SchemaVersion)
                    throw new InvalidOperationException(
                        $"Provided schema version {config.SchemaVersion} is less than last set version {store.Version}.");
                if (store.Version < config.SchemaVersion)
                {
                    var ok = false;
                    store.BeginWrite();
                    try
                    {
                        config.MigrationCallback?.Invoke(new Migration(realm), store.Version);
                        store.Version = config.SchemaVersion;
                        ok = true;
                    }
                    finally
                    {
                        store.EndWrite(ok);
                        if (!ok)
                            Open.Remove(path); // the next GetInstance reloads the file and retries
                    }
                }
                return realm;
            }
        }

        /// <summary>The stored objects of T, queried with LINQ over the live instances when enumerated.</summary>
        public IQueryable<T> All<T>() where T : RealmObject => new RealmQuery<T>(_store);

        public T Find<T>(long? primaryKey) where T : RealmObject =>
            (T)_store.Find(typeof(T), primaryKey.HasValue ? primaryKey.Value : null);

        public T Find<T>(string primaryKey) where T : RealmObject => (T)_store.Find(typeof(T), primaryKey);

        /// <summary>
        /// A stored object: a plain save (unmanaged objects now linked from it are added). An
        /// unmanaged one: stored with its linked objects; if its primary key is already stored it is
        /// rejected, or with update copied into the stored object, which is returned.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            _store.BeginWrite();
            try { return (T)_store.Add(obj, update, this); }
            finally { _store.EndWrite(); }
        }

        /// <summary>Deletes the object; links to it become null.</summary>
        public void Remove(RealmObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (obj._store != _store)
                throw new InvalidOperationException("Cannot remove an object that is not managed by this realm.");
            _store.BeginWrite();
            try { _store.Remove(new[] { obj }); }
            finally { _store.EndWrite(); }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            _store.BeginWrite();
            try { _store.Remove(_store.Snapshot(typeof(T))); }
            finally { _store.EndWrite(); }
        }

        public void RemoveAll()
        {
            _store.BeginWrite();
            try { _store.Clear(); }
            finally { _store.EndWrite(); }
        }

        /// <summary>
        /// Runs the action holding the write lock and saves the file when the outermost write ends.
        /// Nothing is rolled back when it throws: what it changed stays, and is saved.
        /// </summary>
        public void Write(Action action)
        {
            _store.BeginWrite();
            try { action(); }
            finally { _store.EndWrite(); }
        }

        /// <summary>
        /// As in Realm before 10: on a thread with a SynchronizationContext (the UI) the action runs
        /// on a worker thread with its own realm instance; elsewhere it runs here, synchronously.
        /// </summary>
        public Task WriteAsync(Action<Realm> action)
        {
            if (SynchronizationContext.Current == null)
            {
                try
                {
                    Write(() => action(this));
                    return Task.CompletedTask;
                }
                catch (Exception e)
                {
                    return Task.FromException(e);
                }
            }
            return Task.Run(() =>
            {
                var realm = new Realm(_store);
                realm.Write(() => action(realm));
            });
        }

        /// <summary>Holds the write lock until Commit or Dispose, on the calling thread.</summary>
        public Transaction BeginWrite() => new Transaction(_store);
    }

    public class Transaction : IDisposable
    {
        readonly RealmStore _store;
        bool _done;

        internal Transaction(RealmStore store)
        {
            _store = store;
            store.BeginWrite();
        }

        public void Commit()
        {
            if (_done)
                throw new InvalidOperationException("The transaction has already ended.");
            _done = true;
            _store.EndWrite();
        }

        /// <summary>Ends an uncommitted transaction; its changes are kept (there is no rollback).</summary>
        public void Dispose()
        {
            if (_done)
                return;
            _done = true;
            _store.EndWrite();
        }
    }

    public class RealmConfiguration
    {
        public delegate void MigrationCallbackDelegate(Migration migration, ulong oldSchemaVersion);

        /// <summary>
        /// A relative name is placed in the app's personal folder (on Android the app's files folder;
        /// here what .NET calls Personal, e.g. $HOME/Documents, created if missing).
        /// </summary>
        public RealmConfiguration(string optionalPath = null)
        {
            var path = string.IsNullOrEmpty(optionalPath) ? "default.realm" : optionalPath;
            DatabasePath = Path.GetFullPath(Path.IsPathRooted(path)
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), path));
        }

        internal string DatabasePath { get; }

        public ulong SchemaVersion { get; set; }

        public MigrationCallbackDelegate MigrationCallback { get; set; }
    }

    /// <summary>
    /// Given to MigrationCallback. The store has no separate old schema, so both realms are the
    /// same, already loaded with the stored objects of the classes that still exist.
    /// </summary>
    public class Migration
    {
        internal Migration(Realm realm)
        {
            OldRealm = realm;
            NewRealm = realm;
        }

        public Realm OldRealm { get; }

        public Realm NewRealm { get; }
    }
}
