/*
 * Draws a textured flat rectangle. The constructor builds a unit square in the XZ plane and scales
 * it to the texture's pixel size. Draw hands world, view, projection and texture to a PlaneEffect
 * before sending the two triangles. The copy constructor shares vertex data, texture and effect
 * with its source, so many planes can come from one loaded sample.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace Outer
{
    public class PlanarObject : UMesh
    {
        //Vertices of planar object.
        VertexPositionTexture[] vertices;
        //Sequences to consist triangles.
        int[] indices;
        //Plane effect
        PlaneEffect planeEffect;
        //Image in this planer. Only use one image in this class.
        Texture2D texture;
        //Plane Size
        int width;
        int length;

        public PlaneEffect PlaneEffect
        {
            get { return planeEffect; }
            set { planeEffect = value; }
        }
        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public int Width { get { return width; } }
        public int Length { get { return length; } }

        /// <summary>
        /// Scale.X and Scale.Z times the texel counts.
        /// </summary>
        public float RealWidth { get { return width * Scale.X; } }
        public float RealLength { get { return length * Scale.Z; } }
        public PlanarObject(Texture2D texture, PlaneEffect effect)
        {
            this.texture = texture;

            VertexPositionTexture topLeft = new VertexPositionTexture();
            // Corners span 0 to 1 on X and Z with Y at 0, and the UVs match, so the texture maps
            // once across the square.
            topLeft.Position = new Vector3(0, 0, 0);
            topLeft.TextureCoordinate = new Vector2(0, 0);

            VertexPositionTexture topRight = new VertexPositionTexture();
            topRight.Position = new Vector3(1, 0, 0);
            topRight.TextureCoordinate = new Vector2(1, 0);

            VertexPositionTexture lowRight = new VertexPositionTexture();
            lowRight.Position = new Vector3(1, 0, 1);
            lowRight.TextureCoordinate = new Vector2(1, 1);

            VertexPositionTexture lowLeft = new VertexPositionTexture();
            lowLeft.Position = new Vector3(0, 0, 1);
            lowLeft.TextureCoordinate = new Vector2(0, 1);
            // Six vertices list the two triangles directly, repeating the top-right and low-left
            // corners.
            this.vertices = new VertexPositionTexture[6];
            this.vertices[0] = topLeft;
            this.vertices[1] = topRight;
            this.vertices[2] = lowLeft;
            this.vertices[3] = topRight;
            this.vertices[4] = lowRight;
            this.vertices[5] = lowLeft;
            this.indices = new int[6];
            this.indices[0] = 0;
            this.indices[1] = 1;
            this.indices[2] = 2;
            this.indices[3] = 0;
            this.indices[4] = 2;
            this.indices[5] = 3;
            this.width = texture.Width;
            this.length = texture.Height;
            // One world unit per texel: a 64 × 32 texture gives Scale (64, 1, 32).
            this.Scale = new Vector3(width, 1, length);
            this.planeEffect = effect;
        }
        public PlanarObject(PlanarObject planar)
            : base(planar)
        {
            // Arrays and effect are shared by reference, so changing effect settings through one
            // copy changes them for every copy.
            this.vertices = planar.vertices;
            this.indices = planar.indices;
            this.texture = planar.texture;
            this.width = planar.width;
            this.length = planar.length;
            this.planeEffect = planar.planeEffect;
        }
        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            // When the base Draw returns false, nothing is drawn and false is passed up.
            if (!base.Draw(gameTime, device, world, camera))
            {
                return false;
            }
            // Local transform first, then the parent's world matrix.
            planeEffect.World = updateMatrix() * world;
            planeEffect.View = camera.View;
            planeEffect.Projection = camera.Projection;
            planeEffect.Texture = texture;
            Effect effect = planeEffect.GetRenderEffect();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            // Six vertices give 6 / 3 = 2 triangles.
            device.DrawUserPrimitives<VertexPositionTexture>(
                PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3,
                VertexPositionTexture.VertexDeclaration);
            return true;
        }
        public BoundingBox BoundingBox
        {
            get
            {
                // An axis-aligned box spanning Scale.X by Scale.Z from position, with a fixed
                // height of 1 and no rotation applied; a 64 × 32 plane at (10, 0, 0) gives (10, 0,
                // 0) to (74, 1, 32).
                return new BoundingBox(position,
                    position + new Vector3(this.Scale.X, 1, this.Scale.Z));
            }
        }
    }
}
