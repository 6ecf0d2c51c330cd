/*
 * A scene node with no drawing of its own that defers to UObject's Draw, used as a parent to
 * group, move and rotate child objects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Outer
{
    public class EmptyObject : UObject
    {
        public EmptyObject()
            : base()
        { }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            return base.Draw(gameTime, device, world, camera);
        }
    }
}
