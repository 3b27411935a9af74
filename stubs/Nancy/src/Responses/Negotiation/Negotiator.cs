// Stand-in for Nancy 1.x (no registry serves it): a route result that becomes JSON of its model, or
// its view when the client asks for text/html (always the view when built by View[...]).
using System.Collections.Generic;
using System.Linq;
using Nancy.Cookies;
using Nancy.Json;
using Nancy.ViewEngines;

namespace Nancy.Responses.Negotiation
{
    public class Negotiator
    {
        private readonly NancyContext _context;
        private readonly NancyModule _module;
        private readonly List<INancyCookie> _cookies = new List<INancyCookie>();
        private string _viewName;
        private object _model;
        private HttpStatusCode? _statusCode;

        internal Negotiator(NancyModule module, NancyContext context)
        {
            _module = module;
            _context = context;
        }

        internal bool ViewOnly { get; set; }

        public Negotiator WithView(string viewName)
        {
            _viewName = viewName;
            return this;
        }

        public Negotiator WithModel(dynamic model)
        {
            _model = model;
            return this;
        }

        public Negotiator WithCookie(INancyCookie cookie)
        {
            _cookies.Add(cookie);
            return this;
        }

        public Negotiator WithStatusCode(HttpStatusCode statusCode)
        {
            _statusCode = statusCode;
            return this;
        }

        internal Response ToResponse()
        {
            Response response;
            // Without a view, or when text/html does not lead the Accept list, the model is sent
            // as JSON here; Nancy picks among its response processors by the Accept q weights and
            // answers 406 Not Acceptable when none fits.
            if (_viewName != null && (ViewOnly || WantsHtml(_context.Request)))
            {
                response = ViewRendering.Render(_module, _context, _viewName, _model);
            }
            else
            {
                response = new Response
                {
                    ContentType = "application/json; charset=utf-8",
                    Contents = Response.Text(JsonSettings.Serialize(_model))
                };
            }

            if (_statusCode.HasValue)
            {
                response.StatusCode = _statusCode.Value;
            }

            foreach (var cookie in _cookies)
            {
                response.AddCookie(cookie);
            }

            return response;
        }

        /// <summary>True when text/html comes before any JSON type in the Accept header.</summary>
        private static bool WantsHtml(Request request)
        {
            var accept = request.Headers.Accept.ToList();
            var html = accept.FindIndex(a => a == "text/html");
            var json = accept.FindIndex(a => a.EndsWith("json"));
            return html >= 0 && (json < 0 || html < json);
        }
    }
}
