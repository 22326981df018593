/*
 * Declares the public class Load, which has no members.
 */
using System.IO.IsolatedStorage;
using AotPC.Entities;
using AotPC.Interfaces;
using AotPC.Logic;
using AotPC.Utils.SaveLoad;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;

namespace AotPC.Utils {
    public class Load
    {

    }
}
