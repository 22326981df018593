using System;
using System.Collections.Generic;
using AotPC.Interfaces;

namespace AotPC.ContentLibraries
{
    /// <summary>
    /// Library of assets grouped by game type.
    /// </summary>
    public class ModelLibrary<T> : ILibrary<T>
    {
        /// <summary>
        /// Dictionary of every game object types we wan't to classify. Items are models.
        /// </summary>
        Dictionary<string, List<T>> models = new Dictionary<string, List<T>>();

        /// <summary>
        /// Add an asset of given type to dictionary. If asset type does not exist in dictionary, it will
        /// be created.
        /// </summary>
        /// <param name="type">Game type of asset.</param>
        /// <param name="asset">Asset.</param>
        public void AddAsset(string type, T asset)
        {
            // Each type maps to a list, so adding the same asset twice keeps both copies.
            if (models.ContainsKey(type))
            {
                models[type].Add(asset);
                return;
            }

            /* Create new type in dictionary */
            models.Add(type, new List<T>());
            models[type].Add(asset);
        }

        /// <summary>
        /// Clears the dictionary.
        /// </summary>
        public void EmptyLibrary()
        {
            models.Clear();
        }

        /// <summary>
        /// Get all models of specific type.
        /// </summary>
        /// <param name="type">Type of models.</param>
        /// <returns>List of models if type exists, otherwise returns null.</returns>
        public List<T> GetModels(string type)
        {
            // Returns the stored list itself, not a copy, so changes to it change the library.
            if (models.ContainsKey(type))
                return models[type];
            else
                return null;
        }

        /// <summary>
        /// Exposes the internal dictionary, so callers can change it directly.
        /// </summary>
        public Dictionary<string, List<T>> GetLibrary()
        {
            return models;
        }
    }
}
