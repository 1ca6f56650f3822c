using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using Cover_Downloader;
using Xunit;

namespace Tests
{
  // Runs against the stand-in of stubs/ on 127.0.0.1:18082, started by start.sh.
  public class CoverDownloaderTests
  {
    public CoverDownloaderTests()
    {
      // DefaultWebProxy is static, so this setting covers every request in the process, including
      // the ones CoverDownloader makes.
      WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18082");
    }

    // Each Cover element of cover_<id>.xml as { ImageLow, ImageHigh }.
    private static String[][] Covers(String artist, String title, String id)
    {
      String path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "cover_" + id + ".xml");
      // Deleting first keeps a file left by an earlier run from being read back as this run's
      // output.
      File.Delete(path);
      CoverDownloader downloader = new CoverDownloader();
      Assert.True(downloader.GetAlbumArt(artist, title));
      downloader.WriteCoversXML(id);
      XDocument xml = XDocument.Load(path);
      File.Delete(path);
      return xml.Root.Elements("Cover").Select(cover => new[] { (String)cover.Attribute("ImageLow"), (String)cover.Attribute("ImageHigh") }).ToArray();
    }

    [Fact]
    public void AlbumCoversAreThumbnailThenFullSize()
    {
      Assert.Equal(new[] {
        new[] { "http://tbn0.google.com/images?q=tbn:CvLt01", "http://images.example.com/covers/low-tide-front.jpg" },
        new[] { "http://tbn0.google.com/images?q=tbn:CvLt02", "http://images.example.com/covers/low-tide-vinyl.jpg" } },
        Covers("Copper Harbour", "Low Tide", "9001"));
    }

    [Fact]
    public void TitleSelectsTheAlbumAndOneHitGivesOnePair()
    {
      Assert.Equal(new[] { new[] { "http://tbn0.google.com/images?q=tbn:CvSf01", "http://images.example.com/covers/signal-fires.jpg" } },
        Covers("copper harbour", "signal fires", "9002"));
    }

    [Fact]
    public void LogoTagAsksForTheArtistsLogo()
    {
      Assert.Equal(new[] {
        new[] { "http://tbn0.google.com/images?q=tbn:LgCh01", "http://images.example.com/logos/copper-harbour-white.png" },
        new[] { "http://tbn0.google.com/images?q=tbn:LgCh02", "http://images.example.com/logos/copper-harbour-black.png" } },
        Covers("Copper Harbour", "HDXLOGOTAG", "9003"));
    }

    [Fact]
    public void UnknownAlbumIsTrueWithNoCover()
    {
      Assert.Empty(Covers("Copper Harbour", "Unknown Record", "9004"));
    }

    [Fact]
    public void NullTitleOrFailedRequestIsFalse()
    {
      Assert.False(new CoverDownloader().GetAlbumArt("Copper Harbour", null));
      // Nothing is expected to answer on loopback port 1, so the second call sees a failed
      // request; the next test's constructor puts the working proxy back.
      WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
      Assert.False(new CoverDownloader().GetAlbumArt("Copper Harbour", "Low Tide"));
    }
  }
}
