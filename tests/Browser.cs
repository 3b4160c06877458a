/*
 * Drives the Web Forms pages over HTTP the way a browser would: one HttpClient keeps cookies so a
 * login's session carries over, and each response becomes a Page parsed with AngleSharp. Post
 * starts from the page's own form values, applies the caller's changes, adds the clicked button or
 * postback target, and sends them to the form's action; ClickLink and LogIn are built on it.
 */
using System.Net;
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;

namespace PelneTo.Tests;

/// <summary>A small Web Forms client: cookies, the form's current values, the clicked button or __EVENTTARGET, redirects.</summary>
public sealed class Browser(string baseUrl)
{
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() });

    public Page Get(string path) => Read(http.GetAsync(new Uri(new Uri(baseUrl), path)).Result);

    /// <summary>Posts the page's form back with its current values, changed by <paramref name="fields"/> (null removes one).</summary>
    public Page Post(Page page, string? button = null, Dictionary<string, string?>? fields = null,
        string? eventTarget = null, string eventArgument = "", (string Name, string File, byte[] Bytes)? upload = null)
    {
        var values = page.FormValues();
        foreach (var (k, v) in fields ?? new()) values[k] = v;
        // FormValues leaves buttons out, so only the one named here is posted, with its value
        // attribute or an empty string, as a browser posts just the clicked submit button.
        if (button != null) values[button] = page.Doc.QuerySelector($"[name='{button}']")?.GetAttribute("value") ?? "";
        if (eventTarget != null) { values["__EVENTTARGET"] = eventTarget; values["__EVENTARGUMENT"] = eventArgument; }
        var form = page.Doc.QuerySelector("form")!;
        // A missing or relative action is resolved against the page's final URL.
        var action = new Uri(page.Url, form.GetAttribute("action") ?? "");
        HttpContent content;
        if (upload is { } u)
        {
            var multipart = new MultipartFormDataContent();
            // Null values are skipped, and so is any value under the upload's name, so the file
            // part is the only field of that name.
            foreach (var (k, v) in values) if (v != null && k != u.Name) multipart.Add(new StringContent(v), k);
            multipart.Add(new ByteArrayContent(u.Bytes), u.Name, u.File);
            content = multipart;
        }
        else content = new FormUrlEncodedContent(values.Where(p => p.Value != null).Select(p => new KeyValuePair<string, string>(p.Key, p.Value!)));
        return Read(http.PostAsync(action, content).Result);
    }

    /// <summary>Clicks a postback link (javascript:__doPostBack('target','argument')) found by its text within the page.</summary>
    public Page ClickLink(Page page, string text, string? within = null, Dictionary<string, string?>? fields = null, int nth = 0)
    {
        var scope = within == null ? page.Doc.DocumentElement : page.Doc.GetElementById(within)!;
        // ElementAt throws when fewer than nth + 1 links carry that exact trimmed text.
        var link = scope.QuerySelectorAll("a").Where(a => a.TextContent.Trim() == text).ElementAt(nth);
        var m = Regex.Match(WebUtility.HtmlDecode(link.GetAttribute("href") ?? ""), @"__doPostBack\('([^']*)','([^']*)'\)");
        return Post(page, fields: fields, eventTarget: m.Groups[1].Value, eventArgument: m.Groups[2].Value);
    }

    Page Read(HttpResponseMessage response)
    {
        var body = response.Content.ReadAsByteArrayAsync().Result;
        // RequestMessage holds the last request after any redirect HttpClient followed, so Url is
        // where the page really came from.
        return new Page(response.RequestMessage!.RequestUri!, (int)response.StatusCode, body, response.Content.Headers.ContentType?.MediaType ?? "");
    }

    public Page LogIn(string user = "admin", string password = "admin") =>
        Post(Get("Login.aspx"), "btn_LogIn", new() { ["tb_UserName"] = user, ["tb_Password"] = password });
}

public sealed class Page
{
    public Uri Url { get; }
    public int Status { get; }
    public byte[] Body { get; }
    public string ContentType { get; }
    public string Html { get; }
    public IDocument Doc { get; }

    public Page(Uri url, int status, byte[] body, string contentType)
    {
        Url = url; Status = status; Body = body; ContentType = contentType;
        // Bodies are decoded as UTF-8 whatever the content type says; Body keeps the raw bytes for
        // other encodings.
        Html = System.Text.Encoding.UTF8.GetString(body);
        Doc = new HtmlParser().ParseDocument(Html);
    }

    /// <summary>The text of the alert('...') the page registered, or null.</summary>
    public string? Alert => Regex.Match(Html, @"alert\('(.*?)'\);").Groups[1] is { Success: true } g ? g.Value : null;

    public string? Value(string name) => FormValues().GetValueOrDefault(name);
    public string Text(string id) => Doc.GetElementById(id)?.TextContent.Trim() ?? throw new KeyNotFoundException(id);

    /// <summary>The cell texts of a table's rows (header row included).</summary>
    public List<List<string>> Rows(string tableId) =>
        Doc.GetElementById(tableId)?.QuerySelectorAll("tr").Select(tr => tr.Children.Where(c => c.LocalName is "td" or "th")
            .Select(c => c.TextContent.Trim()).ToList()).ToList() ?? new();

    /// <summary>The options (value, text) of a select.</summary>
    public List<(string Value, string Text)> Options(string name) =>
        Doc.QuerySelectorAll($"select[name='{name}'] option").Select(o => (o.GetAttribute("value") ?? o.TextContent, o.TextContent.Trim())).ToList();

    public Dictionary<string, string?> FormValues()
    {
        var values = new Dictionary<string, string?>();
        foreach (var e in Doc.QuerySelectorAll("input[name], select[name], textarea[name]"))
        {
            var name = e.GetAttribute("name")!;
            switch (e.LocalName, e.GetAttribute("type")?.ToLowerInvariant())
            {
                case ("input", "submit" or "button" or "image" or "file"): break;
                case ("input", "checkbox" or "radio"):
                    // Unchecked boxes and radios are left out, as in a browser submit; a checked
                    // one without a value sends on.
                    if (e.HasAttribute("checked")) values[name] = e.GetAttribute("value") ?? "on";
                    break;
                case ("select", _):
                    var options = e.QuerySelectorAll("option");
                    // With no option marked selected, a single select falls back to its first
                    // option while a multiple select sends nothing; only one value is kept even
                    // for a multiple select.
                    var chosen = options.FirstOrDefault(o => o.HasAttribute("selected")) ?? (e.HasAttribute("multiple") ? null : options.FirstOrDefault());
                    if (chosen != null) values[name] = chosen.GetAttribute("value") ?? chosen.TextContent;
                    break;
                case ("textarea", _): values[name] = e.TextContent; break;
                default: values[name] = e.GetAttribute("value") ?? ""; break;
            }
        }
        return values;
    }
}
