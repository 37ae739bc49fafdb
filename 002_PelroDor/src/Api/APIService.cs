using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telbetra.Input;

namespace PelroDor.API
{
    /// <summary>
    /// The local API for launched applications: serves the gaze and switch services over
    /// JSON-RPC 2.0 on a TCP port of 127.0.0.1, one UTF-8 JSON message per '\n'-terminated line
    /// both ways. Each client is read on its own background thread; Blink and Pressed are pushed
    /// to every connected client as notifications.
    /// </summary>
    public class APIService : IDisposable
    {
        private const string BlinkNotification = "{\"jsonrpc\":\"2.0\",\"method\":\"Blink\"}";
        private const string PressedNotification = "{\"jsonrpc\":\"2.0\",\"method\":\"Pressed\"}";

        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        private readonly IGazeService _gazeService;
        private readonly ISwitchService _switchService;
        private readonly int _port;
        private readonly Dictionary<string, Func<object>> _methods;
        private readonly List<Client> _clients = new List<Client>();
        private readonly object _lock = new object();
        private TcpListener _listener;
        private bool _disposed;

        public APIService(IGazeService gazeService, ISwitchService switchService, int port)
        {
            _gazeService = gazeService;
            _switchService = switchService;
            _port = port;
            _methods = new Dictionary<string, Func<object>>
            {
                ["Calibrate"] = () => { _gazeService.Calibrate().Wait(); return null; },
                ["IsGazeDeviceConnected"] = () => _gazeService.IsGazeDeviceConnected().Result,
                ["GetPosition"] = () => _gazeService.GetPosition().Result,
                ["GetRawPosition"] = () => _gazeService.GetRawPosition().Result,
                ["IsSwitchDeviceConnected"] = () => _switchService.IsSwitchDeviceConnected().Result
            };
        }

        /// <summary>
        /// Starts listening on 127.0.0.1 at the port given to the constructor. Throws a
        /// SocketException when the port is taken.
        /// </summary>
        public void Start()
        {
            // No ReuseAddress: Mono already sets SO_REUSEADDR on every TCP socket, so the port can
            // be bound again at once after Dispose, and setting it explicitly also sets
            // SO_REUSEPORT, which would let a second hub listen on the same port.
            _listener = new TcpListener(IPAddress.Loopback, _port);
            _listener.Start();

            _gazeService.Blink += OnBlink;
            _switchService.Pressed += OnPressed;

            var listener = _listener;
            new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "APIService" }.Start();
        }

        /// <summary>
        /// Unhooks the service events, stops listening and closes every connected client.
        /// </summary>
        public void Dispose()
        {
            List<Client> clients;
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                clients = new List<Client>(_clients);
                _clients.Clear();
            }

            _gazeService.Blink -= OnBlink;
            _switchService.Pressed -= OnPressed;
            _listener?.Stop();
            clients.ForEach(client => client.Close());
        }

        private void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                Client client;
                try
                {
                    client = new Client(listener.AcceptTcpClient());
                }
                catch (Exception)
                {
                    return; // The listener was stopped.
                }

                lock (_lock)
                {
                    if (_disposed)
                    {
                        client.Close();
                        return;
                    }
                    _clients.Add(client);
                }
                new Thread(() => ReadLoop(client)) { IsBackground = true, Name = "APIService client" }.Start();
            }
        }

        private void ReadLoop(Client client)
        {
            try
            {
                var reader = new StreamReader(client.Stream, Utf8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string response = HandleLine(line);
                    if (response != null && !client.Send(response))
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // The connection was closed or broken.
            }
            RemoveClient(client);
        }

        /// <summary>
        /// Answers one request line; returns null when no answer is due (a notification).
        /// </summary>
        private string HandleLine(string line)
        {
            JObject request;
            try
            {
                // Dates are left as strings so that a string id is echoed exactly as given.
                using (var reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None })
                {
                    request = JObject.Load(reader);
                }
            }
            catch (JsonException)
            {
                return Response(JValue.CreateNull(), "error", Error(-32700, "Parse error"));
            }

            // A request without an id is a notification, which gets no answer.
            JToken id = request["id"];
            string method = (request["method"] as JValue)?.Value as string;
            if (method == null || !_methods.TryGetValue(method, out var invoke))
            {
                return id == null ? null : Response(id, "error", Error(-32601, "Method not found"));
            }
            JToken result;
            try
            {
                object value = invoke();
                result = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            }
            catch (Exception)
            {
                return id == null ? null : Response(id, "error", Error(-32603, "Internal error"));
            }
            return id == null ? null : Response(id, "result", result);
        }

        private static JObject Error(int code, string message)
        {
            return new JObject { ["code"] = code, ["message"] = message };
        }

        private static string Response(JToken id, string kind, JToken content)
        {
            return new JObject { ["jsonrpc"] = "2.0", [kind] = content, ["id"] = id }.ToString(Formatting.None);
        }

        private void OnBlink(object sender, BlinkEventArgs e)
        {
            Broadcast(BlinkNotification);
        }

        private void OnPressed(object sender, EventArgs e)
        {
            Broadcast(PressedNotification);
        }

        private void Broadcast(string message)
        {
            List<Client> clients;
            lock (_lock)
            {
                clients = new List<Client>(_clients);
            }
            foreach (var client in clients)
            {
                if (!client.Send(message))
                {
                    RemoveClient(client);
                }
            }
        }

        private void RemoveClient(Client client)
        {
            lock (_lock)
            {
                _clients.Remove(client);
            }
            client.Close();
        }

        /// <summary>
        /// One connected application. Writes are serialised because notifications come from the
        /// services' threads while answers come from the client's own thread.
        /// </summary>
        private sealed class Client
        {
            private readonly TcpClient _tcpClient;
            private readonly object _writeLock = new object();

            public Client(TcpClient tcpClient)
            {
                _tcpClient = tcpClient;
                Stream = tcpClient.GetStream();
            }

            public NetworkStream Stream { get; }

            public bool Send(string message)
            {
                byte[] bytes = Utf8.GetBytes(message + "\n");
                try
                {
                    lock (_writeLock)
                    {
                        Stream.Write(bytes, 0, bytes.Length);
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            public void Close()
            {
                try
                {
                    // Shutdown wakes the thread blocked reading this socket.
                    _tcpClient.Client.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                    // Already closed.
                }
                _tcpClient.Close();
            }
        }
    }
}
