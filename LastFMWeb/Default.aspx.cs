/*
 * Renders an artist page from Last.fm data. Page_Load reads artist, album and lang from the query
 * string and fetches album info, artist info and upcoming events through FillAlbum, FillArtist and
 * FillEvents. It then writes HTML-encoded names, tags, wiki text, bio, events and a cover image
 * into the page's controls. Each Fill method sends one GET request and returns null on any
 * failure, so Page_Load has to cope with missing results. Any exception while filling controls
 * lands in one catch that shows the same not-found text as an empty artist result.
 */
using System;

using System.IO;
using System.Net;

namespace LastFMWeb
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Sent as the api_key parameter in every request URL built by the three Fill methods.
        /// </summary>
        public const string LASTFM_API_KEY = "YOUR_LASTFM_API_KEY";

        /// <summary>
        /// Runs the three blocking fetches in a fixed order (album, artist, events) before touching
        /// any control. With no query values, the requests go out with an empty artist and album
        /// and lang=en.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string Artist = "";
            string Album = "";
            // Defaults to English. Any other lang value is still passed to the service, but it
            // skips every localized label and message assignment below, since only "en" and "es"
            // have branches.
            string Language = "en";

            if(!string.IsNullOrEmpty(Request.QueryString["artist"]))
            {
                Artist = Request.QueryString["artist"];
            }

            if (!string.IsNullOrEmpty(Request.QueryString["album"]))
            {
                Album = Request.QueryString["album"];
            }

            if (!string.IsNullOrEmpty(Request.QueryString["lang"]))
            {
                Language = Request.QueryString["lang"];
            }

            //set the description language
            if (Language == "en")
            {
                lblAlbum.Text = "ALBUM";
                lblBio.Text = "BIO";
                lblEvents.Text = "EVENTS";
            }
            else if (Language == "es")
            {
                lblAlbum.Text = "ALBUM";
                lblBio.Text = "BIO";
                lblEvents.Text = "EVENTOS";
            }

            //JSON data request to get the album information
            album.getinfo.Api AlbumData = FillAlbum(Artist, Album, Language);

            //JSON data request to get the artist information
            artist.getinfo.ArtistApi ArtistData = FillArtist(Artist, Language);

            //JSON data request to get the upcoming events for the artist
            artist.getEvents.ArtistEventsApi ArtistEvents = FillEvents(Artist, Language);

            try
            {
                // A null ArtistData from a failed FillArtist throws here, and the outer catch then
                // writes the same fallback text as this branch. An artist object with an empty
                // name takes this branch directly.
                if (ArtistData.Artist == null || string.IsNullOrEmpty(ArtistData.Artist.Name))
                {
                    if (Language == "en")
                    {
                        LabelArtist.Text = "No data found.";
                        LabelWiki.Text = "Album info not found.";
                    }
                    else if (Language == "es")
                    {
                        LabelArtist.Text = "Sin información adicional.";
                        LabelWiki.Text = "Sin información del álbum.";
                    }
                    
                    // Clears the data fields so nothing from a partial result appears next to the
                    // not-found message.
                    LabelAlbum.Text = "";
                    LabelTags.Text = "";
                    LabelBio.Text = "";
                    ImageCover.Visible = false;
                    ImageCover.ImageUrl = "";
                }
                else
                {
                    //Set the artist label text
                    if (!string.IsNullOrEmpty(ArtistData.Artist.Name))
                    { 
                        // Every service value written to a Label goes through Server.HtmlEncode,
                        // because a Label renders its Text as raw markup.
                        LabelArtist.Text = Server.HtmlEncode(ArtistData.Artist.Name);
                    }

                    //Set the album label text
                    if (AlbumData != null && AlbumData.Album != null && !string.IsNullOrEmpty(AlbumData.Album.Name))
                    {
                        // Album data is optional: a failed or nameless album lookup leaves this
                        // label untouched while the artist data still shows.
                        LabelAlbum.Text = Server.HtmlEncode(AlbumData.Album.Name);
                    }

                    //Set the tags label text
                    if (ArtistData.Artist.Tags.Tag.Length > 0 && !string.IsNullOrEmpty(ArtistData.Artist.Tags.Tag[0].Name))
                    {
                        // Joins up to the first four tag names with ", ". For example, tags rock,
                        // indie, pop give "rock, indie, pop". Each later name is appended only if
                        // its index exists and the name is non-empty.
                        LabelTags.Text = Server.HtmlEncode(ArtistData.Artist.Tags.Tag[0].Name);
                    }
                    if (ArtistData.Artist.Tags.Tag.Length > 1 && !string.IsNullOrEmpty(ArtistData.Artist.Tags.Tag[1].Name))
                    {
                        LabelTags.Text += ", " + Server.HtmlEncode(ArtistData.Artist.Tags.Tag[1].Name);
                    }
                    if (ArtistData.Artist.Tags.Tag.Length > 2 && !string.IsNullOrEmpty(ArtistData.Artist.Tags.Tag[2].Name))
                    {
                        LabelTags.Text += ", " + Server.HtmlEncode(ArtistData.Artist.Tags.Tag[2].Name);
                    }
                    if (ArtistData.Artist.Tags.Tag.Length > 3 && !string.IsNullOrEmpty(ArtistData.Artist.Tags.Tag[3].Name))
                    {
                        LabelTags.Text += ", " + Server.HtmlEncode(ArtistData.Artist.Tags.Tag[3].Name);
                    }

                    //Set the album info label text
                    if (AlbumData != null && AlbumData.Album != null && AlbumData.Album.Wiki != null && !string.IsNullOrEmpty(AlbumData.Album.Wiki.Content))
                    {
                        // The pattern strips opening and closing tags that start with a or A but
                        // keeps their inner text, so "Great <a href=\"u\">Read more</a>" becomes
                        // "Great Read more". Encoding then turns any remaining tags into visible
                        // text.
                        LabelWiki.Text = Server.HtmlEncode(System.Text.RegularExpressions.Regex.Replace(AlbumData.Album.Wiki.Content, "</?(a|A).*?>", ""));
                    }

                    //Set the Artist bio label text
                    if (ArtistData.Artist != null && !string.IsNullOrEmpty(ArtistData.Artist.Bio.Content))
                    {
                        LabelBio.Text = Server.HtmlEncode(System.Text.RegularExpressions.Regex.Replace(ArtistData.Artist.Bio.Content, "</?(a|A).*?>", ""));
                    }

                    //append the upcoming artist events to a Literal control
                    if (ArtistEvents != null && ArtistEvents.Events.Event != null)
                    {

                        // Tries at most five events. When the array is shorter, the out-of-range
                        // index throws and the catch ends the loop, so two events render two
                        // entries.
                        for (int i = 0; i < 5; i++)
                        {
                            try
                            {
                                if (ArtistEvents.Events.Event[i] != null)
                                {
                                    // Each entry is built as HTML: the encoded title in bold and
                                    // the start date, parsed and shown in the current culture's
                                    // short format. The next line holds the venue name, city and
                                    // country.
                                    Litevents.Text = Litevents.Text + "<b>" + Server.HtmlEncode(System.Text.RegularExpressions.Regex.Replace(ArtistEvents.Events.Event[i].Title, "</?(a|A).*?>", "")) + "</b> - " + System.Convert.ToDateTime(ArtistEvents.Events.Event[i].StartDate).ToShortDateString();
                                    Litevents.Text = Litevents.Text + "<br>";
                                    Litevents.Text = Litevents.Text + Server.HtmlEncode(ArtistEvents.Events.Event[i].Venue.Name) + " - " + Server.HtmlEncode(ArtistEvents.Events.Event[i].Venue.Location.City) + ", " + Server.HtmlEncode(ArtistEvents.Events.Event[i].Venue.Location.Country);
                                    if (Language == "en")
                                    {
                                        // EventLink returns an encoded absolute http or https URL
                                        // or an empty string, so any other value yields an empty
                                        // href.
                                        Litevents.Text = Litevents.Text + "<br><a target=\"_blank\" href=\"" + EventLink(ArtistEvents.Events.Event[i].Website) + "\">More Info...</a>";
                                    }
                                    else if (Language == "es")
                                    {
                                        Litevents.Text = Litevents.Text + "<br><a target=\"_blank\" href=\"" + EventLink(ArtistEvents.Events.Event[i].Website) + "\">Mas Información...</a>";
                                    }
                                    Litevents.Text = Litevents.Text + "<hr style=\"border-color: rgba(111, 111, 111, 0.25);\">";
                                }
                            }
                            catch
                            {
                                // Any failure inside one event, such as a missing venue or an
                                // unparseable date, stops the whole list. Text already appended
                                // stays, including a partly built entry.
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (Language == "en")
                        {
                            // Reached when FillEvents returned null or the response had no event
                            // array.
                            Litevents.Text = "No events found.";
                        }
                        else if (Language == "es")
                        {
                            Litevents.Text = "No se registran eventos.";
                        }
                    }
 
                    //Set the album/artist image
                    if (ArtistData.Artist.Image[2] != null && !string.IsNullOrEmpty(ArtistData.Artist.Image[2].Text))
                    {
                        // Uses the third entry of the artist's image list. A null or shorter array
                        // throws, and the outer catch then replaces the page with the not-found
                        // text.
                        ImageCover.Visible = true;
                        ImageCover.ImageUrl = ArtistData.Artist.Image[2].Text;
                    }
                    else
                    {
                        ImageCover.Visible = false;
                    }
                }
            }
            catch
            {
                // Covers a null ArtistData, missing Tags or Bio objects and the image lookup.
                // Labels set before the exception are overwritten, but text already added to
                // Litevents remains.
                if (Language == "en")
                {
                    LabelArtist.Text = "No data found.";
                    LabelWiki.Text = "Album info not found.";
                }
                else if (Language == "es")
                {
                    LabelArtist.Text = "Sin información adicional.";
                    LabelWiki.Text = "Sin información del álbum.";
                }
                LabelAlbum.Text = "";
                LabelTags.Text = "";
                LabelBio.Text = "";
                ImageCover.Visible = false;
                ImageCover.ImageUrl = "";
            }            
        }                      

        /// <summary>
        /// Returns url attribute-encoded for a double-quoted href only when it parses as an
        /// absolute URI with the http or https scheme. Null, empty, relative or other-scheme values
        /// give an empty string.
        /// </summary>
        private static string EventLink(string url)
        {
            Uri uri;
            if (!string.IsNullOrEmpty(url) && Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return System.Web.HttpUtility.HtmlAttributeEncode(url);
            }
            return "";
        }

        /// <summary>
        /// Requests at most five events with autocorrect on. The artist name is URL-encoded and the
        /// language is appended as given. Any exception, whether from the request, a non-success
        /// status raised by GetResponse, or parsing, yields null.
        /// </summary>
        private artist.getEvents.ArtistEventsApi FillEvents(string Artist, string Language)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://ws.audioscrobbler.com/2.0/?method=artist.getevents&limit=5&autocorrect=1&api_key=" + LASTFM_API_KEY + "&format=json&artist=" + Server.UrlEncode(Artist) + "&lang=" + Language);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader loResponseStream = new StreamReader(response.GetResponseStream());
                // Only the first line of the response body is read and parsed. The response is
                // closed right after, since parsing works on this string alone.
                string json = loResponseStream.ReadLine();
                response.Close();
                // Removing every # turns keys such as "#text" into "text", which then bind to the
                // Text fields of the model classes.
                return artist.getEvents.ArtistEventsApi.FromJson(json.Replace("#", ""));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same request pattern as FillEvents for album.getinfo, with both artist and album
        /// URL-encoded. Returns null on any failure, which Page_Load treats as no album data.
        /// </summary>
        public album.getinfo.Api FillAlbum(string Artist, string Album, string Language)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://ws.audioscrobbler.com/2.0/?method=album.getinfo&autocorrect=1&api_key=" + LASTFM_API_KEY + "&format=json&artist=" + Server.UrlEncode(Artist) + "&album=" + Server.UrlEncode(Album) + "&lang=" + Language);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader loResponseStream = new StreamReader(response.GetResponseStream());
                string json = loResponseStream.ReadLine();
                response.Close();
                return album.getinfo.Api.FromJson(json.Replace("#", ""));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern for artist.getinfo. Its result decides between the full page and the
        /// not-found text in Page_Load.
        /// </summary>
        public artist.getinfo.ArtistApi FillArtist(string Artist, string Language)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://ws.audioscrobbler.com/2.0/?method=artist.getinfo&autocorrect=1&api_key=" + LASTFM_API_KEY + "&format=json&artist=" + Server.UrlEncode(Artist) + "&lang=" + Language);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader loResponseStream = new StreamReader(response.GetResponseStream());
                string json = loResponseStream.ReadLine();
                response.Close();
                return artist.getinfo.ArtistApi.FromJson(json.Replace("#", ""));
            }
            catch
            {
                return null;
            }
        }
    }
}
