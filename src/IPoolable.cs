/// <summary>
/// Contract for objects that react to a Spawn call carrying one boolean flag.
/// </summary>
public interface IPoolable
{
    void Spawn(bool condition_spawned);
}
