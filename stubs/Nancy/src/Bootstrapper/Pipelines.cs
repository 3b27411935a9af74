// Stand-in for Nancy 1.x (no registry serves it): the before, after and error pipelines that
// application start-up tasks and request start-up fill.
using System;
using System.Collections.Generic;

namespace Nancy.Bootstrapper
{
    public interface IPipelines
    {
        BeforePipeline BeforeRequest { get; set; }

        AfterPipeline AfterRequest { get; set; }

        ErrorPipeline OnError { get; set; }
    }

    public class Pipelines : IPipelines
    {
        public Pipelines()
        {
            BeforeRequest = new BeforePipeline();
            AfterRequest = new AfterPipeline();
            OnError = new ErrorPipeline();
        }

        /// <summary>A copy whose items can be added to without touching the original.</summary>
        public Pipelines(IPipelines pipelines)
        {
            BeforeRequest = new BeforePipeline();
            BeforeRequest.Items.AddRange(pipelines.BeforeRequest.Items);
            AfterRequest = new AfterPipeline();
            AfterRequest.Items.AddRange(pipelines.AfterRequest.Items);
            OnError = new ErrorPipeline();
            OnError.Items.AddRange(pipelines.OnError.Items);
        }

        public BeforePipeline BeforeRequest { get; set; }

        public AfterPipeline AfterRequest { get; set; }

        public ErrorPipeline OnError { get; set; }
    }

    /// <summary>
    /// Items are plain delegates here, whereas Nancy's pipelines also hold named items that can be
    /// inserted, replaced or removed by name.
    /// </summary>
    public abstract class Pipeline<TDelegate>
    {
        internal readonly List<TDelegate> Items = new List<TDelegate>();

        public void AddItemToStartOfPipeline(TDelegate item)
        {
            Items.Insert(0, item);
        }

        public void AddItemToEndOfPipeline(TDelegate item)
        {
            Items.Add(item);
        }
    }

    /// <summary>The first item that returns a response ends the pipeline and skips the route.</summary>
    public class BeforePipeline : Pipeline<Func<NancyContext, Response>>
    {
        /// <summary>
        /// Takes only synchronous items, whereas Nancy's before pipeline also accepts async items
        /// that take a cancellation token.
        /// </summary>
        public static BeforePipeline operator +(BeforePipeline pipeline, Func<NancyContext, Response> item)
        {
            pipeline.AddItemToEndOfPipeline(item);
            return pipeline;
        }

        internal Response Invoke(NancyContext context)
        {
            foreach (var item in Items.ToArray())
            {
                var response = item(context);
                if (response != null)
                {
                    return response;
                }
            }

            return null;
        }
    }

    public class AfterPipeline : Pipeline<Action<NancyContext>>
    {
        public static AfterPipeline operator +(AfterPipeline pipeline, Action<NancyContext> item)
        {
            pipeline.AddItemToEndOfPipeline(item);
            return pipeline;
        }

        internal void Invoke(NancyContext context)
        {
            foreach (var item in Items.ToArray())
            {
                item(context);
            }
        }
    }

    /// <summary>The first item that returns a response answers the failed request.</summary>
    public class ErrorPipeline : Pipeline<Func<NancyContext, Exception, Response>>
    {
        public static ErrorPipeline operator +(ErrorPipeline pipeline, Func<NancyContext, Exception, Response> item)
        {
            pipeline.AddItemToEndOfPipeline(item);
            return pipeline;
        }

        internal Response Invoke(NancyContext context, Exception exception)
        {
            foreach (var item in Items.ToArray())
            {
                var response = item(context, exception);
                if (response != null)
                {
                    return response;
                }
            }

            return null;
        }
    }

    public interface IApplicationStartup
    {
        void Initialize(IPipelines pipelines);
    }
}
