using UnityEngine.EventSystems;

/// <summary>
/// Messages sent to the player through ExecuteEvents.
/// </summary>
public interface IPlayerMessageTarget : IEventSystemHandler
{
    void YouAreDead(string reason);

    void EndLevel(int sceneToLoad);
}
