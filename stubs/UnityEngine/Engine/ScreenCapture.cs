// Stands in for UnityEngine.ScreenCapture: on the next frame writes a blank (black) screen-sized PNG into the save folder, as there is no renderer.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        static readonly List<(int frame, string path)> pending = new List<(int, string)>();

        static ScreenCapture()
        {
            Engine.OnFrame += WritePending;
            Engine.OnReset += pending.Clear;
        }

        public static void CaptureScreenshot(string filename)
        {
            pending.Add((Engine.FrameCount, Path.Combine(Engine.DataPath, filename)));
        }

        static void WritePending(float deltaTime)
        {
            foreach (var shot in pending.ToArray())
            {
                if (shot.frame < Engine.FrameCount && pending.Remove(shot))
                {
                    File.WriteAllBytes(shot.path, BlankPng(Screen.width, Screen.height));
                }
            }
        }

        static byte[] BlankPng(int width, int height)
        {
            var rows = new MemoryStream();
            using (var zlib = new ZLibStream(rows, CompressionLevel.Optimal))
            {
                // Each row: filter byte 0, then black RGB pixels.
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", rows.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typed[i] = (byte)type[i];
            }
            data.CopyTo(typed, 4);
            WriteInt(png, data.Length);
            png.Write(typed);
            WriteInt(png, (int)Crc32(typed));
        }

        static void WriteInt(Stream s, int v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
