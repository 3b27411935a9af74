using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.Infrastructure
{
    /// <summary>
    /// Represents a successfull response
    /// </summary>
    public class SuccessResponse
    {
        /// <summary>
        /// If data exist
        /// </summary>
        public bool Exist { get; set; }

        /// <summary>
        /// The data that the response needs to send.
        /// </summary>
        public dynamic Data { get; set; }

        /// <summary>
        /// Additional extra info the anwsers needs to send.
        /// </summary>
        public dynamic Extra { get; set; }
    }

    /// <summary>
    /// Represents a successfull response
    /// </summary>
    /// <typeparam name="T">The type to work with</typeparam>
    public class SuccessResponse<T>
        where T : class
    {
        public SuccessResponse() { }

        /// <summary>
        /// A response that carries the data
        /// </summary>
        public SuccessResponse(T data)
        {
            Exist = true;
            Data = data;
        }

        /// <summary>
        /// If data exist
        /// </summary>
        public bool Exist { get; set; }

        /// <summary>
        /// The collection of material type objects
        /// </summary>
        public IList<T> Collection { get; set; }

        /// <summary>
        /// The material type
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// Additional extra info the anwsers needs to send.
        /// </summary>
        public T Extra { get; set; }
    }

    /// <summary>
    /// Represents a successfull response
    /// </summary>
    /// <typeparam name="T">The type to work with</typeparam>
    public class SuccessResponse<T, TZ>
        where T : class
    {
        public SuccessResponse() { }

        /// <summary>
        /// A response that carries the data and its extra info
        /// </summary>
        public SuccessResponse(T data, TZ extra)
        {
            Exist = true;
            Data = data;
            Extra = extra;
        }

        /// <summary>
        /// If data exist
        /// </summary>
        public bool Exist { get; set; }

        /// <summary>
        /// The collection of material type objects
        /// </summary>
        public IList<T> Collection { get; set; }

        /// <summary>
        /// The material type
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// Additional extra info the anwsers needs to send.
        /// </summary>
        public TZ Extra { get; set; }

        /// <summary>
        /// Only this overload and the one after it carry paging and status values.
        /// </summary>
        public int PageSize { get; set; }
        public int Status { get; set; }
    }

    /// <summary>
    /// Same shape as SuccessResponse with two type parameters, except the status type is chosen by
    /// the caller.
    /// </summary>
    public class SuccessResponse<T, TExtra, TStatus>
        where T : class
    {
        public bool Exist { get; set; }
        public IList<T> Collection { get; set; }
        public T Data { get; set; }
        public TExtra Extra { get; set; }
        public int PageSize { get; set; }
        public TStatus Status { get; set; }
    }
}
