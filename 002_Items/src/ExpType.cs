/// <summary>
/// Names four experience kinds: Green, Blue, Red and Gold.
/// </summary>
public enum ExpType
{
    Green,
    Blue,
    Red,
    Gold
}
