/*
 * Talks to the server over one TCP connection, one JSON line per message. Each outgoing message
 * gets a fresh id, and a query registers a TaskCompletionSource under that id before writing. A
 * background reader thread per connection parses incoming lines: a line whose id has a waiter
 * completes it, and other messages with a known name are raised on MessageArrived. Connections
 * open lazily, only when a send allows it, under a semaphore. Each connection has its own waiter
 * dictionary, so losing it fails only the queries sent on it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using AlreTraCommon;

namespace ClientServer
{
    /// <summary>
    /// TCP connection to a message server: UTF-8, one JSON object {"id", "name", "body"} per line.
    /// A reply is handed to the query waiting for its id; every other message the map knows is
    /// raised on MessageArrived, on the connection's reader thread.
    /// </summary>
    public class Server
    {
        /// <summary>
        /// After this a query reports a timeout. A reply arriving later finds no waiter and, if its
        /// name is known, is raised on MessageArrived instead.
        /// </summary>
        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(30);

        private readonly string _host;
        private readonly int _port;
        private readonly ISerializationMap _map;
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer();
        /// <summary>
        /// A semaphore rather than lock because Connect awaits while holding it.
        /// </summary>
        private readonly SemaphoreSlim _connectLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Concurrent senders take turns writing, so their lines never interleave on the stream.
        /// </summary>
        private readonly object _writeLock = new object();
        private TcpClient _client;
        private StreamWriter _writer;
        /// <summary>
        /// Replaced on each new connection; Send captures the current one so its waiter stays with
        /// the connection it was written to.
        /// </summary>
        private ConcurrentDictionary<int, TaskCompletionSource<Result<object>>> _waiting;
        /// <summary>
        /// Incremented atomically before use, so the first id is 1 and 0 never names a query.
        /// </summary>
        private int _lastId;

        public Server(string host, int port, ISerializationMap map)
        {
            _host = host;
            _port = port;
            _map = map;
        }

        public bool Connected { get; private set; }

        public event Action<Result<object>> MessageArrived;

        /// <summary>
        /// Sends without waiting for a reply; a message that cannot be sent is dropped.
        /// </summary>
        public void SendMessage(object message, bool connect)
        {
            // Exceptions raised inside Send end up in the discarded task, not with the caller.
            var ignored = Send(message, connect, false);
        }

        internal async Task<Result<object>> Send(object message, bool connect, bool waitReply)
        {
            // Unmapped types fail here, before any connection attempt.
            string name = _map.GetMessageNameByMessageType(message.GetType());
            if (string.IsNullOrEmpty(name))
                return new Result<object>(false, "未知的消息类型: " + message.GetType().Name);
            if (!Connected)
            {
                if (!connect)
                    return new Result<object>(false, "未连接服务器");
                var connected = await Connect();
                if (!connected.IsSuccessed)
                    return connected;
            }

            // The waiter is registered before the write, so a reply read immediately after the
            // flush already finds it.
            int id = Interlocked.Increment(ref _lastId);
            var waiting = _waiting;
            // Completing the reply from the reader thread then does not run the awaiting code
            // inline on that thread, which would hold up reading.
            var reply = new TaskCompletionSource<Result<object>>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (waitReply)
                waiting[id] = reply;
            try
            {
                string line = _serializer.Serialize(new Dictionary<string, object> { { "id", id }, { "name", name }, { "body", message } });
                lock (_writeLock)
                {
                    _writer.Write(line + "\n");
                    _writer.Flush();
                }
            }
            catch (Exception ex)
            {
                // Removes the waiter so nothing completes it later.
                waiting.TryRemove(id, out reply);
                return new Result<object>(false, "发送失败: " + ex.Message);
            }
            // A message sent without waiting counts as successful once flushed, with a null value.
            if (!waitReply)
                return new Result<object>(true, (object)null);

            var done = await Task.WhenAny(reply.Task, Task.Delay(ReplyTimeout));
            // Removal also runs when the reply did arrive; the reader has then already removed it
            // and this does nothing.
            waiting.TryRemove(id, out _);
            // Reading Result cannot block here because the task is known to be complete.
            return done == reply.Task ? reply.Task.Result : new Result<object>(false, "等待服务器应答超时");
        }

        private async Task<Result<object>> Connect()
        {
            await _connectLock.WaitAsync();
            try
            {
                // A caller that waited on the semaphore while another connected sees Connected
                // already set and reuses that connection.
                if (Connected)
                    return new Result<object>(true, (object)null);
                var client = new TcpClient();
                await client.ConnectAsync(_host, _port);
                var stream = client.GetStream();
                var waiting = new ConcurrentDictionary<int, TaskCompletionSource<Result<object>>>();
                _client = client;
                _writer = new StreamWriter(stream, new UTF8Encoding(false));
                _waiting = waiting;
                // Connected turns true only after writer and waiters are in place, so a Send that
                // sees it can write and register at once.
                Connected = true;
                var reader = new StreamReader(stream, new UTF8Encoding(false));
                // The reader receives this connection's client, reader and waiters directly rather
                // than reading the fields, which a later connection replaces. As a background
                // thread it does not keep the process alive.
                new Thread(() => Read(client, reader, waiting)) { IsBackground = true }.Start();
                return new Result<object>(true, (object)null);
            }
            catch (Exception ex)
            {
                // Connection errors return as a failed result with this prefix, which the tests
                // check with StartsWith.
                return new Result<object>(false, "连接服务器失败: " + ex.Message);
            }
            finally
            {
                _connectLock.Release();
            }
        }

        private void Read(TcpClient client, StreamReader reader, ConcurrentDictionary<int, TaskCompletionSource<Result<object>>> waiting)
        {
            try
            {
                string line;
                // ReadLine returns null when the server closes the connection, ending the loop
                // normally.
                while ((line = reader.ReadLine()) != null)
                {
                    try
                    {
                        Dispatch(line, waiting);
                    }
                    catch (Exception)
                    {
                        // A line that cannot be read, or a handler that throws, ends no connection.
                    }
                }
            }
            catch (Exception)
            {
                // The connection is lost.
            }
            // Only the reader of the current connection clears Connected, so an older reader
            // ending cannot mark a newer connection as down.
            if (_client == client)
                Connected = false;
            client.Close();
            // Every query still waiting on this connection completes now with the disconnect
            // message rather than waiting out its timeout.
            foreach (var id in waiting.Keys)
            {
                if (waiting.TryRemove(id, out var reply))
                    reply.TrySetResult(new Result<object>(false, "与服务器的连接已断开"));
            }
        }

        private void Dispatch(string line, ConcurrentDictionary<int, TaskCompletionSource<Result<object>>> waiting)
        {
            // A line that is not a JSON object makes this cast throw, which Read catches before
            // going on to the next line.
            var message = (Dictionary<string, object>)_serializer.DeserializeObject(line);
            message.TryGetValue("id", out var id);
            message.TryGetValue("name", out var name);
            message.TryGetValue("body", out var body);
            // A missing or non-string name is looked up as an empty string.
            var type = _map.GetMessageTypeByMessageName(name as string ?? string.Empty);
            Result<object> result;
            // An "error" key wins over the name and body, so a refused request fails with the
            // server's own text.
            if (message.ContainsKey("error"))
                result = new Result<object>(false, message["error"] as string);
            else if (type == null)
                result = new Result<object>(false, "未知的消息: " + name);
            else
                result = ReadBody(body, type);

            // Convert.ToInt32 of a missing id gives 0, and ids start at 1, so a message without an
            // id never completes a query. Unmatched messages of an unknown type are dropped.
            if (waiting.TryRemove(Convert.ToInt32(id), out var reply))
                reply.TrySetResult(result);
            else if (type != null)
                MessageArrived?.Invoke(result);
        }

        private Result<object> ReadBody(object body, Type type)
        {
            try
            {
                // Mono's ConvertToType fails on nested objects; Deserialize with the type does not.
                return new Result<object>(true, _serializer.Deserialize(_serializer.Serialize(body ?? new Dictionary<string, object>()), type));
            }
            catch (Exception ex)
            {
                return new Result<object>(false, "无法读取消息 " + type.Name + ": " + ex.Message);
            }
        }
    }
}
