/*
 * Checks CopyEncoder's stored deflate blocks by inflating its output with the framework's
 * DeflateStream and comparing the result to the input, including input too long for one block. The
 * assembly attribute turns off parallel runs, so scene tests never use the static engine, the
 * console and the prefs file at the same time.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Unity.IO.Compression;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CopyEncoderTests
{
    static byte[] Inflate(byte[] deflated, int length)
    {
        using var inflater = new DeflateStream(new MemoryStream(deflated, 0, length), CompressionMode.Decompress);
        var result = new MemoryStream();
        inflater.CopyTo(result);
        return result.ToArray();
    }

    [Fact]
    public void StoredBlocksReadBackByAnInflater()
    {
        var buffer = new byte[100];
        var output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        var encoder = new CopyEncoder();
        var input = new DeflateInput { Buffer = "hello world"u8.ToArray(), StartIndex = 0, Count = 5 };
        // The non-final call takes all five bytes; the final call then writes the other six, and
        // both blocks inflate back to the whole string.
        encoder.GetBlock(input, output, false);
        Assert.Equal((5, 0), (input.StartIndex, input.Count));
        input.Count = 6;
        encoder.GetBlock(input, output, true);
        Assert.Equal("hello world"u8.ToArray(), Inflate(buffer, output.BytesWritten));
    }

    [Fact]
    public void LongInputTakesMoreThanOneBlock()
    {
        var data = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
        var buffer = new byte[80000];
        var output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        var input = new DeflateInput { Buffer = data, Count = data.Length };
        new CopyEncoder().GetBlock(input, output, false);
        // The first call copies 65531 of the 70000 bytes, leaving 4469 for the final call.
        Assert.Equal(65531, input.StartIndex);
        new CopyEncoder().GetBlock(input, output, true);
        Assert.Equal(0, input.Count);
        Assert.Equal(data, Inflate(buffer, output.BytesWritten));
    }
}
