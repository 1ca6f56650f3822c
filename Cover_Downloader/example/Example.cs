using System;
using System.IO;

namespace Cover_Downloader
{
  // Example: looks up an album's covers (or, with the title HDXLOGOTAG, the artist's logo) and
  // writes them to cover_<material id>.xml next to this executable.
  public class Example
  {
    public static int Main(String[] args)
    {
      if (args.Length != 3)
      {
        Console.WriteLine("usage: CoverDownloaderExample.exe <artist> <title or HDXLOGOTAG> <material id>");
        return 1;
      }
      CoverDownloader downloader = new CoverDownloader();
      Console.WriteLine("GetAlbumArt answered " + downloader.GetAlbumArt(args[0], args[1]));
      downloader.WriteCoversXML(args[2]);
      Console.WriteLine("XML: " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cover_" + args[2] + ".xml"));
      return 0;
    }
  }
}
