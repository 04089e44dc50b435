// Stand-in for the SocialConnector share plugin: prints the share and keeps it for tests.
using System;

public static class SocialConnector
{
    public static string LastText, LastImagePath;

    public static void Share(string text, string url, string textureUrl)
    {
        LastText = text; LastImagePath = textureUrl;
        Console.WriteLine("[Share] " + text + "\n[Share] url " + url + " image " + textureUrl);
    }
}
