using System;
using AotPC.Interfaces;

namespace AotPC.Logic
{
    /// <summary>
    /// Base of the saved logic objects; the type string names the entity when it is read back.
    /// </summary>
    [Serializable]
    public abstract class EntityL : ISaveLogic
    {
        private string type;

        public EntityL(string type)
        {
            this.type = type;
        }

        public string Type()
        {
            return type;
        }
    }
}
