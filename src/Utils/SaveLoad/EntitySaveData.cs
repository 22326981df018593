/*
 * Pairs a type name with one entity's save logic. Both are set once in the constructor and exposed
 * read-only, and the class is marked serializable.
 */
using System;
using AotPC.Interfaces;

namespace AotPC.Utils.SaveLoad
{
    [Serializable]
    public class EntitySaveData
    {
        private string type;
        public String Type
        {
            get { return type; }
        }

        private ISaveLogic logic;
        public ISaveLogic Logic
        {
            get { return logic; }
        }

        public EntitySaveData(string type, ISaveLogic logic)
        {
            this.type = type;
            this.logic = logic;
        }

    }
}
