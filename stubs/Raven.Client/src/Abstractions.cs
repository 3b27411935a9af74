// Stand-in for Raven.Abstractions of the RavenDB 2.5 client (no registry serves it): the data
// classes, enums and small helpers the callers name.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Raven.Json.Linq;

namespace Raven.Abstractions.Data
{
    public enum QueryOperator
    {
        Or,
        And,
    }

    public class IndexQuery
    {
        public string Query { get; set; }
        public QueryOperator DefaultOperator { get; set; }
    }

    public enum PatchCommandType
    {
        Set,
    }

    public class PatchRequest
    {
        public PatchCommandType Type { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Besides the value, only Type and Name are kept. PatchCommandType has only Set, while
        /// RavenDB's enum also has Unset, Add, Inc and others.
        /// </summary>
        public RavenJToken Value { get; set; }
    }

    public class ScriptedPatchRequest
    {
        public string Script { get; set; }
    }

    public class BulkInsertOptions
    {
        public BulkInsertOptions()
        {
            BatchSize = 512;
        }

        public bool CheckForUpdates { get; set; }
        public bool CheckReferencesInIndexes { get; set; }
        public int BatchSize { get; set; }
    }

    public class DatabaseStatistics
    {
        public string[] StaleIndexes { get; set; }
    }

    public class DatabaseDocument
    {
        public DatabaseDocument()
        {
            Settings = new Dictionary<string, string>();
        }

        public string Id { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }

    public class JsonDocument
    {
        public RavenJObject DataAsJson { get; set; }
    }

    public class RavenConnectionStringOptions
    {
        public string Url { get; set; }
        public string DefaultDatabase { get; set; }
    }

    /// <summary>
    /// Reads a connection string of the form "Url=http://host:port;Database=name" (or a plain
    /// URL) from the application configuration.
    /// </summary>
    public class ConnectionStringParser<TConnectionString> where TConnectionString : RavenConnectionStringOptions, new()
    {
        readonly string _connectionString;

        ConnectionStringParser(string connectionString)
        {
            _connectionString = connectionString;
        }

        public TConnectionString ConnectionStringOptions { get; private set; }

        public static ConnectionStringParser<TConnectionString> FromConnectionStringName(string name)
        {
            var settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null)
            {
                throw new ArgumentException("Could not find connection string name: " + name);
            }
            return new ConnectionStringParser<TConnectionString>(settings.ConnectionString);
        }

        public void Parse()
        {
            var options = new TConnectionString();
            foreach (var part in _connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = part.IndexOf('=');
                if (equals < 0)
                {
                    options.Url = part.Trim();
                    continue;
                }
                // Only url, database and defaultdatabase are read, and any other key is dropped.
                // RavenDB's parser also reads options such as user, password and api key.
                var key = part.Substring(0, equals).Trim().ToLowerInvariant();
                var value = part.Substring(equals + 1).Trim();
                if (key == "url")
                {
                    options.Url = value;
                }
                else if (key == "database" || key == "defaultdatabase")
                {
                    options.DefaultDatabase = value;
                }
            }
            ConnectionStringOptions = options;
        }
    }

    public class StreamResult<T>
    {
        public string Key { get; set; }
        public T Document { get; set; }
    }

    public class QueryResult
    {
        public int TotalResults { get; set; }
    }
}

namespace Raven.Abstractions.Indexing
{
    public enum FieldIndexing
    {
        Analyzed,
    }

    public enum FieldStorage
    {
        Yes,
    }

    public enum SortOptions
    {
        None,
        Long,
    }
}

namespace Raven.Abstractions.Smuggler
{
    [Flags]
    public enum ItemType
    {
        Documents = 1,
    }

    public class FilterSetting
    {
        public FilterSetting()
        {
            Values = new List<string>();
        }

        public string Path { get; set; }
        public List<string> Values { get; set; }
        public bool ShouldMatch { get; set; }
    }

    public class SmugglerOptions
    {
        public SmugglerOptions()
        {
            Filters = new List<FilterSetting>();
            // Only documents are selected by default, and ItemType has no other member. RavenDB's
            // SmugglerOptions selects indexes, documents, attachments and transformers.
            OperateOnTypes = ItemType.Documents;
        }

        public ItemType OperateOnTypes { get; set; }
        public List<FilterSetting> Filters { get; set; }
    }
}

namespace Raven.Abstractions.Replication
{
    public enum TransitiveReplicationOptions
    {
        None,
        Replicate,
    }

    public class ReplicationDestination
    {
        public string Url { get; set; }
        public string Database { get; set; }
        public bool IgnoredClient { get; set; }
        public bool Disabled { get; set; }
        public TransitiveReplicationOptions TransitiveReplicationBehavior { get; set; }
    }

    public class ReplicationDocument
    {
        public ReplicationDocument()
        {
            Id = "Raven/Replication/Destinations";
            Destinations = new List<ReplicationDestination>();
        }

        public string Id { get; set; }
        public List<ReplicationDestination> Destinations { get; set; }
    }
}

namespace Raven.Abstractions.Linq
{
    public interface IDynamicJsonObject
    {
        RavenJObject Inner { get; }
    }

    /// <summary>
    /// What Load&lt;object&gt; gives for a document whose CLR type cannot be found: its JSON, with
    /// dynamic member access to the values.
    /// </summary>
    public class DynamicJsonObject : DynamicObject, IDynamicJsonObject
    {
        public DynamicJsonObject(RavenJObject inner)
        {
            Inner = inner;
        }

        public RavenJObject Inner { get; private set; }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = FromToken(Inner.Object[binder.Name]);
            return true;
        }

        static object FromToken(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            if (token is JObject)
            {
                return new DynamicJsonObject(new RavenJObject((JObject)token));
            }
            if (token is JArray)
            {
                // Arrays come back as plain object arrays of converted items. RavenDB's
                // DynamicJsonObject wraps them in a DynamicList.
                return token.Select(FromToken).ToArray();
            }
            return ((JValue)token).Value;
        }
    }

    public static class RavenJObjectExtensions
    {
        public static T CastTo<T>(this RavenJObject obj)
        {
            return (T)obj.Object.ToObject(typeof(T), Raven.Client.Document.DocumentConvention.LenientSerializer);
        }
    }
}

namespace Raven.Abstractions.Util
{
    public static class RavenQuery
    {
        /// <summary>
        /// Escapes the Lucene special characters of a term with a backslash.
        /// </summary>
        public static string Escape(string term)
        {
            if (string.IsNullOrEmpty(term))
            {
                return "\"\"";
            }
            var builder = new StringBuilder();
            foreach (var c in term)
            {
                if ("\\+-!():^[]\"{}~*?|&/ ".IndexOf(c) >= 0)
                {
                    builder.Append('\\');
                }
                builder.Append(c);
            }
            return builder.ToString();
        }
    }
}

namespace Raven.Abstractions.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }
    }

    public static class ListExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}

namespace Raven.Abstractions
{
    // Imported by the callers, who use nothing from it.
    internal static class NamespaceAnchor
    {
    }
}

namespace Raven.Abstractions.Commands
{
    // Imported by the callers, who use nothing from it.
    internal static class NamespaceAnchor
    {
    }
}
