/// <summary>
/// Background music played by MusicManager.PlayBGM.
/// </summary>
public enum BGMName
{
    Stage1
}
