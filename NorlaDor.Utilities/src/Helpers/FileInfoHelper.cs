/*
 * Renames a file in place through FileInfo.MoveTo. Each method returns the same instance, which
 * now points at the new path. The extension-related variants build a new name and route it through
 * Rename.
 */
using System.Diagnostics.Contracts;
using System.IO;

namespace NorlaDor.Utilities.Helpers
{
    public static class FileInfoHelper
    {
        public static FileInfo Rename(this FileInfo src, string newName)
        {
            // The file stays in its current directory. Only newName changes, and an existing
            // target name makes MoveTo throw.
            var newFullName = Path.Combine(Path.GetDirectoryName(src.FullName), newName);

            src.MoveTo(newFullName);

            return src;
        }

        public static FileInfo RenameWithoutExtension(this FileInfo src, string newName)
        {
            // Keeps the current extension: "a.txt" renamed with "b" becomes "b.txt".
            var extensionName = newName + src.Extension;

            src.Rename(extensionName);

            return src;
        }

        public static FileInfo ChangeExtension(this FileInfo src, string newExtension)
        {
            var changingName = Path.GetFileNameWithoutExtension(src.FullName) + newExtension.EnsureStartsWith(".");

            src.Rename(changingName);

            return src;
        }
    }
}
