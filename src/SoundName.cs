/// <summary>
/// One-shot sounds played by MusicManager.PlaySound.
/// </summary>
public enum SoundName
{
    Buttons,
    Confetti,
    NewCat,
    NewStand,
    OpenBox,
    ShopButtons,
    SpinStart,
    SpinStop,
    TapBox
}
