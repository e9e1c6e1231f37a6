/*
 * Compresses a non-child action's response with gzip or deflate when the request's Accept-Encoding
 * header allows it, by wrapping Response.Filter in a compressing stream.
 */
using System.IO.Compression;
using System.Web.Mvc;

namespace EVTELIO.Core.Lib
{
    public class CompressFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var request = filterContext.HttpContext.Request;
            var acceptEncoding = request.Headers["Accept-Encoding"];
            if (string.IsNullOrEmpty(acceptEncoding)) return;

            // Uppercasing makes the token match case-insensitive; gzip is checked first, so it
            // wins when both are listed, and with neither the response is left untouched.
            acceptEncoding = acceptEncoding.ToUpperInvariant();
            var response = filterContext.HttpContext.Response;

            if (filterContext.IsChildAction)
            {
                // Do Not Compress child actions
            }
            else if (acceptEncoding.Contains("GZIP"))
            {
                response.AppendHeader("Content-encoding", "gzip");
                // The previous filter becomes the inner stream, and the header must name the same
                // algorithm as this wrapper.
                response.Filter = new GZipStream(response.Filter, CompressionMode.Compress);
            }
            else if (acceptEncoding.Contains("DEFLATE"))
            {
                response.AppendHeader("Content-encoding", "deflate");
                response.Filter = new DeflateStream(response.Filter, CompressionMode.Compress);
            }
        }
    }
}
