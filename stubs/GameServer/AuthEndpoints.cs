// Stand-in for the game's server: the HTTP endpoints /auth/register and /auth/verify, on loopback.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Apocalypse.NetClient.Models.Game;
using Newtonsoft.Json;

namespace Apocalypse.ServerStandIn
{
    /// <summary>
    /// POST /auth/register takes a JSON PlayerProfile and answers it with a new Id and AccessToken;
    /// POST /auth/verify takes the form user, token, platform, version and answers 200 for a
    /// registered player. Errors answer a JSON WwwError.
    /// </summary>
    public class AuthEndpoints
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly PlayerStore _players;

        public AuthEndpoints(int port, PlayerStore players)
        {
            _players = players;
            Port = port == 0 ? MqttBroker.FreeLoopbackPort() : port;
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        }

        public int Port { get; private set; }

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }

            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var status = 200;
            object answer = null;
            try
            {
                switch (context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath)
                {
                    case "POST /auth/register":
                        var profile = JsonConvert.DeserializeObject<PlayerProfile>(body);
                        answer = _players.Register(profile ?? new PlayerProfile());
                        break;
                    case "POST /auth/verify":
                        var form = HttpUtility.ParseQueryString(body);
                        Guid user, token;
                        if (!Guid.TryParse(form["user"], out user) || !Guid.TryParse(form["token"], out token) || !_players.Verify(user, token))
                        {
                            status = 401;
                            answer = new WwwError { Msg = "Unknown player or token" };
                        }

                        break;
                    default:
                        status = 404;
                        answer = new WwwError { Msg = "Not found", Url = context.Request.Url.AbsolutePath };
                        break;
                }
            }
            catch (JsonException ex)
            {
                status = 400;
                answer = new WwwError { Msg = ex.Message };
            }

            var bytes = Encoding.UTF8.GetBytes(answer == null ? string.Empty : JsonConvert.SerializeObject(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
