/*
 * xUnit tests that check Kml against the real templates. xUnit builds a new instance for each
 * test, so the constructor runs before every test: it switches the current directory to a fresh
 * random folder and installs the templates. Dispose restores the old directory and deletes that
 * folder. The tests check the file named after each fid, what DelPlacemark leaves behind, emptying
 * of the temp folder, and that a fid containing "../" produces no x.kml.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace maps
{
    public class KmlTests : IDisposable
    {
        private const string Temp = "c:\\At\\temp\\";
        private readonly string oldDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// A random name under the system temp path gives each test its own folder for relative
        /// paths.
        /// </summary>
        private readonly string workDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Kml kml = new Kml();

        public KmlTests()
        {
            Directory.CreateDirectory(workDir);
            Directory.SetCurrentDirectory(workDir);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "config", "in.txt"), "c:\\At\\config\\in.txt");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "config", "out.txt"), "c:\\At\\config\\out.txt");
            Directory.CreateDirectory(Temp);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldDir);
            Directory.Delete(workDir, true);
        }

        /// <summary>
        /// Only marker and fid vary; marker "bort" and "user" pick different icons, as the first
        /// test checks.
        /// </summary>
        private void Set(string marker, string fid)
        {
            kml.SetPlacemark("Sokol", "plane", "55.75", "37.61", "sokol", "12:00", marker, "hello", fid, "air");
        }

        [Fact]
        public void SetPlacemarkFillsTemplateIntoFileNamedAfterFid()
        {
            Set("bort", "101");
            Set("user", "102");
            string bort = File.ReadAllText(Path.Combine(Temp, "101.kml"));
            string user = File.ReadAllText(Path.Combine(Temp, "102.kml"));
            // Parse throws on malformed XML, failing the test.
            XDocument.Parse(bort);
            Assert.DoesNotContain("$", bort);
            // Coordinates are written longitude first, so lat 55.75 and lon 37.61 appear as
            // "37.61,55.75".
            Assert.Contains("37.61,55.75", bort);
            Assert.Contains("shapes/airports.png", bort);
            Assert.Contains("shapes/info_circle.png", user);
            // The "&" and "<" must be escaped for parsing to succeed and the description to read
            // back unchanged.
            kml.SetPlacemark("Tom & Jerry", "cat", "1", "2", "tom", "12:10", "user", "a < b", "103", "walk");
            XDocument doc = XDocument.Parse(File.ReadAllText(Path.Combine(Temp, "103.kml")));
            Assert.Equal("a < b", doc.Descendants(doc.Root.Name.Namespace + "description").Single().Value);
        }

        [Fact]
        public void DelPlacemarkWritesEmptyTemplateOverThePoint()
        {
            Set("bort", "101");
            kml.DelPlacemark("101");
            // Exactly one file must remain, with text equal to out.txt.
            Assert.Equal(File.ReadAllText("c:\\At\\config\\out.txt"), File.ReadAllText(Assert.Single(Directory.GetFiles(Temp))));
        }

        [Fact]
        public void ClearTempLeavesNoFile()
        {
            Set("bort", "101");
            Set("user", "102");
            kml.ClearTemp();
            Assert.Empty(Directory.GetFiles(Temp));
        }

        [Fact]
        public void FidOutsideTempFolderWritesNothing()
        {
            Set("bort", "../x");
            kml.DelPlacemark("../x");
            // Searches the whole working folder recursively.
            Assert.Empty(Directory.GetFiles(workDir, "x.kml", SearchOption.AllDirectories));
        }
    }
}
