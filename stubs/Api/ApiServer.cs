// Stand-in for the product's pricing web API server: …/json/reply/XRequest and the banknote-book content path, on 127.0.0.1, over seed data.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http.Features;

namespace Api;

/// <summary>A rejected request: answered with this status and the message as its reason phrase.</summary>
sealed class Refusal(int status, string reason) : Exception(reason) { public readonly int Status = status; }

/// <summary>What a customer's subscriptions allow; all false and empty for a guest or an unpaid customer.</summary>
sealed record Rights(bool AllowRetail, bool AllowWholesale, string AllowedCatalogsRetail, string AllowedCatalogsWholesale);

public sealed class ApiServer : IAsyncDisposable
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly JsonSerializerOptions Out = new() { PropertyNamingPolicy = null };
    static readonly JsonNodeOptions In = new() { PropertyNameCaseInsensitive = true };

    readonly WebApplication app;
    readonly Seed db;
    readonly object gate = new();
    long nextMark = 1;

    ApiServer(WebApplication app, Seed db) { this.app = app; this.db = db; }

    /// <summary>http://127.0.0.1:PORT, where the server listens.</summary>
    public string BaseUrl { get; private set; } = "";
    /// <summary>The value for LORNEFEN_API_URL.</summary>
    public string ApiUrl => BaseUrl + "/json/reply/";
    /// <summary>The value for LORNEFEN_CONTENT_URL.</summary>
    public string ContentUrl => BaseUrl + "/content/json/";

    /// <summary>Starts a server on 127.0.0.1 with fresh seed data; port 0 takes a free port.</summary>
    public static async Task<ApiServer> StartAsync(int port = 0)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        var app = builder.Build();
        var server = new ApiServer(app, Seed.Load(Path.Combine(AppContext.BaseDirectory, "seed")));
        app.Run(server.Handle);
        await app.StartAsync();
        server.BaseUrl = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First().TrimEnd('/');
        return server;
    }

    public Task StopAsync() => app.StopAsync();
    public Task WaitForShutdownAsync() => app.WaitForShutdownAsync();
    public async ValueTask DisposeAsync() { await app.StopAsync(); await app.DisposeAsync(); }

    /// <summary>Billing: the only way a customer gets a subscription (a product category of the seed, e.g. "Lornefen").</summary>
    public void GrantSubscription(long custId, string productCategoryName)
    {
        lock (gate)
        {
            var customer = db.Customers.FirstOrDefault(c => c.Id == custId) ?? throw new ArgumentException($"No customer {custId}.");
            if (db.Products.All(p => p.Name != productCategoryName)) throw new ArgumentException($"No product category {productCategoryName}.");
            if (!customer.Subscriptions.Contains(productCategoryName)) customer.Subscriptions.Add(productCategoryName);
        }
    }

    async Task Handle(HttpContext ctx)
    {
        var request = ctx.Request;
        var path = request.Path.Value ?? "";
        var web = $"{request.Scheme}://{request.Host}";
        try
        {
            if (path.StartsWith("/content/files/"))
            {
                var name = Path.GetFileName(path);
                if (!db.Files.TryGetValue(name, out var file)) throw new Refusal(404, "Not Found");
                ctx.Response.ContentType = name.EndsWith(".pdf") ? "application/pdf" : "image/png";
                await ctx.Response.Body.WriteAsync(file);
                return;
            }
            JsonNode? body = null;
            byte[]? upload = null;
            if (request.HasFormContentType)
            {
                var photo = (await request.ReadFormAsync()).Files["file"];
                if (photo != null) { using var ms = new MemoryStream(); await photo.CopyToAsync(ms); upload = ms.ToArray(); }
            }
            else
            {
                var text = await new StreamReader(request.Body).ReadToEndAsync();
                if (text.Length > 0) body = JsonNode.Parse(text, In);
            }
            byte[] reply;
            lock (gate)
            {
                object result;
                if (path == "/content/json/banknotebook.json")
                    result = List(db.Countries.Select(c => new { c.Filename, c.Chapter, c.Region }));
                else if (path.StartsWith("/json/reply/"))
                    // The PDF call's leading "/" arrives as /json/reply//MobilePdfRequest.
                    result = Reply(request.Method, path["/json/reply/".Length..].Trim('/'), request.Query, body, upload, web);
                else
                    throw new Refusal(404, "Not Found");
                reply = JsonSerializer.SerializeToUtf8Bytes(result, result.GetType(), Out);
            }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.Body.WriteAsync(reply);
        }
        catch (Exception e) when (e is Refusal or JsonException or FormatException)
        {
            ctx.Response.StatusCode = e is Refusal r ? r.Status : 400;
            ctx.Features.Get<IHttpResponseFeature>()!.ReasonPhrase = e is Refusal ? e.Message : "Bad Request";
        }
    }

    object Reply(string verb, string name, IQueryCollection q, JsonNode? body, byte[]? upload, string web)
    {
        string Q(string key) => q[key].ToString().Trim();
        int Num(string key, int fallback) => int.TryParse(q[key], out var v) ? v : fallback;
        long Id(string key) => long.TryParse(q[key], out var v) ? v : throw new Refusal(400, $"{key} is missing.");
        bool Flag(string key) => bool.TryParse(q[key], out var v) && v;
        string B(string key) => body?[key] is JsonValue v ? v.ToString() : "";
        long BId(string key) => long.TryParse(B(key), out var v) ? v : throw new Refusal(400, $"{key} is missing.");
        int skip = Num("skip", 0), take = Num("take", 100);
        var caller = long.TryParse(q["custId"], out var custId) ? db.Customers.FirstOrDefault(c => c.Id == custId) : null;
        Customer Me() => caller ?? throw new Refusal(401, "Please sign in first.");

        switch (verb, name)
        {
            case ("POST", "PricingToolLoginRequest"):
            {
                var login = B("UserName").Trim();
                var user = db.Customers.FirstOrDefault(c => Same(c.Username, login) || Same(c.Email, login));
                if (user?.Password != B("Password")) user = null;
                return new { CustId = user?.Id ?? 0, IsBetaTester = user?.IsBetaTester ?? false, user?.Username, user?.FirstName, user?.LastName };
            }
            case ("POST", "MobileRegisterCustomerRequest"):
            {
                var email = B("EmailAddress").Trim();
                if (new[] { B("FirstName"), B("LastName"), email, B("Password") }.Any(string.IsNullOrWhiteSpace))
                    throw new Refusal(400, "First name, last name, email address and password are required.");
                if (db.Customers.Any(c => Same(c.Email, email) || Same(c.Username, email)))
                    throw new Refusal(409, "An account with this email address already exists.");
                var c = new Customer
                {
                    Id = db.Customers.Max(x => x.Id) + 1, Username = email, Email = email, Password = B("Password"),
                    FirstName = B("FirstName").Trim(), LastName = B("LastName").Trim(), Company = B("Company").Trim(), VerificationMails = 1,
                };
                db.Customers.Add(c);
                return new { Data = new[] { new { c.Id, c.Username, c.FirstName, c.LastName } }, ErrorText = (string?)null };
            }
            case ("POST", "SendRegistrationVerificationEmailRequest"):
            {
                var id = BId("CustomerId");
                var c = db.Customers.FirstOrDefault(x => x.Id == id) ?? throw new Refusal(404, "No account has that customer id.");
                c.VerificationMails++;
                return new { c.Id, MailsSent = c.VerificationMails };
            }
            case ("POST", "WebPasswordResetRequest"):
            {
                var email = B("EmailAddress").Trim();
                var c = db.Customers.FirstOrDefault(x => Same(x.Email, email)) ?? throw new Refusal(404, "No account uses that email address.");
                c.ResetMails++;
                return new { MailsSent = c.ResetMails };
            }
            case ("POST", "CustomerChangePasswordRequest"):
            {
                var c = Me();
                if (c.Password != B("CurrentPassword")) throw new Refusal(400, "The current password is not correct.");
                if (string.IsNullOrWhiteSpace(B("Password"))) throw new Refusal(400, "The new password is empty.");
                c.Password = B("Password");
                return new { c.Id };
            }
            case ("GET", "CustomerRequest"):
            {
                // Id 0 is a guest: a free-tier customer with no subscriptions.
                var id = Id("Id");
                var c = id == 0 ? new Customer() : db.Customers.FirstOrDefault(x => x.Id == id) ?? throw new Refusal(404, "No such customer.");
                return new { Data = new[] { Datum(c) }, Total = 1, FreeTier = c.Subscriptions.Count == 0 };
            }
            case ("PUT", "CustomerEditFromWebRequest"):
            {
                var c = Me();
                if (BId("Id") != c.Id) throw new Refusal(403, "You can only edit your own profile.");
                var edit = body?["Customer"] as JsonObject ?? throw new Refusal(400, "Customer is missing.");
                string Keep(string key, string old) => edit[key] is JsonValue v ? v.ToString() : old;
                (c.FirstName, c.LastName, c.Company, c.Nickname) = (Keep("FirstName", c.FirstName), Keep("LastName", c.LastName), Keep("Company", c.Company), Keep("Nickname", c.Nickname));
                c.Phones = edit["Phones"]?.DeepClone() ?? c.Phones;
                c.Addresses = edit["Addresses"]?.DeepClone() ?? c.Addresses;
                return new { Data = new[] { Datum(c) } };
            }
            case ("GET", "MobileTutorialRequest"):
                return List(db.Tutorial.OrderBy(t => t.SortOrder).Select(t => new { t.Headline, t.BodyText, ImageUrl = Img(web, t.Image), t.SortOrder }));
            case ("GET", "PricingToolSpotPriceRequest"):
            {
                var spot = new Dictionary<string, object?> { ["SpotDateTime"] = db.SpotDate.ToString("yyyy-MM-dd HH:mm", Inv), ["SpotDateTimeDisplay"] = db.SpotDate.ToString("MMM d, yyyy h:mm tt", Inv) };
                foreach (var m in db.Spot)
                {
                    var diff = Math.Round(m.Price - m.Previous, 2);
                    spot[m.Metal] = m.Price.ToString("#,0.00", Inv);
                    spot[m.Metal + "Change"] = (m.Previous == 0 ? 0 : diff / m.Previous * 100).ToString("0.00", Inv) + "%";
                    spot[m.Metal + "PlusMinus"] = diff.ToString("0.00", Inv);
                }
                return spot;
            }
            case ("GET", "PricingToolCatalogRequest"):
                return List(db.Catalogs.OrderBy(c => c.SortOrder).Select(c => new { c.Id, c.Name, DisplayName = c.Name, ImageUrl = Img(web, c.Image), c.SortOrder }));
            case ("GET", "PricingToolGroupsRequest"):
            {
                var catalog = Id("CatalogId");
                return List(db.Groups.Where(g => g.CatalogId == catalog).OrderBy(g => g.SortOrder)
                    .Select(g => new { g.Id, g.CatalogId, GroupName = g.Name, DisplayName = g.Name, ImageUrl = Img(web, g.Image), g.SortOrder }));
            }
            case ("GET", "PricingToolSeriesRequest"):
            {
                var group = Id("GroupId");
                return List(db.Series.Where(s => s.GroupId == group).OrderBy(s => s.SortOrder).Select(s =>
                {
                    var g = db.Groups.First(x => x.Id == s.GroupId);
                    var c = db.Catalogs.First(x => x.Id == g.CatalogId);
                    return new
                    {
                        s.Id, s.Name, SeriesName = s.Name, DisplayName = s.Name, s.SortOrder, ImageUrl = Img(web, s.Image), Active = true,
                        GroupId = g.Id, GroupName = g.Name, XCatalogId = c.Id, CatalogName = c.Name, NumChildren = db.Entries.Count(e => e.SeriesId == s.Id),
                    };
                }));
            }
            case ("GET", "PricingToolCatalogEntryRequest"):
            {
                if (q.ContainsKey("EntryId")) return List(new[] { Row(Entry(Id("EntryId")), web) });
                var series = Id("SeriesId");
                var rows = db.Entries.Where(e => e.SeriesId == series).ToList();
                return new { Data = rows.Select(e => Row(e, web)).ToList(), Total = rows.Count, PermitAccess = true, CoinDateList = CoinDates(series) };
            }
            case ("GET", "PricingToolCatalogEntryDetailRequest"):
            {
                var e = Entry(Id("entryId"));
                var row = Row(e, web);
                row["Designer"] = e.Designer;
                row["Composition"] = e.Composition;
                var images = new[] { new { ImageUrl = Img(web, e.Image), ItemDescription = FullTitle(e), PriceRealized = 0.0, AuctionHouse = "" } }
                    .Where(i => i.ImageUrl != null).Concat(e.Auctions.Where(a => a.Image != null).OrderByDescending(a => a.Date).Select(a => Picture(a, web))).ToList();
                row["CoinDateList"] = CoinDates(e.SeriesId);
                return new { Data = row, Images = images, Total = 1 };
            }
            case ("GET", "PricingToolEntryPricingRequest"):
            {
                var e = Entry(Id("entryId"));
                var r = RightsOf(caller);
                var data = e.Prices.OrderBy(p => p.Cac).ThenBy(p => p.Grade).Select(p => new
                {
                    p.Grade, GradeLabel = GradeLabel(p.Grade, p.Cac), IsCac = p.Cac,
                    CPG = Money(p.Cpg), CpgPlusMinus = Move(p.Cpg), Grey = Money(p.Grey), GreyPlusMinus = Move(p.Grey),
                    Green = Money(p.Green), GreenPlusMinus = Move(p.Green), BlueP = Money(p.BlueP), BluePPlusMinus = Move(p.BlueP),
                    BlueN = Money(p.BlueN), BlueNPlusMinus = Move(p.BlueN),
                }).ToList();
                return new { Data = data, Total = data.Count, r.AllowRetail, r.AllowWholesale, r.AllowedCatalogsRetail, r.AllowedCatalogsWholesale };
            }
            case ("GET", "PricingToolDetailRequest"):
            {
                var e = Entry(Id("entryId"));
                var (grade, cac, r) = ((int)Id("grade"), Flag("Cac"), RightsOf(caller));
                var p = e.Prices.FirstOrDefault(x => x.Grade == grade && x.Cac == cac);
                var sales = e.Auctions.Where(a => a.Grade == grade && a.Cac == cac).OrderByDescending(a => a.Date).ToList();
                return new
                {
                    EntryData = Row(e, web), Grade = grade, GradeLabel = GradeLabel(grade, cac), IsCac = cac,
                    CpgVal = Money(p?.Cpg), CpgPlusMinusValue = Move(p?.Cpg), GreyVal = Money(p?.Grey), GreyPlusMinusValue = Move(p?.Grey),
                    Prices = sales.Select(a => new
                    {
                        a.Title, ImageUrl = Img(web, a.Image), a.Date, DisplayDate = a.Date.ToString("MMM d, yyyy", Inv), AuctionHouse = a.House, LotNumber = a.Lot,
                        Price = a.Price, DisplayPrice = a.Price.ToString("$#,0.00", Inv), a.Url, a.Grade, IsCac = a.Cac,
                    }).ToList(),
                    Images = sales.Where(a => a.Image != null).Select(a => Picture(a, web)).ToList(),
                    r.AllowRetail, r.AllowWholesale, r.AllowedCatalogsRetail, r.AllowedCatalogsWholesale,
                };
            }
            case ("GET", "PricingToolPricingHistoryRequest"):
            {
                var e = Entry(Id("entryId"));
                var (grade, cac) = ((int)Id("grade"), Flag("Cac"));
                var p = e.Prices.FirstOrDefault(x => x.Grade == grade && x.Cac == cac) ?? new PriceRow();
                // Histories end together at HistoryEnd, one value a month.
                List<object> At(double[]? h) => (h ?? new double[0]).Select((v, i) => (object)new { Date = db.HistoryEnd.AddMonths(i - h!.Length + 1), Price = v }).ToList();
                return new { CpgPrices = At(p.Cpg), GreyPrices = At(p.Grey), GreenPrices = At(p.Green) };
            }
            case ("GET", "PricingToolSeriesPricingRequest"):
            {
                var series = Id("SeriesId");
                var r = RightsOf(caller);
                var tops = db.Entries.Where(e => e.SeriesId == series && e.UiParentId == 0).OrderByDescending(e => e.IsType).ThenBy(e => e.SortOrder);
                var data = tops.SelectMany(t => db.Entries.Where(e => e.UiParentId == t.Id).OrderBy(e => e.SortOrder).Prepend(t)).Where(e => e.Prices.Count > 0).Select(e => new
                {
                    CatalogId = Where(e).c.Id, EntryId = e.Id, EntryName = FullTitle(e), e.SeriesId,
                    PricingData = e.Prices.Select(p => new
                    {
                        p.Grade, IsCac = p.Cac, CpgVal = Money(p.Cpg), CpgPlusMinusValue = Move(p.Cpg), GreyVal = Money(p.Grey), GreyPlusMinusValue = Move(p.Grey),
                    }).ToList(),
                }).ToList();
                return new { Data = data, Total = data.Count, r.AllowRetail, r.AllowWholesale, r.AllowedCatalogsRetail, r.AllowedCatalogsWholesale };
            }
            case ("GET", "TypeSenseCollectibleRequest"):
            {
                var words = Words(Q("Keywords"));
                var found = words.Length == 0 ? new List<Entry>() : db.Entries.Where(e =>
                {
                    var (s, g, c) = Where(e);
                    return Matches($"{FullTitle(e)} {e.Denomination} {e.DorletorNumber} {s.Name} {g.Name} {c.Name}", words);
                }).OrderBy(e => Where(e).c.SortOrder).ThenBy(e => Where(e).g.SortOrder).ThenBy(e => Where(e).s.SortOrder).ThenBy(e => e.SortOrder).ToList();
                return Hits(found.Select(e => Doc(e, web)), skip, take);
            }
            case ("POST", "PricingToolCoinImageSearchRequest"):
                return PhotoSearch(upload, "coin", web);
            case ("POST", "PricingToolNoteImageSearchRequest"):
                return PhotoSearch(upload, "note", web);
            case ("GET", "TypeSenseNewsSearchRequest"):
            {
                var words = Words(Q("Keywords"));
                return Hits(db.News.Where(n => Matches($"{n.Title} {n.Summary} {n.Content} {n.Categories}", words)).OrderByDescending(n => n.DatePosted).Select(n => new
                {
                    n.Id, n.Title, n.Summary, n.Content, n.DatePosted, DateToPublish = n.DatePosted, FeaturedImageUrl = Img(web, n.Image),
                    Permalink = $"{n.Id}", n.Categories, n.Author, NumberOfComments = 0,
                }), skip, take);
            }
            case ("GET", "GetNewsRequest"):
            {
                var id = Id("Id");
                var n = db.News.FirstOrDefault(x => x.Id == id) ?? throw new Refusal(404, "No such news post.");
                var author = n.Author.Split(' ', 2);
                var news = new
                {
                    n.Id, n.Title, n.Summary, n.DatePosted, DateToPublish = n.DatePosted, DateToPublishDisplay = n.DatePosted.ToString("MMMM d, yyyy", Inv),
                    FeaturedImageUrl = Img(web, n.Image), Permalink = $"{n.Id}", Status = "Published", n.Categories, IsApproved = true,
                    Customer = new { FirstName = author[0], LastName = author.ElementAtOrDefault(1) ?? "" },
                    NewsContents = new[] { new { n.Id, n.Content, SortOrder = 1 } },
                };
                return new { News = new[] { news }, Published = db.News.Count, Pages = 1, Page = 1 };
            }
            case ("GET", "EventCalendarRequest"):
            {
                var type = Q("EventType");
                var rows = db.Events.Where(e => Same(e.EventType, type) || e.EventType.Contains(type, StringComparison.OrdinalIgnoreCase)
                    || e.EventName.Contains(type, StringComparison.OrdinalIgnoreCase)).OrderBy(e => e.StartDate).ToList();
                return new { Data = rows.Skip(skip).Take(take).Select(e => Event(e, web)).ToList(), Total = rows.Count };
            }
            case ("GET", "TypeSenseDealerSearchRequest"):
            {
                var (company, featured) = (Q("CompanyName"), Flag("FeaturedOnly"));
                return Hits(db.Dealers.Where(d => (!featured || d.Featured) && d.CompanyName.Contains(company, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(d => d.CompanyName).Select(d => Dealer(d, web)), skip, take);
            }
            case ("GET", "DealerDirectoryTileFromCustomerRequest"):
            {
                var id = Id("id");
                return List(db.Dealers.Where(d => d.Id == id).Select(d => Dealer(d, web)));
            }
            case ("GET", "WebAdRequest"):
                return List(db.Ads.Select((a, i) => new { Id = i + 1, a.Title, ImageUrl = Img(web, a.Image), a.DestinationUrl, a.CustomerName, a.BodyText, SortOrder = i + 1, Active = true }));
            case ("GET", "CustomerGetActivePdfsRequest"):
            {
                var mine = db.Publications.Where(p => caller?.Subscriptions.Contains(p.Product) == true).OrderByDescending(p => p.Date).ToList();
                object Issue(Publication p) => new
                {
                    p.Id, IssueName = $"{p.Name} {p.Date.ToString("MMMM yyyy", Inv)}", IssueNameWithoutDate = p.Name, IssueDate = p.Date.ToString("MMMM yyyy", Inv),
                    IssueCoverUrl = Img(web, p.Cover), MobileLink = p.File == null ? null : $"{web}/content/files/{p.File}", BettyLink = (string?)null,
                    WebLink = p.NoWebLink ? null : $"{web}/publications/{p.Id}", ProductCategoryName = p.Product,
                };
                return new { CurrentIssues = mine.Where(p => p.Current).Select(Issue).ToList(), SingleIssues = mine.Where(p => !p.Current).Select(Issue).ToList() };
            }
            case ("GET", "MobilePdfRequest"):
            {
                var file = Q("Filename");
                var product = Flag("IsBankNoteBook")
                    ? db.Countries.Any(c => c.Filename == file) ? db.CountriesProduct : null
                    : db.Publications.FirstOrDefault(p => p.File == file)?.Product;
                if (product == null || !db.Files.TryGetValue(file, out var pdf)) throw new Refusal(404, "No such publication file.");
                if (caller?.Subscriptions.Contains(product) != true) throw new Refusal(403, "An active subscription is required to read this publication.");
                return new { Pdf = pdf, FileName = file };
            }
            case ("GET", "CustomerRecentlyViewedPricingLogRequest"):
                return Marks(caller, caller?.Recent, skip, take, web);
            case ("POST", "CustomerRecentlyViewedPricingLogRequest"):
                return Mark(Me(), Me().Recent, Entry(BId("CatalogEntryId")), web);
            case ("DELETE", "CustomerRecentlyViewedPricingLogRequest"):
                return Unmark(Me().Recent, B("Id"), B("CatalogEntryId"));
            case ("GET", "CustomerPricingToolFavoritesRequest"):
                return Marks(caller, caller?.Favourites, skip, take, web);
            case ("POST", "CustomerPricingToolFavoritesRequest"):
                return Mark(Me(), Me().Favourites, Entry(BId("CatalogEntryId")), web);
            case ("DELETE", "CustomerPricingToolFavoritesRequest"):
                return Unmark(Me().Favourites, B("Id"), B("CatalogEntryId"));
            default:
                throw new Refusal(404, $"Unknown request {verb} {name}.");
        }
    }

    object Datum(Customer c)
    {
        var subs = db.Products.Where(p => c.Subscriptions.Contains(p.Name)).ToList();
        var r = RightsOf(c);
        return new
        {
            c.Id, c.Username, c.FirstName, c.LastName, c.Company, c.Nickname, DisplayName = $"{c.FirstName} {c.LastName}".Trim(),
            AvatarUrl = (string?)null, HasAvatar = false, IsVerified = c.Verified, Active = true,
            Emails = c.Email.Length == 0 ? new object[0] : new object[] { new { c.Id, Active = true, IsPrimary = true, EmailAddress = c.Email, CustomerId = c.Id } },
            Phones = c.Phones ?? new JsonArray(), Addresses = c.Addresses ?? new JsonArray(),
            SubscriptionStatuses = new
            {
                SubscriptionStatuses = subs.Select(p => new
                {
                    Id = db.Products.IndexOf(p) + 1, ProductCategoryId = db.Products.IndexOf(p) + 1, ProductCateoryName = p.Name, ProductName = p.Name,
                    p.AllowRetail, p.AllowWholesale, IsOnline = true,
                    AllowedCatalogsRetail = p.AllowRetail ? p.Catalogs : "", AllowedCatalogsWholesale = p.AllowWholesale ? p.Catalogs : "",
                }).ToList(),
            },
            IsActiveSubscriber = subs.Count > 0, FreeTier = subs.Count == 0,
            r.AllowRetail, r.AllowWholesale, r.AllowedCatalogsRetail, r.AllowedCatalogsWholesale,
        };
    }

    Rights RightsOf(Customer? c)
    {
        var subs = db.Products.Where(p => c?.Subscriptions.Contains(p.Name) == true).ToList();
        string Catalogs(Func<Product, bool> allow) =>
            string.Join(",", subs.Where(allow).SelectMany(p => p.Catalogs.Split(',', StringSplitOptions.RemoveEmptyEntries)).Distinct());
        return new(subs.Any(p => p.AllowRetail), subs.Any(p => p.AllowWholesale), Catalogs(p => p.AllowRetail), Catalogs(p => p.AllowWholesale));
    }

    Entry Entry(long id) => db.Entries.FirstOrDefault(e => e.Id == id) ?? throw new Refusal(404, "No such catalog entry.");

    (Series s, Group g, Catalog c) Where(Entry e)
    {
        var s = db.Series.First(x => x.Id == e.SeriesId);
        var g = db.Groups.First(x => x.Id == s.GroupId);
        return (s, g, db.Catalogs.First(x => x.Id == g.CatalogId));
    }

    Dictionary<long, string> CoinDates(long series) =>
        db.Entries.Where(e => e.SeriesId == series && e.CoinDate != null).ToDictionary(e => e.Id, e => e.CoinDate!);

    /// <summary>One catalog entry as the entry lists, entry lookups and photo search show it.</summary>
    Dictionary<string, object?> Row(Entry e, string web)
    {
        var (s, g, c) = Where(e);
        var cpg = e.Prices.Where(p => !p.Cac && p.Cpg is { Length: > 0 }).Select(p => p.Cpg![^1]).DefaultIfEmpty(0).ToList();
        return new()
        {
            ["Id"] = e.Id, ["UiParentId"] = e.UiParentId, ["IsType"] = e.IsType, ["IsSet"] = e.IsSet, ["SortOrder"] = e.SortOrder,
            ["Prefix"] = e.CoinDate ?? "", ["Title"] = FullTitle(e), ["DisplayTitle"] = e.Title, ["CoinDate"] = e.CoinDate,
            ["Denomination"] = e.Denomination, ["MintMark"] = e.MintMark, ["Mintage"] = e.Mintage, ["Rarity"] = e.Rarity,
            ["DorletorNumber"] = e.DorletorNumber, ["ImageUrl"] = Img(web, e.Image), ["PriceLow"] = cpg.Min(), ["PriceHigh"] = cpg.Max(),
            ["SeriesId"] = s.Id, ["SeriesName"] = s.Name, ["GroupId"] = g.Id, ["GroupName"] = g.Name, ["XCatalogId"] = c.Id, ["CatalogName"] = c.Name,
        };
    }

    /// <summary>A search hit document (TypesenseCollectible).</summary>
    object Doc(Entry e, string web)
    {
        var (s, g, c) = Where(e);
        var row = Row(e, web);
        return new
        {
            e.Id, EntryName = FullTitle(e), Catalog = c.Name, Catalog_id = c.Id, CatalogSort = c.SortOrder, Group = g.Name, Group_id = g.Id, GroupSort = g.SortOrder,
            Series = s.Name, Series_id = s.Id, SeriesSort = s.SortOrder, e.CoinDate, e.Denomination, e.MintMark, e.DorletorNumber, e.Designer,
            EntryImageUrl = row["ImageUrl"], EntrySort = e.SortOrder, e.SortOrder, e.IsSet, e.IsType, Prefix = e.CoinDate ?? "",
            PriceLow = row["PriceLow"], PriceHigh = row["PriceHigh"], e.UiParentId,
        };
    }

    object PhotoSearch(byte[]? photo, string kind, string web)
    {
        if (photo is not { Length: > 0 }) throw new Refusal(400, "No photo was sent.");
        return List(db.Entries.Where(e => Where(e).c.Kind == kind && e.Image != null && db.Files.TryGetValue(e.Image, out var stored) && stored.SequenceEqual(photo))
            .Select(e => Row(e, web)));
    }

    object Marks(Customer? c, List<Mark>? marks, int skip, int take, string web) => new
    {
        Data = (marks ?? new()).Skip(skip).Take(take).Select(m => MarkRow(c!, m, web)).ToList(), Total = marks?.Count ?? 0,
    };

    /// <summary>Adds an entry at the top of a favourites / recently viewed list; an entry already there moves up.</summary>
    object Mark(Customer c, List<Mark> marks, Entry e, string web)
    {
        marks.RemoveAll(m => m.EntryId == e.Id);
        marks.Insert(0, new Mark(nextMark++, e.Id, DateTime.UtcNow));
        return new { Data = new[] { MarkRow(c, marks[0], web) } };
    }

    /// <summary>Deletes by row Id, or by CatalogEntryId when no Id is given.</summary>
    static object Unmark(List<Mark> marks, string id, string entryId)
    {
        var removed = long.TryParse(id, out var i) && i > 0 ? marks.RemoveAll(m => m.Id == i)
            : long.TryParse(entryId, out var e) ? marks.RemoveAll(m => m.EntryId == e) : 0;
        return removed > 0 ? new { Removed = removed } : throw new Refusal(404, "That item is not in the list.");
    }

    Dictionary<string, object?> MarkRow(Customer c, Mark m, string web)
    {
        var row = Row(db.Entries.First(e => e.Id == m.EntryId), web);
        row["Id"] = m.Id;
        row["CatalogEntryId"] = m.EntryId;
        row["CustomerId"] = c.Id;
        row["DateCreated"] = m.When;
        return row;
    }

    static object Event(Show e, string web) => new
    {
        e.Id, e.EventName, e.EventType, e.StartDate, e.EndDate,
        EventDateDisplay = e.StartDate == e.EndDate ? e.StartDate.ToString("MMM d, yyyy", Inv) : $"{e.StartDate.ToString("MMM d", Inv)} - {e.EndDate.ToString("MMM d, yyyy", Inv)}",
        DisplayMonth = e.StartDate.ToString("MMM", Inv).ToUpperInvariant(),
        EventDaysDisplay = e.StartDate == e.EndDate ? $"{e.StartDate.Day}" : $"{e.StartDate.Day}-{e.EndDate.Day}",
        e.Venue, e.City, e.State, DisplayAddress = $"{e.Venue}, {e.City}, {e.State}", EventImageUrl = Img(web, e.Image),
        EventBody = e.Body, e.ContactEmail, e.ContactPhone, EventUrl = e.Url,
    };

    static object Dealer(DealerRow d, string web) => new
    {
        d.Id, d.CompanyName, Company = d.CompanyName, DisplayName = $"{d.FirstName} {d.LastName}", d.FirstName, d.LastName, AvatarUrl = Img(web, d.Image),
        EmailAddress = d.Email, PhoneNumber = d.Phone, WebsiteUrl = d.Website, WebUrl = d.Website, d.Facebook, d.Twitter, d.Instagram,
        IsFeaturedDealer = d.Featured, CompanyDescription = d.Description, d.Address1, d.City, d.State, ZipCode = d.Zip,
        DisplayAddress = $"{d.Address1}, {d.City}, {d.State} {d.Zip}", DisplayAddressShort = $"{d.City}, {d.State}",
    };

    static object Picture(Auction a, string web) => new { ImageUrl = Img(web, a.Image), ItemDescription = a.Title, PriceRealized = a.Price, AuctionHouse = a.House };

    static object List<T>(IEnumerable<T> rows)
    {
        var data = rows.ToList();
        return new { Data = data, Total = data.Count };
    }

    /// <summary>A Typesense-shaped search reply.</summary>
    static object Hits<T>(IEnumerable<T> rows, int skip, int take)
    {
        var all = rows.ToList();
        // out_of repeats found and search_time_ms is always 0; in Typesense, out_of counts the
        // whole collection and search time is measured.
        return new
        {
            found = all.Count, out_of = all.Count, page = take > 0 ? skip / take + 1 : 1, hits = all.Skip(skip).Take(take).Select(d => new { document = d }).ToList(),
            Total = all.Count, facet_counts = new object[0], search_time_ms = 0,
        };
    }

    static string FullTitle(Entry e) => $"{e.CoinDate} {e.Title}".Trim();
    static string? Img(string web, string? file) => file == null ? null : $"{web}/content/files/{file}";
    static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    static string[] Words(string text) => text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    static bool Matches(string text, string[] words) => words.All(w => text.Contains(w, StringComparison.OrdinalIgnoreCase));
    /// <summary>The current value of a history (its last), "" when there is none.</summary>
    static string Money(double[]? history) => history is { Length: > 0 } ? history[^1].ToString("0.00", Inv) : "";
    /// <summary>Change since the value before, e.g. "25.00", "-10.00", "0.00".</summary>
    static string Move(double[]? history) => history is { Length: > 1 } ? (history[^1] - history[^2]).ToString("0.00", Inv) : "0.00";

    static string GradeLabel(int grade, bool cac) => (grade switch
    {
        <= 1 => "PO", 2 => "FR", 3 => "AG", <= 7 => "G", <= 11 => "VG", <= 19 => "F", <= 39 => "VF", <= 49 => "EF", <= 59 => "AU", _ => "MS",
    }) + "-" + grade + (cac ? " CAC" : "");
}
