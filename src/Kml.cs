using System;
using System.IO;
using System.Security;

namespace maps
{
    class Kml
    {

        /// <summary>
        /// Задает картушку на карте.
        /// </summary>
        /// <param name="name">ник игрока</param>
        /// <param name="label">иконка картушки</param> 
        /// <param name="Latitude">широта</param> 
        /// <param name="Longitude">долгота</param> 
        /// <param name="login">логин игрока</param> 
        /// <param name="time">время отприции точки</param> 
        /// <param name="marker">вид маркера</param>    
        /// <param name="content">сообщения к картушке</param>  
        /// <param name="fid">идификатор для удаления точки</param>  
        public void SetPlacemark(string name, string label, string Latitude, string Longitude, string login, string time, string marker,string content, string fid, string mode)
        {
            try
            {
                string str = File.ReadAllText("c:\\At\\config\\in.txt");
                // The values go into XML text and attributes, so markup characters are escaped;
                // fid also names the file, so only its copy in the template is escaped.
                name = SecurityElement.Escape(name);
                label = SecurityElement.Escape(label);
                Latitude = SecurityElement.Escape(Latitude);
                Longitude = SecurityElement.Escape(Longitude);
                login = SecurityElement.Escape(login);
                time = SecurityElement.Escape(time);
                mode = SecurityElement.Escape(mode);
                content = SecurityElement.Escape(content);
                str = str.Replace("$name", name);
                str = str.Replace("$label", label);
                // The template must spell this placeholder "$lognitude"; a "$longitude"
                // placeholder would stay unfilled.
                str = str.Replace("$lognitude", Longitude);
                str = str.Replace("$latitude", Latitude);
                str = str.Replace("$login", login);
                str = str.Replace("$time", time);
                str = str.Replace("$fid", SecurityElement.Escape(fid));
                str = str.Replace("$mode", mode);
                // Content is substituted last, so placeholder text inside the message is left as
                // is, while placeholders inside earlier values get replaced.
                str = str.Replace("$content", content);

                // Only the exact lowercase "bort" gets the airport icon; anything else, including
                // null, gets the user icon.
                if (marker == "bort")
                {
                    str = str.Replace("$marker", "bort coordinats");
                    str = str.Replace("$urlst", "http://maps.google.com/mapfiles/kml/shapes/airports.png");

                }
                else
                {
                    str = str.Replace("$marker", "user coordinats");
                    str = str.Replace("$urlst", "http://maps.google.com/mapfiles/kml/shapes/info_circle.png");
                }

                File.WriteAllText(TempFilePath(fid), str);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Удаляет все картушки из файлов на карте.
        /// </summary>
        /// <param name="fid">идификатор точки</param>
        public void DelPlacemark(string fid)
        {
            // This read sits outside the try, so a missing template throws to the caller.
            string str = File.ReadAllText("c:\\At\\config\\out.txt");
            try
            {
                File.WriteAllText(TempFilePath(fid), str);
            }
            catch
            {
            }
        }

        private static string TempFilePath(string fileName)
        {
            string baseDir = Path.GetFullPath("c:\\At\\temp\\");
            string full = Path.GetFullPath(Path.Combine(baseDir, fileName + ".kml"));
            // GetFullPath resolves any ".." or rooted segment in the name first, so this prefix
            // check rejects names that would write outside the temp folder; baseDir keeps its
            // trailing slash so a sibling folder like "tempX" cannot pass.
            if (!full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("File name must stay inside the temp folder.", "fileName");
            return full;
        }

        /// <summary>
        /// Удаляет все файлы temp.
        /// </summary>
        public void ClearTemp()
        {
            try
            {
                string[] files = Directory.GetFiles("c:\\At\\temp\\");

                // Any delete failure stops the loop and leaves the remaining files.
                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
            catch
            { }
        }

    }
}
