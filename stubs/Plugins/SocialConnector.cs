// Stand-in for the SocialConnector share plugin: prints the share.
using System;

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl)
    {
        Console.WriteLine("[Share] " + text + "\n[Share] url " + url + " image " + textureUrl);
    }
}
