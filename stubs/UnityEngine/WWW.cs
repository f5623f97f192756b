// Stand-in for UnityEngine.WWW: reads a file:// URL, a local path or an http://localhost address at once.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly byte[] m_bytes;

        private readonly string m_url;

        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            m_url = url;
            try
            {
                if (url.StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase) || url.StartsWith("http://127.0.0.1", StringComparison.Ordinal))
                {
                    using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
                    {
                        m_bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
                    }
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                    m_bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                Debug.Log("[WWW] " + url + " failed: " + error);
            }
        }

        public byte[] bytes
        {
            get { return m_bytes ?? new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get { return Texture2D.FromImageBytes(m_bytes, Path.GetFileNameWithoutExtension(m_url)); }
        }

        public void Dispose()
        {
        }
    }
}
