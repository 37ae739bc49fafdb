// Stand-in for the program's sign-in and licence backend: a plain HTTP server keeping accounts in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    /// <summary>Answers the program's backend functions over HTTP on 127.0.0.1.</summary>
    public class BackendServer : IDisposable
    {
        private class Account
        {
            public string Email, Password, ConfirmationCode, RefreshToken;
            public bool Confirmed;
        }

        private readonly BackendSettings settings;
        private readonly string dataFolder;
        private readonly string packagesFolder;
        private readonly object gate = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, HashSet<int>> licences = new Dictionary<string, HashSet<int>>(StringComparer.OrdinalIgnoreCase);
        private readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
        private HttpListener listener;
        private volatile bool running;

        /// <summary>Raised with each log line (also written to Console.Out).</summary>
        public event Action<string> Logged;

        public BackendServer(BackendSettings settings)
        {
            this.settings = settings ?? new BackendSettings();
            dataFolder = string.IsNullOrEmpty(this.settings.DataFolder) ? Path.Combine(".", "backend-data") : this.settings.DataFolder;
            packagesFolder = string.IsNullOrEmpty(this.settings.PackagesFolder) ? Path.Combine(dataFolder, "packages") : this.settings.PackagesFolder;
        }

        public void Start()
        {
            Directory.CreateDirectory(dataFolder);
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + settings.Port + "/");
            listener.Start();
            running = true;
            new Thread(Listen) { IsBackground = true, Name = "Backend listener" }.Start();
        }

        public void Dispose()
        {
            if (running)
            {
                running = false;
                listener.Close();
            }
        }

        /// <summary>Grants a licence for an application to a user. The only way a licence is granted.</summary>
        public void GrantLicence(string username, int appId)
        {
            lock (gate)
            {
                if (!licences.TryGetValue(username ?? "", out HashSet<int> ids))
                {
                    ids = new HashSet<int>();
                    licences[username ?? ""] = ids;
                }
                ids.Add(appId);
            }
            Log("Licence for application " + appId + " granted to " + username);
        }

        private void Log(string line)
        {
            Console.WriteLine(line);
            Logged?.Invoke(line);
        }

        private void Listen()
        {
            while (running)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
                catch (Exception)
                {
                    // Either Dispose closed the listener (the loop ends) or one connection failed.
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            try
            {
                Log(request.HttpMethod + " " + path);
                if (request.HttpMethod == "GET" && path.StartsWith("/packages/", StringComparison.Ordinal))
                {
                    SendPackage(context.Response, path.Substring("/packages/".Length));
                    return;
                }
                JObject answer = Answer(path.TrimStart('/'), ReadBody(request));
                Send(context.Response, answer == null ? 404 : 200, answer ?? Failure("Unknown function"));
            }
            catch (Exception e)
            {
                Log("Error in " + path + ": " + e.Message);
                try
                {
                    Send(context.Response, 500, Failure(e.Message));
                }
                catch (Exception)
                {
                    // The client has gone; nothing more to do.
                }
            }
        }

        private JObject Answer(string function, JObject body)
        {
            switch (function)
            {
                case "SignUp": return SignUp(Field(body, "Email"), Field(body, "Password"));
                case "ConfirmSignUp": return ConfirmSignUp(Field(body, "username"), Field(body, "confirmationCode"));
                case "SignIn": return SignIn(Field(body, "username"), Field(body, "password"));
                case "Refresh": return Refresh(Field(body, "refreshToken"), Field(body, "username"));
                case "GetLicensedApplications": return GetLicensedApplications(Field(body, "username"));
                case "ConfirmSubscription": return Failure("Subscriptions are not available");
                case "GetStoreListings": return new JObject();
                case "SubmitFeedback": return SubmitFeedback(Field(body, "username"), Field(body, "feedbackSubject"), Field(body, "feedbackBody"));
                case "GetHubReleaseInfo": return new JObject { ["version"] = settings.HubVersion, ["URL"] = settings.HubUrl, ["message"] = "" };
                default: return null;
            }
        }

        private JObject SignUp(string email, string password)
        {
            if (email.Length == 0 || password.Length == 0)
            {
                return Result(false);
            }
            string code;
            lock (gate)
            {
                if (accounts.ContainsKey(email))
                {
                    return Result(false);
                }
                code = (BitConverter.ToUInt32(RandomBytes(4), 0) % 1000000).ToString("D6", CultureInfo.InvariantCulture);
                accounts[email] = new Account { Email = email, Password = password, ConfirmationCode = code };
            }
            Log("Confirmation code for " + email + ": " + code);
            return Result(true);
        }

        private JObject ConfirmSignUp(string username, string code)
        {
            lock (gate)
            {
                if (code.Length == 0 || !accounts.TryGetValue(username, out Account account) || account.ConfirmationCode != code)
                {
                    return Result(false);
                }
                account.Confirmed = true;
                return Result(true);
            }
        }

        private JObject SignIn(string username, string password)
        {
            lock (gate)
            {
                if (!accounts.TryGetValue(username, out Account account) || account.Password != password)
                {
                    return Result(false);
                }
                account.RefreshToken = NewToken();
                JObject answer = Result(true);
                answer["accessToken"] = NewToken();
                answer["refreshToken"] = account.RefreshToken;
                answer["idToken"] = NewToken();
                answer["expiration"] = settings.TokenExpiration;
                answer["email"] = account.Email;
                return answer;
            }
        }

        private JObject Refresh(string refreshToken, string username)
        {
            lock (gate)
            {
                if (refreshToken.Length == 0 || !accounts.TryGetValue(username, out Account account) || account.RefreshToken != refreshToken)
                {
                    return Result(false);
                }
            }
            JObject answer = Result(true);
            answer["accessToken"] = NewToken();
            answer["idToken"] = NewToken();
            answer["expiresIn"] = settings.TokenExpiration;
            return answer;
        }

        private JObject GetLicensedApplications(string username)
        {
            var granted = new HashSet<int>();
            lock (gate)
            {
                if (licences.TryGetValue(username, out HashSet<int> ids))
                {
                    granted.UnionWith(ids);
                }
            }
            var applications = new JArray();
            foreach (JToken entry in ReadCatalogue())
            {
                int id = (int)entry["id"];
                if (granted.Contains(id))
                {
                    applications.Add(new JObject
                    {
                        ["id"] = id,
                        ["name"] = (string)entry["name"],
                        ["version"] = (string)entry["version"],
                        ["url"] = "http://127.0.0.1:" + settings.Port + "/packages/" + id + ".zip",
                    });
                }
            }
            return new JObject { ["success"] = true, ["message"] = "", ["applications"] = applications };
        }

        private JObject SubmitFeedback(string username, string subject, string body)
        {
            if (body.Trim().Length == 0)
            {
                return Failure("Feedback is empty");
            }
            string line = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) + "\t" + OneLine(username) + "\t" + OneLine(subject) + "\t" + OneLine(body) + "\n";
            lock (gate)
            {
                Directory.CreateDirectory(dataFolder);
                File.AppendAllText(Path.Combine(dataFolder, "feedback.txt"), line, new UTF8Encoding(false));
            }
            return new JObject { ["success"] = true, ["message"] = "" };
        }

        private void SendPackage(HttpListenerResponse response, string name)
        {
            string folder = null;
            if (name.EndsWith(".zip", StringComparison.Ordinal)
                && int.TryParse(name.Substring(0, name.Length - 4), NumberStyles.None, CultureInfo.InvariantCulture, out int id))
            {
                folder = Path.Combine(packagesFolder, id.ToString(CultureInfo.InvariantCulture));
            }
            if (folder == null || !Directory.Exists(folder))
            {
                Send(response, 404, Failure("Package not found"));
                return;
            }
            string zipPath = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N") + ".zip");
            byte[] bytes;
            try
            {
                ZipFile.CreateFromDirectory(folder, zipPath, CompressionLevel.Optimal, false);
                bytes = File.ReadAllBytes(zipPath);
            }
            finally
            {
                File.Delete(zipPath);
            }
            SendBytes(response, 200, "application/zip", bytes);
        }

        private JArray ReadCatalogue()
        {
            string path = Path.Combine(packagesFolder, "catalogue.json");
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
        }

        private static JObject ReadBody(HttpListenerRequest request)
        {
            string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
        }

        private static string Field(JObject body, string key)
        {
            JToken token = body[key];
            return token == null || token.Type == JTokenType.Null ? "" : (string)token;
        }

        private static string OneLine(string text) => text.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");

        private static JObject Result(bool success) => new JObject { ["success"] = success };

        private static JObject Failure(string message) => new JObject { ["success"] = false, ["message"] = message };

        private static void Send(HttpListenerResponse response, int status, JObject answer) =>
            SendBytes(response, status, "application/json", new UTF8Encoding(false).GetBytes(answer.ToString(Formatting.None)));

        private static void SendBytes(HttpListenerResponse response, int status, string contentType, byte[] bytes)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        private byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            lock (random)
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }

        private string NewToken() => BitConverter.ToString(RandomBytes(32)).Replace("-", "").ToLowerInvariant();
    }
}
