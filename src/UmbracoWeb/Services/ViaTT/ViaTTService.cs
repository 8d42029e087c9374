/*
 * Data shapes for a paged list of press releases. ViaTTWrapper holds one page of releases with
 * paging counts, and each ViaTTResponse nests publisher, media, contact and channel objects. The
 * lowercase property names carry no JsonPropertyName attributes. With default System.Text.Json
 * options they bind only to JSON keys spelled exactly the same way, such as thumbnail_4_3.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace UmbracoWeb.Services.ViaTT;

public class ViaTTWrapper
{
    public List<ViaTTResponse> releases { get; set; }
    /// <summary>
    /// Nullable, so a JSON null binds here. A plain int would make deserialization throw on null.
    /// </summary>
    public int? nextPage { get; set; }
    public int totalCount { get; set; }
}

public class ViaTTResponse
{
    /// <summary>
    /// id and version are non-nullable ints, so a JSON null for either throws, while a missing key
    /// leaves 0.
    /// </summary>
    public int id { get; set; }
    public string title { get; set; }
    public string leadtext { get; set; }
    /// <summary>
    /// A release with no video key binds null here, as does any absent nested object.
    /// </summary>
    public Video video { get; set; }
    public string body { get; set; }
    public List<string> keywords { get; set; }
    /// <summary>
    /// With default System.Text.Json options this needs an ISO 8601 date string, and any other
    /// format throws during deserialization.
    /// </summary>
    public DateTime published { get; set; }
    public Publisher publisher { get; set; }
    public List<Logo> logos { get; set; }
    public List<Image> images { get; set; }
    public List<Document> documents { get; set; }
    public List<Link> links { get; set; }
    public List<Channel> channels { get; set; }
    public string boilerplate { get; set; }
    public Contacts contacts { get; set; }
    public int version { get; set; }
    /// <summary>
    /// Inside this namespace, Version names the empty class below and not System.Version, so each
    /// entry binds as an empty object and its fields are dropped.
    /// </summary>
    public List<Version> versions { get; set; }
    public string language { get; set; }
    public string url { get; set; }
    public Mainimage mainImage { get; set; }
    public string type { get; set; }
    
    public string leadTextOrBodyStrip { get; set; }

}

public class Link
{
    public string url { get; set; }
    public string description { get; set; }
}

public class Video
{
    public string url { get; set; }
    public string description { get; set; }
    public string channelUrl { get; set; }
}

public class Publisher
{
    public int id { get; set; }
    public string name { get; set; }
}

public class Logo
{
    public string url { get; set; }
    public string title { get; set; }
    public string caption { get; set; }
    public string licence { get; set; }
    public string copyright { get; set; }
    public string altText { get; set; }
    public string normal { get; set; }
    public string thumbnail_original { get; set; }
    public string thumbnail_square { get; set; }
    public string thumbnail_4_3 { get; set; }
    public string thumbnail_16_9 { get; set; }
}

public class Image
{
    public string url { get; set; }
    public string title { get; set; }
    public string caption { get; set; }
    public string licence { get; set; }
    public string copyright { get; set; }
    public string altText { get; set; }
    public string normal { get; set; }
    public string thumbnail_original { get; set; }
    public string thumbnail_square { get; set; }
    public string thumbnail_4_3 { get; set; }
    public string thumbnail_16_9 { get; set; }
}

public class Channel
{
    public int id { get; set; }
    public string label { get; set; }
}

public class Contacts
{
    public List<Person> persons { get; set; }
    public string text { get; set; }
}

public class Person
{
    public string name { get; set; }
    public string title { get; set; }
    public string phone { get; set; }
    public string email { get; set; }
    /// <summary>
    /// A person's picture uses Image1, which has the same eleven fields as Image and Logo.
    /// </summary>
    public Image1 image { get; set; }
}

/// <summary>
/// Nothing reads a document's or a version's fields; the classes let the lists bind.
/// </summary>
public class Document
{
}

public class Version
{
}

public class Image1
{
    public string url { get; set; }
    public string title { get; set; }
    public string caption { get; set; }
    public string licence { get; set; }
    public string copyright { get; set; }
    public string altText { get; set; }
    public string normal { get; set; }
    public string thumbnail_original { get; set; }
    public string thumbnail_square { get; set; }
    public string thumbnail_4_3 { get; set; }
    public string thumbnail_16_9 { get; set; }
}

/// <summary>
/// Repeats those eleven image fields and adds focus.
/// </summary>
public class Mainimage
{
    public string url { get; set; }
    public string title { get; set; }
    public string caption { get; set; }
    public string licence { get; set; }
    public string copyright { get; set; }
    public string altText { get; set; }
    public string normal { get; set; }
    public string thumbnail_original { get; set; }
    public string thumbnail_square { get; set; }
    public string thumbnail_4_3 { get; set; }
    public string thumbnail_16_9 { get; set; }
    public string focus { get; set; }
}
