/*
 * Pairs an enemy instance with the position it should start from.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Outer
{
    public struct EnemyStruct
    {
        public EnemyEntity enemy;
        public Vector3 startPos;
    };
}
