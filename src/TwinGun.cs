/*
 * A weapon that fires two bullets from one sample plane, 8 units either side of the origin along
 * Z. Shots are held to a 0.2 s gap and draw on an energy meter that refills over one second.
 * Update must run every frame to advance both the gap timer and the energy.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Outer
{
    public class TwinGun : IWeapon
    {
        /// <summary>
        /// This is both the full energy value and the refill time, since energy gains elapsed
        /// seconds divided by 1.0 and so goes from empty to full in one second.
        /// </summary>
        private const float MAX_ENERGY_TIME = 1.0f;
        private const float SPACING_TIME = 0.2f;

        private PlanarObject bulletSample;

        private float currEnergy;
        private float spacingPos;

        /// <summary>
        /// Set when a shot leaves energy at or below zero; while it is set, Shoot gives no bullets.
        /// </summary>
        private bool isOverload;
        

       

        public TwinGun(ContentManager content)
        {
            bulletSample = new PlanarObject(content.Load<Texture2D>("fireball4"), new PlaneEffect(content));
        }
        public void Update(GameTime gameTime)
        {
            spacingPos += (float)gameTime.ElapsedGameTime.TotalSeconds;
            currEnergy += (float)gameTime.ElapsedGameTime.TotalSeconds / MAX_ENERGY_TIME;

            // Once energy climbs back to a quarter, it jumps straight to full; for example a shot
            // at energy 0.2 leaves −0.3, which takes 0.55 s to reach 0.25 and then becomes 1.0.
            if (isOverload && currEnergy >= MAX_ENERGY_TIME / 4)
            {
                isOverload = false;
                currEnergy = MAX_ENERGY_TIME;
            }

            if (currEnergy >= MAX_ENERGY_TIME)
            {
                currEnergy = MAX_ENERGY_TIME;
            }
        }

        public List<BulletEntity> Shoot(Vector3 origin)
        {
            List<BulletEntity> bullets = new List<BulletEntity>();

            // The gap timer is reset even when firing is blocked by overload, so any call after
            // the gap restarts it; a blocked call returns an empty list.
            if (spacingPos >= SPACING_TIME)
            {
                if (!isOverload)
                {

                    BulletEntity left = new BulletEntity(bulletSample, origin - Vector3.UnitZ * 8);
                    BulletEntity right = new BulletEntity(bulletSample, origin + Vector3.UnitZ * 8);
                    bullets.Add(left);
                    bullets.Add(right);
                    // Each pair costs half the energy, so full energy allows two pairs: 1 → 0.5 →
                    // 0, and the second pair sets overload.
                    currEnergy -= MAX_ENERGY_TIME / 2;

                    if (currEnergy <= 0)
                    {
                        isOverload = true;
                    }
                }
                spacingPos = 0.0f;
                

            }   
            return bullets;
        }

    }
}
