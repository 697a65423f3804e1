// Stand-in for the Parse SDK and its server, in one process: objects per class name
// ([ParseClassName]), an ObjectId given on the first save, fields, ACL; queries evaluated on the
// stored objects; users (sign up, log in checks name and password, log out, current user). The
// store is a file in the servers' folder (GAME_SERVER_DIR, else GAME_DATA_DIR), so a restart, or a
// second device, finds the same server. Tasks finish at once; a failure is a faulted task.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Parse
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ParseClassNameAttribute : Attribute
    {
        public string ClassName { get; private set; }
        public ParseClassNameAttribute(string className) { ClassName = className; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ParseFieldNameAttribute : Attribute
    {
        public string FieldName { get; private set; }
        public ParseFieldNameAttribute(string fieldName) { FieldName = fieldName; }
    }

    public class ParseException : Exception
    {
        public enum ErrorCode
        {
            ObjectNotFound = 101,
            UsernameTaken = 202
        }

        public ErrorCode Code { get; private set; }

        public ParseException(ErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }

    public static class ParseClient
    {
        public struct Configuration
        {
            public string ApplicationId { get; set; }
            public string Server { get; set; }
            public string WindowsKey { get; set; }
        }

        /// <summary>The server runs in this process, so there is nothing to connect to.</summary>
        public static void Initialize(Configuration configuration)
        {
        }
    }

    public class ParseACL
    {
        public bool PublicReadAccess { get; set; }
        public bool PublicWriteAccess { get; set; }
        public readonly Dictionary<string, bool> ReadAccess = new Dictionary<string, bool>();

        public void SetReadAccess(ParseUser user, bool allowed)
        {
            ReadAccess[user.ObjectId] = allowed;
        }
    }

    /// <summary>The server's data: a JSON file of class name → objects (objectId and fields).</summary>
    public static class ParseStore
    {
        public static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
                dir = string.IsNullOrEmpty(dir) ? UnityEngine.Application.persistentDataPath : dir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        static string File_
        {
            get { return Path.Combine(Folder, "parse-store.json"); }
        }

        public static JObject Load()
        {
            return File.Exists(File_) ? JObject.Parse(File.ReadAllText(File_)) : new JObject();
        }

        public static List<JObject> Objects(string className)
        {
            return (Load()[className] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
        }

        public static void Save(string className, JObject row)
        {
            JObject all = Load();
            JArray rows = all[className] as JArray;
            if (rows == null)
            {
                rows = new JArray();
                all[className] = rows;
            }
            JToken old = rows.FirstOrDefault(r => (string)r["objectId"] == (string)row["objectId"]);
            if (old != null)
            {
                old.Replace(row);
            }
            else
            {
                rows.Add(row);
            }
            File.WriteAllText(File_, all.ToString(Formatting.Indented));
        }
    }

    public class ParseObject
    {
        static readonly Dictionary<string, Type> _subclasses = new Dictionary<string, Type>();
        internal readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        public string ObjectId { get; internal set; }
        public ParseACL ACL { get; set; }

        public string ClassName
        {
            get { return ClassNameOf(GetType()); }
        }

        internal static string ClassNameOf(Type type)
        {
            if (typeof(ParseUser).IsAssignableFrom(type))
            {
                return "_User";
            }
            ParseClassNameAttribute attribute = type.GetCustomAttribute<ParseClassNameAttribute>();
            return attribute == null ? type.Name : attribute.ClassName;
        }

        public object this[string key]
        {
            get { return _fields[key]; }
            set { _fields[key] = value; }
        }

        /// <summary>Numbers convert as Parse's JSON numbers do; a missing key throws.</summary>
        public T Get<T>(string key)
        {
            if (!_fields.TryGetValue(key, out object value))
            {
                throw new KeyNotFoundException("Key " + key + " not found in " + ClassName);
            }
            return To<T>(value);
        }

        static T To<T>(object value)
        {
            if (value == null || value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        protected T GetProperty<T>(string propertyName = null)
        {
            return _fields.TryGetValue(propertyName, out object value) ? To<T>(value) : default(T);
        }

        protected void SetProperty<T>(T value, string propertyName = null)
        {
            _fields[propertyName] = value;
        }

        public static T Create<T>() where T : ParseObject, new()
        {
            return new T();
        }

        /// <summary>
        /// Objects and queries work whether or not a class was registered here, where the Parse SDK
        /// throws on creating an unregistered subclass.
        /// </summary>
        public static void RegisterSubclass<T>() where T : ParseObject, new()
        {
            _subclasses[ClassNameOf(typeof(T))] = typeof(T);
        }

        /// <summary>
        /// The ACL is not written and queries read every row, where a Parse server keeps the ACL
        /// and hides rows the current user may not read.
        /// </summary>
        internal virtual JObject ToRow()
        {
            JObject row = new JObject { ["objectId"] = ObjectId };
            foreach (KeyValuePair<string, object> field in _fields)
            {
                row[field.Key] = field.Value == null ? JValue.CreateNull() : JToken.FromObject(field.Value);
            }
            return row;
        }

        internal static T FromRow<T>(JObject row) where T : ParseObject, new()
        {
            T obj = new T();
            foreach (JProperty property in row.Properties())
            {
                if (property.Name == "objectId")
                {
                    obj.ObjectId = (string)property.Value;
                }
                else
                {
                    // Array and object fields come back null, where the Parse SDK returns them as
                    // lists and dictionaries.
                    obj._fields[property.Name] = (property.Value as JValue)?.Value;
                }
            }
            return obj;
        }

        static readonly System.Random _random = new System.Random();

        internal static string NewId()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Range(0, 10).Select(_ => chars[_random.Next(chars.Length)]).ToArray());
        }

        public Task SaveAsync()
        {
            if (ObjectId == null)
            {
                ObjectId = NewId();
            }
            ParseStore.Save(ClassName, ToRow());
            return Task.CompletedTask;
        }
    }

    public class ParseUser : ParseObject
    {
        /// <summary>
        /// Held only in memory, so after a restart no user is logged in; the Parse SDK keeps the
        /// current user on disk between runs.
        /// </summary>
        public static ParseUser CurrentUser { get; private set; }

        public string Username
        {
            get { return GetProperty<string>("username"); }
            set { SetProperty(value, "username"); }
        }

        public string Password
        {
            // The password is kept as a plain field, read back by LogInAsync and copied into the
            // logged-in user; a Parse server stores a hash and never returns it.
            set { SetProperty(value, "password"); }
        }

        public string Email
        {
            get { return GetProperty<string>("email"); }
            set { SetProperty(value, "email"); }
        }

        /// <summary>
        /// Only the username is checked: an empty name or password and a repeated email pass here,
        /// which a Parse server refuses.
        /// </summary>
        public Task SignUpAsync()
        {
            if (ParseStore.Objects("_User").Any(r => (string)r["username"] == Username))
            {
                return Task.FromException(new ParseException(ParseException.ErrorCode.UsernameTaken, "username " + Username + " already taken"));
            }
            SaveAsync();
            CurrentUser = this;
            return Task.CompletedTask;
        }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            JObject row = ParseStore.Objects("_User").FirstOrDefault(r => (string)r["username"] == username && (string)r["password"] == password);
            if (row == null)
            {
                return Task.FromException<ParseUser>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "invalid login parameters"));
            }
            CurrentUser = FromRow<ParseUser>(row);
            return Task.FromResult(CurrentUser);
        }

        public static Task LogOutAsync()
        {
            CurrentUser = null;
            return Task.CompletedTask;
        }
    }

    public class ParseQuery<T> where T : ParseObject, new()
    {
        readonly List<Func<JObject, bool>> _where = new List<Func<JObject, bool>>();
        readonly List<(string key, bool descending)> _order = new List<(string, bool)>();
        int _limit = 100;

        ParseQuery<T> Where(Func<JObject, bool> condition)
        {
            _where.Add(condition);
            return this;
        }

        /// <summary>
        /// Numbers compare as doubles and other values as ordinal strings, so the string "5" equals
        /// the number 5, which Parse's typed equality would not match.
        /// </summary>
        static int Compare(JToken a, object b)
        {
            if (a == null || a.Type == JTokenType.Null)
            {
                return b == null ? 0 : -1;
            }
            if ((a.Type == JTokenType.Integer || a.Type == JTokenType.Float) && b is IConvertible && !(b is string))
            {
                return ((double)a).CompareTo(Convert.ToDouble(b));
            }
            return string.CompareOrdinal((string)a, Convert.ToString(b));
        }

        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            return Where(r => r[key] != null && Compare(r[key], value) == 0);
        }

        public ParseQuery<T> WhereGreaterThan(string key, object value)
        {
            return Where(r => r[key] != null && Compare(r[key], value) > 0);
        }

        public ParseQuery<T> WhereLessThan(string key, object value)
        {
            return Where(r => r[key] != null && Compare(r[key], value) < 0);
        }

        public ParseQuery<T> WhereNotContainedIn<TIn>(string key, IEnumerable<TIn> values)
        {
            return Where(r => !values.Any(v => r[key] != null && Compare(r[key], v) == 0));
        }

        public ParseQuery<T> OrderBy(string key)
        {
            _order.Clear();
            _order.Add((key, false));
            return this;
        }

        public ParseQuery<T> OrderByDescending(string key)
        {
            _order.Clear();
            _order.Add((key, true));
            return this;
        }

        public ParseQuery<T> Limit(int count)
        {
            _limit = count;
            return this;
        }

        IEnumerable<JObject> Rows()
        {
            IEnumerable<JObject> rows = ParseStore.Objects(ParseObject.ClassNameOf(typeof(T))).Where(r => _where.All(w => w(r)));
            foreach ((string key, bool descending) in _order)
            {
                Comparison<JObject> compare = (x, y) => Compare(x[key], (y[key] as JValue)?.Value);
                List<JObject> sorted = rows.ToList();
                sorted.Sort((x, y) => descending ? compare(y, x) : compare(x, y));
                rows = sorted;
            }
            return rows;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            return Task.FromResult<IEnumerable<T>>(Rows().Take(_limit).Select(ParseObject.FromRow<T>).ToList());
        }

        /// <summary>Fails, as the SDK does, when nothing matches.</summary>
        public Task<T> FirstAsync()
        {
            JObject row = Rows().FirstOrDefault();
            return row == null
                ? Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "no results found for query"))
                : Task.FromResult(ParseObject.FromRow<T>(row));
        }

        public Task<int> CountAsync()
        {
            return Task.FromResult(Rows().Count());
        }

        public Task<T> GetAsync(string objectId)
        {
            return WhereEqualTo("objectId", objectId).FirstAsync();
        }
    }
}
