using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

// Console and the current directory are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IMGCONV.Tests
{
    // Runs a program's entry point in a new temp folder as the current directory,
    // with standard input given and standard output captured.
    public abstract class Sandbox : IDisposable
    {
        readonly string oldDirectory = Directory.GetCurrentDirectory();
        readonly TextWriter oldOut = Console.Out;
        readonly TextReader oldIn = Console.In;
        readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected Sandbox()
        {
            Directory.CreateDirectory(directory);
            Directory.SetCurrentDirectory(directory);
        }

        protected string Run(Action<string[]> main, string input, string args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader(input));
            try
            {
                main(args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
            return output.ToString();
        }

        // Saves a BMP of the given width from pixels in row-major order.
        protected static void MakeImage(string name, int width, params Color[] pixels)
        {
            using (var image = new Bitmap(width, pixels.Length / width, PixelFormat.Format24bppRgb))
            {
                for (int i = 0; i < pixels.Length; i++)
                {
                    image.SetPixel(i % width, i / width, pixels[i]);
                }
                image.Save(name, ImageFormat.Bmp);
            }
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldDirectory);
            Directory.Delete(directory, true);
        }
    }
}
