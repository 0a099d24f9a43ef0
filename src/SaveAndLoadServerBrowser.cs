using System.IO;
using UnityEngine;

public class SaveAndLoadServerBrowser
{
    // The saved server-browser settings, or the defaults when nothing is saved
    public static SaveBrowserData LoadBrowser()
    {
        string path = Path.Combine(Application.persistentDataPath, "browser.json");
        if (File.Exists(path))
        {
            return JsonUtility.FromJson<SaveBrowserData>(File.ReadAllText(path));
        }
        return new SaveBrowserData();
    }
}
