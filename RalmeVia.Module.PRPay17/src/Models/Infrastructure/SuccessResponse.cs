/*
 * Response envelopes for successful calls, in four shapes of growing detail: an untyped one, a
 * generic one that adds a typed list next to a single item, and two that add a page size and a
 * status. Exist tells whether anything was found, Data holds one item and Collection holds a list.
 */
using System;
using System.Collections.Generic;
using Raven.Abstractions.Data;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay17.Models.Infrastructure
{
    public class SuccessResponse
    {
        public Boolean Exist { get; set; }
        public Object Data { get; set; }
        public Object Extra { get; set; }
    }
    
    public class SuccessResponse<T> where T : class
    {
        public Boolean Exist { get; set; }
        public IList<T> Collection { get; set; }
        public T Data { get; set; }
        public T Extra { get; set; }
    }

    /// <summary>
    /// Extra takes its own type TZ here, while Status stays an int.
    /// </summary>
    public class SuccessResponse<T,TZ> where T : class
    {
        public Boolean Exist { get; set; }
        public IList<T> Collection { get; set; }
        public T Data { get; set; }
        public TZ Extra { get; set; }
        public int PageSize { get; set; }
        public int Status { get; set; }
    }

    /// <summary>
    /// Same as the two-parameter form except that Status is generic, so a caller can report a
    /// status of any type, such as an enum.
    /// </summary>
    public class SuccessResponse<T,TExtra, TStatus> where T : class
    {
        public Boolean Exist { get; set; }
        public IList<T> Collection { get; set; }
        public T Data { get; set; }
        public TExtra Extra { get; set; }
        public int PageSize { get; set; }
        public TStatus Status { get; set; }
    }
}
