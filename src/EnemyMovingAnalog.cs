/*
 * Gives an enemy's position as a function of time alive alone: it moves straight along velocity1
 * for 4 seconds, then along velocity2 from where that leg ended.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Outer
{
    /// <summary>
    /// This enemy fly forwards first, and then curve to destination when time is up.
    /// </summary>
    public class EnemyMovingAnalog : IEnemyControl
    {
        public const float velocity = 200.0f;
        public const float distance = 2500.0f;
        public Vector3 velocity1;
        public Vector3 velocity2;
        public EnemyMovingAnalog()
        {
            // Both legs have speed 400; velocity1 is about (-388, 0, 97) and velocity2 about
            // (-388, 0, -97).
            velocity1 = Vector3.Normalize(new Vector3(-4, 0, 1)) * 2 * velocity;
            velocity2 = Vector3.Normalize(new Vector3(-4, 0, -1)) * 2 * velocity;
        }
        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            Vector3 resultPos = startPos;
            if (livedTime < 4.0f)
            {
                resultPos += livedTime * velocity1;
            }
            else
            {
                resultPos += 4.0f * velocity1 + (livedTime - 4.0f) * velocity2;
            }

            return resultPos;
        }
    }
}
