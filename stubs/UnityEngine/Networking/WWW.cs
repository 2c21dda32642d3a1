// Stand-in for Unity's WWW download: a file:// URL loads the file's bytes at once (a PNG gives a
// texture of its size); there is no network, so any other URL fails with an error.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW
    {
        private readonly byte[] bytes;

        public string error { get; private set; }

        public WWW(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                error = "network not available in the stand-in";
                return;
            }
            try
            {
                bytes = File.ReadAllBytes(new Uri(url).LocalPath);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>
        /// The image in the downloaded bytes; as in Unity, an 8x8 placeholder when there is none.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                int width = 8, height = 8;
                // A PNG's IHDR chunk holds its width and height, big-endian, at bytes 16 to 23.
                if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                {
                    width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                    height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
                }
                return new Texture2D(width, height);
            }
        }
    }
}
