/// <summary>
/// Marks the scripts that make up the player.
/// </summary>
public interface IPartOfPlayer
{
}
