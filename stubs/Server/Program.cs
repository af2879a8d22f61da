// Stand-in for the MyDealer backend and its push hub (they cannot be had here): a minimal API on
// the address given by --urls (127.0.0.1), doing the work of every call the app's WebService makes.
using System.Text.Json;
using MyDealer.Server;

BackendServer.Build(args).Run();

namespace MyDealer.Server
{
    public static class BackendServer
    {
        public static WebApplication Build(string[] args, Backend backend = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            backend ??= new Backend(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Map(app, backend);
            return app;
        }

        const string SellerAddress = "sales@example.com";

        static IResult Error(string message) => Results.Json(new Dictionary<string, string> { { "Message", message } }, statusCode: 400);

        static IResult Quoted(string text) => Results.Content(JsonSerializer.Serialize(text), "application/json");

        /// <summary>A path of the seed made absolute on this server's own address.</summary>
        static string Url(HttpRequest request, string path) => path != null && path.StartsWith("/") ? $"{request.Scheme}://{request.Host}{path}" : path;

        static string Text(JsonElement element, string name) => element.TryGetProperty(name, out var value) && value.ValueKind != JsonValueKind.Null ? value.ToString() : null;

        static async Task<IFormCollection> Form(HttpRequest request) => request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;

        static void Map(WebApplication app, Backend backend)
        {
            // Every data call needs a valid bearer token.
            RouteHandlerBuilder Data(string path, Func<HttpContext, User, Task<IResult>> handler) =>
                app.MapMethods(path, new[] { "GET", "POST" }, async (HttpContext context) =>
                {
                    var user = backend.Authenticate(context.Request.Headers.Authorization);
                    return user == null ? Results.Unauthorized() : await handler(context, user);
                });

            app.MapPost("/oauth2/token", async (HttpRequest request) =>
            {
                var form = await Form(request);
                User user = null;
                if (form["grant_type"] == "password")
                {
                    user = backend.FindUser(form["username"]);
                    if (user != null && (user.Pending || user.Password != form["password"]))
                        user = null;
                }
                else if (form["grant_type"] == "refresh_token")
                {
                    user = backend.Refresh(form["refresh_token"]);
                }
                if (user == null)
                    return Results.Json(new { error = "invalid_grant" }, statusCode: 400);

                var tokens = backend.IssueTokens(user);
                return Results.Json(new Dictionary<string, string>
                {
                    { "access_token", tokens.Access },
                    { "refresh_token", tokens.Refresh },
                    { "token_type", "bearer" },
                    { ".expires", tokens.Expires.ToString("yyyy-MM-ddTHH:mm:ss") },
                    { "username", user.Username }
                });
            });

            app.MapPost("/api/v3/login/licensecheck", async (HttpRequest request) =>
            {
                var plate = Backend.NormalizePlate((await Form(request))["license"]);
                if (!Backend.IsPlate(plate))
                    return Error("This is not a valid licence plate.");
                var user = backend.Users.FirstOrDefault(u => u.Plate == plate);
                if (user == null)
                    return Results.NotFound();
                backend.SendCode(user, "sms");
                return Results.Json(new { userid = user.UserId, response = $"A code was sent by SMS to the number ending in {user.Phone?[^2..]}." });
            });

            app.MapPost("/api/v3/login/register", async (HttpRequest request) =>
            {
                var registration = await JsonSerializer.DeserializeAsync<JsonElement>(request.Body);
                var username = Text(registration, "username");
                if (string.IsNullOrWhiteSpace(username))
                    return Error("An e-mail address is required.");
                if (backend.FindUser(username) != null)
                    return Error($"{username} already has an account.");
                var user = backend.AddUser(new User
                {
                    Username = username,
                    Firstname = Text(registration, "firstname"),
                    Lastname = Text(registration, "lastname"),
                    Zip = Text(registration, "zip"),
                    Locale = Text(registration, "locale"),
                    Pending = true
                });
                backend.SendCode(user, "mail");
                return Quoted($"A code was sent to {username}.");
            });

            app.MapPost("/api/v3/login/register/guest", async (HttpRequest request) =>
            {
                var user = backend.AddUser(new User
                {
                    Username = $"guest-{Backend.NewToken()[..8]}@guest.mydealer",
                    Password = Backend.NewToken(),
                    Locale = (await Form(request))["locale"],
                    Guest = true
                });
                return Results.Json(new { username = user.Username, password = user.Password });
            });

            app.MapPost("/api/v3/login/forgotpwd", async (HttpRequest request) =>
            {
                var form = await Form(request);
                var user = backend.FindUser(form["username"]);
                if (user == null || user.Guest)
                    return Error("Unknown user.");
                backend.SendCode(user, form["method"] == "sms" ? "sms" : "mail");
                return Quoted($"A code was sent to {user.Username}.");
            });

            app.MapPost("/api/v3/login/checkvalidationcode", async (HttpRequest request) =>
            {
                var check = await JsonSerializer.DeserializeAsync<JsonElement>(request.Body);
                var user = backend.FindUser(Text(check, "username"));
                return user?.Code != null && user.Code == Text(check, "code") ? Results.Ok() : Error("Wrong code.");
            });

            app.MapPost("/api/v3/login/validateresetcode", async (HttpRequest request) =>
            {
                var reset = await JsonSerializer.DeserializeAsync<JsonElement>(request.Body);
                var userId = Text(reset, "userid");
                var user = backend.UseCode(userId != null ? backend.FindUserById(userId) : backend.FindUser(Text(reset, "username")), Text(reset, "code"));
                var password = Text(reset, "password");
                if (user == null || string.IsNullOrEmpty(password))
                    return Error("Wrong code.");
                user.Password = password;
                user.Pending = false;
                return Quoted(user.Username);
            });

            Data("/api/v3/login/password/change", async (context, user) =>
            {
                var form = await Form(context.Request);
                if (user.Password != form["oldpwd"] || string.IsNullOrEmpty(form["newpwd"]))
                    return Error("The current password is wrong.");
                user.Password = form["newpwd"];
                return Results.Ok();
            });

            Data("/api/v3/mobileuser/detail", (context, user) => Task.FromResult(Results.Json(new
            {
                username = user.Username,
                firstname = user.Firstname,
                lastname = user.Lastname,
                zip = user.Zip,
                locale = user.Locale,
                dealers = user.Dealers.Select(backend.Dealer)
            })));

            Data("/api/v3/mobileuser/save", async (context, user) =>
            {
                var form = await Form(context.Request);
                if (form.ContainsKey("firstname")) user.Firstname = form["firstname"];
                if (form.ContainsKey("lastname")) user.Lastname = form["lastname"];
                if (form.ContainsKey("zip")) user.Zip = form["zip"];
                if (form.ContainsKey("locale")) user.Locale = form["locale"];
                if (form.ContainsKey("dealers")) user.Dealers = JsonSerializer.Deserialize<List<int>>(form["dealers"].ToString());
                return Results.Ok();
            });

            Data("/api/v3/mobileapp/dealer/list", (context, user) => Task.FromResult(Results.Json(backend.Data.Dealers)));

            Data("/api/v3/mobileapp/menu", (context, user) => Task.FromResult(Results.Json(backend.Data.Menu.Select(m => new
            {
                id = m.GetProperty("id").GetInt32(),
                description = Text(m, "description"),
                weight = m.GetProperty("weight").GetInt32(),
                external = Url(context.Request, Text(m, "external"))
            }))));

            Data("/api/v3/mobileapp/home", (context, user) => Task.FromResult(Results.Json(backend.Data.Home.Select(h => new
            {
                id = h.GetProperty("id").GetInt32(),
                module_id = h.GetProperty("module_id").GetInt32(),
                modulename = Text(h, "modulename"),
                title = Text(h, "title"),
                subtitle = Text(h, "subtitle"),
                thumb = Url(context.Request, Text(h, "thumb")),
                thumbwide = Url(context.Request, Text(h, "thumb")),
                date = Text(h, "date")
            }))));

            app.MapPost("/api/v3/locale/mobileapp", () => Results.Json(backend.Data.Languages));

            object Vehicle(HttpRequest request, JsonElement v) => new { vin = Text(v, "vin"), title = Text(v, "title"), make = Text(v, "make"), image = Url(request, Text(v, "image")) };
            JsonElement? OwnVehicle(User user, string vin) => user.Vehicles.Contains(vin) ? backend.Data.Vehicles.First(v => Text(v, "vin") == vin) : null;

            Data("/api/v3/mygarage/list", (context, user) => Task.FromResult(Results.Json(
                user.Vehicles.Select(vin => Vehicle(context.Request, OwnVehicle(user, vin).Value)))));

            Data("/api/v3/mygarage/detail", async (context, user) =>
            {
                var vehicle = OwnVehicle(user, (await Form(context.Request))["vin"]);
                return vehicle == null ? Results.NotFound() : Results.Json(Vehicle(context.Request, vehicle.Value));
            });

            Data("/api/v3/mygarage/history", async (context, user) =>
            {
                var vehicle = OwnVehicle(user, (await Form(context.Request))["vin"]);
                return vehicle == null ? Results.NotFound() : Results.Json(vehicle.Value.GetProperty("history"));
            });

            object Article(HttpRequest request, JsonElement a, bool detail) => new Dictionary<string, object>
            {
                { "id", a.GetProperty("id").GetInt32() },
                { "title", Text(a, "title") },
                { "intro", Text(a, "intro") },
                { "created", Text(a, "created") },
                { "comments", 0 },
                { "headerimage", Url(request, Text(a, "headerimage")) },
                { "start", Text(a, "start") },
                { "end", Text(a, "end") },
                { "body", detail ? Text(a, "body") : null },
                { "shareurl", detail ? Url(request, $"/share/{a.GetProperty("id").GetInt32()}") : null },
                { "tags", new string[0] },
                { "date", Text(a, "start") },
                { "images", detail ? a.GetProperty("images").EnumerateArray().Select(i => Url(request, i.GetString())).ToList() : null }
            };

            foreach (var (kind, articles) in new[] { ("news", backend.Data.News), ("event", backend.Data.Events) })
            {
                Data($"/api/v3/{kind}/list", async (context, user) =>
                {
                    var form = await Form(context.Request);
                    var filter = form["filter"].ToString();
                    var offset = int.TryParse(form["offset"], out var o) ? o : 0;
                    var results = int.TryParse(form["results"], out var r) ? r : 20;
                    return Results.Json(articles
                        .Where(a => string.IsNullOrEmpty(filter) || Text(a, "title").Contains(filter, StringComparison.OrdinalIgnoreCase))
                        .Skip(offset).Take(results).Select(a => Article(context.Request, a, false)));
                });

                Data($"/api/v3/{kind}/detail/{{id:int}}", (context, user) =>
                {
                    var id = int.Parse((string)context.Request.RouteValues["id"]);
                    var article = articles.FirstOrDefault(a => a.GetProperty("id").GetInt32() == id);
                    return Task.FromResult(article.ValueKind == JsonValueKind.Undefined ? Results.NotFound() : Results.Json(Article(context.Request, article, true)));
                });
            }

            Data("/api/v3/article/filters", (context, user) => Task.FromResult(Results.Json(backend.Data.Filters)));

            object Car(HttpRequest request, JsonElement c, bool detail) => new Dictionary<string, object>
            {
                { "id", c.GetProperty("id").GetInt32() },
                { "model", Text(c, "model") },
                { "description", Text(c, "description") },
                { "image", Url(request, Text(c, "image")) },
                { "details", c.GetProperty("details") },
                // The detail ends with the seller's contact, the address its contacturl writes to.
                { "dynamicdetails", detail ? c.GetProperty("dynamicdetails").EnumerateArray().Cast<object>().Append(new { id = 14, title = "Contact", value = $"Verkoopdienst;{SellerAddress}" }).ToList() : c.GetProperty("dynamicdetails") },
                { "images", detail ? c.GetProperty("images").EnumerateArray().Select(i => Url(request, i.GetString())).ToList() : null },
                { "contacturl", detail ? $"mailto:{SellerAddress}?subject={Uri.EscapeDataString(Text(c, "description"))}%20{c.GetProperty("id").GetInt32()}" : null }
            };

            Data("/api/v3/article/list", async (context, user) =>
            {
                var form = await Form(context.Request);
                var offset = int.TryParse(form["offset"], out var o) ? o : 0;
                var results = int.TryParse(form["results"], out var r) && r > 0 ? r : 18;
                var filters = string.IsNullOrEmpty(form["filters"]) ? new List<JsonElement>() : JsonSerializer.Deserialize<List<JsonElement>>(form["filters"].ToString());
                var cars = backend.Cars(form["type"], filters.Select(f => (f.GetProperty("filterid").GetInt32(), f.GetProperty("ids").EnumerateArray().Select(i => i.GetInt32()).ToList())).ToList());
                return Results.Json(new
                {
                    items = cars.Skip(offset).Take(results).Select(c => Car(context.Request, c, false)),
                    currentpage = offset / results + 1,
                    totalpages = (cars.Count + results - 1) / results
                });
            });

            Data("/api/v3/article/detail", async (context, user) =>
            {
                var id = int.TryParse((await Form(context.Request))["id"], out var i) ? i : 0;
                var car = backend.Data.Cars.FirstOrDefault(c => c.GetProperty("id").GetInt32() == id);
                return car.ValueKind == JsonValueKind.Undefined ? Results.NotFound() : Results.Json(Car(context.Request, car, true));
            });

            // The menu's external link: a page of this server, shown only with the bearer token.
            Data("/external/appointment", (context, user) => Task.FromResult(Results.Content(
                $"<html><body><h1>Appointment</h1><p>Book a visit, {user.Firstname ?? user.Username}.</p></body></html>", "text/html")));

            // The push hub.
            app.MapPost("/api/v3/push/register", async (HttpRequest request) =>
            {
                backend.PushAuthorization = request.Headers.Authorization;
                var id = Backend.NewToken();
                backend.PushRegistrations[id] = (await Form(request))["devicetoken"];
                return Quoted(id);
            });

            app.MapPost("/api/v3/push/register/update/{id}", async (HttpRequest request, string id) =>
            {
                if (!backend.PushRegistrations.ContainsKey(id))
                    return Results.NotFound();
                backend.PushRegistrations[id] = (await Form(request))["devicetoken"];
                return Results.Ok();
            });
        }
    }
}
