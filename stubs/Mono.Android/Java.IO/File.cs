// Stand-in for the Android platform (Mono.Android): java.io.File on the host's file system, and java.io exceptions.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public File(File dir, string name) : this(Path.Combine(dir.path, name))
        {
        }

        /// <summary>
        /// GetFullPath also removes . and .. parts, which Java's getAbsolutePath keeps.
        /// </summary>
        public string AbsolutePath => Path.GetFullPath(path);

        public string Name => Path.GetFileName(path);

        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            // Denied access throws here, since it is not an IOException; Java returns false.
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }

        public bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(path))
                    System.IO.File.Delete(path);
                else if (Directory.Exists(path))
                    Directory.Delete(path);
                else
                    return false;
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }

        public override string ToString() => path;
    }

    public class UnsupportedEncodingException : Java.Lang.Exception
    {
        public UnsupportedEncodingException(string message) : base(message) { }
    }
}
