/*
 * Fetches the body of a URL as UTF-8 text in one blocking call, through the shared static web
 * instance or a new one. Any failure yields an empty string instead of an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

public class MyWebContent
{
    public static MyWebContent web = new MyWebContent();
    public string GET(string url)
    {
        string getData = string.Empty;
        try
        {
            // These ServicePointManager settings are process-wide, so they also apply to later
            // requests elsewhere in the program, and the assignment replaces the protocol set with
            // TLS 1.2 alone.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.DefaultConnectionLimit = 9999;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            Stream stream = null;
            StreamReader sr;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // Sends the current Windows user's credentials to both the server and the proxy.
            request.UseDefaultCredentials = true;
            request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            using HttpWebResponse result = (HttpWebResponse)request.GetResponse();
            stream = result.GetResponseStream();
            sr = new StreamReader(stream, Encoding.UTF8);
            getData = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            if (stream != null)
                stream.Close();
            if (result != null)
                result.Close();
        }
        catch (Exception) { }
        // Empty when the request, the response or the read failed, so callers cannot tell a
        // failure from an empty body.
        return getData;
    }
}
