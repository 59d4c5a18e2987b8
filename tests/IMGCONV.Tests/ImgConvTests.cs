/*
 * Runs the converter's Main with flag-style options against a generated image, then reopens the
 * result to check its encoded format. For bad or missing options it checks that the syntax text is
 * printed and that no file appears.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace IMGCONV.Tests
{
    public class ImgConvTests : Sandbox
    {
        public ImgConvTests()
        {
            MakeImage("in.bmp", 2, Color.Red, Color.Blue);
        }

        [Fact]
        public void SavesInTheFormatOfTheFlagAndJpgByDefault()
        {
            var cases = new[]
            {
                ("-gif", ImageFormat.Gif), ("-jpg", ImageFormat.Jpeg), ("-png", ImageFormat.Png),
                ("-bmp", ImageFormat.Bmp), ("-tiff", ImageFormat.Tiff), ("", ImageFormat.Jpeg),
            };
            foreach (var (flag, format) in cases)
            {
                // Each flag gets its own output name, so a case can't pass by reading an earlier
                // case's file; the empty flag writes to plain "out".
                string output = "out" + flag;
                Run(ImgConv.ImgConv.Main, "", "-in in.bmp -out " + output + " " + flag);
                using (var image = Image.FromFile(output))
                {
                    Assert.Equal(format.Guid, image.RawFormat.Guid);
                }
            }
        }

        [Theory]
        [InlineData("-in in.bmp -out out.jpg -x")]
        [InlineData("-out out.jpg -in")]
        [InlineData("-in in.bmp")]
        public void WrongOrMissingOptionsPrintSyntaxAndWriteNothing(string args)
        {
            Assert.Contains("Syntax:", Run(ImgConv.ImgConv.Main, "", args));
            // Only the constructor's image may remain, which shows that a rejected command creates
            // no output file.
            Assert.Equal(new[] { "in.bmp" }, Directory.GetFiles(".").Select(Path.GetFileName));
        }
    }
}
