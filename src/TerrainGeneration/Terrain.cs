using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.Entities.Props;
using System;

namespace AotPC.TerrainGeneration
{
    public class Terrain
    {
        GraphicsDevice gd;
        Skydome sky;
        Effect shader;

        VertexPositionNormalTexture[] vertices;
        short[] indices;

        float[,] heights;
        Texture2D grassTexture, cliffTexture;
        RasterizerState wireframe = new RasterizerState() { CullMode = CullMode.None, FillMode = FillMode.WireFrame };

        /// <summary>
        /// Create a new heightmap
        /// </summary>
        public Terrain(Game game, GraphicsDevice gd, float[,] heights,Effect shader, Texture2D grassTexture, Texture2D cliffTexture)
        {
            sky = new Skydome();

            this.gd = gd;
            this.heights = heights;
            this.grassTexture = grassTexture;
            this.cliffTexture = cliffTexture;
            this.shader = shader;

            SetupVertices();
            SetupIndices();
            CalculateNormals();
        }

        /// <summary>
        /// Sets the model for the skydome
        /// </summary>
        public void MakeSkyDrawable(Model model,Texture2D texture)
        {
            sky.MakeDrawable(model, texture, shader);
        }

        /// <summary>
        /// Returns the normal vector for the x and y location in the vertices array.  Do not use this for actual altitude data, as the vertices are centered on 0,0
        /// </summary>
        public Vector3 getNormal(int x, int y)
        {
            // Indexes as x + y * MapSize, the layout of SetupVertices.
            return vertices[x + y * GameConstants.MapSize].Normal;
        }

        /// <summary>
        /// Returns the base altitude of the terrain at the given coords.  Only works for actual map coords, not vertices array
        /// </summary>
        /// <param name="x">X coord</param>
        /// <param name="y">Y coord</param>
        public float GetLogicAltitude(int x, int y)
        {
            // Out-of-range grid coordinates return -1 instead of throwing.
            if (x < 0 || y < 0 || x >= GameConstants.MapSize || y >= GameConstants.MapSize) return -1;
            return heights[x, y];
        }

        /// <summary>
        /// Gets the height of the terrain at the given coords
        /// </summary>
        /// <param name="x">X Coordinate</param>
        /// <param name="y">Y Coordinate</param>
        /// <returns>The height of the terrain</returns>
        public float GetAltitude(float x, float y)
        {
            // Converts world coordinates to grid coordinates. World z points the opposite way to
            // grid y, and the map is centred on the origin. With MapSize 100, world (0, 0) maps to
            // grid (50, 50).
            x += GameConstants.MapSize / 2f;
            y = -(y - GameConstants.MapSize / 2f);
            
            // The border cells are excluded so that the x + 1 and y + 1 lookups below stay inside
            // the array. Outside that area the result is -1.
            if (x <= 0 || y <= 0 || x >= GameConstants.MapSize-1 || y >= GameConstants.MapSize-1) return -1;
            
            // Bilinear interpolation: fractional parts blend the four surrounding samples. At grid
            // (10.25, 4.5), x1y1 is 75% of [10,4] plus 25% of [11,4].
            float x1x2Weight = x - (int)x;
            float y1y2Weight = y - (int)y;

            float x1y1 = (1 - x1x2Weight) * heights[(int)(x), (int)(y)] + x1x2Weight * heights[(int)(x + 1), (int)(y)];
            float x1y2 = (1 - x1x2Weight) * heights[(int)(x), (int)(y + 1)] + x1x2Weight * heights[(int)(x + 1), (int)(y + 1)];

            return (1 - y1y2Weight) * x1y1 + y1y2Weight * x1y2;
        }

        /// <summary>
        /// Gets the altitude directly from the 3D coords
        /// </summary>
        /// <param name="coords">3D vector (x and z get used)</param>
        /// <returns>The altitude of the terrain</returns>
        public float GetAltitude(Vector3 coords)
        {
            return GetAltitude(coords.X, coords.Z);
        }
        /// <summary>
        /// Gets the altitude directly from the 2D coords
        /// </summary>
        /// <param name="coords">2D vector</param>
        /// <returns>The altitude of the terrain</returns>
        public float GetAltitude(Vector2 coords)
        {
            return GetAltitude(coords.X, coords.Y);
        }

        /// <summary>
        /// Creates the vertices necessary for the grid of NxN triangles
        /// </summary>
        private void SetupVertices()
        {
            // One vertex per height sample; this array layout indexes as x + y * MapSize.
            vertices = new VertexPositionNormalTexture[GameConstants.MapSize * GameConstants.MapSize];

            for (int x = 0; x < GameConstants.MapSize; x++)
            {
                for (int y = 0; y < GameConstants.MapSize; y++)
                {
                    // Grid y runs along negative z, matching the world translation in Draw and the
                    // conversion in GetAltitude.
                    vertices[x + y * GameConstants.MapSize].Position = new Vector3(x, heights[x, y], -y);
                    vertices[x + y * GameConstants.MapSize].TextureCoordinate = new Vector2((float)x / GameConstants.MapSize, (float)-y / GameConstants.MapSize);
                }
            }
        }

        /// <summary>
        /// Setup the indices necessary for drawing the triangles
        /// </summary>
        private void SetupIndices()
        {
            // Indices are shorts, so every vertex index must stay below 32768, which limits
            // MapSize to at most 181.
            indices = new short[(GameConstants.MapSize - 1) * (GameConstants.MapSize - 1) * 6];//we need 6 indices per quad for 2 triangles
            int i = 0;
            //controls the y position of the first corner of the quad
            for (int y = 0; y < GameConstants.MapSize - 1; y++)
            {
                //controls the x position of the first corner of the quad
                for (int x = 0; x < GameConstants.MapSize - 1; x++)
                {
                    //calculate the indices of each corner
                    short topLeft = (short)(x + y * GameConstants.MapSize);
                    short topRight = (short)((x + 1) + y * GameConstants.MapSize);
                    short bottomLeft = (short)(x + (y + 1) * GameConstants.MapSize);
                    short bottomRight = (short)((x + 1) + (y + 1) * GameConstants.MapSize);

                    //triangle 1
                    indices[i++] = bottomLeft;
                    // This winding order decides which side is the front face under the default
                    // culling. Reversing it hides the terrain.
                    indices[i++] = topRight;
                    indices[i++] = topLeft;
                    //triangle 2
                    indices[i++] = bottomLeft;
                    indices[i++] = bottomRight;
                    indices[i++] = topRight;
                }
            }
        }

        /// <summary>
        /// Calculates the normals for the terrain.  The normal is a vector relative to the
        /// face rising up from each vertex.
        /// </summary>
        private void CalculateNormals()
        {
            //zero out all of the values in the vertices
            for (int i = 0; i < vertices.Length; i++)
                vertices[i].Normal = new Vector3(0, 0, 0);

            //for each triangle in the index array, compute the face normal (the normal
            //to that triangle face), then add this to each vertex which touches that face.
            //in this way, each vertex's normal will be the sum of all normals of neighboring
            //vertices, and the vertices will look less flat when lighting is applied.
            for (int i = 0; i < indices.Length / 3; i++)
            {
                //get the vectors for the edges of the triangle
                Vector3 side1 = vertices[indices[i * 3 + 1]].Position - vertices[indices[i * 3]].Position;
                // The cross product of these two edges, in this order, gives a normal pointing up
                // out of the surface for this winding.
                Vector3 side2 = vertices[indices[i * 3]].Position - vertices[indices[i * 3 + 2]].Position;

                //the cross product of those edges is the normal of the face.
                Vector3 normal = Vector3.Cross(side1, side2);
                // Normalising each face normal before summing gives every adjacent triangle equal
                // weight, whatever its area.
                normal.Normalize();

                //add the normal to all 3 vertices in the triangle, so the
                //vertices will collectively store all neighbors' normal
                vertices[indices[i * 3]].Normal += normal;
                vertices[indices[i * 3 + 1]].Normal += normal;
                vertices[indices[i * 3 + 2]].Normal += normal;
            }

            //normalize the normal of all vertices (the sum of all of its neighbors' normals)
            for (int i = 0; i < vertices.Length; i++)
                vertices[i].Normal.Normalize();
        }

        /// <summary>
        /// Draw the heightmap with the ground effect and the skydome
        /// </summary>
        /// <param name="gameTime">Current GameTime</param>
        public void Draw(GameTime gameTime)
        {
            if(GameConstants.WireFrameOn)
            {
                gd.RasterizerState = wireframe;
            }

            // Shifts the grid so its centre sits at the world origin, undoing the offset that
            // GetAltitude adds.
            Matrix worldMatrix = Matrix.CreateTranslation(-GameConstants.MapSize / 2f, 0, GameConstants.MapSize / 2f);

            shader.CurrentTechnique = shader.Techniques["Ground"];
            // The view and projection come from the current input profile's camera, so a profile
            // must be active before drawing.
            shader.Parameters["xView"].SetValue(InputManagement.InputProfileManager.CurrentProfile.Camera.ViewMatrix);
            shader.Parameters["xProjection"].SetValue(InputManagement.InputProfileManager.CurrentProfile.Camera.ProjectionMatrix);
            shader.Parameters["xTexture"].SetValue(grassTexture);
            shader.Parameters["xCliff"].SetValue(cliffTexture);
            shader.Parameters["xWorld"].SetValue(worldMatrix);

            foreach (EffectPass pass in shader.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Vertices go up from memory on every draw call and are issued once per effect
                // pass.
                gd.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0,indices.Length / 3, VertexPositionNormalTexture.VertexDeclaration);
            }

            // Finally the skydome last
            {
                var camera = InputManagement.InputProfileManager.CurrentProfile.Camera;
                // The sky is drawn after the ground and receives the camera position.
                sky.Draw(gameTime, camera.ViewMatrix, camera.ProjectionMatrix,camera.Position);
            }
        }

    }
}
