// Stand-in for the Realm .NET package: the store behind every Realm instance of one file (tables,
// primary keys, links, the JSON file) and the LINQ queries over it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;

namespace Realms
{
    /// <summary>What is stored of one class: public read/write properties of a storable type, not [Ignored].</summary>
    sealed class Schema
    {
        static readonly ConcurrentDictionary<Type, Schema> Cache = new ConcurrentDictionary<Type, Schema>();

        public readonly PropertyInfo[] Props;
        public readonly PropertyInfo[] Links;
        public readonly PropertyInfo Pk;

        Schema(Type type)
        {
            // Only public read/write properties of scalar, string, date, Guid, byte[] or
            // single-link types are kept, so an IList<T> property is never stored here, whereas
            // Realm stores such lists as to-many relationships.
            Props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                            && p.DeclaringType != typeof(RealmObject)
                            && !p.IsDefined(typeof(IgnoredAttribute), true) && Storable(p.PropertyType))
                .ToArray();
            Links = Props.Where(p => IsLink(p.PropertyType)).ToArray();
            Pk = Props.FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));
        }

        public static Schema Of(Type type) => Cache.GetOrAdd(type, t => new Schema(t));

        public static bool IsLink(Type t) => typeof(RealmObject).IsAssignableFrom(t);

        static bool Storable(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTimeOffset)
                   || t == typeof(DateTime) || t == typeof(Guid) || t == typeof(byte[]) || IsLink(t);
        }

        /// <summary>Primary keys compare as long (any integer type) or as the value itself (string).</summary>
        public static object Key(object v) =>
            v == null || v is string || v is Guid ? v : Convert.ToInt64(v, System.Globalization.CultureInfo.InvariantCulture);

        public object KeyOf(RealmObject o) => Key(Pk.GetValue(o));
    }

    sealed class RealmStore
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        readonly string _path;
        /// <summary>
        /// Realm confines a realm instance and its objects to the thread that opened it and throws
        /// when they are used from another thread; this store instead lets any thread read and
        /// write under these two locks.
        /// </summary>
        readonly object _data = new object();   // held briefly around the tables
        readonly object _write = new object();  // held for a whole write
        readonly Dictionary<Type, List<RealmObject>> _tables = new Dictionary<Type, List<RealmObject>>();
        readonly Dictionary<Type, Dictionary<object, RealmObject>> _keys = new Dictionary<Type, Dictionary<object, RealmObject>>();
        readonly Realm _loader;
        long _nextId = 1;
        int _depth;

        public ulong Version;

        public RealmStore(string path)
        {
            _path = path;
            _loader = new Realm(this);
        }

        // ---- writes ----

        public void BeginWrite()
        {
            Monitor.Enter(_write);
            // A nested BeginWrite only raises this counter here, and the file is saved when the
            // outermost write ends, whereas Realm throws when a write transaction is begun on a
            // realm that is already in one.
            _depth++;
        }

        public void EndWrite(bool save = true)
        {
            try
            {
                // Ending a write without saving only skips the file write: every change already
                // made to the objects stays in memory, unlike Realm, where a transaction disposed
                // without a commit is rolled back.
                if (--_depth == 0 && save)
                    Save();
            }
            finally
            {
                Monitor.Exit(_write);
            }
        }

        List<RealmObject> Table(Type t)
        {
            if (!_tables.TryGetValue(t, out var list))
                _tables[t] = list = new List<RealmObject>();
            return list;
        }

        public RealmObject[] Snapshot(Type t)
        {
            lock (_data)
                return _tables.TryGetValue(t, out var list) ? list.ToArray() : Array.Empty<RealmObject>();
        }

        RealmObject[] SnapshotAll()
        {
            lock (_data)
                return _tables.Values.SelectMany(l => l).ToArray();
        }

        /// <summary>The key index of a type, rebuilt when a key may have changed.</summary>
        Dictionary<object, RealmObject> Keys(Type t, Schema s)
        {
            if (!_keys.TryGetValue(t, out var index))
            {
                _keys[t] = index = new Dictionary<object, RealmObject>();
                foreach (var o in Table(t))
                {
                    var k = s.KeyOf(o);
                    if (k != null)
                        index[k] = o;
                }
            }
            return index;
        }

        public void KeysChanged(Type t)
        {
            lock (_data) _keys.Remove(t);
        }

        public RealmObject Find(Type t, object key)
        {
            var s = Schema.Of(t);
            if (s.Pk == null)
                throw new InvalidOperationException($"{t.Name} does not have a primary key.");
            key = Schema.Key(key);
            if (key == null)
                return null;
            lock (_data)
            {
                if (Keys(t, s).TryGetValue(key, out var o) && !Equals(s.KeyOf(o), key))
                {
                    _keys.Remove(t); // a key was changed in place: index again
                    Keys(t, s).TryGetValue(key, out o);
                }
                return o;
            }
        }

        public void CheckKeyFree(Type t, object key, RealmObject self)
        {
            var found = Find(t, key);
            if (found != null && found != self)
                throw Duplicate(t, key);
        }

        static Exception Duplicate(Type t, object key) =>
            new InvalidOperationException($"Attempting to create an object of type '{t.Name}' with an existing primary key value '{key}'.");

        public RealmObject Add(RealmObject obj, bool update, Realm realm)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (obj._store != null && obj._store != this)
                throw new InvalidOperationException("The object is already managed by another realm.");
            var type = obj.GetType();
            var s = Schema.Of(type);
            if (obj._store == this && !obj._detached)
            {
                foreach (var p in s.Links)
                    if (p.GetValue(obj) is RealmObject link && (link._store == null || link._detached))
                        p.SetValue(obj, Add(link, update, realm));
                return obj;
            }

            // Read every value through the public getters while still unmanaged: a woven getter
            // returns its backing field, a plain one its auto-property.
            var values = s.Props.Select(p => p.GetValue(obj)).ToArray();
            var key = s.Pk == null ? null : Schema.Key(values[Array.IndexOf(s.Props, s.Pk)]);
            if (key != null)
            {
                var existing = Find(type, key);
                if (existing != null && existing != obj)
                {
                    if (!update)
                        throw Duplicate(type, key);
                    for (var i = 0; i < s.Props.Length; i++)
                    {
                        var p = s.Props[i];
                        if (p == s.Pk)
                            continue;
                        var v = values[i] is RealmObject link ? Add(link, true, realm) : values[i];
                        p.SetValue(existing, v);
                    }
                    return existing;
                }
            }

            if (!update) // reject before storing anything when a linked new object's key is taken
                foreach (var link in values.OfType<RealmObject>())
                    if (link._store == null && Schema.Of(link.GetType()).Pk is PropertyInfo lpk
                        && Find(link.GetType(), lpk.GetValue(link)) != null)
                        throw Duplicate(link.GetType(), Schema.Key(lpk.GetValue(link)));
            for (var i = 0; i < s.Props.Length; i++)
                obj.SeedValue(s.Props[i].Name, values[i]);
            lock (_data)
            {
                obj._store = this;
                obj._realm = realm;
                obj._detached = false;
                obj._id = _nextId++;
                Table(type).Add(obj);
                if (key != null && _keys.TryGetValue(type, out var index))
                    index[key] = obj;
            }
            // Linked objects are stored too (after this one, so a cycle ends here).
            for (var i = 0; i < s.Props.Length; i++)
                if (values[i] is RealmObject link)
                {
                    var stored = link._store == this && !link._detached ? link : Add(link, update, realm);
                    if (stored != link)
                        s.Props[i].SetValue(obj, stored);
                }
            return obj;
        }

        public void Remove(IEnumerable<RealmObject> objs)
        {
            var gone = new HashSet<RealmObject>(objs.Where(o => o._store == this && !o._detached), ReferenceEqualityComparer.Instance);
            if (gone.Count == 0)
                return;
            lock (_data)
            {
                foreach (var g in gone.GroupBy(o => o.GetType()))
                {
                    Table(g.Key).RemoveAll(gone.Contains);
                    _keys.Remove(g.Key);
                }
                foreach (var o in gone)
                    o._detached = true;
            }
            // As in Realm, links to a deleted object become null.
            foreach (var o in SnapshotAll())
                foreach (var p in Schema.Of(o.GetType()).Links)
                    if (p.GetValue(o) is RealmObject link && gone.Contains(link))
                        p.SetValue(o, null);
        }

        public void Clear()
        {
            lock (_data)
            {
                foreach (var o in _tables.Values.SelectMany(l => l))
                    o._detached = true;
                _tables.Clear();
                _keys.Clear();
            }
        }

        // ---- the file ----

        /// <summary>
        /// Writes every stored object as {"$type", "$id", property: value}; a link is {"$ref": id}.
        /// Unmanaged objects set on links of stored plain models since the last write are stored
        /// first (a key already stored links to the stored object instead).
        /// </summary>
        public void Save()
        {
            foreach (var o in SnapshotAll())
                foreach (var p in Schema.Of(o.GetType()).Links)
                    if (p.GetValue(o) is RealmObject link && (link._store == null || link._detached))
                    {
                        var s = Schema.Of(link.GetType());
                        var stored = s.Pk != null ? Find(link.GetType(), s.KeyOf(link)) : null;
                        p.SetValue(o, stored ?? Add(link, false, o._realm ?? _loader));
                    }

            // The whole store is written as one JSON document to a temporary file, which then
            // replaces the real one on each outermost commit, unlike Realm's own file format,
            // which is not JSON.
            var buffer = new MemoryStream();
            using (var w = new Utf8JsonWriter(buffer))
            {
                w.WriteStartObject();
                w.WriteNumber("schemaVersion", Version);
                w.WriteNumber("nextId", _nextId);
                w.WriteStartArray("objects");
                foreach (var o in SnapshotAll())
                {
                    var t = o.GetType();
                    w.WriteStartObject();
                    w.WriteString("$type", t.FullName + ", " + t.Assembly.GetName().Name);
                    w.WriteNumber("$id", o._id);
                    foreach (var p in Schema.Of(t).Props)
                    {
                        var v = p.GetValue(o);
                        w.WritePropertyName(p.Name);
                        if (v is RealmObject link)
                        {
                            if (link._store != this || link._detached)
                                w.WriteNullValue();
                            else
                            {
                                w.WriteStartObject();
                                w.WriteNumber("$ref", link._id);
                                w.WriteEndObject();
                            }
                        }
                        else
                            WriteValue(w, v, p.PropertyType);
                    }
                    w.WriteEndObject();
                }
                w.WriteEndArray();
                w.WriteEndObject();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            var tmp = _path + ".tmp";
            File.WriteAllBytes(tmp, buffer.ToArray());
            File.Move(tmp, _path, true);
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case string x: w.WriteStringValue(x); break;
                case bool x: w.WriteBooleanValue(x); break;
                case int x: w.WriteNumberValue(x); break;
                case long x: w.WriteNumberValue(x); break;
                case double x when double.IsFinite(x): w.WriteNumberValue(x); break;
                case DateTimeOffset x: w.WriteStringValue(x); break;
                default: JsonSerializer.Serialize(w, v, type, Json); break;
            }
        }

        /// <summary>
        /// Loads the file if there is one. Classes and properties that no longer exist are dropped;
        /// each object is created once and links point to those same instances.
        /// </summary>
        public bool Load()
        {
            if (!File.Exists(_path))
                return false;
            using var doc = JsonDocument.Parse(File.ReadAllBytes(_path));
            var root = doc.RootElement;
            Version = root.GetProperty("schemaVersion").GetUInt64();
            _nextId = root.GetProperty("nextId").GetInt64();
            var byId = new Dictionary<long, RealmObject>();
            var read = new List<(RealmObject, JsonElement)>();
            foreach (var e in root.GetProperty("objects").EnumerateArray())
            {
                var t = Type.GetType(e.GetProperty("$type").GetString(), false);
                // A class that no longer resolves is skipped silently here, and further down a
                // property that is gone or has changed type is dropped the same way, whereas Realm
                // raises a migration-needed error when the stored schema differs from the models
                // and no higher schema version and migration are given.
                if (t == null || !typeof(RealmObject).IsAssignableFrom(t) || t.IsAbstract)
                    continue;
                var o = (RealmObject)Activator.CreateInstance(t, true);
                o._id = e.GetProperty("$id").GetInt64();
                byId[o._id] = o;
                read.Add((o, e));
            }
            foreach (var (o, e) in read)
            {
                var present = new List<(PropertyInfo, object)>();
                foreach (var p in Schema.Of(o.GetType()).Props)
                {
                    if (!e.TryGetProperty(p.Name, out var j))
                        continue;
                    object v = null;
                    try
                    {
                        if (Schema.IsLink(p.PropertyType))
                            v = j.ValueKind == JsonValueKind.Object && j.TryGetProperty("$ref", out var r)
                                && byId.TryGetValue(r.GetInt64(), out var target) && p.PropertyType.IsInstanceOfType(target)
                                ? target : null;
                        else
                            v = j.Deserialize(p.PropertyType, Json);
                    }
                    catch (Exception ex) when (ex is JsonException || ex is InvalidOperationException || ex is FormatException)
                    {
                        continue; // the property changed type: it keeps its default
                    }
                    present.Add((p, v));
                    o.SeedValue(p.Name, v);
                }
                o._store = this;
                o._realm = _loader;
                // Managed now: a woven setter writes the seeded table again, a plain one its property.
                foreach (var (p, v) in present)
                    p.SetValue(o, v);
                Table(o.GetType()).Add(o);
            }
            return true;
        }
    }

    // ---- queries ----

    interface IRealmRoot
    {
        IQueryable Snapshot();
    }

    /// <summary>
    /// All&lt;T&gt;() and every query built on it. Enumerating or executing runs the expression with
    /// LINQ to objects over the stored instances of that moment, after two rewrites: a member read
    /// through a null link gives the member's default (as Realm's link paths do), and ordering by a
    /// link orders by the linked object's primary key.
    /// </summary>
    sealed class RealmQuery<T> : IOrderedQueryable<T>, IRealmRoot
    {
        readonly RealmStore _store;

        public RealmQuery(RealmStore store)
        {
            _store = store;
            Expression = Expression.Constant(this);
            Provider = new RealmQueryProvider();
        }

        public RealmQuery(IQueryProvider provider, Expression expression)
        {
            Provider = provider;
            Expression = expression;
        }

        public Type ElementType => typeof(T);
        public Expression Expression { get; }
        public IQueryProvider Provider { get; }

        /// <summary>
        /// Each enumeration copies the type's table at that moment and runs plain LINQ to objects
        /// over the copy, so any LINQ method works and the results do not follow later writes;
        /// Realm translates only a supported subset of LINQ into its own query engine and returns
        /// live results.
        /// </summary>
        IQueryable IRealmRoot.Snapshot() => _store.Snapshot(typeof(T)).Cast<T>().ToArray().AsQueryable();

        public IEnumerator<T> GetEnumerator()
        {
            var (expression, source) = RealmQueryProvider.Rewrite(Expression);
            return source.Provider.CreateQuery<T>(expression).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    sealed class RealmQueryProvider : IQueryProvider
    {
        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new RealmQuery<TElement>(this, expression);

        public IQueryable CreateQuery(Expression expression)
        {
            var element = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(RealmQuery<>).MakeGenericType(element), this, expression);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            var (rewritten, source) = Rewrite(expression);
            return source.Provider.Execute<TResult>(rewritten);
        }

        public object Execute(Expression expression)
        {
            var (rewritten, source) = Rewrite(expression);
            return source.Provider.Execute(rewritten);
        }

        public static (Expression, IQueryable) Rewrite(Expression expression)
        {
            var v = new Rewriter();
            var rewritten = v.Visit(expression);
            if (v.Source == null)
                throw new InvalidOperationException("The query has no realm source.");
            return (rewritten, v.Source);
        }

        sealed class Rewriter : ExpressionVisitor
        {
            static readonly string[] Orderings = { "OrderBy", "OrderByDescending", "ThenBy", "ThenByDescending" };

            public IQueryable Source;

            protected override Expression VisitConstant(ConstantExpression node)
            {
                if (!(node.Value is IRealmRoot root))
                    return node;
                Source = root.Snapshot();
                return Expression.Constant(Source, typeof(IQueryable<>).MakeGenericType(Source.ElementType));
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                var inner = Visit(node.Expression);
                if (inner == null || !(node.Expression is MemberExpression) || !Schema.IsLink(inner.Type) || !FromParameter(node.Expression))
                    return node.Update(inner);
                return Expression.Condition(
                    Expression.Equal(inner, Expression.Constant(null, inner.Type)),
                    Expression.Default(node.Type),
                    Expression.MakeMemberAccess(inner, node.Member));
            }

            static bool FromParameter(Expression e)
            {
                while (e is MemberExpression m)
                    e = m.Expression;
                return e is ParameterExpression;
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                var m = node.Method;
                if (m.DeclaringType != typeof(Queryable) || node.Arguments.Count != 2 || !Orderings.Contains(m.Name)
                    || !Schema.IsLink(m.GetGenericArguments()[1]))
                    return base.VisitMethodCall(node);
                var args = m.GetGenericArguments();
                var withComparer = typeof(Queryable).GetMethods()
                    .Single(x => x.Name == m.Name && x.GetParameters().Length == 3).MakeGenericMethod(args);
                var comparer = Activator.CreateInstance(typeof(LinkComparer<>).MakeGenericType(args[1]));
                return Expression.Call(withComparer, Visit(node.Arguments[0]), Visit(node.Arguments[1]),
                    Expression.Constant(comparer, typeof(IComparer<>).MakeGenericType(args[1])));
            }
        }
    }

    /// <summary>Orders links by primary key (else by when they were stored), null first.</summary>
    sealed class LinkComparer<T> : IComparer<T> where T : RealmObject
    {
        public int Compare(T a, T b)
        {
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            var s = Schema.Of(a.GetType());
            if (s.Pk != null && a.GetType() == b.GetType())
            {
                int c = Comparer<object>.Default.Compare(s.KeyOf(a), s.KeyOf(b));
                if (c != 0)
                    return c;
            }
            return a._id.CompareTo(b._id);
        }
    }
}
