// Stand-in for the Native Share plugin: no OS share sheet; what would be shared goes to the log.
using System.Collections.Generic;

public class NativeShare
{
    private readonly List<string> _files = new List<string>();
    private string _title = string.Empty;

    public NativeShare SetTitle(string title)
    {
        _title = title ?? string.Empty;
        return this;
    }

    public NativeShare AddFile(string filePath, string mime = null)
    {
        if (!string.IsNullOrEmpty(filePath))
            _files.Add(string.IsNullOrEmpty(mime) ? filePath : $"{filePath} ({mime})");
        return this;
    }

    public void Share() =>
        UnityEngine.Debug.Log($"[NativeShare] share \"{_title}\" files: {string.Join(", ", _files)}");
}
