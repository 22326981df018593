using System;

namespace AotPC.Interfaces
{
    /// <summary>
    /// Logic based object that can be saved to file and read after
    /// </summary>
    public interface ISaveLogic
    {
        /// <summary>
        /// Type name stored with the object so it can be recreated when read back.
        /// </summary>
        string Type();
    }
} /* End of namespace AotPC */
