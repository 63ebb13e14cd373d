// Stands in for the Firebase Realtime Database (Firebase.Database): one in-memory JSON tree, saved as firebase-db.json in the server's folder (GameServer.CloudFolder), which every device shares.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        static FirebaseDatabase instance;

        readonly string file;
        JToken root;
        /// <summary>References with subscribers; each remembers the value its subscribers last saw.</summary>
        readonly List<DatabaseReference> watched = new List<DatabaseReference>();

        FirebaseDatabase(string file)
        {
            this.file = file;
            root = File.Exists(file) ? JToken.Parse(File.ReadAllText(file)) : null;
        }

        /// <summary>The database of the current server folder (a new folder gives a new database).</summary>
        public static FirebaseDatabase DefaultInstance
        {
            get
            {
                string path = Path.Combine(GameServer.GameServer.CloudFolder, "firebase-db.json");
                if (instance == null || instance.file != path)
                {
                    instance = new FirebaseDatabase(path);
                }
                return instance;
            }
        }

        public static FirebaseDatabase GetInstance(FirebaseApp app)
        {
            return DefaultInstance;
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, string.Empty); }
        }

        public DatabaseReference GetReference(string path)
        {
            return RootReference.Child(path);
        }

        internal static string[] Keys(string path)
        {
            return path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>The stored value at path, or null when nothing is there.</summary>
        internal JToken Get(string path)
        {
            JToken node = root;
            foreach (string key in Keys(path))
            {
                node = Child(node, key);
            }
            return node;
        }

        internal static JToken Child(JToken node, string key)
        {
            JToken child = null;
            if (node is JObject obj)
            {
                child = obj[key];
            }
            else if (node is JArray array && int.TryParse(key, out int i) && i >= 0 && i < array.Count)
            {
                child = array[i];
            }
            return child == null || child.Type == JTokenType.Null ? null : child;
        }

        internal static IEnumerable<KeyValuePair<string, JToken>> Children(JToken node)
        {
            if (node is JObject obj)
            {
                return obj.Properties().Where(p => p.Value.Type != JTokenType.Null).Select(p => new KeyValuePair<string, JToken>(p.Name, p.Value));
            }
            if (node is JArray array)
            {
                return array.Select((t, i) => new KeyValuePair<string, JToken>(i.ToString(), t)).Where(p => p.Value.Type != JTokenType.Null);
            }
            return Enumerable.Empty<KeyValuePair<string, JToken>>();
        }

        /// <summary>Writes each path's value (null removes it), saves the tree and tells the subscribers.</summary>
        internal void Set(IEnumerable<KeyValuePair<string, JToken>> writes)
        {
            foreach (var write in writes)
            {
                root = With(root, Keys(write.Key), 0, write.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, root == null ? "null" : root.ToString(Formatting.Indented));
            foreach (DatabaseReference reference in watched.ToList())
            {
                reference.Notify(Get(reference.Path));
            }
        }

        /// <summary>node with the value put at keys[i..]; empty objects and nulls vanish, as in Firebase.</summary>
        static JToken With(JToken node, string[] keys, int i, JToken value)
        {
            if (i == keys.Length)
            {
                return Clean(value);
            }
            JObject obj = node as JObject;
            if (obj == null)
            {
                obj = new JObject();
                foreach (var child in Children(node))
                {
                    obj[child.Key] = child.Value;
                }
            }
            JToken old = obj[keys[i]];
            JToken updated = With(old, keys, i + 1, value);
            if (updated == null)
            {
                obj.Remove(keys[i]);
            }
            else if (!ReferenceEquals(updated, old))
            {
                obj[keys[i]] = updated;
            }
            return obj.HasValues ? obj : null;
        }

        /// <summary>The value without its nulls and empty objects, which Firebase does not store; null when nothing is left.</summary>
        static JToken Clean(JToken value)
        {
            if (value is JObject obj)
            {
                foreach (JProperty property in obj.Properties().ToList())
                {
                    JToken child = Clean(property.Value);
                    if (child == null)
                    {
                        property.Remove();
                    }
                }
            }
            return value == null || value.Type == JTokenType.Null || (value is JContainer c && !c.HasValues) ? null : value;
        }

        internal void Watch(DatabaseReference reference)
        {
            if (!watched.Contains(reference))
            {
                watched.Add(reference);
            }
        }
    }
}
