/*
 * Rebuilds a live entity from its saved logic data. CreateEntity reads the type string the save
 * object reports and picks the matching entity class, casting the save object to the logic type
 * that class takes.
 */
using AotPC.Buildings;
using AotPC.Enemies;
using AotPC.Interfaces;
using AotPC.Props;
using AotPC.Weapons;
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AotPC.Entities
{
    public static class EntityCreator
    {
        public static Entity CreateEntity(ISaveLogic entitySaveData)
        {
            string type = entitySaveData.Type();
            switch (type)
            {
                case "Keep MainCannon":
                    return new MainTower((MainTowerL)entitySaveData, new MainCannon());
                case "HammerGuy":
                    return new HammerGuy((HammerGuyL)entitySaveData);
                case "CannonBall":
                    return new CannonBall((CannonballL)entitySaveData);
                case "Arrow":
                    // Both arrow kinds report "Arrow", so the exact runtime type decides, and
                    // anything not exactly ArrowL is cast to PlayerArrowL.
                    if(entitySaveData.GetType() == typeof(ArrowL)){
                        return new Arrow((ArrowL)entitySaveData);
                    }else{
                        return new PlayerArrow((PlayerArrowL)entitySaveData);
                    }
                case "Squaretower1":
                    return new Squaretower1((Squaretower1L)entitySaveData, null);
                default:
                    // Any other type string ends here with a FormatException that includes the
                    // save object's text.
                    throw new FormatException(entitySaveData + " doesn't contain all info");
            }
        }
    }
}
