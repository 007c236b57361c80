using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;


namespace CV4.Data.Classes
{
    public class ZipUtility
    {
        /// <summary>
        /// Creates a new zip file in the specified storage path with the specified file.
        /// If the destination location already has a zip file with the same name, the
        /// existing file is overwritten without warning.
        /// </summary>
        /// <param name="zipFileStoragePath">The path where the new zip file should be created. The path should end 
        /// with a backslash ('\') character.</param>
        /// <param name="zipFileName">File name of the zip file.</param>
        /// <param name="fileToZip">The file to be added to the zip file.</param>
        /// <returns>Returns a boolean 'true' if the zipped file is successfully created at the location specified.</returns>
        public bool CreateZipFile(string zipFileStoragePath, string zipFileName, FileInfo fileToZip, string patternToIgnore) {
            return this.CreateZipFile(zipFileStoragePath, zipFileName, fileToZip as FileSystemInfo, patternToIgnore);
        }

        /// <summary>
        /// Creates a new zip file in the specified storage path with the specified directory.
        /// If the destination location already has a zip file with the same name, the
        /// existing file is overwritten without warning.
        /// </summary>
        /// <param name="zipFileStoragePath">The path where the new zip file should be created. The path 
        /// should end with a backslash ('\') character.</param>
        /// <param name="zipFileName">The name with which the zip file should be created.</param>
        /// <param name="directoryToZip">The directory whose contents should be zipped (recursively).</param>
        /// <returns>Returns a boolean 'true' if the zipped file is successfully created at the location specified.</returns>
        public bool CreateZipFile(string zipFileStoragePath, string zipFileName, DirectoryInfo directoryToZip, string patternToIgnore) {
            return this.CreateZipFile(zipFileStoragePath, zipFileName, directoryToZip as FileSystemInfo, patternToIgnore);
        }
        /// <summary>
        /// Creates a new zip file with the given file system info object. The file system info
        /// object could either represent a file or a directory. If the file system info object
        /// is a directory, then the contents of this object is recursively stored into the 
        /// zip file.
        /// </summary>
        /// <param name="zipFileStoragePath">The path where the new zip file should be created. The path 
        /// should end with a backslash ('\') character.</param>
        /// <param name="zipFileName">The name with which the zip file should be created.</param>
        /// <param name="fileSystemInfoToZip">A FileSystemInfo object which could represent a file/directory that 
        /// needs to be stored in the zipped file.</param>
        /// <returns>Returns a boolean 'true' if the zipped file is successfully created at the location specified.</returns>
        public bool CreateZipFile(string zipFileStoragePath, string zipFileName, FileSystemInfo fileSystemInfoToZip, string patternToIgnore) {
            return this.CreateZipFile(zipFileStoragePath, zipFileName, new[] { fileSystemInfoToZip }, patternToIgnore);
        }

        /// <summary>
        /// Creates a new zip file with the given array of file system info object. The file system info
        /// object could either represent a file or a directory. If the file system info object
        /// is a directory, then the contents of this object is recursively stored into the 
        /// zip file.
        /// </summary>
        /// <param name="zipFileStoragePath">The path where the new zip file should be created. The path 
        /// should end with a backslash ('\') character.</param>
        /// <param name="zipFileName">The name with which the zip file should be created.</param>
        /// <param name="fileSystemInfosToZip">An array of FileSystemInfo objects which represent a 
        /// file/directory that needs to be stored in the zipped file.</param>
        /// <returns>Returns a boolean 'true' if the zipped file is successfully created at the location specified.</returns>
        public bool CreateZipFile(string zipFileStoragePath, string zipFileName, FileSystemInfo[] fileSystemInfosToZip, string patternToIgnore) {
            try {
                ZipFile zippedFile = ZipFile.Create(zipFileStoragePath + zipFileName);
                zippedFile.BeginUpdate();
                GetFilesToZip(fileSystemInfosToZip, zippedFile, patternToIgnore);
                zippedFile.CommitUpdate();
                zippedFile.Close();
                return true;
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Decompress a zip file to a specific folder and deletes the zip file.
        /// </summary>
        /// <param name="zipPathAndFile">Ubicacion y nomre de archivo zippeado.</param>
        /// <param name="outputFolder">Folder de salida.</param>
        /// <param name="password">Password con el que fue creado el archivo zip.</param>
        /// <param name="deleteZipFile">Bandera para borrar el archivo zip originial</param>
        public bool UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile) {
            var sucess = false;

            ZipInputStream s = new ZipInputStream(File.OpenRead(zipPathAndFile));
            if (!string.IsNullOrEmpty(password)) {
                s.Password = password;
            }

            ZipEntry entry;
            while ((entry = s.GetNextEntry()) != null) {
                string directoryName = outputFolder;
                string fileName = Path.GetFileName(entry.Name);
                // create directory 
                if (directoryName != "") {
                    Directory.CreateDirectory(directoryName);
                }
                if (fileName != String.Empty && entry.Name.IndexOf(".ini") < 0) {
                    string fullPath = directoryName + "\\" + entry.Name;
                    fullPath = fullPath.Replace("\\ ", "\\");
                    if (!IsInsideFolder(fullPath, directoryName)) {
                        continue;
                    }
                    string fullDirPath = Path.GetDirectoryName(fullPath);
                    if (!Directory.Exists(fullDirPath)) {
                        Directory.CreateDirectory(fullDirPath);
                    }
                    FileStream streamWriter = File.Create(fullPath);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true) {
                        size = s.Read(data, 0, data.Length);
                        if (size > 0) {
                            streamWriter.Write(data, 0, size);
                            sucess = true;
                        } else {
                            break;
                        }
                    }
                    streamWriter.Close();
                }
            }
            s.Close();

            if (deleteZipFile) {
                File.Delete(zipPathAndFile);
            }

            return sucess;
        }

        private static bool IsInsideFolder(string fullPath, string folder) {
            string basePath = Path.GetFullPath(folder + "\\");
            string targetPath = Path.GetFullPath(fullPath);
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static void GetFilesToZip(FileSystemInfo[] fileSystemInfosToZip, ZipFile z, string patternToIgnore) {
            if (fileSystemInfosToZip != null && z != null) {

                //Verify if Directory or File
                FileAttributes attr;
                DirectoryInfo dirInfo;
                foreach (FileSystemInfo fileSystemInfo in fileSystemInfosToZip) {
                    attr = File.GetAttributes(fileSystemInfo.FullName.ToString());
                    if ((attr & FileAttributes.Directory) == FileAttributes.Directory) {
                        dirInfo = new DirectoryInfo(fileSystemInfo.FullName.ToString());
                        if (patternToIgnore.IndexOf(dirInfo.Name, System.StringComparison.InvariantCultureIgnoreCase) == -1) {
                            z.AddDirectory(dirInfo.FullName);
                            GetFilesToZip(dirInfo.GetFileSystemInfos(), z, patternToIgnore);
                        }
                    } else {
                        if (patternToIgnore.IndexOf(fileSystemInfo.Extension, System.StringComparison.InvariantCultureIgnoreCase) == -1) {
                            z.Add(fileSystemInfo.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the zipped path.
        /// </summary>
        /// <param name="zipPathAndFile">The zip path and file.</param>
        /// <param name="outputFolder">The output folder.</param>
        /// <param name="password">The password.</param>
        public static string GetZippedPath(string zipPathAndFile, string outputFolder, string password) {
            string tempEntry = string.Empty;

            ZipInputStream s = new ZipInputStream(File.OpenRead(zipPathAndFile));
            if (!string.IsNullOrEmpty(password)) {
                s.Password = password;
            }

            ZipEntry entry;
            while ((entry = s.GetNextEntry()) != null) {
                tempEntry = entry.Name;
                if (!string.IsNullOrEmpty(tempEntry)) {
                    break;
                }
            }
            s.Close();
            return tempEntry;
        }
    }
}
