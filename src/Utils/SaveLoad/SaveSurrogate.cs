using System;
using System.Runtime.Serialization;
using Microsoft.Xna.Framework;

namespace AotPC.Utils.SaveLoad
{
    /// <summary>
    /// Lets the save game's formatter write the types of the logic classes that are not marked
    /// serializable: MonoGame's Vector2 and Vector3 by their components, and a Random, which comes
    /// back newly seeded.
    /// </summary>
    public class SaveSurrogate : ISerializationSurrogate
    {
        /// <summary>
        /// A selector that knows those types, for the formatters of SaveMenu and LoadMenu.
        /// </summary>
        public static SurrogateSelector Selector()
        {
            SurrogateSelector selector = new SurrogateSelector();
            StreamingContext context = new StreamingContext(StreamingContextStates.All);
            selector.AddSurrogate(typeof(Vector2), context, new SaveSurrogate());
            selector.AddSurrogate(typeof(Vector3), context, new SaveSurrogate());
            selector.AddSurrogate(typeof(Random), context, new SaveSurrogate());
            return selector;
        }

        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            if (obj is Vector2)
            {
                Vector2 v = (Vector2)obj;
                info.AddValue("X", v.X);
                info.AddValue("Y", v.Y);
            }
            else if (obj is Vector3)
            {
                Vector3 v = (Vector3)obj;
                info.AddValue("X", v.X);
                info.AddValue("Y", v.Y);
                info.AddValue("Z", v.Z);
            }
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            if (obj is Vector2)
            {
                return new Vector2(info.GetSingle("X"), info.GetSingle("Y"));
            }
            if (obj is Vector3)
            {
                return new Vector3(info.GetSingle("X"), info.GetSingle("Y"), info.GetSingle("Z"));
            }
            return new Random();
        }
    }
}
