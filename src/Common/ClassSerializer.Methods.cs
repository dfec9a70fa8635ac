// The working half of ClassSerializer: one reflective converter behind the typed slots of
// ClassSerializer.cs, reading and writing MiniJSON shapes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using MiniJSON;

namespace Common
{
    /// <summary>
    /// Marks a type ClassSerializer converts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class ClassSerializeAttribute : Attribute
    {
    }

    /// <summary>
    /// These are the delegate shapes of the typed slots. Init binds each slot to the generic method
    /// of the same role, and takes the converted type from the delegate's last type argument.
    /// </summary>
    public delegate TDict ToDictionaryFunc<TDict, T>(T value);
    public delegate void DictionaryToFunc<T>(IDictionary dict, out T value);
    public delegate string ToJsonFunc<T>(T value);
    public delegate void JsonToFunc<T>(string json, out T value);
    public delegate byte[] ToByteFunc<T>(T value);
    public delegate void ByteToFunc<T>(byte[] bytes, out T value);
    public delegate T EncodeFunc<T>(T value);
    public delegate T DecodeFunc<T>(T value);

    /// <summary>
    /// Objects become JSON objects keyed by their public fields and get/set properties (a
    /// "FooProp" property that wraps field "Foo" is left out); arrays and lists become JSON
    /// arrays, enums their names. Encode/Decode protect the numeric and string members of a row
    /// through CryptMgr.
    /// </summary>
    public static partial class ClassSerializer
    {
        #region Slots

        // Generic method behind each delegate type of the slots.
        private static readonly Dictionary<Type, string> _implByDelegate = new Dictionary<Type, string>
        {
            { typeof(ToDictionaryFunc<,>), nameof(ToDictionaryImpl) },
            { typeof(DictionaryToFunc<>), nameof(DictionaryToImpl) },
            { typeof(ToJsonFunc<>), nameof(ToJsonImpl) },
            { typeof(JsonToFunc<>), nameof(JsonToImpl) },
            { typeof(ToByteFunc<>), nameof(ToByteImpl) },
            { typeof(ByteToFunc<>), nameof(ByteToImpl) },
            { typeof(EncodeFunc<>), nameof(EncodeImpl) },
            { typeof(DecodeFunc<>), nameof(DecodeImpl) },
        };

        /// <summary>
        /// Set on the first Init call, so later calls return at once.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// Fills every slot by its declared delegate type. Calling it again does nothing.
        /// </summary>
        public static void Init()
        {
            if (_initialized)
            {
                return;
            }
            _initialized = true;

            // Every private static field is scanned, but only fields whose generic definition is a
            // key of _implByDelegate are filled. _implByDelegate itself (a Dictionary<,>),
            // _members and the other helpers are therefore skipped.
            foreach (FieldInfo field in typeof(ClassSerializer).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                Type type = field.FieldType;
                string implName;
                if (!type.IsGenericType || !_implByDelegate.TryGetValue(type.GetGenericTypeDefinition(), out implName))
                {
                    continue;
                }

                // The converted type is the last type argument (ToDictionaryFunc has the dictionary first).
                Type[] args = type.GetGenericArguments();
                // For example, a slot typed JsonToFunc<Foo> binds JsonToImpl<Foo>, and a slot
                // typed ToDictionaryFunc<Dictionary<string, object>, Foo> binds
                // ToDictionaryImpl<Foo>.
                MethodInfo impl = typeof(ClassSerializer)
                    .GetMethod(implName, BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(args[args.Length - 1]);
                // CreateDelegate throws unless the closed method's signature fits the slot's
                // delegate type.
                field.SetValue(null, Delegate.CreateDelegate(type, impl));
            }
        }

        #endregion Slots

        #region Public

        public static void DictionaryTo<T>(IDictionary dict, out T value)
        {
            DictionaryToImpl(dict, out value);
        }

        public static void JsonTo<T>(string json, out T value)
        {
            JsonToImpl(json, out value);
        }

        /// <summary>
        /// Extension form that returns the value directly instead of through an out parameter, as
        /// in json.JsonTo&lt;Foo&gt;().
        /// </summary>
        public static T JsonTo<T>(this string json)
        {
            T value;
            JsonToImpl(json, out value);
            return value;
        }

        /// <summary>
        /// Extension on every type, so any value can call ToJson; each one goes through ToJsonValue
        /// before MiniJSON writes it.
        /// </summary>
        public static string ToJson<T>(this T value)
        {
            return ToJsonImpl(value);
        }

        public static T Encode<T>(T value)
        {
            return EncodeImpl(value);
        }

        public static T Decode<T>(T value)
        {
            return DecodeImpl(value);
        }

        #endregion Public

        #region Implementation

        private static Dictionary<string, object> ToDictionaryImpl<T>(T value)
        {
            // The as cast gives null when the value does not map to a JSON object. Null, a string,
            // a number or an int[] (which becomes a List) all return null.
            return ToJsonValue(value) as Dictionary<string, object>;
        }

        /// <summary>
        /// A null dictionary gives the default value.
        /// </summary>
        private static void DictionaryToImpl<T>(IDictionary dict, out T value)
        {
            value = dict == null ? default(T) : (T)FromJsonValue(dict, typeof(T));
        }

        private static string ToJsonImpl<T>(T value)
        {
            return Json.Serialize(ToJsonValue(value));
        }

        /// <summary>
        /// Empty or unparsable text gives the default value.
        /// </summary>
        private static void JsonToImpl<T>(string json, out T value)
        {
            object parsed = string.IsNullOrEmpty(json) ? null : Json.Deserialize(json);
            // Besides empty or unparsable text, the JSON literal null also parses to null, so
            // "null" read as int gives 0.
            value = parsed == null ? default(T) : (T)FromJsonValue(parsed, typeof(T));
        }

        private static byte[] ToByteImpl<T>(T value)
        {
            // The bytes are the UTF-8 text of the JSON, which ByteToImpl decodes the same way
            // before parsing.
            return Encoding.UTF8.GetBytes(ToJsonImpl(value));
        }

        private static void ByteToImpl<T>(byte[] bytes, out T value)
        {
            // A null array passes null text on, which JsonToImpl turns into the default value.
            JsonToImpl(bytes == null ? null : Encoding.UTF8.GetString(bytes), out value);
        }

        /// <summary>
        /// Encode and Decode share Protect and differ only in its direction flag.
        /// </summary>
        private static T EncodeImpl<T>(T value)
        {
            return Protect(value, true);
        }

        private static T DecodeImpl<T>(T value)
        {
            return Protect(value, false);
        }

        #endregion Implementation

        #region Members

        /// <summary>
        /// A public field or get/set property of a serialized type.
        /// </summary>
        private sealed class Member
        {
            /// <summary>
            /// Serves as the JSON key and equals the C# member name, so renaming a member changes
            /// the JSON it reads and writes.
            /// </summary>
            public string Name;
            public Type Type;
            public Func<object, object> Get;
            /// <summary>
            /// Null for readonly fields: they are written to JSON, but FromJsonValue and Protect
            /// never set them.
            /// </summary>
            public Action<object, object> Set;
        }

        /// <summary>
        /// Per-type cache, filled on first use by GetMembers and never cleared.
        /// </summary>
        private static readonly Dictionary<Type, Member[]> _members = new Dictionary<Type, Member[]>();

        private static Member[] GetMembers(Type type)
        {
            Member[] members;
            if (_members.TryGetValue(type, out members))
            {
                return members;
            }

            var list = new List<Member>();
            var fieldNames = new HashSet<string>();
            // Only public instance members count, so private fields and static members are never
            // serialized.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                FieldInfo f = field;
                // Field names are recorded for the Prop check on properties below.
                fieldNames.Add(f.Name);
                list.Add(new Member
                {
                    Name = f.Name,
                    Type = f.FieldType,
                    Get = f.GetValue,
                    Set = f.IsInitOnly ? (Action<object, object>)null : f.SetValue,
                });
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyInfo p = property;
                // Indexers are left out, and so are properties lacking a public getter or setter,
                // because GetGetMethod and GetSetMethod without arguments return only public
                // accessors.
                if (p.GetIndexParameters().Length != 0 || p.GetGetMethod() == null || p.GetSetMethod() == null)
                {
                    continue;
                }
                // "FooProp" only wraps field "Foo".
                if (p.Name.EndsWith("Prop", StringComparison.Ordinal) && fieldNames.Contains(p.Name.Substring(0, p.Name.Length - 4)))
                {
                    // For example, with a public field Gold, a property GoldProp is skipped; a
                    // property GemProp with no field Gem is kept.
                    continue;
                }
                list.Add(new Member
                {
                    Name = p.Name,
                    Type = p.PropertyType,
                    Get = p.GetValue,
                    Set = p.SetValue,
                });
            }

            // Cached under the type it was asked for, so later calls reuse the same reflection
            // results.
            members = list.ToArray();
            _members[type] = members;
            return members;
        }

        #endregion Members

        #region JSON shapes

        /// <summary>
        /// A value as MiniJSON writes it: null, string, bool, number, List of object or
        /// Dictionary of string to object.
        /// </summary>
        private static object ToJsonValue(object value)
        {
            if (value == null)
            {
                return null;
            }

            Type type = value.GetType();
            // Strings are caught here, before the IEnumerable test below, which would otherwise
            // turn them into lists of chars. char is excluded from the primitives so that it
            // becomes a one-character string.
            if (value is string || value is bool || (type.IsPrimitive && !(value is char)))
            {
                return value;
            }
            // Enums go out by name, so ErrorCode.NotRanked becomes "NotRanked", which
            // FromJsonValue parses back with Enum.Parse.
            if (value is char || value is Enum)
            {
                return value.ToString();
            }
            // Dictionaries are tested before IEnumerable because they enumerate too. Each key
            // becomes a string in the invariant culture, so a key of 1.5f becomes "1.5" whatever
            // the machine's locale.
            if (value is IDictionary dictionary)
            {
                var result = new Dictionary<string, object>();
                foreach (DictionaryEntry entry in dictionary)
                {
                    result[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToJsonValue(entry.Value);
                }
                return result;
            }
            // Arrays, lists and any other enumerable become JSON arrays, with each item converted
            // in turn.
            if (value is IEnumerable enumerable)
            {
                var result = new List<object>();
                foreach (object item in enumerable)
                {
                    result.Add(ToJsonValue(item));
                }
                return result;
            }

            // Anything else is written member by member from its runtime type, so a subclass's
            // extra members are included and nested objects recurse.
            var obj = new Dictionary<string, object>();
            foreach (Member member in GetMembers(type))
            {
                obj[member.Name] = ToJsonValue(member.Get(value));
            }
            return obj;
        }

        /// <summary>
        /// Converts a MiniJSON value to type: numbers to any numeric type, names or numbers to
        /// enums, arrays to arrays and lists, objects to dictionaries or to the type's members
        /// (members the JSON lacks keep their initial values).
        /// </summary>
        private static object FromJsonValue(object json, Type type)
        {
            if (json == null)
            {
                // A null value gives a new default for value types (0, false, a zeroed struct) and
                // null for reference types.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(object))
            {
                // An object target takes the raw MiniJSON value unchanged.
                return json;
            }

            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                // A Nullable target converts to its underlying type, and the boxed result fits the
                // Nullable slot.
                return FromJsonValue(json, underlying);
            }

            if (type == typeof(string))
            {
                // A JSON array or object read into a string keeps its JSON text. Scalars use the
                // invariant culture, so 3.5 becomes "3.5" and true becomes "True".
                return (json is IList || json is IDictionary) ? Json.Serialize(json) : Convert.ToString(json, CultureInfo.InvariantCulture);
            }
            if (type.IsEnum)
            {
                // Names go through Enum.Parse and numbers through Enum.ToObject, so "NotRanked"
                // and 2 both give ErrorCode.NotRanked.
                return json is string name ? Enum.Parse(type, name) : Enum.ToObject(type, Convert.ToInt64(json, CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive)
            {
                // Convert.ChangeType rounds rather than truncates, so 2.7 read into an int gives
                // 3.
                return Convert.ChangeType(json, type, CultureInfo.InvariantCulture);
            }

            if (type.IsArray)
            {
                // The JSON value must be a list here; the array is sized from it and each item is
                // converted to the element type.
                IList list = (IList)json;
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    array.SetValue(FromJsonValue(list[i], elementType), i);
                }
                return array;
            }

            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                Type[] args = type.GetGenericArguments();
                if (definition == typeof(List<>))
                {
                    // The List<T> is filled through its non-generic IList, with each item
                    // converted to T.
                    IList result = (IList)Activator.CreateInstance(type);
                    foreach (object item in (IList)json)
                    {
                        result.Add(FromJsonValue(item, args[0]));
                    }
                    return result;
                }
                if (definition == typeof(Dictionary<,>))
                {
                    IDictionary result = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry entry in (IDictionary)json)
                    {
                        // JSON keys arrive as strings and are converted to the key type, the
                        // reverse of ToJsonValue. For example, "3" read into an int key gives 3.
                        result[FromJsonValue(entry.Key, args[0])] = FromJsonValue(entry.Value, args[1]);
                    }
                    return result;
                }
            }

            // Any other type, including generic types other than List and Dictionary, is read as a
            // JSON object. It needs a public parameterless constructor (structs always have one),
            // and keys matching no member are ignored.
            IDictionary dict = (IDictionary)json;
            object obj = Activator.CreateInstance(type);
            foreach (Member member in GetMembers(type))
            {
                if (member.Set != null && dict.Contains(member.Name))
                {
                    // For a struct, obj is a box, so each Set writes into the same box that is
                    // returned.
                    member.Set(obj, FromJsonValue(dict[member.Name], member.Type));
                }
            }
            return obj;
        }

        #endregion JSON shapes

        #region Protection

        /// <summary>
        /// MemberwiseClone is protected on object, so it is fetched by reflection to copy values of
        /// other types.
        /// </summary>
        private static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// A copy of value whose numeric and string members (and arrays of them) went through
        /// CryptMgr.Encode or Decode; bools, enums and nested objects stay as they are.
        /// </summary>
        private static T Protect<T>(T value, bool encode)
        {
            // Boxing lets one path handle classes and structs, since a struct is already a
            // separate copy once boxed.
            object boxed = value;
            if (boxed == null)
            {
                return value;
            }

            Type type = boxed.GetType();
            if (!type.IsValueType)
            {
                // A shallow copy, so the member assignments below land on the copy and not on the
                // caller's object; arrays and nested objects are still the same instances.
                boxed = _memberwiseClone.Invoke(boxed, null);
            }

            // Members come from the runtime type, so a subclass passed as its base type is
            // protected in full.
            foreach (Member member in GetMembers(type))
            {
                if (member.Set == null)
                {
                    // Readonly fields cannot be set back, so they stay as they are.
                    continue;
                }
                object current = member.Get(boxed);
                object changed = encode ? EncodeValue(current) : DecodeValue(current);
                // Values the switch leaves alone come back as the same reference (bools, enums,
                // doubles, nested objects, null) and are not written. A converted int comes back
                // in a new box, so it is always set.
                if (!ReferenceEquals(changed, current))
                {
                    member.Set(boxed, changed);
                }
            }
            return (T)boxed;
        }

        private static object EncodeValue(object value)
        {
            // A boxed enum matches none of these cases because it is not a boxed int, so enums
            // stay as they are. double, short, byte and lists also fall to default.
            switch (value)
            {
                case int v: return CryptMgr.Encode(v);
                case long v: return CryptMgr.Encode(v);
                case float v: return CryptMgr.Encode(v);
                case string v: return CryptMgr.Encode(v);
                case int[] v: return CryptMgr.Encode(v);
                case long[] v: return CryptMgr.Encode(v);
                case float[] v: return CryptMgr.Encode(v);
                case string[] v: return CryptMgr.Encode(v);
                default: return value;
            }
        }

        private static object DecodeValue(object value)
        {
            // Mirrors EncodeValue case for case, so Decode handles the same member types that
            // Encode changes.
            switch (value)
            {
                case int v: return CryptMgr.Decode(v);
                case long v: return CryptMgr.Decode(v);
                case float v: return CryptMgr.Decode(v);
                case string v: return CryptMgr.Decode(v);
                case int[] v: return CryptMgr.Decode(v);
                case long[] v: return CryptMgr.Decode(v);
                case float[] v: return CryptMgr.Decode(v);
                case string[] v: return CryptMgr.Decode(v);
                default: return value;
            }
        }

        #endregion Protection
    }
}
