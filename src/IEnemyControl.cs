/*
 * Maps the time since spawn and the start position to an absolute enemy position.
 */
using Microsoft.Xna.Framework;
namespace Outer
{
    public interface IEnemyControl
    {
        Vector3 calcPosition(float livedTime, Vector3 startPos);
    }
}
