/*
 * Reads, writes, lists and deletes files in the MAUI app cache folder, joining each given file
 * name onto FileSystem.CacheDirectory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Fabric.Services
{
    public class FileSystemService : IFileSystemService
    {
        public bool CachedFileExists(string fileName)
        {
            return System.IO.File.Exists(Path.Combine(Microsoft.Maui.Storage.FileSystem.CacheDirectory, fileName));
        }

        /// <summary>
        /// Lists top-level files only, lazily and as full paths; subfolders are not searched.
        /// </summary>
        public IEnumerable<string> EnumerateCacheFiles()
        {
            return Directory.EnumerateFiles(Microsoft.Maui.Storage.FileSystem.CacheDirectory);
        }

        /// <summary>
        /// Takes a full path rather than a cache-relative name, so entries from EnumerateCacheFiles
        /// can be passed straight in.
        /// </summary>
        public void Delete(string filePath)
        {
            System.IO.File.Delete(filePath);
        }

        public async Task<byte[]> ReadAllBytesFromCache(string fileName)
        {
            return await System.IO.File.ReadAllBytesAsync(Path.Combine(Microsoft.Maui.Storage.FileSystem.CacheDirectory, fileName));
        }

        /// <summary>
        /// Creates the file, or replaces the whole content of an existing one.
        /// </summary>
        public async Task WriteAllBytesToCache(string fileName, byte[] bytes)
        {
            await System.IO.File.WriteAllBytesAsync(Path.Combine(Microsoft.Maui.Storage.FileSystem.CacheDirectory, fileName), bytes);
        }
    }
}
