/*
 * Gives the player a rate-limited weapon with an energy reserve. Update advances a shot timer and
 * refills energy. Shoot spends energy and returns at most one new bullet, and it locks the gun out
 * once energy runs out. IWeapon lets PlayerEntity call both methods without knowing the weapon
 * type.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
namespace Outer
{
    public interface IWeapon
    {
        List<BulletEntity> Shoot(Vector3 origin);
        void Update(GameTime gametime);
    }


    public class BasicGun : IWeapon
    {
        const float MAX_ENERGY_TIME = 1f;
        const float SPACING_TIME = 0.1f;
        PlanarObject bulletSample;
        /// <summary>
        /// Energy measured so that 1 is a full charge; it starts at 0 and can drop below 0 after
        /// the last shot.
        /// </summary>
        float currEnergy;
        float spacingPos;
        bool isOverload;
        public BasicGun(ContentManager content)
        {
            bulletSample = new PlanarObject(content.Load<Texture2D>("fireball4"), new PlaneEffect(content));
        }
        public void Update(GameTime gameTime)
        {
            spacingPos += (float)gameTime.ElapsedGameTime.TotalSeconds;
            currEnergy += (float)gameTime.ElapsedGameTime.TotalSeconds / MAX_ENERGY_TIME;
            if(isOverload)
            {
                // Overload lifts once energy climbs back to 0.25, which takes a quarter second at
                // one unit per second; the gun then jumps straight to a full charge.
                if(currEnergy >= .25f)
                {
                    isOverload = false;
                    currEnergy = MAX_ENERGY_TIME;
                }
            }
            if (currEnergy >= MAX_ENERGY_TIME)
                currEnergy = MAX_ENERGY_TIME;
        }

        public List<BulletEntity> Shoot(Vector3 origin)
        {
            List<BulletEntity> result = new List<BulletEntity>();
            // Shots are at least 0.2 s apart, and the timer resets even when an overload blocks
            // the shot.
            if (spacingPos >= 0.2f)
            {
                if (!isOverload)
                {
                    BulletEntity bullet = new BulletEntity(bulletSample, origin);
                    result.Add(bullet);
                    currEnergy -= .5f;
                    if (currEnergy <= 0)
                        isOverload = true;
                }
                spacingPos = 0;
            }
            return result;
        }
    }

}
