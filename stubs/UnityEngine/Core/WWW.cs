// Stand-in for UnityEngine's WWW over local files (file:// urls or plain paths); done as soon as it is made.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] m_Bytes;
        string m_Error;

        public WWW(string url)
        {
            string path = LocalPath(url);
            try
            {
                if (path != null && File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                else m_Error = "not found";
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
            if (url.Contains("://")) return null;
            return url;
        }

        public bool isDone { get { return true; } }

        /// <summary>Null on success, else the reason ("not found" for a missing file).</summary>
        public string error { get { return m_Error; } }

        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }

        /// <summary>A new blank texture, sized from the PNG header when the data is a PNG (else 0×0).</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                int width = 0, height = 0;
                bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47
                    && b[12] == (byte)'I' && b[13] == (byte)'H' && b[14] == (byte)'D' && b[15] == (byte)'R';
                if (png)
                {
                    width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                    height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                }
                return new Texture2D(width, height);
            }
        }

        public Texture2D textureNonReadable { get { return texture; } }

        public override bool keepWaiting { get { return !isDone; } }

        public void Dispose() { m_Bytes = null; }
    }
}
