/*
 * Packs folders into zip archives and wraps them in package files, then unpacks them again. A
 * package file holds the zip bytes plus the name, description, root folder name, creation time and
 * a key derived from the name and password. That key is also the zip password, so extraction reads
 * it back from the file, while ValidPackage recomputes it from a supplied password and compares.
 * Both extraction paths check every entry with CheckEntryPaths before ExtractAll, and
 * IsUnderDirectory decides what counts as inside the target.
 */
using System;
using System.Text;
using Ionic;
using Ionic.Zip;
using System.IO;

using NetAnalyzer;

namespace NetAnalyzer.ExTools
{
    public class PackageTools
    {
        /// <summary>
        /// Zips dirPath with a fixed password, and any exception, including a failed save, yields
        /// false.
        /// </summary>
        public static bool BuildZipFile(string dirPath, string PackageFile)
        {
            try
            {
                using (ZipFile zip = new ZipFile(System.Text.Encoding.UTF8))
                {
                    zip.Password = "_0x1118";

                    zip.AddDirectory(dirPath);

                    zip.Save(PackageFile);
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static bool ExtractZipFile(string packageFile, string tagDir)
        {
            try
            {
                using (ZipFile zip = ZipFile.Read(packageFile, new ReadOptions { Encoding = System.Text.Encoding.UTF8 }))
                {
                    zip.Password = "_0x1118";

                    // The check runs before ExtractAll, so an archive with an escaping entry
                    // writes nothing, and the InvalidDataException becomes false.
                    CheckEntryPaths(zip, tagDir);

                    zip.ExtractAll(tagDir);
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static bool BuildPackageFile(string dirPath, string packageFile, string packageName, string password, string content)
        {
            // The name and password are joined before hashing, so the name "Ext" with the password
            // "pw" hashes "Extpw", and an empty password hashes the name alone.
            string key = Unitls.ConvertTools.SHA1_Grph(packageName + password);

            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipFile zip = new ZipFile(System.Text.Encoding.UTF8))
                {
                    zip.Password = key;

                    zip.AddDirectory(dirPath);

                    zip.Save(ms);
                }

                // ToArray runs after Save has written the whole archive into the stream and the
                // inner using has disposed the zip.
                Unitls.Tools.WriteByXML<Models.PackageModel>(new Models.PackageModel()
                {
                    Content = content,
                    Key = key,
                    PackageName = packageName,
                    ZipData = ms.ToArray(),
                    Version = 1,
                    PackageRootDir = new DirectoryInfo(dirPath).Name,
                    CreateTime = DateTime.Now.ToLocalTime()
                }, packageFile);
            }

            return true;
        }

        public static bool ExtractPacketageFile(string packageFile, string dirPath)
        {
            var model = Unitls.Tools.ReadByXML<Models.PackageModel>(packageFile);

            string baseDir = string.IsNullOrEmpty(dirPath) ? "." : dirPath;

            // Path.Combine returns PackageRootDir unchanged if it is rooted, and a value like
            // "..\x" climbs out of the base. The containment check below rejects both.
            dirPath = Path.Combine(dirPath, model.PackageRootDir );

            if (!IsUnderDirectory(baseDir, string.IsNullOrEmpty(dirPath) ? "." : dirPath))
            {
                throw new InvalidDataException("扩展包的根目录超出了扩展目录: " + model.PackageRootDir);
            }

            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            MemoryStream ms = new MemoryStream(model.ZipData);

            using (ZipFile zip = ZipFile.Read(ms, new ReadOptions { Encoding = System.Text.Encoding.UTF8 }))
            {
                zip.Password = model.Key;

                // Existing files are overwritten without asking, so reinstalling a package
                // replaces its files.
                CheckEntryPaths(zip, dirPath);

                zip.ExtractAll(dirPath , ExtractExistingFileAction.OverwriteSilently);
            }

            return true;
        }

        private static void CheckEntryPaths(ZipFile zip, string targetDir)
        {
            string root = string.IsNullOrEmpty(targetDir) ? "." : targetDir;

            foreach (ZipEntry entry in zip)
            {
                if (!IsUnderDirectory(root, Path.Combine(root, entry.FileName)))
                {
                    throw new InvalidDataException("扩展包中的文件路径超出了目标目录: " + entry.FileName);
                }
            }
        }

        /// <summary>
        /// Compares normalized full paths case-insensitively after trimming trailing separators.
        /// Appending a separator to the root stops loose prefix matches: with base "C:\Mods" it
        /// accepts "C:\Mods\A" and "C:\Mods" itself, but rejects "C:\ModsX" and "C:\Mods\..\B",
        /// which resolves to "C:\B".
        /// </summary>
        private static bool IsUnderDirectory(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            return full.Equals(root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        public static Models.PackageModel GetPackageInfo(string packageFile)
        {
            return Unitls.Tools.ReadByXML<Models.PackageModel>(packageFile);
        }

        public static bool ValidPackage(string packageFile, string password)
        {
            var model = Unitls.Tools.ReadByXML<Models.PackageModel>(packageFile);

            return (Unitls.ConvertTools.SHA1_Grph(model.PackageName + password) == model.Key);
        }
    }
}
