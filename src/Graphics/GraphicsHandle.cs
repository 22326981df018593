/*
 * Keeps the list of drawable entities for the scene and draws them each frame with the current
 * input profile's camera. AddEntity looks up each entity's model and texture in GameplayScene's
 * libraries by the first word of its type string. When a second word is present, it attaches a
 * weapon or smoke model, then appends the entity. Draw sets blend and depth state for each entity
 * and removes entities that no longer exist while it walks the list, so finished entities drop out
 * without RemoveEntity.
 */
#region using-statements
using System.Collections.Generic;
using AotPC.Entities;
using AotPC.Entities.Props;
using AotPC.Interfaces;
using AotPC.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.InputManagement;
using AotPC.TerrainGeneration;
using System;
#endregion

namespace AotPC.Graphics
{
    /// <summary>
    /// A class that handles all entity graphics.
    /// </summary>
    public class GraphicsHandle : IAddRemoveEntity
    {
        private Effect shader;

        private LinkedList<IDrawableG> entities;
        private Terrain heightMap;

        /// <summary>
        /// Constructs a GraphicsHandle-Object without a custom shader.
        /// </summary>
        public GraphicsHandle(Terrain heightMap)
            : this(heightMap, null)
        {}

        /// <summary>
        /// Constructs a GraphicsHandle-Object.
        /// </summary>
        /// <param name="shader">Custom shader</param>
        public GraphicsHandle(Terrain heightMap, Effect shader)
        {
            entities = new LinkedList<IDrawableG>();
            this.heightMap = heightMap;
            this.shader = shader;
            // Without a shader, the models keep the effects they already had.
            if (shader != null)
                ShaderSetup();
        }

        /// <summary>
        /// Exchanges all shader objects in the model library for the custom shader.
        /// </summary>
        private void ShaderSetup()
        {
            // Assigns the one shader to every mesh part of every model in the library. This
            // changes the shared Model objects themselves, so it affects anything else that draws
            // them.
            foreach (List<Model> modellist in GameplayScene.modelLibrary.GetLibrary().Values)
            foreach (Model model in modellist)
                foreach (ModelMesh mesh in model.Meshes)
                    foreach (ModelMeshPart part in mesh.MeshParts)
                        part.Effect = shader;
        }

        /// <summary>
        /// Adds entity to the linkedlist, and makes it drawable.
        /// </summary>
        public void AddEntity(IDrawableG entity)
        {
            string typeOfEntity = entity.GetTypeOfEntity();
            String[] typeOfEntityExtended = typeOfEntity.Split(' ');
            // Uses the first model and texture registered under the first word; for example,
            // "Fireball Billboard" looks up both under "Fireball".
            Model model = GameplayScene.modelLibrary.GetModels(typeOfEntityExtended[0])[0];
            Texture2D texture = GameplayScene.textureLibrary.GetTextures(typeOfEntityExtended[0])[0];
            
            entity.MakeDrawable(model, texture);
            // A two-word type names a second asset. For "Keep" it is a weapon model and texture,
            // and for "Fireball" it is a smoke model. The casts require entities with those first
            // words to implement IMakeWeaponDrawableG or to be an Explosion.
            if (typeOfEntityExtended.Length == 2)
            {
                if (typeOfEntityExtended[0].Equals("Keep"))
                {
                    ((IMakeWeaponDrawableG)entity).MakeWeaponDrawable(
                        GameplayScene.modelLibrary.GetModels(typeOfEntityExtended[1])[0],
                        GameplayScene.textureLibrary.GetTextures(typeOfEntityExtended[1])[0]);
                }
                if (typeOfEntityExtended[0].Equals("Fireball"))
                {
                    ((Explosion) entity).MakeSmokeDrawable(
                        GameplayScene.modelLibrary.GetModels(typeOfEntityExtended[1])[0]);
                }
            }
            
            entities.AddLast(entity);
        }

        /// <summary>
        /// Removes entity from linkedlist.
        /// </summary>
        public void RemoveEntity(IDrawableG entity)
        {
            entities.Remove(entity);
        }

        /// <summary>
        /// Draws all IDrawableG-Objects in the current linkedlist.
        /// </summary>
        public void Draw(GameTime gameTime, GraphicsDevice gd)
        {
            if (entities.Count == 0)
                return;
            LinkedListNode<IDrawableG> node = entities.First;
            while (node != null)
            {
                if (node.Value.exists())
                {
                    // Billboards draw with alpha blending and read-only depth, so their
                    // transparent parts blend over what is behind them without blocking later
                    // draws. Every other entity resets the device to opaque, depth-writing state,
                    // because device state carries over from one draw to the next.
                    if (node.Value.GetTypeOfEntity().Equals("Fireball Billboard"))
                    {
                        gd.BlendState = BlendState.AlphaBlend;
                        gd.DepthStencilState = DepthStencilState.DepthRead;
                    }
                    else
                    {
                        gd.BlendState = BlendState.Opaque;
                        gd.DepthStencilState = DepthStencilState.Default;
                    }
                    // View and projection are read from the current profile's camera at each draw,
                    // so switching profiles takes effect on the next frame.
                    node.Value.Draw(gameTime, InputProfileManager.CurrentProfile.Camera.ViewMatrix, InputProfileManager.CurrentProfile.Camera.ProjectionMatrix, heightMap);
                    node = node.Next;
                }
                else
                {
                    // Next is saved before Remove because a removed node is detached and its Next
                    // no longer leads on through the list.
                    LinkedListNode<IDrawableG> next = node.Next;
                    entities.Remove(node);
                    node = next;
                }
            }
        }
    }
}
