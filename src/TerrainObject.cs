/*
 * Builds a terrain mesh from a heightmap texture. LoadHeightData turns each pixel's red value into
 * a height between minHeight and maxHeight. SetUpVertices lays one vertex per pixel on an integer
 * XZ grid, and SetUpIndices splits each grid cell into two triangles while writing vertex normals.
 * The constructor must call them in that order, since vertices need heightData and normals are
 * written into vertices. Draw sends the indexed triangle list through TerrainEffect, which the
 * constructor leaves unset and which must be assigned before drawing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace Outer
{
    public class TerrainObject : UMesh
    {
        /// <summary>
        /// Grid size in vertices, equal to the heightmap's pixel width and height.
        /// </summary>
        int width, length;
        int minHeight, maxHeight;
        TerrainEffect terrainEffect;
        float[, ] heightData;
        VertexPositionNormalTexture[] vertices;
        int[] indices;
        public int Width { get { return width; } }
        public int Length { get { return length; } }
        public TerrainEffect TerrainEffect
        {
            get { return terrainEffect; }
            set { terrainEffect = value; }
        }

        public int MinHeight { get { return minHeight; } }

        public int MaxHeight { get { return maxHeight; } }
        public float RealWidth { get { return width * Scale.X; } }
        public float RealLength { get { return length * Scale.Z; } }
        public TerrainObject(Texture2D texture, 
            int minHeight, int maxHeight)
        {
            this.minHeight = minHeight;
            this.maxHeight = maxHeight;
            LoadHeightData(texture);
            SetUpVertices();
            SetUpIndices();
        }
        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            if (!base.Draw(gameTime, device, world, camera))
            {
                return false;
            }
            // Called before transformMatrix is read below as the local transform.
            updateMatrix();
            terrainEffect.View = camera.View;
            terrainEffect.Projection = camera.Projection;
            terrainEffect.World = transformMatrix * world;
            Effect effect = terrainEffect.GetRenderEffect();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
            }
            // Two triangles per cell: indices.Length / 3 = (width - 1) × (length - 1) × 2.
            device.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList, vertices, 0, vertices.Length,
                indices, 0, indices.Length / 3,
                VertexPositionNormalTexture.VertexDeclaration);
            return true;
        }

        //生成地形頂點
        private void SetUpVertices()
        {
            vertices = new VertexPositionNormalTexture[width * length];

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < length; y++)
                {
                    // The row-major index x + y × width matches the pixel order of the heightmap
                    // data.
                    vertices[x + y * width].Position = new Vector3(x, heightData[x, y], y);
                    // UVs run from 0 to (width - 1) / width; a 4-wide map gives 0, 0.25, 0.5 and
                    // 0.75.
                    vertices[x + y * width].TextureCoordinate = 
                        new Vector2((float)x / width, (float)y / length);
                 }
            }
        }

        //生成頂點的索引（用來assemble成三角形）
        private void SetUpIndices()
        {
            //創建一個索引數組
            indices = new int[(width - 1) *
                                (length - 1) * 6];
            // A map under 2 pixels in either direction gives an empty index array.
            int counter = 0;

            for (int y = 0; y < length - 1; y++)
            {
                for (int x = 0; x < width - 1; x++)
                {
                    int lowerLeft = x + y * width;
                    int lowerRight = (x + 1) + y * width;
                    int topLeft = x + (y + 1) * width;
                    int topRight = (x + 1) + (y + 1) * width;

                    // The triangles are (topLeft, lowerRight, lowerLeft) and (topLeft, topRight,
                    // lowerRight).
                    indices[counter++] = topLeft;
                    indices[counter++] = lowerRight;
                    indices[counter++] = lowerLeft;

                    indices[counter++] = topLeft;
                    indices[counter++] = topRight;
                    indices[counter++] = lowerRight;
                    // Calculate the normal
                    vertices[topLeft].Normal = caculateNormal(
                        vertices[topLeft].Position,
                        vertices[lowerRight].Position,
                        vertices[lowerLeft].Position);
                    // Each corner's normal is the cross product toward two neighbours in the cell,
                    // so flat ground gives (0, 1, 0) at all four; a shared vertex keeps whatever
                    // the last cell touching it wrote, with no averaging.
                    vertices[topRight].Normal = caculateNormal(
                        vertices[topRight].Position,
                        vertices[lowerRight].Position,
                        vertices[topLeft].Position);
                    vertices[lowerLeft].Normal = caculateNormal(
                        vertices[lowerLeft].Position,
                        vertices[topLeft].Position,
                        vertices[lowerRight].Position);
                    vertices[lowerRight].Normal = caculateNormal(
                        vertices[lowerRight].Position,
                        vertices[topLeft].Position,
                        vertices[topRight].Position);
                    // In the first column of cells, the left vertices' normals are forced straight
                    // up.
                    if (x == 0)
                    {
                        vertices[topLeft].Normal = Vector3.UnitY;
                        vertices[lowerLeft].Normal = Vector3.UnitY;
                    }
                    if (x == width - 1)
                    {
                        vertices[topRight].Normal = Vector3.UnitY;
                        vertices[lowerRight].Normal = Vector3.UnitY;
                    }
                    if (y == 0)
                    {
                        vertices[topLeft].Normal = Vector3.UnitY;
                        vertices[topRight].Normal = Vector3.UnitY;
                    }
                    if (y == length - 1)
                    {
                        vertices[lowerLeft].Normal = Vector3.UnitY;
                        vertices[lowerRight].Normal = Vector3.UnitY;
                    }
                }
            }
        }

        // 读取地形高度图（图片像素--->高度）
        private void LoadHeightData(Texture2D heightMap)
        {
            width = heightMap.Width;
            length = heightMap.Height;
            Color[] heightMapColors = new Color[width * length];
            heightMap.GetData(heightMapColors);
            heightData = new float[width, length];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < length; y++)
                {
                    // Red 0 maps to minHeight and red 255 to maxHeight: with 0 and 100, red 128
                    // gives about 50.2.
                    heightData[x, y] = minHeight + (heightMapColors[
                        x + y * width].R / 255.0f) * (maxHeight - minHeight);
                }
            }
        }
        //计算三角形法线向量
        private Vector3 caculateNormal(
            Vector3 root,
            Vector3 point1, Vector3 point2)
        {
            // The cross product of (point1 - root) and (point2 - root), so swapping the two points
            // flips the normal.
            Vector3 vecXY = point1 - root;
            Vector3 vecXZ = point2 - root;
            Vector3 result = Vector3.Cross(vecXY, vecXZ);
            result.Normalize(); //让三角形法线向量为单位向量
            return result;
        }
    }
}
