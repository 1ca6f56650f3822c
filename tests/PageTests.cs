/*
 * Fetches Default.aspx with different query strings and checks the HTML it returns, picking values
 * out with regular expressions. Label reads the inner text of a span by id, and Events reads what
 * follows the events heading up to the end of the form. The cases cover case-insensitive lookup, a
 * missing album, fewer tags, a cap of five events, Spanish text, and an unknown or absent artist.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Runs against Default.aspx as start.sh serves it on 127.0.0.1:18080, with the stand-in's data.
    public class PageTests
    {
        private static string Page(string query)
        {
            // Proxy is null so the request goes straight to the local server and not through any
            // default proxy; UTF-8 decoding keeps the accented Spanish text intact.
            WebClient client = new WebClient { Proxy = null, Encoding = Encoding.UTF8 };
            return client.DownloadString("http://127.0.0.1:18080/Default.aspx?" + query);
        }

        private static string Label(string page, string id)
        {
            // The lazy group with Singleline stops at the first closing span, even across lines.
            // When no such span exists, the failed match yields an empty string, so a missing
            // label reads as empty.
            return Regex.Match(page, "<span id=\"" + id + "\">(.*?)</span>", RegexOptions.Singleline).Groups[1].Value;
        }

        private static string Events(string page)
        {
            // Takes everything after the h2 that closes following lblEvents, up to the end of the
            // form, trimmed of whitespace.
            return Regex.Match(page, "<span id=\"lblEvents\">.*?</h2>(.*?)</form>", RegexOptions.Singleline).Groups[1].Value.Trim();
        }

        [Fact]
        public void ShowsArtistAndAlbum()
        {
            string page = Page("artist=copper+harbour&album=LOW+TIDE");
            Assert.Equal("Copper Harbour", Label(page, "LabelArtist"));
            Assert.Equal("Low Tide", Label(page, "LabelAlbum"));
            Assert.Equal("indie rock, post-punk, scottish, guitar pop", Label(page, "LabelTags"));
            // Markup inside the album text must come out HTML-encoded, not as live tags.
            Assert.Equal("Low Tide is the first album by Copper Harbour, recorded at Pilrig Studios in &lt;b&gt;2010&lt;/b&gt;.", Label(page, "LabelWiki"));
            // Both sentences are expected, so the page must show the bio's full content rather
            // than its summary, which holds only the first sentence.
            Assert.Equal("Copper Harbour are a four-piece band from Leith. They signed to Northlight Records in 2009.", Label(page, "LabelBio"));
            // The 126 path is the third image in the list, the one sized large, so the page must
            // take the large image.
            Assert.Contains("<img id=\"ImageCover\" src=\"http://userserve.example.com/serve/126/copper-harbour.png\"", page);
            Assert.Equal("ALBUM", Label(page, "lblAlbum"));
            Assert.Equal("BIO", Label(page, "lblBio"));
            Assert.Equal("EVENTS", Label(page, "lblEvents"));
        }

        [Fact]
        public void KnownArtistWithUnknownAlbumShowsTheArtistAlone()
        {
            string page = Page("artist=Copper+Harbour&album=Unknown+Record");
            Assert.Equal("Copper Harbour", Label(page, "LabelArtist"));
            Assert.Equal("", Label(page, "LabelAlbum"));
            Assert.Equal("", Label(page, "LabelWiki"));
        }

        [Fact]
        public void ArtistWithFewerThanFourTagsIsShown()
        {
            string page = Page("artist=Mira+Solenne&album=Glass+Orchard");
            Assert.Equal("Mira Solenne", Label(page, "LabelArtist"));
            Assert.Equal("dream pop, electronic, ambient", Label(page, "LabelTags"));
            Assert.Equal("Glass Orchard", Label(page, "LabelAlbum"));
        }

        [Fact]
        public void ListsUpToFiveEvents()
        {
            string events = Events(Page("artist=Copper+Harbour&album=Low+Tide"));
            Assert.Equal(5, Regex.Matches(events, "More Info\\.\\.\\.").Count);
            // The expected date is formatted with the test process's culture, so the page must
            // produce the same short date for the prefix to match.
            Assert.StartsWith("<b>Copper Harbour</b> - " + Convert.ToDateTime("Sat, 14 Jun 2014 19:00:00").ToShortDateString()
                + "<br>The Lantern Rooms - Glasgow, United Kingdom<br><a target=\"_blank\" href=\"http://lanternrooms.example.com/\">More Info...</a>", events);
            Assert.Contains("<b>Harbour &amp; Friends</b>", events);
            Assert.Contains("Sala Aurora - Madrid, Spain<br><a target=\"_blank\" href=\"\">", events);
            Assert.Contains("href=\"https://summerquay.example.com/\"", events);
            Assert.DoesNotContain("Lisbon", events);
            // For an artist with no events the reply holds only text and no event array, and the
            // page must then show this message.
            Assert.Equal("No events found.", Events(Page("artist=Mira+Solenne&album=Glass+Orchard")));
        }

        [Fact]
        public void SpanishCaptionsAndMessages()
        {
            string page = Page("artist=Copper+Harbour&album=Low+Tide&lang=es");
            Assert.Equal("EVENTOS", Label(page, "lblEvents"));
            Assert.Equal(5, Regex.Matches(Events(page), "Mas Información\\.\\.\\.").Count);
            Assert.Equal("No se registran eventos.", Events(Page("artist=Mira+Solenne&lang=es")));
            page = Page("artist=Nobody&lang=es");
            // An unknown artist gets error 6 from the API, and both labels must then carry the
            // Spanish no-data messages.
            Assert.Equal("Sin información adicional.", Label(page, "LabelArtist"));
            Assert.Equal("Sin información del álbum.", Label(page, "LabelWiki"));
        }

        [Fact]
        public void UnknownOrNoArtistShowsNoData()
        {
            foreach (string query in new[] { "artist=Nobody&album=Low+Tide", "" })
            {
                string page = Page(query);
                Assert.Equal("No data found.", Label(page, "LabelArtist"));
                Assert.Equal("Album info not found.", Label(page, "LabelWiki"));
                Assert.DoesNotContain("ImageCover", page);
            }
        }
    }
}
