/// <summary>
/// Player cars; MAX_COUNT equals ten, the number of cars listed before it.
/// </summary>
public enum PLAYER_CAR
{
    BUJIADI,
    TRUCK,
    BMW,
    CHEVROLET,
    PIKA,
    R8,
    MUSTANG,
    HUMMER,
    MCLAREN,
    FERRARI,
    MAX_COUNT
}
