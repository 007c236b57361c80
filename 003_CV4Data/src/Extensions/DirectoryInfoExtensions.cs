using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CV4.Data.Extensions
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// The files of the folder whose extension is one of those given (without the dot, any case).
        /// </summary>
        public static IEnumerable<FileInfo> GetFilesByExtensions(this DirectoryInfo directory, params string[] extensions)
        {
            return directory.GetFiles().Where(f => extensions.Any(e => string.Equals(f.Extension, "." + e, System.StringComparison.OrdinalIgnoreCase)));
        }
    }
}
