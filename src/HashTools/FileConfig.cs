#region Using Directives

using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

#endregion

namespace HashTools
{
    [DataContract]
    internal sealed class FileConfig
    {
        public FileConfig() {}

        [DataMember]
        public uint Hash { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public long Length { get; set; }

        /// <summary>
        ///     Computes the file hash.
        /// </summary>
        internal static uint GetFileHash(string filename)
        {
            using var input_stream = File.OpenRead(filename);
            return fs.bjc(input_stream, 4096, 0);
        }

        /// <summary>
        ///     Verifies a file against the hash of this FileConfig.
        /// </summary>
        internal bool VerifyFileConfig(string filename)
        {
            using var input_stream = File.OpenRead(filename);

            // Uses the same block size and seed as GetFileHash, so a stored hash only matches when
            // both stay in step.
            return Hash == fs.bjc(input_stream, 4096, 0);
        }

        /// <summary>
        ///     Makes a new FileConfig from a file
        /// </summary>
        /// <param name="file"> The full path to a file </param>
        /// <param name="includestrippedpath"> The truncated part of file path </param>
        internal static FileConfig MakeFileConfig(string file, string includestrippedpath)
        {
            // Assumes file begins with includestrippedpath; a shorter path makes Substring throw,
            // and any other path loses its first characters.
            var createpath = file.Substring(includestrippedpath.Length);

            var hash = GetFileHash(file);
            // Length is read separately from hashing, so a file changing in between can give a
            // mismatched pair.
            var filesize = new FileInfo(file).Length;

            return new FileConfig {Path = createpath, Hash = hash, Length = filesize};
        }

        /// <summary>
        ///     Writes the file config list for all files in a folder.
        /// </summary>
        internal static void CreateFileConfig(string output_file, string folderToScan)
        {
            var files = Directory.GetFiles(folderToScan, "*.*", SearchOption.AllDirectories);
            // Takes the parent of folderToScan, so stored paths keep the scanned folder's own
            // name. For example, "C:\data\course" trims "C:\data" and stores "\course\a.mp4". With
            // a trailing separator the folder itself is trimmed instead.
            var path = System.IO.Path.GetDirectoryName(folderToScan);

            WriteFileConfig(output_file, path, files);
        }

        #region Private Methods

        private static void WriteFileConfig(string path, string pathToTrim, IEnumerable<string> files)
        {
            var fileListJson = new List<FileConfig>();

            foreach (var file in files)
            {
                // Files that vanish between listing and hashing are skipped rather than failing
                // the whole list.
                if (!File.Exists(file))
                {
                    continue;
                }

                var fileConfig = MakeFileConfig(file, pathToTrim);
                fileListJson.Add(fileConfig);
            }

            // An empty folder still writes a file holding an empty list.
            var sjsonFile = fileListJson.ToJson();
            File.WriteAllText(path, sjsonFile);
        }
        #endregion
    }
}
