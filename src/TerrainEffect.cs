namespace Outer
{
    /// <summary>
    /// Material a TerrainObject draws through.
    /// </summary>
    public abstract class TerrainEffect : UEffect
    {
    }
}
