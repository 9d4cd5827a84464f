/// <summary>
/// Ship types, one for each of the five ship slots that PlayerData keeps.
/// </summary>
public class AnimatorController
{
    public enum TypeShip
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth
    }
}
