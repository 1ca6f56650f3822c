/*
 * Models the artist.getevents JSON response. ArtistEventsApi wraps Events, which holds an Event
 * array and paging attributes. Each event carries a title, start date, venue with location, images
 * and tags. FromJson and Serialize convert with Newtonsoft.Json, matching keys to field names
 * without regard to case.
 */
#pragma warning disable 1591

namespace LastFMWeb.artist.getEvents
{
    using System;
    
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Serializable]
    public class ArtistEventsApi
    {
        public ModelEvents Events;

        /// <summary>
        /// Serialize the object to a Json string.
        /// </summary>
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Uses default settings. Invalid JSON throws, and FillEvents turns that into null.
        /// </summary>
        public static ArtistEventsApi FromJson(string json) => JsonConvert.DeserializeObject<ArtistEventsApi>(json);
    }

    [Serializable]
    public class ModelArtists
    {
        /// <summary>
        /// Typed as object so any JSON shape, such as a single name or an array, deserializes
        /// without error. Newtonsoft stores a JSON token here.
        /// </summary>
        public object Artist;

        public string Headliner;
    }

    [Serializable]
    public class ModelGeoPoint
    {
        public string GeoLat;

        public string GeoLong;
    }

    [Serializable]
    public class ModelLocation
    {
        public ModelGeoPoint GeoPoint;

        public string City;

        public string Country;

        public string Street;

        public string Postalcode;
    }

    [Serializable]
    public class ModelImage
    {
        public string Text;

        public string Size;
    }

    [Serializable]
    public class ModelVenue
    {
        public string Id;

        public string Name;

        public ModelLocation Location;

        public string Url;

        public string Website;

        public string Phonenumber;

        public ModelImage[] Image;
    }

    [Serializable]
    public class ModelImage2
    {
        public string Text;

        public string Size;
    }

    [Serializable]
    public class ModelTags
    {
        public string[] Tag;
    }

    [Serializable]
    public class ModelEvent
    {
        public string Id;

        public string Title;

        public ModelArtists Artists;

        public ModelVenue Venue;

        /// <summary>
        /// Kept as text. Default converts it with Convert.ToDateTime using the current culture.
        /// </summary>
        public string StartDate;

        public string Description;

        public ModelImage2[] Image;

        public string Attendance;

        public string Reviews;

        public string Tag;

        public string Url;

        /// <summary>
        /// Passed through EventLink before being placed in an href.
        /// </summary>
        public string Website;

        public string Tickets;

        public string Cancelled;

        public ModelTags Tags;
    }

    [Serializable]
    public class ModelAttr
    {
        public string Artist;

        public string Festivalsonly;

        public string Page;

        public string PerPage;

        public string TotalPages;

        public string Total;
    }

    [Serializable]
    public class ModelEvents
    {
        public ModelEvent[] Event;

        public ModelAttr Attr;
    }
}
#pragma warning restore 1591
