/*
 * Moves an enemy around a 400-unit circle in X and Z every 5 seconds while drifting toward
 * negative X at 200 units per second; the circle's own speed (about 503 per second) exceeds the
 * drift, so the path loops back on itself.
 */
using System;
using Microsoft.Xna.Framework;

namespace Outer
{
    internal class EnemyMovingLoopUp : IEnemyControl
    {
        public const float CYCLE = 5f;

        public const float velocity = 200;
        public const float a = 400;

        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            return new Vector3()
            {
                X = (startPos.X - livedTime* velocity + a * (float)Math.Cos(livedTime / CYCLE * 2 * Math.PI)),
                Y = startPos.Y,
                Z = (startPos.Z + a * (float)Math.Sin(livedTime / CYCLE * 2 * Math.PI))
            };
        }
    }
}
