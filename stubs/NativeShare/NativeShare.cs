// Stand-in for the NativeShare plugin (the system share sheet): prints what would be shared.
using System;

public class NativeShare
{
    public void Share(string body, string url, string site)
    {
        Console.WriteLine("Share: " + body + " " + url + " (" + site + ")");
    }
}
