/*
 * Converts one image file to another format from the command line. Main scans the arguments for
 * input and output paths and an output format, then loads the input into a Bitmap and saves it in
 * that format. An unknown option, a missing value after -in or -out, or a missing path prints the
 * usage text from Syntax and stops without converting.
 */
using System.Drawing.Imaging;
using System.Drawing;

// Simple image file conversion.

namespace ImgConv
{
public class ImgConv {
  [System.STAThread]
  public static void Main(string[] args) 
  {
    // If several format flags are given, the last one wins, because each flag overwrites this
    // value.
    ImageFormat img_format = ImageFormat.Jpeg; // Default output image format
    string in_file_name = "";
    string out_file_name = "";

    System.Console.WriteLine("\nimgconv by Alex Sample - alex@mail.example\n");

    int idx = 0;
    while (idx < args.Length)
    {
      // Options are matched case-insensitively, so -IN works the same as -in.
      if (args[idx].ToLower().Equals("-in"))
      {
        if (idx + 1 >= args.Length)
        {
          Syntax();
          return;
        }
        in_file_name = args[idx + 1];
        // Skips the consumed file name so the increment at the loop's end lands on the next
        // option.
        idx++;
      }
      else if (args[idx].ToLower().Equals("-out"))
      {
        if (idx + 1 >= args.Length)
        {
          Syntax();
          return;
        }
        out_file_name = args[idx + 1];
        idx++;
      }
      else if (args[idx].ToLower().Equals("-gif"))
      {
        img_format = ImageFormat.Gif;
      }
      else if (args[idx].ToLower().Equals("-jpg"))
      {
        img_format = ImageFormat.Jpeg;
      }
      else if (args[idx].ToLower().Equals("-png"))
      {
        img_format = ImageFormat.Png;
      }
      else if (args[idx].ToLower().Equals("-bmp"))
      {
        img_format = ImageFormat.Bmp;
      }
      else if (args[idx].ToLower().Equals("-tiff"))
      {
        img_format = ImageFormat.Tiff;
      }
      else
      {
        System.Console.WriteLine("Unknown option " + args[idx]);
        Syntax();
        return;
      }
      idx++;
    }
    if (in_file_name == "" || out_file_name == "")
    {
      Syntax();
      return;
    }

    Bitmap bm = new Bitmap(in_file_name);
    // The output format comes from the flag, not from the output file's extension.
    bm.Save(out_file_name, img_format);
  }

  public static void Syntax()
  {
      System.Console.WriteLine(
        "Syntax:\timgconv.exe -in input_file_name -out output_file_name"
        + " [ -gif -png -tiff -jpg -bmp ]\n");
      System.Console.WriteLine("The default output format is -jpg.\n");
  }
}
}
