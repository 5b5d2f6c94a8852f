/// <summary>
/// Adds no members of its own to BetterMonoBehaviour.
/// </summary>
public class MarkedUpMonoBehaviour : BetterMonoBehaviour
{
}
