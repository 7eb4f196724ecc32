/// <summary>
/// A state of the cone enemy (EnemyCone): idle or rotation.
/// </summary>
public interface ConeAbstractStateCone
{
    void updateState();

    void toIdleState();

    void toRotationState();
}
