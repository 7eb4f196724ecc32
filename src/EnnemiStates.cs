/// <summary>
/// A state of an enemy (AbstractEnnemi): stay, patrol or chase.
/// </summary>
public interface EnnemiStates
{
    void UpdateState();

    void toPatrollState();

    void toStayPositionState();

    void toChasePlayerState();
}
