// Stands in for Firebase's DatabaseReference, DataSnapshot and event args (Firebase.Database): reads and writes the stand-in tree; events follow the stored data.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DatabaseReference
    {
        readonly FirebaseDatabase database;
        /// <summary>What the subscribers last saw here, to tell what a write changed.</summary>
        JToken last;
        EventHandler<ValueChangedEventArgs> valueChanged;
        EventHandler<ChildChangedEventArgs> childAdded, childChanged, childRemoved, childMoved;

        internal DatabaseReference(FirebaseDatabase database, string path)
        {
            this.database = database;
            Path = path;
        }

        internal string Path { get; }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(database, string.Join("/", FirebaseDatabase.Keys(Path + "/" + pathString)));
        }

        public FrameTask<DataSnapshot> GetValueAsync()
        {
            // The value is read when GetValueAsync is called, not when the task completes;
            // Firebase reads it asynchronously, possibly from the server.
            DataSnapshot snapshot = new DataSnapshot(database.Get(Path));
            return new FrameTask<DataSnapshot>(() => snapshot);
        }

        public FrameTask SetValueAsync(object value)
        {
            return Write(new[] { Pair(Path, value == null ? null : JToken.FromObject(value)) });
        }

        public FrameTask SetRawJsonValueAsync(string jsonValue)
        {
            return Write(new[] { Pair(Path, jsonValue == null ? null : JToken.Parse(jsonValue)) });
        }

        public FrameTask UpdateChildrenAsync(IDictionary<string, object> update)
        {
            return Write(update.Select(kv => Pair(Path + "/" + kv.Key, kv.Value == null ? null : JToken.FromObject(kv.Value))).ToList());
        }

        FrameTask Write(IEnumerable<KeyValuePair<string, JToken>> writes)
        {
            database.Set(writes);
            return new FrameTask(() => { });
        }

        static KeyValuePair<string, JToken> Pair(string path, JToken value)
        {
            return new KeyValuePair<string, JToken>(path, value);
        }

        /// <summary>As in Firebase, a new ValueChanged handler first gets the current value.</summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                Watch();
                valueChanged += value;
                var args = new ValueChangedEventArgs(new DataSnapshot(last));
                FrameTask.Later(() => value(this, args));
            }
            remove { valueChanged -= value; }
        }

        /// <summary>As in Firebase, a new ChildAdded handler first gets each present child.</summary>
        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add
            {
                Watch();
                childAdded += value;
                foreach (var args in FirebaseDatabase.Children(last).Select(c => new ChildChangedEventArgs(new DataSnapshot(c.Value))).ToList())
                {
                    FrameTask.Later(() => value(this, args));
                }
            }
            remove { childAdded -= value; }
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { Watch(); childChanged += value; }
            remove { childChanged -= value; }
        }

        public event EventHandler<ChildChangedEventArgs> ChildRemoved
        {
            add { Watch(); childRemoved += value; }
            remove { childRemoved -= value; }
        }

        /// <summary>Never raised: the stand-in keeps no child order (no priorities or order-by queries).</summary>
        public event EventHandler<ChildChangedEventArgs> ChildMoved
        {
            add { Watch(); childMoved += value; }
            remove { childMoved -= value; }
        }

        void Watch()
        {
            if (valueChanged == null && childAdded == null && childChanged == null && childRemoved == null && childMoved == null)
            {
                last = database.Get(Path)?.DeepClone();
                database.Watch(this);
            }
        }

        /// <summary>Called after each write with the value now here: raises child events, then ValueChanged, on the next frame.</summary>
        internal void Notify(JToken now)
        {
            if (JToken.DeepEquals(last, now))
            {
                return;
            }
            Dictionary<string, JToken> before = FirebaseDatabase.Children(last).ToDictionary(c => c.Key, c => c.Value);
            Dictionary<string, JToken> after = FirebaseDatabase.Children(now).ToDictionary(c => c.Key, c => c.Value.DeepClone());
            last = now?.DeepClone();
            var raise = new List<Action>();
            foreach (var child in after)
            {
                var args = new ChildChangedEventArgs(new DataSnapshot(child.Value));
                if (!before.TryGetValue(child.Key, out JToken old))
                {
                    raise.Add(() => childAdded?.Invoke(this, args));
                }
                else if (!JToken.DeepEquals(old, child.Value))
                {
                    raise.Add(() => childChanged?.Invoke(this, args));
                }
            }
            foreach (var child in before.Where(c => !after.ContainsKey(c.Key)))
            {
                var args = new ChildChangedEventArgs(new DataSnapshot(child.Value));
                raise.Add(() => childRemoved?.Invoke(this, args));
            }
            var valueArgs = new ValueChangedEventArgs(new DataSnapshot(last));
            raise.Add(() => valueChanged?.Invoke(this, valueArgs));
            foreach (Action action in raise)
            {
                FrameTask.Later(action);
            }
        }
    }

    /// <summary>
    /// Unlike Firebase's DataSnapshot, this has no Key, Child or Children, so a child-event handler
    /// cannot tell which child it got.
    /// </summary>
    public class DataSnapshot
    {
        readonly JToken token;

        internal DataSnapshot(JToken token)
        {
            this.token = token?.DeepClone();
        }

        public bool Exists
        {
            get { return token != null; }
        }

        /// <summary>string, long, double, bool, Dictionary&lt;string, object&gt; or List&lt;object&gt;; null when nothing is stored.</summary>
        public object Value
        {
            get { return ToObject(token); }
        }

        public string GetRawJsonValue()
        {
            return token?.ToString(Formatting.None);
        }

        static object ToObject(JToken t)
        {
            if (t is JObject obj)
            {
                return obj.Properties().ToDictionary(p => p.Name, p => ToObject(p.Value));
            }
            if (t is JArray array)
            {
                return array.Select(ToObject).ToList();
            }
            return (t as JValue)?.Value;
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; }
    }

    /// <summary>
    /// Firebase's ChildChangedEventArgs also carries PreviousChildName and DatabaseError; here it
    /// carries only the snapshot.
    /// </summary>
    public class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; }
    }
}
