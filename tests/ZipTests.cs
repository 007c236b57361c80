/*
 * Tests ZipUtility in a temporary folder that is unique to each test instance and deleted in
 * Dispose. One test zips a folder while leaving out some extensions, then unzips it and checks
 * that every other file comes back with its contents. The other builds an archive by hand with an
 * entry that points above the output folder and checks that only the entry inside the folder is
 * written.
 */
using System;
using System.IO;
using CV4.Data.Classes;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace CV4.Tests
{
    public class ZipTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cv4zip_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void CreateZipFile_OfAFolderThenUnZip_RestoresAllButTheIgnored()
        {
            var source = Path.Combine(_dir, "Data");
            Directory.CreateDirectory(Path.Combine(source, "Fotos"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "uno");
            File.WriteAllText(Path.Combine(source, "Fotos", "b.jpg"), "dos");
            File.WriteAllText(Path.Combine(source, "c.log"), "tres");
            var zip = Path.Combine(_dir, "r.ZIP");

            // The exclusion list holds comma-separated extensions, so c.log is left out of the
            // archive while a.txt and Fotos/b.jpg are kept.
            Assert.True(new ZipUtility().CreateZipFile(_dir + "\\", "r.ZIP", new FileInfo(source), ".log,.tmp"));

            var output = Path.Combine(_dir, "out");
            // The archive's root entry is the zipped folder's own name, here "Data/", and it is
            // used to find the restored files under the output folder.
            var root = ZipUtility.GetZippedPath(zip, output, null);
            Assert.EndsWith("Data/", root);
            // After this call with the last argument true, the archive file no longer exists.
            Assert.True(new ZipUtility().UnZipFiles(zip, output, string.Empty, true));

            var restored = Path.Combine(output, root);
            Assert.Equal("uno", File.ReadAllText(Path.Combine(restored, "a.txt")));
            Assert.Equal("dos", File.ReadAllText(Path.Combine(restored, "Fotos", "b.jpg")));
            Assert.False(File.Exists(Path.Combine(restored, "c.log")));
            Assert.False(File.Exists(zip));
        }

        [Fact]
        public void UnZipFiles_SkipsEntriesThatLeaveTheOutputFolder()
        {
            Directory.CreateDirectory(_dir);
            var zip = Path.Combine(_dir, "evil.zip");
            // The archive is written with SharpZipLib directly, so it can hold an entry name that
            // ZipUtility would never create itself.
            using (var z = new ZipOutputStream(File.Create(zip)))
            {
                foreach (var name in new[] { "../fuera.txt", "dentro.txt" })
                {
                    z.PutNextEntry(new ZipEntry(name));
                    z.Write(new byte[] { 65 }, 0, 1);
                }
            }

            var output = Path.Combine(_dir, "out");
            // The call still reports success even though one entry is skipped.
            Assert.True(new ZipUtility().UnZipFiles(zip, output, null, false));

            Assert.True(File.Exists(Path.Combine(output, "dentro.txt")));
            // Had the "../" entry been followed, fuera.txt would have been written into _dir,
            // outside the output folder.
            Assert.False(File.Exists(Path.Combine(_dir, "fuera.txt")));
        }
    }
}
