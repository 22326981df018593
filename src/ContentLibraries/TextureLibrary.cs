/*
 * Keeps assets grouped under a string key, each key holding a list in insertion order. AddAsset
 * creates a key's list on first use and appends to it after that.
 */
using System.Collections.Generic;
using AotPC.Interfaces;

namespace AotPC.ContentLibraries
{
    /// <summary>
    /// A library for textures
    /// </summary>
    public class TextureLibrary<T> : ILibrary<T>
    {
        private Dictionary<string, List<T>> textures = new Dictionary<string, List<T>>();

        public void AddAsset(string type, T asset)
        {
            if (textures.ContainsKey(type))
            {
                textures[type].Add(asset);
            }
            else
            {
                textures.Add(type, new List<T>());
                textures[type].Add(asset);
            }
        }

        public void EmptyLibrary()
        {
            textures.Clear();
        }

        public List<T> GetTextures(string type)
        {
            // Throws KeyNotFoundException when nothing was added under this type, including after
            // EmptyLibrary.
            return textures[type];
        }
    }
}
