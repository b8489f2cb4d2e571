// Stand-in for Facebook Graph profile pictures and the imgur image upload.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using static GapleServer;

static class Pictures
{
    static Dictionary<int, byte[]> uploads;

    public static void Reset() => uploads = new Dictionary<int, byte[]>();

    /// <summary>
    /// Every picture is a plain white PNG of the asked width and height, with 200 used for any size
    /// that is missing or not positive, whereas Graph returns the user's actual profile picture.
    /// </summary>
    public static Answer Graph(Dictionary<string, string> f)
    {
        int w = I(f, "width"), h = I(f, "height");
        return new Answer(200, "image/png", Png(w > 0 ? w : 200, h > 0 ? h : 200));
    }

    public static Answer Imgur(string[] s, Dictionary<string, string> f)
    {
        if (s.Length == 3 && s[1] == "i")
            return uploads.TryGetValue(int.TryParse(Path.GetFileNameWithoutExtension(s[2]), out var k) ? k : 0, out var b)
                ? new Answer(200, "image/png", b) : NotFound();
        if (s.Length != 3 || s[2] != "image.xml") return NotFound();
        int n = uploads.Count + 1;
        uploads[n] = Convert.FromBase64String(S(f, "image"));
        return Text(200, "text/xml", "<data><link>http://127.0.0.1:" + Port + "/imgur/i/" + n + ".png</link></data>");
    }

    static byte[] Png(int w, int h)
    {
        var raw = new byte[(w * 3 + 1) * h];
        Array.Fill(raw, (byte)255);
        for (int y = 0; y < h; y++) raw[y * (w * 3 + 1)] = 0;
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
        var hdr = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(hdr, w);
        BinaryPrimitives.WriteInt32BigEndian(hdr.AsSpan(4), h);
        hdr[8] = 8;
        hdr[9] = 2;
        var o = new MemoryStream();
        o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(o, "IHDR", hdr);
        Chunk(o, "IDAT", z.ToArray());
        Chunk(o, "IEND", new byte[0]);
        return o.ToArray();
    }

    static void Chunk(Stream o, string type, byte[] data)
    {
        var n = new byte[4];
        BinaryPrimitives.WriteInt32BigEndian(n, data.Length);
        o.Write(n);
        var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        o.Write(td);
        uint c = 0xFFFFFFFF;
        foreach (var b in td)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        BinaryPrimitives.WriteUInt32BigEndian(n, ~c);
        o.Write(n);
    }
}
