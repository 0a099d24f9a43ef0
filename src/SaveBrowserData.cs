/// <summary>
/// Fields read from browser.json; an absent bdQuake stays false.
/// </summary>
[System.Serializable]
public class SaveBrowserData
{
    public bool bdQuake;
}
