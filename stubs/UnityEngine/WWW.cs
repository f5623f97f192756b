// Stand-in for UnityEngine.WWW: reads a file:// URL or a local path at once.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly byte[] m_bytes = new byte[0];

        private readonly string m_url;

        public string error { get; private set; }

        public WWW(string url)
        {
            m_url = url;
            try
            {
                // An http URL fails here as a missing file path; Unity's WWW downloads it.
                m_bytes = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
            }
            catch (Exception e)
            {
                error = e.Message;
                Debug.Log("[WWW] " + url + " failed: " + error);
            }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(m_bytes); }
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
