/*
 * Cache file access: async reads and writes of bytes, existence checks and enumeration. Delete
 * takes a file path, while the write and the existence check take a file name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface IFileSystemService
	{
		Task<byte[]> ReadAllBytesFromCache(string path);

		Task WriteAllBytesToCache(string fileName, byte[] bytes);

        bool CachedFileExists(string fileName);

        IEnumerable<string> EnumerateCacheFiles();

        void Delete(string filePath);
	}
}
