using System;
using System.Collections.Generic;
using AotPC.Interfaces;

namespace AotPC.ContentLibraries
{
    public class SoundLibrary<T> : ILibrary<T>
    {
        /// <summary>
        /// Each type holds a list, and adding the same asset twice stores it twice.
        /// </summary>
        private Dictionary<String, List<T>> sounds = new Dictionary<string, List<T>>();

        /// <summary>
        /// This function will load an asset into the dictionary by giving it a type.
        /// </summary>
        /// <param name="type">The type of the asset.</param>
        /// <param name="asset">The asset it self.</param>
        public void AddAsset(string type, T asset)
        {
            // The first asset of a type creates that type's list.
            if (this.sounds.ContainsKey(type))
            {
                this.sounds[type].Add(asset);
            }
            else
            {
                this.sounds.Add(type, new List<T>());
                this.sounds[type].Add(asset);
            }

        }

        /// <summary>
        /// This function will empty the dictionary.
        /// </summary>
        public void EmptyLibrary()
        {
            this.sounds.Clear();
        }

        /// <summary>
        /// This will give a list of sounds, so we can play a random sound when we want to.
        /// </summary>
        /// <param name="type">The type of the sound</param>
        /// <returns>A list with songs.</returns>
        public List<T> GetSounds(String type)
        {
            // An unknown type gives null, not an empty list. The list returned is the stored one,
            // so changes to it change the library.
            if (this.sounds.ContainsKey(type)) { return this.sounds[type]; }
            else { return null; }
        }
    }
}
