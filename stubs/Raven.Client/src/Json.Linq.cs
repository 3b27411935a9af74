// Stand-in for Raven.Json.Linq of the RavenDB 2.5 client (no registry serves it): RavenJToken,
// RavenJObject, RavenJArray and RavenJValue are thin views over Newtonsoft's JToken tree, so a
// change through one view is seen by every other view of the same token.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Linq;
using Raven.Client.Document;

namespace Raven.Json.Linq
{
    public abstract class RavenJToken
    {
        internal JToken Token { get; set; }

        internal static RavenJToken Wrap(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            if (token is JObject)
            {
                return new RavenJObject((JObject)token);
            }
            if (token is JArray)
            {
                return new RavenJArray((JArray)token);
            }
            return new RavenJValue(token);
        }

        public T Value<T>()
        {
            if (typeof(RavenJToken).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)this;
            }
            return Token.ToObject<T>();
        }

        public T Value<T>(string key)
        {
            var child = Wrap(Token[key]);
            return child == null ? default(T) : child.Value<T>();
        }

        public IEnumerable<RavenJToken> Values()
        {
            return Token.Children().Select(c => c is JProperty ? Wrap(((JProperty)c).Value) : Wrap(c));
        }

        /// <summary>
        /// A string value gives the bare string; anything else its JSON text.
        /// </summary>
        public override string ToString()
        {
            var value = Token as JValue;
            if (value != null && (value.Type == JTokenType.String || value.Type == JTokenType.Null))
            {
                return (string)value.Value ?? string.Empty;
            }
            return Token.ToString();
        }

        public static implicit operator RavenJToken(string value)
        {
            return new RavenJValue(value);
        }

        public static implicit operator RavenJToken(bool value)
        {
            return new RavenJValue(value);
        }

        public static implicit operator RavenJToken(int value)
        {
            return new RavenJValue(value);
        }

        public static implicit operator RavenJToken(long value)
        {
            return new RavenJValue(value);
        }

        public static implicit operator RavenJToken(decimal value)
        {
            return new RavenJValue(value);
        }

        public static implicit operator RavenJToken(DateTime value)
        {
            return new RavenJValue(value);
        }
    }

    public class RavenJValue : RavenJToken
    {
        public RavenJValue(object value)
        {
            Token = new JValue(value);
        }

        internal RavenJValue(JToken token)
        {
            Token = token;
        }
    }

    public class RavenJObject : RavenJToken, IEnumerable<KeyValuePair<string, RavenJToken>>
    {
        public RavenJObject()
        {
            Token = new JObject();
        }

        internal RavenJObject(JObject token)
        {
            Token = token;
        }

        internal JObject Object
        {
            get { return (JObject)Token; }
        }

        /// <summary>
        /// Accepts what Load&lt;object&gt; returns (its JSON is copied), RavenJ tokens, and any
        /// object or dictionary, serialized as the document store does (enums as names).
        /// </summary>
        public static RavenJObject FromObject(object value)
        {
            var dynamicJson = value as IDynamicJsonObject;
            if (dynamicJson != null)
            {
                return new RavenJObject((JObject)dynamicJson.Inner.Token.DeepClone());
            }
            var token = value as RavenJToken;
            if (token != null)
            {
                return new RavenJObject((JObject)token.Token.DeepClone());
            }
            return new RavenJObject(JObject.FromObject(value, DocumentConvention.PlainSerializer));
        }

        public RavenJToken this[string key]
        {
            get { return Wrap(Object[key]); }
            set { Object[key] = value == null ? JValue.CreateNull() : value.Token; }
        }

        public bool ContainsKey(string key)
        {
            return Object.Property(key) != null;
        }

        public ICollection<string> Keys
        {
            get { return Object.Properties().Select(p => p.Name).ToList(); }
        }

        public void Add(string key, RavenJToken value)
        {
            Object.Add(key, value == null ? JValue.CreateNull() : value.Token);
        }

        public IEnumerator<KeyValuePair<string, RavenJToken>> GetEnumerator()
        {
            return Object.Properties().Select(p => new KeyValuePair<string, RavenJToken>(p.Name, Wrap(p.Value))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class RavenJArray : RavenJToken, IEnumerable<RavenJToken>
    {
        public RavenJArray()
        {
            Token = new JArray();
        }

        internal RavenJArray(JArray token)
        {
            Token = token;
        }

        public void Add(RavenJToken token)
        {
            ((JArray)Token).Add(token == null ? JValue.CreateNull() : token.Token);
        }

        public IEnumerator<RavenJToken> GetEnumerator()
        {
            return ((JArray)Token).Select(Wrap).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class RavenJTokenReader : JTokenReader
    {
        public RavenJTokenReader(RavenJToken token) : base(token.Token)
        {
            DateParseHandling = DateParseHandling.None;
        }
    }
}
