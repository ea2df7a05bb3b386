// Stand-in for the Squared.Task.Http library: the HttpListenerContext extension the level sharing
// service uses.

using System.Net;
using System.Text;

namespace Squared.Task.Http
{
    public static class HttpListenerContextExtensions
    {
        public static ResponseWriter GetResponseWriter(this HttpListenerContext context, Encoding encoding)
        {
            return new ResponseWriter(context.Response, encoding);
        }
    }
}
