namespace LitePrint
{
    /// <summary>
    /// Resource files (Res/...) are found under the resource directory
    /// </summary>
    public static class ResourceFileExt
    {
        private static string _resourceDirectory = AppContext.BaseDirectory;

        public static void SetResourceDirectory(string directory)
        {
            _resourceDirectory = directory;
        }

        public static string GetResourceFilePath(this string file)
        {
            return Path.GetFullPath(Path.Combine(_resourceDirectory, file));
        }

        public static FileInfo GetResourceFileInfo(this string file)
        {
            return new FileInfo(file.GetResourceFilePath());
        }
    }
}
