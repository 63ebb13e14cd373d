// Stands in for Firebase Storage (Firebase.Storage): objects are files in a firebase-storage folder in the server's folder (GameServer.CloudFolder).
using System;
using System.IO;

namespace Firebase.Storage
{
    public class FirebaseStorage
    {
        public static FirebaseStorage DefaultInstance { get; } = new FirebaseStorage();

        /// <summary>gs://bucket/a/b.png (or an http(s) URL) names the object a/b.png.</summary>
        public StorageReference GetReferenceFromUrl(string fullUrl)
        {
            string path = fullUrl.Trim();
            int scheme = path.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                path = path.Substring(scheme + 3);
                path = path.IndexOf('/') >= 0 ? path.Substring(path.IndexOf('/') + 1) : string.Empty;
            }
            return new StorageReference(path);
        }
    }

    public class StorageReference
    {
        internal StorageReference(string path)
        {
            Path = path;
        }

        internal string Path { get; }

        string LocalFile
        {
            get { return System.IO.Path.Combine(GameServer.GameServer.CloudFolder, "firebase-storage", Path); }
        }

        /// <summary>Copies the object to destinationFilePath; faults when no such object is stored.</summary>
        public FrameTask GetFileAsync(string destinationFilePath)
        {
            string file = LocalFile;
            return new FrameTask(() => File.Copy(Found(file), destinationFilePath, true));
        }

        /// <summary>Stores a copy of the file at filePath as this object; faults when there is no such file.</summary>
        public FrameTask<StorageMetadata> PutFileAsync(string filePath)
        {
            string file = LocalFile;
            return new FrameTask<StorageMetadata>(() =>
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                File.Copy(filePath, file, true);
                return new StorageMetadata(new Uri(file));
            });
        }

        static string Found(string file)
        {
            if (!File.Exists(file))
            {
                throw new StorageException("Object does not exist at location: " + file);
            }
            return file;
        }
    }

    public class StorageMetadata
    {
        internal StorageMetadata(Uri downloadUrl)
        {
            DownloadUrl = downloadUrl;
        }

        /// <summary>A file:// URI of the stored file.</summary>
        public Uri DownloadUrl { get; }
    }

    public class StorageException : Exception
    {
        public StorageException(string message) : base(message)
        {
        }
    }
}
