/*
 * Draws an XNA Model as a node of the scene tree, setting each mesh's BasicEffect matrices from
 * the model's bones, this node's transform and the camera.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Outer
{
    public class FBXObject : UMesh
    {
        Model model;

        public FBXObject(Model model)
        {
            this.model = model;
        }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            // When the base Draw reports false, nothing is drawn and false is returned.
            if (!base.Draw(gameTime, device, world, camera))
                return false;

            Matrix worldMatrix = updateMatrix();
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // The matrices apply left to right: first the mesh's bone transform, then this
                    // node's own matrix, then the parent world passed in.
                    effect.World = transforms[mesh.ParentBone.Index] * worldMatrix * world;
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;

                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                }
                mesh.Draw();
            }

            return true;
        }
    }
}
