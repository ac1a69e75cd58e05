using System.Threading.Tasks;
using AlreTraCommon;

namespace ClientServer
{
    /// <summary>
    /// One request to a server, answered by the reply that carries its id.
    /// </summary>
    public class QueryObject
    {
        private readonly object _request;

        public QueryObject(object request)
        {
            _request = request;
        }

        /// <summary>
        /// Gives the reply's body, or a failed Result with the text of what went wrong; connect
        /// connects first where the server is not connected.
        /// </summary>
        public Task<Result<object>> Query(Server server, bool connect = false)
        {
            return server.Send(_request, connect, true);
        }
    }
}
