/// <summary>
/// Who fired an arrow: the player or an enemy.
/// </summary>
public enum OwnArrow
{
    Player,
    Enemy
}
