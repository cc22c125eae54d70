/*
 * Copies the in and out templates into c:\At\config, overwriting older copies, and makes sure the
 * temp folder exists. It then writes two placemarks through Kml, deletes the one with fid 101, and
 * prints every temp file with its text. Finally it clears the folder and prints the remaining file
 * count.
 */
using System;
using System.IO;

namespace maps
{
    class Program
    {
        static void Main()
        {
            // The calling program's part: the templates and the temp folder where Kml looks for them.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "config", "in.txt"), "c:\\At\\config\\in.txt", true);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "config", "out.txt"), "c:\\At\\config\\out.txt", true);
            Directory.CreateDirectory("c:\\At\\temp\\");

            Kml kml = new Kml();
            kml.SetPlacemark("Sokol", "plane", "55.75", "37.61", "sokol", "12:00", "bort", "On the way", "101", "air");
            kml.SetPlacemark("Lisa", "walker", "59.93", "30.31", "lisa", "12:05", "user", "At the gate", "102", "walk");
            kml.DelPlacemark("101");

            foreach (string file in Directory.GetFiles("c:\\At\\temp\\"))
            {
                Console.WriteLine(file);
                Console.WriteLine(File.ReadAllText(file));
            }

            kml.ClearTemp();
            Console.WriteLine("Files left: " + Directory.GetFiles("c:\\At\\temp\\").Length);
        }
    }
}
