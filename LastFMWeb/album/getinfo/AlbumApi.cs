/*
 * Models the album.getinfo JSON response for Newtonsoft.Json. Api.FromJson builds an Api whose
 * Album holds name, artist, ids, images and wiki text, and Serialize writes it back as JSON.
 * Fields bind to JSON keys by name without regard to case.
 */
#pragma warning disable 1591

namespace LastFMWeb.album.getinfo
{
    using System;

    using Newtonsoft.Json;

    [Serializable]
    public class Api
    {
        public ModelAlbum Album;

        /// <summary>
        /// Serialize the object to a Json string.
        /// </summary>
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Invalid JSON throws, and FillAlbum turns that into null.
        /// </summary>
        public static Api FromJson(string json) => JsonConvert.DeserializeObject<Api>(json);
    }

    [Serializable]
    public class ModelImage
    {
        /// <summary>
        /// Receives the "#text" value only after the caller removes the # characters from the JSON.
        /// </summary>
        public string Text;

        public string Size;
    }

    [Serializable]
    public class ModelArtist
    {
        public string Name;

        public string Mbid;

        public string Url;
    }

    [Serializable]
    public class ModelAttr
    {
        public string Rank;
    }

    [Serializable]
    public class ModelWiki
    {
        public string Published;

        public string Summary;

        public string Content;
    }

    [Serializable]
    public class ModelAlbum
    {
        public string Name;

        public string Artist;

        public string Id;

        public string Mbid;

        public string Url;

        public string Releasedate;

        public ModelImage[] Image;

        public ModelWiki Wiki;
    }
}
#pragma warning restore 1591
