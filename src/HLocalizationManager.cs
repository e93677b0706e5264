/// <summary>
/// Texts by string key from the same table as LocalizationManager, with args filled in as
/// string.Format does.
/// </summary>
public class HLocalizationManager
{
    public static string Localize(string key, params object[] args)
    {
        return string.Format(Singleton<LocalizationManager>.Instance.LocalizationText(key), args);
    }
}
