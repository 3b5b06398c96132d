// Stand-in for the cloud storage service (namespace TordeRel.CloudStorage) that the game keeps its
// profile in: a local replacement that keeps each file in the folder "Cloud" under the persistent
// data path. Both classes are services of scene 0.
using System;
using System.IO;
using UnityEngine;

namespace TordeRel.CloudStorage
{
    public class CloudStorage : MonoBehaviour
    {
        public bool FileExists(string path) { return File.Exists(FilePath(path)); }

        public byte[] ReadAllBytes(string path) { return File.ReadAllBytes(FilePath(path)); }

        public void WriteAllBytes(string path, byte[] bytes)
        {
            var file = FilePath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }

        /// <summary>
        /// The file for a path key: its part below the persistent data path (the whole path for
        /// others), as one file name in the folder Cloud.
        /// </summary>
        static string FilePath(string path)
        {
            var root = Application.persistentDataPath;
            var key = Path.GetFullPath(path);
            if (key.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal)) key = key.Substring(root.Length + 1);
            foreach (var c in Path.GetInvalidFileNameChars()) key = key.Replace(c, '_');
            return Path.Combine(root, "Cloud", key);
        }
    }

    /// <summary>
    /// Tells when the profile of a newly signed-in cloud player begins to initialize. The local
    /// folder has one player and no sign-in, so the event is never raised.
    /// </summary>
    public class CloudStorageInstantiator : MonoBehaviour
    {
        public event Action PlayerProfileInitializationBegan;
    }
}
