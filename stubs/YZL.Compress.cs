// A small working replacement for YZL.Compress's unpacker. Its .upk: an Int32 count, then per file
// a string path, an Int64 length and the bytes.
using System.IO;
using System.Threading.Tasks;

namespace YZL.Compress.Info {
    public delegate void ProgressDelegate(long all, long now);
}

namespace YZL.Compress.UPK {
    using YZL.Compress.Info;
    public static class UPKFolder {
        public static Task UnPackFolderAsync(string packPath, string outFolder, ProgressDelegate progress) => Task.Run(() => {
            using var reader = new BinaryReader(File.OpenRead(packPath));
            var folder = Path.GetFullPath(outFolder);
            for (int count = reader.ReadInt32(); count > 0; count--) {
                var path = Path.GetFullPath(Path.Combine(folder, reader.ReadString()));
                if (!path.StartsWith(folder)) throw new InvalidDataException(path);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, reader.ReadBytes((int)reader.ReadInt64()));
                progress(reader.BaseStream.Length, reader.BaseStream.Position);
            }
        });
    }
}
