/*
 * Decides whether the device is online by fetching a fixed web page and treating any 2xx answer as
 * connected. The request is synchronous, so the caller's thread waits until it returns or fails.
 */
using System.IO;
using System.Net;

public static class NetworkConnection
{
    public static bool isConnected;

    public static string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;

        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
            {
                // Status codes from 200 to 298 count as success.
                bool isSuccess = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        // All 80 slots are appended even if fewer characters were read, with
                        // unread slots adding '\0'. So any success yields a non-empty string.
                        char[] buffer = new char[80];
                        reader.Read(buffer, 0, buffer.Length);
                        foreach (char ch in buffer)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch 
        {
            //This is intentional
            return string.Empty;
        }
        return html;
    }

    public static void CheckNetworkConnection()
    {
        string result = GetHtmlFromUri("http://google.com");
        // An empty result comes only from a failed request or a non-2xx status.
        if (result == string.Empty)
        {
            isConnected = false;
        }
        else
        {
            isConnected = true;
        }
    }
}
