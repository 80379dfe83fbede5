// Stands in for the game's HTTP API server (service and arcade routes) and the internet reachability probe, on loopback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using MiniJSON;

namespace Stubs
{
    public static class GameServer
    {
        class Player
        {
            public long PlayCount;
            public long Weapon;
            public long SeasonEarned;
            public long SeasonClaimed;
            public long DayEarned = -1;
            public long DayClaimed = -1;
        }

        static readonly object _lock = new object();
        static HttpListener _listener;
        static string _baseUrl;
        static Dictionary<string, object> _settings;
        static Dictionary<string, Player> _players;
        static DateTime _seasonStart;

        // Starts the server on a free loopback port (once) and returns its base URL, e.g. "http://127.0.0.1:PORT".
        // Settings come from GameServer/game_server.json, copied beside the running program.
        public static string Start()
        {
            lock (_lock)
            {
                if (_listener != null)
                {
                    return _baseUrl;
                }
                string path = Path.Combine(AppContext.BaseDirectory, "GameServer", "game_server.json");
                _settings = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(path));
                _players = new Dictionary<string, Player>();
                _seasonStart = DateTime.UtcNow;
                for (int attempt = 0; _listener == null; attempt++)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    HttpListener listener = new HttpListener();
                    listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    try
                    {
                        listener.Start();
                        _listener = listener;
                        _baseUrl = "http://127.0.0.1:" + port;
                    }
                    catch (HttpListenerException)
                    {
                        listener.Close();
                        if (attempt >= 10)
                        {
                            throw;
                        }
                    }
                }
                Thread thread = new Thread(Serve);
                thread.IsBackground = true;
                thread.Start(_listener);
                return _baseUrl;
            }
        }

        // Stops the server; the next Start begins with fresh players and a fresh season clock.
        public static void Stop()
        {
            lock (_lock)
            {
                if (_listener != null)
                {
                    _listener.Close();
                    _listener = null;
                }
            }
        }

        static void Serve(object state)
        {
            HttpListener listener = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        static void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path == "/")
            {
                Reply(context, 200, "text/plain", "ok");
                return;
            }
            NameValueCollection fields = new NameValueCollection(context.Request.QueryString);
            if (context.Request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                }
            }
            Dictionary<string, object> answer;
            lock (_lock)
            {
                answer = Answer(path, fields);
            }
            if (answer == null)
            {
                Reply(context, 404, "application/json", Json.Serialize(Error("unknown route " + path)));
                return;
            }
            Reply(context, 200, "application/json", Json.Serialize(answer));
        }

        static void Reply(HttpListenerContext context, int status, string type, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static Dictionary<string, object> Error(string message)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["status"] = "error";
            d["message"] = message;
            return d;
        }

        static Dictionary<string, object> Answer(string path, NameValueCollection fields)
        {
            if (path.EndsWith("/service/init"))
            {
                Dictionary<string, object> service = new Dictionary<string, object>();
                service["status"] = "ok";
                foreach (string key in new string[] { "update", "block", "ad", "crosspromotion", "banner" })
                {
                    service[key] = _settings[key];
                }
                return service;
            }
            bool arcade = path.EndsWith("/arcade/init") || path.EndsWith("/arcade/record")
                || path.EndsWith("/arcade/season_reward") || path.EndsWith("/arcade/day_reward");
            if (!arcade)
            {
                return null;
            }
            string uuid = fields["uuid"];
            if (string.IsNullOrEmpty(uuid))
            {
                return Error("uuid missing");
            }
            Player player;
            if (!_players.TryGetValue(uuid, out player))
            {
                player = new Player();
                _players[uuid] = player;
            }
            long seasonSeconds = (long)_settings["season_seconds"];
            long elapsed = (long)(DateTime.UtcNow - _seasonStart).TotalSeconds;
            long round = 1 + elapsed / seasonSeconds;
            long offset;
            long.TryParse(fields["offset"], out offset);
            long day = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + offset) / 86400;

            Dictionary<string, object> d = new Dictionary<string, object>();
            d["status"] = "ok";
            // Earning rule: a record earns the reward of the player's current (local) day and of the current season.
            if (path.EndsWith("/arcade/record"))
            {
                player.PlayCount++;
                long.TryParse(fields["weapon"], out player.Weapon);
                player.SeasonEarned = round;
                player.DayEarned = day;
                d["play_count"] = player.PlayCount;
            }
            else if (path.EndsWith("/arcade/season_reward"))
            {
                if (RewardStatus(player.SeasonEarned, player.SeasonClaimed, round) != "ready")
                {
                    return Error("season reward not ready");
                }
                player.SeasonClaimed = round;
                Dictionary<string, object> reward = (Dictionary<string, object>)_settings["season_reward"];
                d["item"] = reward["item"];
                d["item_count"] = reward["item_count"];
            }
            else if (path.EndsWith("/arcade/day_reward"))
            {
                if (RewardStatus(player.DayEarned, player.DayClaimed, day) != "ready")
                {
                    return Error("day reward not ready");
                }
                player.DayClaimed = day;
            }
            else
            {
                d["weapon"] = player.Weapon;
                Dictionary<string, object> season = new Dictionary<string, object>();
                season["round"] = round;
                season["second"] = seasonSeconds - elapsed % seasonSeconds;
                d["season"] = season;
                Dictionary<string, object> rewardSeason = new Dictionary<string, object>();
                rewardSeason["status"] = RewardStatus(player.SeasonEarned, player.SeasonClaimed, round);
                d["reward_season"] = rewardSeason;
                Dictionary<string, object> rewardDay = new Dictionary<string, object>();
                rewardDay["status"] = RewardStatus(player.DayEarned, player.DayClaimed, day);
                rewardDay["count"] = player.PlayCount;
                d["reward_day"] = rewardDay;
            }
            return d;
        }

        static string RewardStatus(long earned, long claimed, long current)
        {
            if (claimed == current)
            {
                return "complete";
            }
            return earned == current ? "ready" : "none";
        }
    }
}
