/// <summary>
/// Button activation styles; None comes first, so it is the default value.
/// </summary>
public enum ButtonActivedType
{
    None,
    ChangeScale,
    ChangeColor,
    ChangeTexture,
    Animated,
    Extend
}
