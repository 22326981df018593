/*
 * Declares the public class Save, which has no members.
 */
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using AotPC.Entities;
using AotPC.Interfaces;
using AotPC.Logic;
using AotPC.Utils.SaveLoad;
using Microsoft.Xna.Framework;

namespace AotPC.Utils
{
    public class Save
    {
    }
}
