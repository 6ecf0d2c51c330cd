/*
 * Moves an enemy toward negative X at 200 units per second while Z follows a 5-second sine of
 * amplitude 128, starting exactly at the start position and rising first.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Outer
{
    public class EnemyMovingSin : IEnemyControl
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
                Z = (float)(startPos.Z + a *Math.Sin(livedTime / CYCLE * 2 * Math.PI))
            };
        }
    }
}
