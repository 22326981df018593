using AotPC.Buildings;
using AotPC.Logic;
using Microsoft.Xna.Framework;

namespace AotPC.Interfaces
{
    //Tower logic interface
    public interface ITowerLogic : IAttackable, ISaveLogic
    {
        /// <summary>
        /// Basic targeting and attack operations of a tower.
        /// </summary>
        bool hasTarget();
        int getRange();
        void setTarget(IAttackable target);
        void attack(GameTime time);
        bool isControlledByPlayer();
        /// <summary>
        /// Two-dimensional grid of threat values used by the tower logic.
        /// </summary>
        ThreatValue[,] GetThreatMatrix();
    } /* End of interface ITowerLogic */
} /* End of namespace AotPC */
