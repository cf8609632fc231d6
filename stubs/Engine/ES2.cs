// Stand-in for Easy Save 2 (ES2): saves and loads text at the given path, making folders as needed.
using System.IO;

public static class ES2
{
    public static void Save<T>(T data, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, data.ToString());
    }

    public static T Load<T>(string path)
    {
        return (T)(object)File.ReadAllText(path);
    }

    public static bool Exists(string path)
    {
        return File.Exists(path);
    }
}
