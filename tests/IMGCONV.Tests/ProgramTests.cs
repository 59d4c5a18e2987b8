/*
 * Drives the converter through its assembly entry point, using either positional arguments or
 * prompted answers, and compares the written bytes as dash-separated hex. For one bit a pixel, a
 * pixel is light when R+G+B is 381 or more (380 is dark). For rgb222, each channel is cut to its
 * top two bits.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Xunit;

namespace IMGCONV.Tests
{
    public class ProgramTests : Sandbox
    {
        static readonly MethodInfo EntryPoint = Assembly.Load("IMGCONV").EntryPoint;

        static void Main(string[] args)
        {
            EntryPoint.Invoke(null, new object[] { args });
        }

        static string Written()
        {
            return BitConverter.ToString(File.ReadAllBytes("out.bin"));
        }

        // 3x2: each pixel's top two bits differ per channel; R+G+B is 383, 255, 384, 0, 765, 381.
        static void MakeColourImage()
        {
            MakeImage("in.bmp", 3,
                Color.FromArgb(255, 128, 0), Color.FromArgb(0, 0, 255), Color.FromArgb(64, 128, 192),
                Color.FromArgb(0, 0, 0), Color.FromArgb(255, 255, 255), Color.FromArgb(191, 63, 127));
        }

        [Theory]
        [InlineData("in.bmp out.bin 1bpp")]
        [InlineData("in.bmp out.bin")]
        [InlineData("in.bmp out.bin other")]
        public void PacksOneBitAPixelHighBitFirst(string args)
        {
            Color white = Color.White, black = Color.Black;
            // 10x2; the second row starts with R+G+B = 381 (light) and 380 (dark).
            MakeImage("in.bmp", 10,
                white, black, white, white, white, black, black, black, black, black,
                Color.FromArgb(255, 126, 0), Color.FromArgb(200, 180, 0),
                black, white, black, white, white, white, white, white);

            Assert.Contains("Test:B8-20", Run(Main, "", args));
            // Bits run on across rows without padding: 10111000, then 00100101 (the last two
            // pixels of row one and the start of row two), then 11110000 with the final byte
            // zero-padded.
            Assert.Equal("B8-25-F0", Written());
        }

        [Fact]
        public void Rgb222WritesOneByteAPixelInRowOrder()
        {
            MakeColourImage();
            Run(Main, "", "in.bmp out.bin rgb222");
            // Each byte is 11 followed by the top two bits of R, G and B, so (255,128,0) gives 11
            // 11 10 00, which is F8.
            Assert.Equal("F8-C3-DB-C0-FF-E1", Written());
        }

        [Theory]
        [InlineData("1bpp", "AC")]
        [InlineData("other", "F8-C3-DB-C0-FF-E1")]
        public void PromptsWithoutArguments(string format, string expected)
        {
            MakeColourImage();
            // The answers are the source, the destination and the format. Prompted 1bpp packs
            // 101011 plus two pad bits as AC, while "other" writes rgb222 here, unlike with
            // arguments.
            Run(Main, "in.bmp\nout.bin\n" + format + "\n", "");
            Assert.Equal(expected, Written());
        }

        [Fact]
        public void MissingSourceFailsAndWritesNothing()
        {
            Assert.Contains("Failed to convert image:", Run(Main, "", "missing.bmp out.bin"));
            Assert.False(File.Exists("out.bin"));
        }
    }
}
