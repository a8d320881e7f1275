// Stand-in for the Firebase Realtime Database SDK (Firebase.Database): a JSON tree kept in memory,
// or, when CARDGAME_DB_FILE names a file, shared through that file by copies of the program on this
// machine. Tasks complete, and listeners hear their events, on the main thread at the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference RootReference { get { return new DatabaseReference(""); } }

        public DatabaseReference GetReference(string path) { return new DatabaseReference(path); }

        /// <summary>For tests: drops every listener and forgets the tree in memory (a shared file is read again).</summary>
        public static void StandInReset() { Tree.Clear(); }
    }

    public static class ServerValue
    {
        /// <summary>Replaced by the time of the write in milliseconds since 1970.</summary>
        public static readonly object Timestamp = new Dictionary<string, object> { { ".sv", "timestamp" } };
    }

    public class DatabaseError
    {
        public string Message { get; internal set; }
    }

    public class ChildChangedEventArgs : EventArgs
    {
        public DataSnapshot Snapshot { get; private set; }
        /// <summary>
        /// Never set by this stub, so it is always null; the SDK fills it when a listener is
        /// cancelled, for example when access is denied.
        /// </summary>
        public DatabaseError DatabaseError { get; private set; }

        internal ChildChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }
    }

    public class DataSnapshot
    {
        readonly JToken value;

        internal DataSnapshot(string key, JToken value) { Key = key; this.value = value; }

        public string Key { get; private set; }

        /// <summary>string, long, double, bool, Dictionary&lt;string, object&gt; or null.</summary>
        public object Value { get { return Tree.Plain(value); } }

        public string GetRawJsonValue() { return value == null ? null : value.ToString(Formatting.None); }
    }

    public class Query
    {
        internal readonly string path;
        string orderBy;
        JToken start, end, equal;
        int first, last;

        internal Query(string path) { this.path = Tree.Norm(path); }

        Query With(Action<Query> set)
        {
            var q = new Query(path) { orderBy = orderBy, start = start, end = end, equal = equal, first = first, last = last };
            set(q);
            return q;
        }

        public Query OrderByChild(string path) { return With(q => q.orderBy = Tree.Norm(path)); }
        public Query StartAt(double value) { return With(q => q.start = new JValue(value)); }
        public Query EndAt(double value) { return With(q => q.end = new JValue(value)); }
        public Query EqualTo(bool value) { return With(q => q.equal = new JValue(value)); }
        public Query LimitToFirst(int limit) { return With(q => q.first = limit); }
        public Query LimitToLast(int limit) { return With(q => q.last = limit); }

        internal bool IsFiltered { get { return orderBy != null || start != null || end != null || equal != null || first > 0 || last > 0; } }

        /// <summary>Names the listeners' place: the path with the query's terms.</summary>
        internal string Spec
        {
            get { return string.Join("|", path, orderBy, Json(start), Json(end), Json(equal), first, last); }
        }

        static string Json(JToken t) { return t == null ? "" : t.ToString(Formatting.None); }

        internal string KeyName { get { return path == "" ? null : path.Substring(path.LastIndexOf('/') + 1); } }

        /// <summary>The direct children in the query's result, in its order.</summary>
        internal List<KeyValuePair<string, JToken>> Children(JObject root)
        {
            var node = Tree.At(root, path) as JObject;
            if (node == null)
                return new List<KeyValuePair<string, JToken>>();
            var list = node.Properties().Select(p => new KeyValuePair<string, JToken>(p.Name, p.Value)).ToList();
            // Without OrderByChild, children are ordered and compared by key, and keys rank above
            // every number, so StartAt keeps them all and EndAt keeps none; the SDK orders such a
            // query by priority instead.
            Func<KeyValuePair<string, JToken>, JToken> by = kv => orderBy == null ? new JValue(kv.Key) : Tree.At(kv.Value, orderBy);
            list = list.OrderBy(by, Tree.Values).ThenBy(kv => kv.Key, Tree.Keys).ToList();
            if (start != null) list = list.Where(kv => Tree.Values.Compare(by(kv), start) >= 0).ToList();
            if (end != null) list = list.Where(kv => Tree.Values.Compare(by(kv), end) <= 0).ToList();
            if (equal != null) list = list.Where(kv => Tree.Values.Compare(by(kv), equal) == 0).ToList();
            if (first > 0) list = list.Take(first).ToList();
            if (last > 0) list = list.Skip(Math.Max(0, list.Count - last)).ToList();
            return list;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Tree.Later(() =>
            {
                JObject root = Tree.Read();
                JToken node = Tree.At(root, path);
                if (!IsFiltered)
                    return new DataSnapshot(KeyName, node is JObject o && o.Count == 0 ? null : Tree.Sorted(node));
                var list = Children(root);
                return new DataSnapshot(KeyName, list.Count == 0 ? null : new JObject(list.Select(kv => new JProperty(kv.Key, Tree.Sorted(kv.Value)))));
            });
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add { Tree.Listen(this, Tree.Added, value); }
            remove { Tree.Unlisten(this, Tree.Added, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { Tree.Listen(this, Tree.Changed, value); }
            remove { Tree.Unlisten(this, Tree.Changed, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildRemoved
        {
            add { Tree.Listen(this, Tree.Removed, value); }
            remove { Tree.Unlisten(this, Tree.Removed, value); }
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string path) : base(path) { }

        public string Key { get { return KeyName; } }

        public DatabaseReference Child(string pathString) { return new DatabaseReference(path + "/" + pathString); }

        public DatabaseReference Push() { return Child(Tree.PushKey()); }

        public Task SetValueAsync(object value)
        {
            return Tree.Write(new[] { new KeyValuePair<string, object>(path, value) });
        }

        /// <summary>Each key is a path below this one; a null value deletes there.</summary>
        public Task UpdateChildrenAsync(IDictionary<string, object> update)
        {
            return Tree.Write(update.Select(kv => new KeyValuePair<string, object>(path + "/" + kv.Key, kv.Value)));
        }

        public Task RemoveValueAsync() { return SetValueAsync(null); }
    }

    /// <summary>The tree, its file, and the listeners.</summary>
    static class Tree
    {
        internal const int Added = 0, Changed = 1, Removed = 2;

        class Listener
        {
            internal Query query;
            internal string spec;
            internal int kind;
            internal EventHandler<ChildChangedEventArgs> handler;
            internal List<KeyValuePair<string, JToken>> seen;
        }

        static readonly object gate = new object();
        static readonly string file = Environment.GetEnvironmentVariable("CARDGAME_DB_FILE");
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        static readonly System.Random random = new System.Random();
        static JObject root = new JObject();
        static string fileText;
        static readonly List<Listener> listeners = new List<Listener>();
        static int pollToken, pollFrame;

        internal static string Norm(string path)
        {
            return string.Join("/", (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        internal static JToken At(JToken node, string path)
        {
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                node = node is JObject o ? o[name] : null;
            return node;
        }

        /// <summary>The tree as it is now; re-reads the shared file when another copy wrote it.</summary>
        internal static JObject Read()
        {
            lock (gate)
            {
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                {
                    try
                    {
                        string text = File.ReadAllText(file);
                        if (text != fileText)
                        {
                            fileText = text;
                            root = JsonConvert.DeserializeObject<JObject>(text, settings) ?? new JObject();
                        }
                    }
                    catch (IOException) { }
                }
                return root;
            }
        }

        /// <summary>
        /// Applies the writes at once, as one. The tree is copied first, so snapshots and what
        /// listeners have seen never change under them.
        /// </summary>
        internal static Task Write(IEnumerable<KeyValuePair<string, object>> writes)
        {
            lock (gate)
            {
                using (LockFile())
                {
                    var next = (JObject)Read().DeepClone();
                    long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    foreach (var w in writes)
                        Set(next, Norm(w.Key), ToToken(w.Value, now));
                    Prune(next);
                    root = next;
                    if (!string.IsNullOrEmpty(file))
                    {
                        fileText = root.ToString(Formatting.None);
                        string temp = file + "." + Environment.ProcessId + ".tmp";
                        File.WriteAllText(temp, fileText);
                        File.Move(temp, file, true);
                    }
                }
            }
            return Later<object>(() => null);
        }

        static IDisposable LockFile()
        {
            if (string.IsNullOrEmpty(file))
                return null;
            for (int i = 0; ; i++)
            {
                try { return new FileStream(file + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) when (i < 1000) { Thread.Sleep(5); }
            }
        }

        static void Set(JObject tree, string path, JToken value)
        {
            // At the root only an object is kept: any other value leaves the tree empty, whereas
            // the real database stores a plain value at its root.
            if (path == "")
            {
                tree.RemoveAll();
                if (value is JObject o)
                    tree.Merge(o);
                return;
            }
            string[] names = path.Split('/');
            JObject node = tree;
            for (int i = 0; i < names.Length - 1; i++)
            {
                if (!(node[names[i]] is JObject child))
                {
                    if (value == null)
                        return;
                    node[names[i]] = child = new JObject();
                }
                node = child;
            }
            if (value == null)
                node.Remove(names[names.Length - 1]);
            else
                node[names[names.Length - 1]] = value;
        }

        /// <summary>A node without children does not exist.</summary>
        static void Prune(JObject node)
        {
            foreach (var p in node.Properties().ToList())
            {
                if (p.Value is JObject child)
                {
                    Prune(child);
                    if (child.Count == 0)
                        p.Remove();
                }
            }
        }

        static JToken ToToken(object value, long now)
        {
            switch (value)
            {
                case null: return null;
                case string s: return new JValue(s);
                case bool b: return new JValue(b);
                case Enum e: return new JValue(Convert.ToInt64(e));
                case IDictionary d:
                    // The time comes from this machine's clock at the moment of the write, where
                    // the real database puts in its server's time.
                    if (d.Count == 1 && d.Contains(".sv") && "timestamp".Equals(d[".sv"]))
                        return new JValue(now);
                    var o = new JObject();
                    foreach (DictionaryEntry entry in d)
                    {
                        JToken t = ToToken(entry.Value, now);
                        if (t != null)
                            o[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = t;
                    }
                    return o.Count == 0 ? null : o;
                case IConvertible c:
                    double x = c.ToDouble(CultureInfo.InvariantCulture);
                    return x == Math.Floor(x) && Math.Abs(x) < 9e18 ? new JValue((long)x) : new JValue(x);
                default: return JToken.FromObject(value);
            }
        }

        internal static object Plain(JToken t)
        {
            switch (t)
            {
                case null: return null;
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JArray a: return a.Select(Plain).ToList();
                default: return ((JValue)t).Value;
            }
        }

        /// <summary>A copy whose objects list their children in the database's key order.</summary>
        internal static JToken Sorted(JToken t)
        {
            if (!(t is JObject o))
                return t;
            return new JObject(o.Properties().OrderBy(p => p.Name, Keys).Select(p => new JProperty(p.Name, Sorted(p.Value))));
        }

        /// <summary>Keys that are whole numbers first, by number; then the rest, by character.</summary>
        internal static readonly IComparer<string> Keys = Comparer<string>.Create((a, b) =>
        {
            bool ia = int.TryParse(a, NumberStyles.None, CultureInfo.InvariantCulture, out int x);
            bool ib = int.TryParse(b, NumberStyles.None, CultureInfo.InvariantCulture, out int y);
            if (ia && ib) return x.CompareTo(y);
            if (ia != ib) return ia ? -1 : 1;
            return string.CompareOrdinal(a, b);
        });

        /// <summary>Order of child values: missing, false, true, numbers, strings, objects.</summary>
        internal static readonly IComparer<JToken> Values = Comparer<JToken>.Create((a, b) =>
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            if (ra == 3) return ((double)a).CompareTo((double)b);
            if (ra == 4) return string.CompareOrdinal((string)a, (string)b);
            return 0;
        });

        static int Rank(JToken t)
        {
            if (t == null || t.Type == JTokenType.Null) return 0;
            if (t.Type == JTokenType.Boolean) return (bool)t ? 2 : 1;
            if (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) return 3;
            if (t.Type == JTokenType.String) return 4;
            return 5;
        }

        /// <summary>Time-ordered, like the database's own push keys: 8 characters of time, 12 random.</summary>
        internal static string PushKey()
        {
            const string chars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var key = new char[20];
            for (int i = 7; i >= 0; i--, now /= 64)
                key[i] = chars[(int)(now % 64)];
            // The 12 characters are drawn afresh for every key, so keys made in the same
            // millisecond need not sort in the order they were made; the SDK's own generator
            // instead increments the previous key's random part then.
            lock (random)
                for (int i = 8; i < 20; i++)
                    key[i] = chars[random.Next(64)];
            return new string(key);
        }

        internal static Task<T> Later<T>(Func<T> result)
        {
            var source = new TaskCompletionSource<T>();
            StandInEngine.NextFrame(() =>
            {
                try { source.SetResult(result()); }
                catch (Exception e) { source.SetException(e); }
            });
            return source.Task;
        }

        internal static void Listen(Query query, int kind, EventHandler<ChildChangedEventArgs> handler)
        {
            if (handler == null)
                return;
            lock (gate)
            {
                // A new ChildAdded listener has seen nothing, so it hears of every child already there.
                var seen = kind == Added ? new List<KeyValuePair<string, JToken>>() : query.Children(Read());
                listeners.Add(new Listener { query = query, spec = query.Spec, kind = kind, handler = handler, seen = seen });
                // A poll due at the next frame is pending; unless the engine was reset and dropped it.
                if (pollToken == 0 || Time.frameCount < pollFrame || Time.frameCount > pollFrame + 1)
                    SchedulePoll();
            }
        }

        static void SchedulePoll()
        {
            int token = ++pollToken;
            pollFrame = Time.frameCount;
            StandInEngine.NextFrame(() => Poll(token));
        }

        internal static void Clear()
        {
            lock (gate)
            {
                listeners.Clear();
                root = new JObject();
                fileText = null;
            }
        }

        internal static void Unlisten(Query query, int kind, EventHandler<ChildChangedEventArgs> handler)
        {
            lock (gate)
            {
                string spec = query.Spec;
                int i = listeners.FindLastIndex(l => l.spec == spec && l.kind == kind && l.handler == handler);
                if (i >= 0)
                    listeners.RemoveAt(i);
            }
        }

        /// <summary>Each frame while anyone listens: tells each listener what changed in its query since it last looked.</summary>
        static void Poll(int token)
        {
            JObject now;
            List<Listener> all;
            lock (gate)
            {
                if (token != pollToken)
                    return;
                now = Read();
                all = listeners.ToList();
            }
            var results = new Dictionary<string, List<KeyValuePair<string, JToken>>>();
            foreach (Listener l in all)
            {
                if (!listeners.Contains(l))
                    continue;
                if (!results.TryGetValue(l.spec, out var current))
                    results[l.spec] = current = l.query.Children(now);
                var before = l.seen.ToDictionary(kv => kv.Key, kv => kv.Value);
                var after = current.ToDictionary(kv => kv.Key, kv => kv.Value);
                l.seen = current;
                if (l.kind == Added)
                    Raise(l, current.Where(kv => !before.ContainsKey(kv.Key)));
                else if (l.kind == Changed)
                    Raise(l, current.Where(kv => before.TryGetValue(kv.Key, out JToken old) && !JToken.DeepEquals(old, kv.Value)));
                else
                    Raise(l, before.Where(kv => !after.ContainsKey(kv.Key)));
            }
            lock (gate)
            {
                if (token == pollToken)
                {
                    if (listeners.Count > 0)
                        SchedulePoll();
                    else
                        pollToken = 0;
                }
            }
        }

        static void Raise(Listener l, IEnumerable<KeyValuePair<string, JToken>> children)
        {
            foreach (var kv in children.ToList())
            {
                try { l.handler(l.query, new ChildChangedEventArgs(new DataSnapshot(kv.Key, Sorted(kv.Value)))); }
                catch (Exception e) { StandInEngine.Report(e); }
            }
        }
    }
}
