/*
 * Moves an enemy toward negative X at 200 units per second while Z swings ±128 around the start on
 * a 5-second cosine, so the enemy begins at the +128 extreme.
 */
using System;
using Microsoft.Xna.Framework;

namespace Outer
{
    public class EnemyMovingCos : IEnemyControl
    {
        public const float CYCLE = 5f;  

        public const float velocity = 200;
        public const float a = 128;
        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            return new Vector3()
            {
                X = (startPos.X - livedTime* velocity),
                Y = startPos.Y,
                Z = (float)(startPos.Z + a *Math.Cos(livedTime / CYCLE * 2 * Math.PI))
            };
        }
    }
}
