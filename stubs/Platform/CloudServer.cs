// Stands in for the two hosts the app talks to over HTTP: the Brirelia cloud (the URL typed in the Brirelia login
// view, MobileSettings.BrireliaUrl: account login/logout, the site a controller is the gateway of, the site's events)
// and the LORVEVIK firmware server (MobileSettings.FirmwareUrl: firmware list, binaries, release notes). A plain
// HTTP listener on 127.0.0.1 at the port the caller picks, answering the requests of BLEApp.CrossPlatform.Model.Rest
// from the users, sites, events and firmware files the caller gives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Mobile.Common.Services.Sockets;
using Newtonsoft.Json;

namespace BLEApp.Platform
{
    public class CloudServer : IDisposable
    {
        private class SiteEvent
        {
            public string EventId;
            public DateTime Time;
            public string ConfigUploadingState;
        }

        private class Firmware
        {
            public string Id;
            public string Filename;
            public string Version;
            public string BinaryFile;
            public string ReleaseNotesFileId;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _users = new Dictionary<string, string>();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly Dictionary<string, string> _sitesByGateway = new Dictionary<string, string>();
        private readonly Dictionary<string, List<SiteEvent>> _events = new Dictionary<string, List<SiteEvent>>();
        private readonly List<Firmware> _firmware = new List<Firmware>();
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();

        public CloudServer(int port)
        {
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _ = ServeAsync();
        }

        // Base address of both hosts, for MobileSettings.BrireliaUrl / the login view's URL and MobileSettings.FirmwareUrl
        public string Url { get; }

        // Each request as "METHOD path?query", in the order they came
        public List<string> Requests { get; } = new List<string>();

        #region Content

        public void AddUser(string identifier, string password)
        {
            lock (_lock)
            {
                _users[identifier] = password;
            }
        }

        public void AddSite(string gatewaySerialNumber, string scope)
        {
            lock (_lock)
            {
                _sitesByGateway[gatewaySerialNumber] = scope;
                _events[scope] = new List<SiteEvent>();
            }
        }

        // An event of the site; configUploadingState is the custom data's "NN%" of a configuration upload, or null
        public void AddEvent(string scope, string eventId, DateTime time, string configUploadingState)
        {
            lock (_lock)
            {
                _events[scope].Add(new SiteEvent { EventId = eventId, Time = time.ToUniversalTime(), ConfigUploadingState = configUploadingState });
            }
        }

        // A firmware release served from the given files; the one added last is the latest
        public void AddFirmware(string id, string version, string binaryFile, string releaseNotesFile)
        {
            lock (_lock)
            {
                string releaseNotesFileId = $"{id}-release-notes";
                _files[releaseNotesFileId] = releaseNotesFile;
                _firmware.Add(new Firmware
                {
                    Id = id,
                    Filename = Path.GetFileName(binaryFile),
                    Version = version,
                    BinaryFile = binaryFile,
                    ReleaseNotesFileId = releaseNotesFileId
                });
            }
        }

        #endregion

        #region Serving

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    await AnswerAsync(context);
                }
                catch (Exception ex)
                {
                    NetLogger.LogMessage($"CloudServer::ServeAsync() -> {ex.Message}");
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private async Task AnswerAsync(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string body = await new StreamReader(request.InputStream, Encoding.UTF8).ReadToEndAsync();
            (int Status, byte[] Body) answer;

            lock (_lock)
            {
                Requests.Add($"{request.HttpMethod} {request.Url.PathAndQuery}");
                answer = Answer(request, path, body);
            }

            context.Response.StatusCode = answer.Status;
            await context.Response.OutputStream.WriteAsync(answer.Body, 0, answer.Body.Length);
        }

        private (int, byte[]) Answer(HttpListenerRequest request, string[] path, string body)
        {
            string route = string.Join("/", path.Take(2));

            if (request.HttpMethod == "POST" && route == "api/account" && path.Length == 3 && path[2] == "login")
            {
                return Login(System.Web.HttpUtility.ParseQueryString(body));
            }

            if (route == "api/firmware" && path.Length == 2)
            {
                return Json(_firmware.Select(x => new Dictionary<string, object>
                {
                    ["id"] = x.Id,
                    ["filename"] = x.Filename,
                    ["version"] = x.Version,
                    ["referenced_file_id"] = x.ReleaseNotesFileId,
                    ["is_latest"] = x == _firmware.Last() ? 1 : 0
                }));
            }

            if (route == "api/firmware" && path.Length == 4 && path[3] == "binary")
            {
                Firmware firmware = _firmware.FirstOrDefault(x => x.Id == path[2]);
                return firmware == null ? NotFound($"Firmware {path[2]} is not known") : (200, File.ReadAllBytes(firmware.BinaryFile));
            }

            if (route == "api/files" && path.Length == 3)
            {
                return _files.TryGetValue(path[2], out string file) ? (200, File.ReadAllBytes(file)) : NotFound($"File {path[2]} is not known");
            }

            // The rest is the Brirelia account's: only for the holder of a token from a login
            string authorization = request.Headers["Authorization"] ?? string.Empty;
            if (!authorization.StartsWith("Bearer ") || !_tokens.Contains(authorization.Substring("Bearer ".Length)))
            {
                return (401, new byte[0]);
            }

            if (request.HttpMethod == "POST" && route == "api/account" && path.Length == 3 && path[2] == "logout")
            {
                _tokens.Remove(authorization.Substring("Bearer ".Length));
                return Json(new Dictionary<string, object>());
            }

            if (route == "api/sites" && path.Length == 4 && path[2] == "gateway")
            {
                return _sitesByGateway.TryGetValue(path[3], out string scope)
                    ? Json(new Dictionary<string, object> { ["scope"] = scope })
                    : NotFound($"Gateway {path[3]} is not known");
            }

            if (route == "api/sites" && path.Length == 4 && path[3] == "events" && _events.TryGetValue(path[2], out List<SiteEvent> events))
            {
                int count = int.TryParse(request.QueryString["count"], out int n) ? n : events.Count;
                return Json(events.OrderByDescending(x => x.Time).Take(count).Select(x => new Dictionary<string, object>
                {
                    ["event_id"] = x.EventId,
                    ["time"] = x.Time,
                    ["custom_data"] = new Dictionary<string, object> { ["config_uploading_state"] = x.ConfigUploadingState }
                }));
            }

            return NotFound($"{request.HttpMethod} {request.Url.AbsolutePath} is not known");
        }

        private (int, byte[]) Login(System.Collections.Specialized.NameValueCollection form)
        {
            string identifier = form["identifier"] ?? string.Empty;

            if (!_users.TryGetValue(identifier, out string password) || password != form["password"])
            {
                return (401, new byte[0]);
            }

            string token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);

            return Json(new Dictionary<string, object> { ["access_token"] = token });
        }

        private static (int, byte[]) Json(object value)
        {
            return (200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
        }

        private static (int, byte[]) NotFound(string message)
        {
            return (404, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                ["developerMessage"] = message,
                ["statusCode"] = 404
            })));
        }

        #endregion

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
