/*
 * Builds a fresh temp tree for every test, in the field initializer and the constructor, and runs
 * the directory and file helpers on it. The file sizes add up to 160 bytes, which the size and
 * copy tests check.
 */
using System;
using System.IO;
using System.Linq;
using NorlaDor.Utilities.Helpers;
using Xunit;

namespace NorlaDor.Tests
{
    /// <summary>
    /// DirectoryInfoHelper and FileInfoHelper on a tree: a.txt (100 bytes), b.log,
    /// sub/c.txt (50 bytes), sub/deeper/d.txt (10 bytes).
    /// </summary>
    public class FileSystemHelperTests
    {
        readonly DirectoryInfo _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));

        public FileSystemHelperTests()
        {
            Directory.CreateDirectory(Path.Combine(_root.FullName, "sub", "deeper"));
            File.WriteAllBytes(Path.Combine(_root.FullName, "a.txt"), new byte[100]);
            File.WriteAllBytes(Path.Combine(_root.FullName, "b.log"), new byte[0]);
            File.WriteAllBytes(Path.Combine(_root.FullName, "sub", "c.txt"), new byte[50]);
            File.WriteAllBytes(Path.Combine(_root.FullName, "sub", "deeper", "d.txt"), new byte[10]);
        }

        /// <summary>
        /// Sorting by name lets results be compared whatever order the file system lists them in.
        /// </summary>
        static string[] Names(FileInfo[] files) => files.Select(f => f.Name).OrderBy(n => n).ToArray();

        [Fact]
        public void FindsFilesByPatternsAndPredicates()
        {
            // Results follow the pattern order, so b.log comes before a.txt. Only the top folder
            // is searched, so sub/c.txt is absent.
            Assert.Equal(new[] { "b.log", "a.txt" }, _root.GetFiles("*.log", "*.txt").Select(f => f.Name));
            Assert.Equal("c.txt", _root.FindFileRecursive("c.*").Name);
            Assert.Equal("d.txt", _root.FindFileRecursive(f => f.Length == 10).Name);
            // A recursive search with no match gives null.
            Assert.Null(_root.FindFileRecursive("*.none"));
            Assert.Equal(new[] { "a.txt", "c.txt", "d.txt" }, Names(_root.FindFilesRecursive("*.txt")));
            Assert.Equal(new[] { "a.txt", "c.txt" }, Names(_root.FindFilesRecursive(f => f.Length >= 50)));
        }

        [Fact]
        public void SizeCountsEveryFileAtAnyDepth()
        {
            // 100 + 0 + 50 + 10 = 160, counting files at both levels of subfolders.
            Assert.Equal(160, _root.GetSize());
        }

        [Fact]
        public void CopiesTheWholeTree()
        {
            // The GUID folder does not exist yet, so CopyTo has to create the missing parents of
            // copy.
            string target = Path.Combine(_root.FullName, "..", Guid.NewGuid().ToString("N"), "copy");

            DirectoryInfo copy = _root.CopyTo(target);

            Assert.Equal(new[] { "a.txt", "b.log", "c.txt", "d.txt" }, Names(copy.FindFilesRecursive(f => true)));
            Assert.Equal(160, copy.GetSize());
        }

        [Fact]
        public void DeletesFilesWithAndWithoutSubfolders()
        {
            // Without the flag only the top-level a.txt is deleted; with it, c.txt and d.txt in
            // the subfolders go as well, giving 2.
            Assert.Equal(1, _root.DeleteFiles("*.txt"));
            Assert.True(File.Exists(Path.Combine(_root.FullName, "sub", "c.txt")));

            Assert.Equal(2, _root.DeleteFiles("*.txt", true));
            Assert.Equal(new[] { "b.log" }, Names(_root.FindFilesRecursive(f => true)));
        }

        [Fact]
        public void RenamesAndChangesExtensionsInPlace()
        {
            var file = new FileInfo(Path.Combine(_root.FullName, "a.txt"));

            // Each call renames the file on disk, and the same FileInfo then holds the new name,
            // so the calls chain. ChangeExtension takes the extension with or without its dot.
            Assert.Equal("first.txt", file.Rename("first.txt").Name);
            Assert.Equal("second.txt", file.RenameWithoutExtension("second").Name);
            Assert.Equal("second.md", file.ChangeExtension("md").Name);
            Assert.Equal("second.csv", file.ChangeExtension(".csv").Name);
            Assert.True(File.Exists(Path.Combine(_root.FullName, "second.csv")));
            Assert.False(File.Exists(Path.Combine(_root.FullName, "a.txt")));
        }
    }
}
