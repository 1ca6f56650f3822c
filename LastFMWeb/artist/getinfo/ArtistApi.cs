/*
 * Models the artist.getinfo JSON response. ArtistApi.FromJson builds an ArtistApi whose Artist
 * holds name, ids, images, listener stats, similar artists, tags and biography, and Serialize
 * writes it back with Newtonsoft.Json. Default uses the name, the third image, up to four tag
 * names and the bio content.
 */
#pragma warning disable 1591

namespace LastFMWeb.artist.getinfo
{
    using System;

    using Newtonsoft.Json;

    [Serializable]
    public class ArtistApi
    {
        public ModelArtist Artist;

        /// <summary>
        /// Serialize the object to a Json string.
        /// </summary>
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ArtistApi FromJson(string json) => JsonConvert.DeserializeObject<ArtistApi>(json);
    }

    [Serializable]
    public class ModelImage
    {
        public string Text;

        public string Size;
    }

    [Serializable]
    public class ModelStats
    {
        public string Listeners;

        public string Playcount;
    }

    [Serializable]
    public class ModelImage2
    {
        public string Text;

        public string Size;
    }

    [Serializable]
    public class ModelArtist2
    {
        public string Name;

        public string Url;

        public ModelImage2[] Image;
    }

    [Serializable]
    public class ModelSimilar
    {
        public ModelArtist2[] Artist;
    }

    [Serializable]
    public class ModelTag
    {
        public string Name;

        public string Url;
    }

    [Serializable]
    public class ModelTags
    {
        /// <summary>
        /// Default reads up to the first four entries. A null array makes its Length check throw,
        /// which sends Default to the not-found text.
        /// </summary>
        public ModelTag[] Tag;
    }

    [Serializable]
    public class ModelBio
    {
        public string Published;

        public string Summary;

        /// <summary>
        /// Default strips anchor tags from this text and HTML-encodes the rest.
        /// </summary>
        public string Content;
    }

    [Serializable]
    public class ModelArtist
    {
        public string Name;

        public string Mbid;

        public string Url;

        /// <summary>
        /// Default shows the Text of index 2 as the cover image.
        /// </summary>
        public ModelImage[] Image;

        public string Streamable;

        public ModelStats Stats;

        public ModelSimilar Similar;

        public ModelTags Tags;

        public ModelBio Bio;
    }
}

#pragma warning restore 1591
