/*
 * Manages a fixed pool of particles that are all created up front and queued as free. Emit takes
 * free particles and launches them from a point. Update returns each particle to the queue in the
 * frame it dies. Emitting allocates nothing, and an empty queue simply yields fewer particles than
 * requested.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Outer
{
    public class ParticleEngine : GameObject.GameObject
    {
        Texture2D texture;
        Queue<Particle> freeParticles;
        readonly Random random = new Random();
        Particle[] particles;

        public ParticleEngine(ContentManager content, Texture2D texture, int maxParticles)
        {
            this.texture = texture;
            particles = new Particle[maxParticles];
            freeParticles = new Queue<Particle>(maxParticles);
            for (int i = 0; i< particles.Length; i++)
            {
                particles[i] = new Particle(content, texture);
                freeParticles.Enqueue(particles[i]);
            }
        }

        public void Emit(GameTime gameTime, Vector3 emitPos, double lifespan, int emitAmount, float particleSpeed)
        {
            int i = 0;
            while (i < emitAmount && freeParticles.Count > 0)
            {
                // Picks a random, mostly horizontal direction, since Y spans only -5..4 while X
                // and Z span -50..49, then scales it to a random speed below particleSpeed.
                Vector3 velocity = new Vector3(random.Next(100) - 50, random.Next(10)-5, random.Next(100) - 50);
                velocity.Normalize();
                velocity *= (float)(particleSpeed * random.NextDouble());

                Particle p = freeParticles.Dequeue();
                p.Init(emitPos, velocity, lifespan);
                this.addChild(p);
                i++;
            }
        }

        public void Update(GameTime gameTime)
        {
            foreach (Particle p in particles)
            {
                if (p.isAlive)
                {
                    p.Update(gameTime);

                    // Checked again after Update so a particle is queued only once, in the frame
                    // its lifespan ends.
                    if (!p.isAlive)
                        freeParticles.Enqueue(p);
                }
            }
        }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            return base.Draw(gameTime, device, world, camera);
        }
    }
}
