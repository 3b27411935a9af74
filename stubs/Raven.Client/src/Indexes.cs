// Stand-in for Raven.Client.Indexes of the RavenDB 2.5 client (no registry serves it): index and
// transformer definitions. Here an index is not sent to a server: its Map/AddMap, Reduce and
// TransformResults run in the client over the stored documents (IndexRunner), and Execute only
// registers the name with the database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Raven.Abstractions.Indexing;
using Raven.Client.Document;

namespace Raven.Client.Indexes
{
    /// <summary>
    /// What an index is made of: its maps (each over the collection of its document type), its
    /// reduce, the type reduce works on, and the fields sorted as numbers.
    /// </summary>
    internal class IndexDefinitionData
    {
        public IndexDefinitionData()
        {
            Maps = new List<Tuple<Type, LambdaExpression>>();
            SortOptions = new Dictionary<string, SortOptions>(StringComparer.OrdinalIgnoreCase);
        }

        public List<Tuple<Type, LambdaExpression>> Maps { get; private set; }
        public LambdaExpression Reduce { get; set; }
        public Type ReduceResultType { get; set; }

        public Dictionary<string, SortOptions> SortOptions { get; private set; }
    }

    [InheritedExport]
    public abstract class AbstractIndexCreationTask
    {
        /// <summary>
        /// The class name with "_" turned into "/", e.g. Company_Search is "Company/Search".
        /// </summary>
        public virtual string IndexName
        {
            get { return GetType().Name.Replace("_", "/"); }
        }

        /// <summary>
        /// Unlike in RavenDB, the index definition is never sent to a server; the store only
        /// registers the task.
        /// </summary>
        public void Execute(IDocumentStore store)
        {
            store.ExecuteIndex(this);
        }

        internal virtual IndexDefinitionData Definition
        {
            get { return new IndexDefinitionData(); }
        }
    }

    public abstract class AbstractGenericIndexCreationTask<TReduceResult> : AbstractIndexCreationTask
    {
        readonly Dictionary<string, SortOptions> _sortOptions = new Dictionary<string, SortOptions>(StringComparer.OrdinalIgnoreCase);

        protected internal Expression<Func<IEnumerable<TReduceResult>, IEnumerable>> Reduce { get; set; }

        /// <summary>
        /// Index, Store and Analyze ignore their arguments in this stub. The real methods record
        /// these field options in the index definition sent to the server.
        /// </summary>
        protected void Index(Expression<Func<TReduceResult, object>> field, FieldIndexing indexing)
        {
        }

        protected void Store(Expression<Func<TReduceResult, object>> field, FieldStorage storage)
        {
        }

        protected void Analyze(Expression<Func<TReduceResult, object>> field, string analyzer)
        {
        }

        protected void Sort(Expression<Func<TReduceResult, object>> field, SortOptions sort)
        {
            _sortOptions[RowLambda.PathOf(field)] = sort;
        }

        protected void Sort(string field, SortOptions sort)
        {
            _sortOptions[field] = sort;
        }

        internal IndexDefinitionData BaseDefinition()
        {
            var definition = new IndexDefinitionData { Reduce = Reduce, ReduceResultType = typeof(TReduceResult) };
            foreach (var sort in _sortOptions)
            {
                definition.SortOptions[sort.Key] = sort.Value;
            }
            return definition;
        }
    }

    public abstract class AbstractIndexCreationTask<TDocument, TReduceResult> : AbstractGenericIndexCreationTask<TReduceResult>
    {
        protected internal Expression<Func<IEnumerable<TDocument>, IEnumerable>> Map { get; set; }

        internal override IndexDefinitionData Definition
        {
            get
            {
                var definition = BaseDefinition();
                if (Map != null)
                {
                    definition.Maps.Add(Tuple.Create(typeof(TDocument), (LambdaExpression)Map));
                }
                return definition;
            }
        }
    }

    public abstract class AbstractIndexCreationTask<TDocument> : AbstractIndexCreationTask<TDocument, TDocument>
    {
    }

    public abstract class AbstractMultiMapIndexCreationTask<TReduceResult> : AbstractGenericIndexCreationTask<TReduceResult>
    {
        readonly List<Tuple<Type, LambdaExpression>> _maps = new List<Tuple<Type, LambdaExpression>>();

        protected void AddMap<TSource>(Expression<Func<IEnumerable<TSource>, IEnumerable>> map)
        {
            _maps.Add(Tuple.Create(typeof(TSource), (LambdaExpression)map));
        }

        internal override IndexDefinitionData Definition
        {
            get
            {
                var definition = BaseDefinition();
                definition.Maps.AddRange(_maps);
                return definition;
            }
        }
    }

    public abstract class AbstractMultiMapIndexCreationTask : AbstractMultiMapIndexCreationTask<object>
    {
    }

    [InheritedExport]
    public abstract class AbstractTransformerCreationTask
    {
        public virtual string TransformerName
        {
            get { return GetType().Name.Replace("_", "/"); }
        }

        public void Execute(IDocumentStore store)
        {
            store.ExecuteTransformer(this);
        }

        internal virtual Type FromType
        {
            get { return typeof(object); }
        }

        internal virtual IEnumerable<object> Transform(IEnumerable<object> results)
        {
            return results;
        }
    }

    public abstract class AbstractTransformerCreationTask<TFrom> : AbstractTransformerCreationTask
    {
        protected internal Expression<Func<IEnumerable<TFrom>, IEnumerable>> TransformResults { get; set; }

        internal override Type FromType
        {
            get { return typeof(TFrom); }
        }

        /// <summary>
        /// Runs TransformResults over all the results at once, as it may group across them.
        /// </summary>
        internal override IEnumerable<object> Transform(IEnumerable<object> results)
        {
            // Results are transformed here in the client, while in RavenDB the server applies the
            // transformer to query results.
            return IndexRunner.Compile(GetType(), typeof(TFrom), TransformResults)(results).Cast<object>().ToList();
        }
    }

    public static class IndexCreation
    {
        /// <summary>
        /// Registers every index and transformer class of the assembly with the store's database.
        /// </summary>
        public static void CreateIndexes(Assembly assembly, IDocumentStore store)
        {
            foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null))
            {
                if (typeof(AbstractIndexCreationTask).IsAssignableFrom(type))
                {
                    store.ExecuteIndex((AbstractIndexCreationTask)Activator.CreateInstance(type));
                }
                else if (typeof(AbstractTransformerCreationTask).IsAssignableFrom(type))
                {
                    store.ExecuteTransformer((AbstractTransformerCreationTask)Activator.CreateInstance(type));
                }
            }
        }
    }
}
