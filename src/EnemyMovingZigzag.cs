/*
 * Moves an enemy left at velocity units per second while it swings back and forth in X and Z with
 * period CYCLE.
 */
using System;
using Microsoft.Xna.Framework;

namespace Outer
{
    class EnemyMovingZigzag : IEnemyControl
    {
        public const float CYCLE = 5.0f;
        public const float velocity = 200f;

        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            Vector3 pos = new Vector3();
            float x = (float)Math.Cos(livedTime / CYCLE * MathHelper.TwoPi);
            // At 0 s, x is 1, so X is startPos.X + 400 and Z is startPos.Z + 200.
            pos.X = startPos.X - livedTime * velocity + (x + 1.0f) * velocity;
            pos.Y = startPos.Y;
            pos.Z = startPos.Z + x * velocity;
            return pos;
        }
    }
}
