// STAND-IN, not the real services: one small HTTP server that answers, from data.json, for the two
// outside services that the back end calls, Last.fm's web API (ws.audioscrobbler.com/2.0/) and
// Google's image search (images.google.com/images). Callers reach it as their HTTP proxy, on loopback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
  /// <summary>
  /// Answers, on a loopback TCP listener, JSON shaped like Last.fm's artist.getinfo, album.getinfo
  /// and artist.getevents replies and an HTML page shaped like Google image results, all built from
  /// the artists array of data.json, which is read once at start; each connection runs on a pool
  /// thread and gets one response before it closes.
  /// </summary>
  public static class StandIn
  {
    private static readonly String[] ImageSizes = { "small", "medium", "large", "extralarge", "mega" };
    private static readonly String[] ImageServePaths = { "34", "64", "126", "252", "_" };
    private static JArray Artists;

    public static void Main(String[] args)
    {
      int port = args.Length > 0 ? int.Parse(args[0]) : 18082;
      Artists = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")))["artists"];
      TcpListener listener = new TcpListener(IPAddress.Loopback, port);
      listener.Start();
      Console.WriteLine("Stand-in for Last.fm and Google images on 127.0.0.1:" + port);
      while (true)
      {
        TcpClient client = listener.AcceptTcpClient();
        ThreadPool.QueueUserWorkItem(state => Answer(client));
      }
    }

    // A proxied request names the whole URL (GET http://host/path?query HTTP/1.1), a direct one only
    // the path; the path tells which service is asked.
    private static void Answer(TcpClient client)
    {
      using (client)
      {
        NetworkStream stream = client.GetStream();
        StreamReader reader = new StreamReader(stream);
        String[] requestLine = (reader.ReadLine() ?? "").Split(' ');
        while (!String.IsNullOrEmpty(reader.ReadLine())) { }
        Uri url = new Uri(new Uri("http://localhost/"), requestLine.Length > 1 ? requestLine[1] : "/");
        NameValueCollection query = HttpUtility.ParseQueryString(url.Query);
        String status = "200 OK", type = "text/html; charset=utf-8", body;
        if (url.AbsolutePath == "/2.0/")
        {
          type = "application/json; charset=utf-8";
          // Answers here are JSON whatever format the query names, while Last.fm's API answers XML
          // unless format=json is given.
          body = LastFm(query).ToString(Formatting.None);
        }
        else if (url.AbsolutePath == "/images")
          body = ImageSearch(query["q"] ?? "");
        else
        {
          status = "404 Not Found";
          body = "Not found";
        }
        byte[] content = Encoding.UTF8.GetBytes(body);
        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
        stream.Write(head, 0, head.Length);
        stream.Write(content, 0, content.Length);
      }
    }

    // Names are matched with case ignored, as the API's autocorrect does.
    private static JToken Find(JToken list, String name)
    {
      return list.FirstOrDefault(item => String.Equals((String)item["name"], name, StringComparison.OrdinalIgnoreCase));
    }

    private static JObject Error(int code, String message)
    {
      return new JObject { ["error"] = code, ["message"] = message };
    }

    private static String MusicUrl(params String[] names)
    {
      return "http://www.last.fm/music/" + String.Join("/", names.Select(name => HttpUtility.UrlEncode(name)));
    }

    private static JArray Images(String file)
    {
      return new JArray(ImageSizes.Select((size, i) => new JObject { ["#text"] = "http://userserve.example.com/serve/" + ImageServePaths[i] + "/" + file, ["size"] = size }));
    }

    // The summary is the first sentence of the text.
    private static JObject Text(String content)
    {
      int end = content.IndexOf(". ");
      // The published date is fixed here, while Last.fm gives each text its own date.
      return new JObject { ["published"] = "1 Jan 2013, 12:00", ["summary"] = end < 0 ? content : content.Substring(0, end + 1), ["content"] = content };
    }

    private static JObject LastFm(NameValueCollection query)
    {
      JToken artist = Find(Artists, query["artist"]);
      String method = (query["method"] ?? "").ToLowerInvariant();
      // No api_key is read here, whereas Last.fm refuses a call that lacks a valid key.
      if (method != "artist.getinfo" && method != "album.getinfo" && method != "artist.getevents")
        return Error(3, "Invalid Method - No method with that name in this package");
      if (artist == null)
        return Error(6, "The artist you supplied could not be found");
      String name = (String)artist["name"];
      if (method == "artist.getinfo")
        return new JObject
        {
          ["artist"] = new JObject
          {
            ["name"] = name,
            ["mbid"] = "",
            ["url"] = MusicUrl(name),
            ["image"] = Images((String)artist["image"]),
            ["streamable"] = "0",
            ["stats"] = new JObject { ["listeners"] = artist["listeners"], ["playcount"] = artist["playcount"] },
            ["similar"] = new JObject { ["artist"] = new JArray(Artists.Where(other => other != artist).Select(other => new JObject { ["name"] = other["name"], ["url"] = MusicUrl((String)other["name"]), ["image"] = Images((String)other["image"]) })) },
            ["tags"] = new JObject { ["tag"] = new JArray(artist["tags"].Select(tag => new JObject { ["name"] = tag, ["url"] = "http://www.last.fm/tag/" + HttpUtility.UrlEncode((String)tag) })) },
            ["bio"] = Text((String)artist["bio"])
          }
        };
      if (method == "album.getinfo")
      {
        JToken album = Find(artist["albums"], query["album"]);
        if (album == null)
          return Error(6, "Album not found");
        return new JObject
        {
          ["album"] = new JObject
          {
            ["name"] = album["name"],
            ["artist"] = name,
            ["id"] = album["id"],
            ["mbid"] = "",
            ["url"] = MusicUrl(name, (String)album["name"]),
            ["releasedate"] = album["releasedate"],
            ["image"] = Images((String)album["image"]),
            ["wiki"] = Text((String)album["wiki"])
          }
        };
      }
      int limit;
      if (!int.TryParse(query["limit"], out limit) || limit < 1)
        limit = 50;
      JArray events = (JArray)artist["events"];
      JObject attr = new JObject
      {
        ["artist"] = name,
        ["page"] = "1",
        ["perPage"] = limit.ToString(),
        ["totalPages"] = ((events.Count + limit - 1) / limit).ToString(),
        ["total"] = events.Count.ToString()
      };
      if (events.Count == 0)
        return new JObject { ["events"] = new JObject { ["#text"] = "\n", ["artist"] = name, ["@attr"] = attr } };
      return new JObject
      {
        ["events"] = new JObject
        {
          ["event"] = new JArray(events.Take(limit).Select(item => new JObject
          {
            ["id"] = item["id"],
            ["title"] = item["title"],
            ["artists"] = new JObject { ["artist"] = name, ["headliner"] = name },
            ["venue"] = new JObject
            {
              ["name"] = item["venue"],
              ["location"] = new JObject { ["city"] = item["city"], ["country"] = item["country"] },
              ["url"] = "http://www.last.fm/venue/" + HttpUtility.UrlEncode((String)item["venue"])
            },
            ["startDate"] = item["startDate"],
            ["website"] = item["website"],
            ["url"] = "http://www.last.fm/event/" + item["id"]
          })),
          ["@attr"] = attr
        }
      };
    }

    // Every cover whose artist and album title hold all the words of q, case ignored; the word "logo"
    // asks for the logos of the artists named by the other words instead.
    private static String ImageSearch(String q)
    {
      List<String> words = q.ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
      Boolean logo = words.Remove("logo");
      StringBuilder page = new StringBuilder("<html><head><title>" + HttpUtility.HtmlEncode(q) + " - Google Search</title></head><body><div id=\"rg\">");
      int hits = 0;
      foreach (JToken artist in Artists)
      {
        String name = (String)artist["name"];
        IEnumerable<KeyValuePair<String, JToken>> entries = logo
          ? artist["logos"].Select(image => new KeyValuePair<String, JToken>(name + " logo", image))
          : artist["albums"].SelectMany(album => album["covers"].Select(image => new KeyValuePair<String, JToken>(name + " " + album["name"], image)));
        foreach (KeyValuePair<String, JToken> entry in entries)
        {
          String[] held = entry.Key.ToLowerInvariant().Split(' ');
          if (!words.All(word => held.Contains(word)))
            continue;
          String id = entry.Value["tbnid"] + ":";
          page.Append("<a href=\"http://www.google.com/imgres?imgurl=" + entry.Value["url"] + "&amp;imgrefurl=" + MusicUrl(name)
            + "&amp;h=300&amp;w=300&amp;sz=20&amp;tbnid=" + id + "&amp;tbnh=100&amp;tbnw=100&amp;zoom=1\"><img src=\"http://tbn0.google.com/images?q=tbn:"
            + entry.Value["tbnid"] + "\" width=\"100\" height=\"100\"></a><div class=\"rg_meta\">"
            + new JObject { ["id"] = id, ["s"] = entry.Key }.ToString(Formatting.None) + "</div>\n");
          hits++;
        }
      }
      if (hits == 0)
        page.Append("<p>Your search - <b>" + HttpUtility.HtmlEncode(q) + "</b> - did not match any image results.</p>");
      return page.Append("</div></body></html>").ToString();
    }
  }
}
