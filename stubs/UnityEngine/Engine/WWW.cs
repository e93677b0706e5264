// Stands in for UnityEngine.WWW: reads a local file (a path or a file:// url) at once; there is no network here, so any other url fails.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
            this.url = url;
            bytes = new byte[0];
            if (url.Contains("://") && !url.StartsWith("file://"))
            {
                error = "Cannot resolve destination host";
                return;
            }
            try
            {
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public string text => Encoding.UTF8.GetString(bytes);
    }
}
