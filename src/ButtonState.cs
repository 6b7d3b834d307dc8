/// <summary>
/// Three button states; Normal is zero and therefore the default value.
/// </summary>
public enum ButtonState
{
    Normal,
    Disable,
    Actived
}
