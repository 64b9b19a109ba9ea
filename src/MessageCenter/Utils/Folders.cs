/*
 * Resolves the product's per-user data and logs folders, creating them when they are missing. It
 * also resolves the machine-wide profiles folder, which it does not create.
 */
using System;
using System.IO;

namespace MessageCenter.Utils
{
    public static class Folders
    {
        const string Company = "Zaltenor, LLC";
        const string Product = "MessageExport";

        /// <summary>
        /// CreateDirectory does nothing when the folder already exists, so calls can be repeated
        /// and always return the path.
        /// </summary>
        static string Created(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The user's data folder: profiles, NewMails.xml.</summary>
        public static string GetDataFolder()
        {
            return Created(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Company, Product));
        }

        /// <summary>The installed (company) profiles and ProfileUpdate.xml.</summary>
        public static string GetDefaultProfilesFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Company, Product);
        }

        public static string GetLogsFolder()
        {
            return Created(Path.Combine(GetDataFolder(), "Logs"));
        }

        /// <summary>A new temporary file.</summary>
        public static string GetTemp()
        {
            // GetTempFileName also creates the empty file, so the caller gets a unique path that
            // already exists.
            return Path.GetTempFileName();
        }
    }
}
