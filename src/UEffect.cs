using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outer
{
    /// <summary>
    /// Material base: holds a loaded Effect and the World, View and Projection it is drawn with.
    /// </summary>
    public abstract class UEffect
    {
        private Effect effect;
        private Matrix world;
        private Matrix view;
        private Matrix projection;

        public Effect Effect
        {
            get { return effect; }
            set { effect = value; }
        }
        public Matrix World
        {
            get { return world; }
            set { world = value; }
        }
        public Matrix View
        {
            get { return view; }
            set { view = value; }
        }
        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; }
        }

        /// <summary>
        /// Pushes the matrices into the effect; subclasses call this first, then push their own
        /// parameters.
        /// </summary>
        public virtual void PrepareRender()
        {
            effect.Parameters["World"].SetValue(world);
            effect.Parameters["View"].SetValue(view);
            effect.Parameters["Projection"].SetValue(projection);
        }

        /// <summary>
        /// Prepares the parameters and returns the effect to draw with.
        /// </summary>
        public Effect GetRenderEffect()
        {
            PrepareRender();
            return effect;
        }
    }
}
