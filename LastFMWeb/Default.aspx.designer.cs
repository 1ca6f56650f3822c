namespace LastFMWeb
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Image ImageCover;

        protected global::System.Web.UI.WebControls.Label LabelArtist;

        protected global::System.Web.UI.WebControls.Label LabelAlbum;

        protected global::System.Web.UI.WebControls.Label LabelTags;

        protected global::System.Web.UI.WebControls.Label lblBio;

        protected global::System.Web.UI.WebControls.Label lblAlbum;

        protected global::System.Web.UI.WebControls.Label lblEvents;

        protected global::System.Web.UI.WebControls.Label LabelBio;

        protected global::System.Web.UI.WebControls.Label LabelWiki;

        protected global::System.Web.UI.WebControls.Literal Litevents;

        protected global::System.Web.UI.WebControls.Label LabelWikipedia;
    }
}
