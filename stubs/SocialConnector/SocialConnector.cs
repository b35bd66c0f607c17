// Stand-in for SocialConnector, the share sheet plug-in: prints what would be shared and the
// image's path.
using System;
using System.IO;

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl)
    {
        string image = File.Exists(textureUrl) ? "(file exists)" : "(no file)";
        Console.Out.WriteLine("(share stand-in) " + text + " " + url + " image: " + textureUrl + " " + image);
    }
}
