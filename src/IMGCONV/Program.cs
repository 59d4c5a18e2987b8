/*
 * Converts an image file into a raw byte file, either one bit per pixel by a brightness threshold
 * or one byte per pixel with two bits each of red, green and blue. Main first tries to read
 * source, destination and format from the arguments. If that throws, for example because fewer
 * than two arguments were given, it asks for them on the console instead. Both paths resolve names
 * against the current directory and pass them to convertImage, which reads the pixels, packs them
 * in row order and replaces the destination file.
 */
using System;

namespace IMGCONV
{
    class Program
    {
        static void Main(string[] args)
        {
            //file IO
            string PATH;
            string DESTINATION;
            char convType = '1';
            bool[] testArray = { true, false, true, true, true, false, false, false, false, false, true };
            
            
            // Packs the 11 sample flags into 2 bytes: the first eight give 10111000 = 0xB8, and
            // the last three fill the top of a second byte as 0x20, so this prints "Test:B8-20".
            byte[] testBit = booltobyte(testArray);
            
            Console.WriteLine("Test:" + BitConverter.ToString(testBit));


            bool cmd = false;
            //ignore errors
            try
            {
                PATH = System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + args[0];
                DESTINATION = System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + args[1];
                // A third argument other than "1bpp" or "rgb222" leaves convType at '1'.
                if (args.Length > 2)
                {
                    switch (args[2])
                    {
                        case "1bpp":
                            convType = '1';
                            break;
                        case "rgb222":
                            convType = '2';
                            break;
                    }
                }
                else
                {
                    convType = '1';
                }
                cmd = false;
            }
            catch (Exception)
            {
                Console.WriteLine("Enter source");
                PATH = System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + Console.ReadLine();
                Console.WriteLine("Enter destination");
                DESTINATION = System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + Console.ReadLine();
                Console.WriteLine("rgb222 or 1bpp");
                // Any answer other than exactly "1bpp" selects rgb222.
                if (Console.ReadLine() == "1bpp")
                {
                    convType = '1';
                }
                else
                {
                    convType = '2';
                }
                
                // Only the prompted path sets cmd, so only that path waits for Enter before
                // exiting, which keeps the console window open.
                cmd = true;
            }
            try
            {
                convertImage(PATH, DESTINATION, convType);
                Console.WriteLine("Converted Image");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " " + e.Source + " " + e.ToString());
                Console.WriteLine("Failed to convert image:" + PATH + " " + DESTINATION);
            }
            if (cmd == true)
            {
                Console.ReadLine();
            }
        }


        /// <summary>
        /// Returns false only for a format other than '1' or '2'. Unreadable input or write
        /// failures throw to the caller instead of returning false.
        /// </summary>
        private static bool convertImage(string path, string destination, char format)
        {
            switch (format)
            {
                case '2': //RGB222
                    System.Drawing.Bitmap img = new System.Drawing.Bitmap(path);
                    byte[] imgArray = new byte[img.Width * img.Height];
                    Console.WriteLine("Image Size:" + img.Width * img.Height);
                    // Loop through the images pixels to reset color.
                    for (int x = 0; x < img.Width; x++)
                    {
                        for (int y = 0; y < img.Height; y++)
                        {
                            // The loop walks column by column, but the index y*Width+x stores
                            // pixels row by row. With width 4, pixel (1,2) lands at index 9.
                            imgArray[y * img.Width + x] = COL222(img.GetPixel(x, y));
                        }
                    }
                    img.Dispose();
                    if (System.IO.File.Exists(destination))
                    {
                        System.IO.File.Delete(destination);
                    }
                    System.IO.File.WriteAllBytes(destination, imgArray);
                    return true;
                case '1':
                    Console.WriteLine("1bpp selected:" + path);
                    System.Drawing.Bitmap img2 = new System.Drawing.Bitmap(path);
                    Console.WriteLine("conversion started");
                    bool[] imgBits = new bool[img2.Height * img2.Width];
                    // Loop through the images pixels to reset color.
                    for (int x = 0; x < img2.Width; x++)
                    {
                        for (int y = 0; y < img2.Height; y++)
                        {
                            // Rows are not padded to whole bytes, so a row's bits can continue
                            // into the same byte as the next row's bits.
                            imgBits[y * img2.Width + x] = COL1(img2.GetPixel(x, y));
                        }
                    }
                    img2.Dispose();
                    Console.WriteLine("saving...");
                    byte[] imgBitArray = booltobyte(imgBits);
                    if (System.IO.File.Exists(destination))
                    {
                        System.IO.File.Delete(destination);
                    }
                    System.IO.File.WriteAllBytes(destination, imgBitArray);
                    Console.WriteLine("Finished");
                    return true;
            }
            return false;
        }
        private static byte[] booltobyte(bool[] input)
        {
            Console.WriteLine("bool2byte");
            // Rounds up so leftover bits get a byte, for example 11 flags need 2 bytes. An empty
            // input gives an empty array.
            byte[] retArray = new byte[(int)Math.Ceiling((double)input.Length / 8)];
            for (int i = 0; i < retArray.Length; i++)
            {
                retArray[i] = 0;
            }
            for (int i = 0; i < input.Length; i++)
            {
                int bitPos = i % 8; //remainder from array position
                int bytePos = i / 8;
                if (input[i])
                {
                    // The shift amount is 7 - bitPos, so the first flag of each group of eight is
                    // the most significant bit.
                    retArray[bytePos] |= (byte)(1 << 7 - bitPos);
                }
            }
            return retArray;
        }

        static bool COL1(System.Drawing.Color input)
        {
            
            // The sum ranges from 0 to 765, and lighter pixels return true. For example,
            // (127,127,127) sums to 381 and gives true, while (126,127,127) sums to 380 and gives
            // false.
            if (input.R + input.G + input.B > 380)//mid at 128 768 / 2 = 384
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        static byte COL222(System.Drawing.Color input)
        {
            // Keeps the top two bits of each channel and places them as R in bits 5-4, G in bits
            // 3-2 and B in bits 1-0. Alpha is ignored. Those bits never exceed 0x3F, so adding
            // 0xC0 just sets the top two bits. For example, R=255, G=128, B=0 gives 0x30 | 0x08 =
            // 0x38, which becomes 0xF8.
            return (byte)(0xC0 + (((input.R & 0xc0) >> 2) | ((input.G & 0xc0) >> 4) | ((input.B & 0xc0) >> 6)));
        }
    }
}
