// Stand-in for the game engine's web part: WWW does a real HTTP GET through the http_proxy setting.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly string url;
        readonly Task<byte[]> download;
        readonly HttpClient client;

        public WWW(string url)
        {
            this.url = url;
            var proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
            client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
            download = client.GetByteArrayAsync(url);
        }

        public void Dispose() => client.Dispose();

        public bool isDone => download.IsCompleted;
        public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
        public string text => download.IsCompletedSuccessfully ? Encoding.UTF8.GetString(download.Result) : "";

        // A PNG keeps its width and height big-endian at bytes 16 and 20.
        public Texture2D texture => new()
        {
            name = url,
            width = BinaryPrimitives.ReadInt32BigEndian(download.Result.AsSpan(16)),
            height = BinaryPrimitives.ReadInt32BigEndian(download.Result.AsSpan(20)),
        };
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// The pivot argument is ignored in this stub, unlike Unity, which stores it in the created
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { texture = texture, rect = rect, name = texture.name };
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
