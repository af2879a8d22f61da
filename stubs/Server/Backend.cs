// Stand-in for the MyDealer backend and its push hub (they cannot be had here): the state of the
// accounts, tokens, codes and content, kept in memory and seeded from seed.json beside it.
// Sending a code means printing it on the console, the stand-in for mail and SMS.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace MyDealer.Server
{
    public class User
    {
        public string UserId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Zip { get; set; }
        public string Locale { get; set; }
        public List<int> Dealers { get; set; } = new List<int>();
        public string Plate { get; set; }
        public string Phone { get; set; }
        public List<string> Vehicles { get; set; } = new List<string>();
        public bool Pending { get; set; }
        public bool Guest { get; set; }
        public string Code { get; set; }
    }

    public class Item
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class Seed
    {
        public List<JsonElement> Dealers { get; set; }
        public List<JsonElement> Languages { get; set; }
        public List<User> Users { get; set; }
        public List<JsonElement> Vehicles { get; set; }
        public List<JsonElement> Menu { get; set; }
        public List<JsonElement> News { get; set; }
        public List<JsonElement> Events { get; set; }
        public List<JsonElement> Home { get; set; }
        public List<JsonElement> Filters { get; set; }
        public List<JsonElement> Cars { get; set; }
    }

    public class Backend
    {
        /// <summary>Lifetime of an access token.</summary>
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

        readonly object _lock = new object();
        readonly ConcurrentDictionary<string, (string Username, DateTime Expires)> _accessTokens = new ConcurrentDictionary<string, (string, DateTime)>();
        readonly ConcurrentDictionary<string, string> _refreshTokens = new ConcurrentDictionary<string, string>();

        public Seed Data { get; }
        public List<User> Users => Data.Users;

        /// <summary>Push registrations: id to device token.</summary>
        public ConcurrentDictionary<string, string> PushRegistrations { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>The Authorization header of the last push registration, if it carried one.</summary>
        public string PushAuthorization { get; set; }

        public Backend(string seedFile)
        {
            Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }

        public User FindUser(string username)
        {
            lock (_lock)
                return Users.FirstOrDefault(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        public User FindUserById(string userId)
        {
            lock (_lock)
                return Users.FirstOrDefault(u => u.UserId == userId);
        }

        public User AddUser(User user)
        {
            lock (_lock)
            {
                user.UserId ??= "u-" + (1001 + Users.Count);
                Users.Add(user);
                return user;
            }
        }

        /// <summary>A new five-digit code, "sent" by printing it.</summary>
        public void SendCode(User user, string channel)
        {
            user.Code = RandomNumberGenerator.GetInt32(0, 100000).ToString("D5");
            Console.WriteLine($"[{channel} to {user.Username}] your MyDealer code is {user.Code}");
        }

        /// <summary>Null when the code is wrong; otherwise the code is used up.</summary>
        public User UseCode(User user, string code)
        {
            if (user == null || user.Code == null || user.Code != code)
                return null;
            user.Code = null;
            return user;
        }

        public static string NormalizePlate(string plate) => Regex.Replace(plate ?? "", "[^0-9A-Za-z]", "").ToUpperInvariant();

        /// <summary>A Belgian plate: a digit and six letters and digits, dashes and spaces aside.</summary>
        public static bool IsPlate(string normalized) => Regex.IsMatch(normalized, "^[0-9][A-Z]{3}[0-9]{3}$");

        public (string Access, string Refresh, DateTime Expires) IssueTokens(User user)
        {
            var access = NewToken();
            var refresh = NewToken();
            var expires = DateTime.Now.Add(TokenLifetime);
            _accessTokens[access] = (user.Username, expires);
            _refreshTokens[refresh] = user.Username;
            return (access, refresh, expires);
        }

        /// <summary>The refresh token is used up; null when it is unknown.</summary>
        public User Refresh(string refreshToken)
            => refreshToken != null && _refreshTokens.TryRemove(refreshToken, out var username) ? FindUser(username) : null;

        /// <summary>The user of a valid, unexpired bearer token, else null.</summary>
        public User Authenticate(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase))
                return null;
            var token = authorization.Substring(7).Trim();
            return _accessTokens.TryGetValue(token, out var session) && session.Expires > DateTime.Now ? FindUser(session.Username) : null;
        }

        /// <summary>Ends every session's access token, as time would.</summary>
        public void ExpireAccessTokens()
        {
            foreach (var token in _accessTokens.Keys)
                _accessTokens[token] = (_accessTokens[token].Username, DateTime.Now.AddSeconds(-1));
        }

        public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        public JsonElement Dealer(int id) => Data.Dealers.First(d => d.GetProperty("id").GetInt32() == id);

        /// <summary>
        /// Cars of one type ("0" stock, "1" second-hand) that, for every filter, have one of its ids.
        /// </summary>
        public List<JsonElement> Cars(string type, List<(int FilterId, List<int> Ids)> filters)
        {
            var kind = type == "1" ? "secondhand" : "stock";
            return Data.Cars.Where(c => c.GetProperty("type").GetString() == kind)
                .Where(c => filters.All(f => c.GetProperty("options").TryGetProperty(f.FilterId.ToString(), out var option) && f.Ids.Contains(option.GetInt32())))
                .ToList();
        }
    }
}
