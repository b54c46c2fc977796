// Stand-in for the product's pricing web API server: the shape of its seed data (seed/seed.json), loaded fresh per server.
#pragma warning disable CS0649 // fields are filled by the JSON reader
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Api;

sealed class Seed
{
    public List<Customer> Customers = new();
    public List<Product> Products = new();
    public List<Publication> Publications = new();
    public string CountriesProduct = "";
    public List<Country> Countries = new();
    public List<Catalog> Catalogs = new();
    public List<Group> Groups = new();
    public List<Series> Series = new();
    public DateTime HistoryEnd;
    public List<Entry> Entries = new();
    public List<NewsPost> News = new();
    public List<Show> Events = new();
    public List<DealerRow> Dealers = new();
    public List<Ad> Ads = new();
    public List<Slide> Tutorial = new();
    public DateTime SpotDate;
    public List<SpotMetal> Spot = new();
    /// <summary>Every other file in the seed folder (images, PDFs), by file name.</summary>
    public Dictionary<string, byte[]> Files = new(StringComparer.OrdinalIgnoreCase);

    public static Seed Load(string dir)
    {
        var options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(dir, "seed.json")), options)!;
        foreach (var file in Directory.GetFiles(dir).Where(f => Path.GetFileName(f) != "seed.json"))
            seed.Files[Path.GetFileName(file)] = File.ReadAllBytes(file);
        return seed;
    }
}

sealed class Customer
{
    public long Id;
    public string Username = "", Email = "", Password = "", FirstName = "", LastName = "", Company = "", Nickname = "";
    public bool IsBetaTester, Verified;
    public JsonNode? Phones, Addresses;
    public List<string> Subscriptions = new();
    public List<Mark> Favourites = new(), Recent = new();
    public int VerificationMails, ResetMails;
}

/// <summary>One favourite or recently viewed row of a customer.</summary>
sealed record Mark(long Id, long EntryId, DateTime When);

sealed class Product { public string Name = "", Catalogs = ""; public bool AllowRetail, AllowWholesale; }
sealed class Publication { public long Id; public string Name = "", Product = "", Cover = ""; public string? File; public DateTime Date; public bool Current, NoWebLink; }
sealed class Country { public string Filename = "", Chapter = "", Region = ""; }
sealed class Catalog { public long Id; public string Name = "", Kind = ""; public int SortOrder; public string? Image; }
sealed class Group { public long Id, CatalogId; public string Name = ""; public int SortOrder; public string? Image; }
sealed class Series { public long Id, GroupId; public string Name = ""; public int SortOrder; public string? Image; }

sealed class Entry
{
    public long Id, SeriesId, UiParentId;
    public bool IsType, IsSet;
    public int SortOrder;
    public string Title = "";
    public string? CoinDate, Denomination, MintMark, Mintage, Rarity, Designer, Composition, DorletorNumber, Image;
    public List<PriceRow> Prices = new();
    public List<Auction> Auctions = new();
}

/// <summary>Values of one grade, oldest first, one a month up to Seed.HistoryEnd; the last is the current one.</summary>
sealed class PriceRow { public int Grade; public bool Cac; public double[]? Cpg, Grey, Green, BlueP, BlueN; }
sealed class Auction { public int Grade; public bool Cac; public DateTime Date; public string House = "", Lot = "", Title = "", Url = ""; public double Price; public string? Image; }
sealed class NewsPost { public long Id; public string Title = "", Summary = "", Content = "", Categories = "", Author = ""; public DateTime DatePosted; public string? Image; }
sealed class Show
{
    public long Id;
    public string EventName = "", EventType = "", Venue = "", City = "", State = "", Body = "", ContactEmail = "", ContactPhone = "", Url = "";
    public DateTime StartDate, EndDate;
    public string? Image;
}
sealed class DealerRow
{
    public long Id;
    public string CompanyName = "", FirstName = "", LastName = "", Email = "", Phone = "", Website = "", Address1 = "", City = "", State = "", Zip = "", Description = "";
    public string? Facebook, Twitter, Instagram, Image;
    public bool Featured;
}
sealed class Ad { public string Title = "", DestinationUrl = "", CustomerName = "", BodyText = ""; public string? Image; }
sealed class Slide { public int SortOrder; public string Headline = "", BodyText = ""; public string? Image; }
sealed class SpotMetal { public string Metal = ""; public double Price, Previous; }
