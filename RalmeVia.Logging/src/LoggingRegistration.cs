/*
 * Hooks request logging into the Nancy pipeline at startup. BeforeRequest stamps a StartTime into
 * the context items. AfterRequest uses that stamp to report elapsed milliseconds, status, method
 * and path through ILogger.ElapsedTime, and sets the console color by status code. OnError passes
 * the exception to ILogger.Exception. An aggregate exception is first expanded into all its leaf
 * and inner exceptions.
 */
using Nancy;
using Nancy.Bootstrapper;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;

namespace RalmeVia.Logging
{
    public class LoggingRegistration : IApplicationStartup
    {
        private readonly ILogger _logger;

        public LoggingRegistration(ILogger logger)
        {
            _logger = logger;
        }

        public void Initialize(IPipelines pipelines)
        {
            pipelines.BeforeRequest += ctx =>
            {
                // The guard keeps Add from throwing on a duplicate key when StartTime is already
                // in the items.
                if (!ctx.Items.ContainsKey("StartTime"))
                {
                    ctx.Items.Add("StartTime", DateTime.Now);
                }
                // Returning null supplies no response, so the request continues to its route.
                return null;
            };

            pipelines.AfterRequest += ctx =>
            {
                // Requests without a StartTime are skipped, so no timing is logged for them.
                if (!ctx.Items.ContainsKey("StartTime"))
                {
                    return;
                }

                // ForegroundColor is process-wide and is not reset here, so it also colors later
                // console output from other threads.
                switch (ctx.Response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        Console.ForegroundColor = ConsoleColor.Green;
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotFound:
                        Console.ForegroundColor = ConsoleColor.Red;
                        break;
                    case HttpStatusCode.NotModified:
                        Console.ForegroundColor = ConsoleColor.Cyan;
                        break;
                    default:
                        Console.ForegroundColor = ConsoleColor.Gray;
                        break;
                }
                // The difference uses the local clock and is truncated to whole milliseconds, so
                // 1234.9 ms becomes 1234.
                var elapsedTime = (int)(DateTime.Now - (DateTime)ctx.Items["StartTime"]).TotalMilliseconds;
                // ToString gives the enum name, such as "OK" or "NotFound", rather than the
                // number.
                var response = ctx.Response.StatusCode.ToString().JustifyRight(15);
                var message = string.Format("{0} {1} {2}", response, ctx.Request.Method, ctx.Request.Url.Path);
                _logger.ElapsedTime(ctx, message, elapsedTime);
            };

            // Returning null leaves the error response to Nancy. Each logged exception is
            // broadcast separately.
            pipelines.OnError += (context, exception) =>
            {
                Console.ForegroundColor = ConsoleColor.Red;

                if (exception is AggregateException)
                {
                    var aggreateException = (AggregateException)exception;
                    var exceptions = FlattenExceptions(aggreateException);

                    foreach (var exp in exceptions)
                    {
                        _logger.Exception(context, exp);
                    }
                }
                else
                {
                    _logger.Exception(context, exception);
                }

                return null;
            };
        }

        /// <summary>
        /// Output lists inner exceptions before the exception that holds them. Aggregate wrappers
        /// themselves are left out. Example: an aggregate of [A whose InnerException is B, an
        /// aggregate of [C]] yields B, A, C.
        /// </summary>
        private IEnumerable<Exception> FlattenExceptions(Exception exception)
        {
            var exceptions = new List<Exception>();

            var aggregateException = exception as AggregateException;
            if (aggregateException != null)
            {
                foreach (var exp in aggregateException.InnerExceptions)
                {
                    var innerAgregateException = exp as AggregateException;
                    if (innerAgregateException != null)
                    {
                        exceptions.AddRange(FlattenExceptions(innerAgregateException));
                    }
                    else
                    {
                        if (exp.InnerException != null)
                        {
                            exceptions.AddRange(FlattenExceptions(exp.InnerException));
                        }
                        exceptions.Add(exp);
                    }
                }
            }
            else
            {
                if (exception.InnerException != null)
                {
                    exceptions.AddRange(FlattenExceptions(exception.InnerException));
                }
                exceptions.Add(exception);
            }

            return exceptions;
        }
    }
}
