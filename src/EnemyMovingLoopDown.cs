/*
 * Moves an enemy left at velocity units per second while it circles with radius a in the X-Z
 * plane, one turn every CYCLE seconds.
 */
using System;
using Microsoft.Xna.Framework;

namespace Outer
{
    class EnemyMovingLoopDown : IEnemyControl
    {
        public const float CYCLE = 5.0f;
        public const float velocity = 200f;
        public const float a = 400f;

        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            Vector3 pos = new Vector3();
            pos.X = startPos.X - livedTime * velocity + (float)(a * Math.Sin(livedTime / CYCLE * MathHelper.TwoPi));
            pos.Y = startPos.Y;
            // At livedTime 0, Z is startPos.Z + 400 and X is startPos.X.
            pos.Z = startPos.Z + (float)(a * Math.Cos(livedTime / CYCLE * MathHelper.TwoPi));
            return pos;
        }
    }
}
