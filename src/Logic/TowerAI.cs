/*
 * Keeps the towers that act on their own, registers each one with the attackable locations and the
 * threat map, and drives them on every Update. A tower joins only if the locations accept it.
 * While no player controls a tower, a live one attacks its target or first picks the closest
 * dynamic attackable in range, and a dead one is taken out of the threat map, the locations and
 * the list.
 */
using System.Collections.Generic;
using System.Linq;
using AotPC.Interfaces;
using Microsoft.Xna.Framework;

namespace AotPC.Logic
{
    public class TowerAI
    {
        LinkedList<ITowerLogic> towers;
        public LinkedList<ITowerLogic> Towers { get { return towers; } }
        ThreatMap threatMap;
        IAttackableLocations locations;


        public TowerAI(ThreatMap map, IAttackableLocations locations)
        {
            towers = new LinkedList<ITowerLogic>();
            this.threatMap =  map;
            this.locations = locations;
    
        }

        /// <summary>
        /// Threat is added only after the locations accept the tower, so a rejected tower changes
        /// nothing.
        /// </summary>
        public bool AddTower(ITowerLogic towerLogic) {
            if (locations.AddTower(towerLogic))
            {
                towers.AddLast(towerLogic);
                threatMap.addThreat(towerLogic.GetThreatMatrix(), towerLogic.getPosition());
                return true;
            }
            return false;

        }

        public void Update(GameTime time)
        {
            if (towers.Count == 0)
            {
                return;
            }

            // Next is saved first because a removed node no longer links to the rest of the list.
            LinkedListNode<ITowerLogic> current = towers.First, next;
            while (current != null)
            {
                next = current.Next;
                // Player-controlled towers are skipped, even when dead.
                if (!current.Value.isControlledByPlayer())
                {
                    if (current.Value.isAlive())
                    {
                        if (current.Value.hasTarget())
                        {
                            current.Value.attack(time);
                        }
                        else
                        {
                            current.Value.setTarget(locations.getClosestDynamicAttackable(current.Value.getPosition(), current.Value.getRange()));
                            if (current.Value.hasTarget())
                            {
                                current.Value.attack(time);
                            }
                        }
                    }
                    else
                    {
                        threatMap.RemoveThreat(current.Value.GetThreatMatrix(), current.Value.getPosition());
                        locations.RemoveTower(current.Value);
                        towers.Remove(current);
                    }
                }
                current = next;
            }
        }
    }
}
