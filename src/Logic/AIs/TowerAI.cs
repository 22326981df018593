/*
 * Runs the non-player towers. AddTower registers a tower with the attackable locations and, only
 * if it is accepted there, lists the tower and adds its threat to the threat map. Update lets each
 * living non-player tower attack its current target, or first look for the closest dynamic
 * attackable within its range. Dead towers are taken off the threat map, the locations and the
 * list.
 */
using AotPC.Interfaces;
using Microsoft.Xna.Framework;
using System.Collections.Generic;


namespace AotPC.Logic.AIs
{
    public class TowerAI
    {
        private LinkedList<ITowerLogic> towers;
        private ThreatMap threatMap;
        IAttackableLocations locations;

        public LinkedList<ITowerLogic> Towers { get { return towers; } }

        public TowerAI(ThreatMap map, IAttackableLocations locations)
        {
            this.towers = new LinkedList<ITowerLogic>();
            this.threatMap = map;
            this.locations = locations;
        }


        /// <summary>
        /// Returns false and changes nothing if the locations reject the tower.
        /// </summary>
        public bool AddTower(ITowerLogic towerLogic)
        {
            if (locations.AddTower(towerLogic))
            {
                this.towers.AddLast(towerLogic);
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

            LinkedListNode<ITowerLogic> next;
            for (LinkedListNode<ITowerLogic> e = towers.First; e != null; e = next)
            {
                // The next node is saved before the current one may be removed, so the walk can go
                // on.
                next = e.Next;
                // Living player-controlled towers are skipped. Dead towers fall through to
                // removal, whoever controls them.
                if (!e.Value.isControlledByPlayer() && e.Value.isAlive())
                {

                    if (e.Value.hasTarget())
                    {
                        e.Value.attack(time);
                    }
                    else
                    {
                        // The search may find nothing, so hasTarget is checked again before
                        // attacking.
                        e.Value.setTarget(locations.getClosestDynamicAttackable(e.Value.getPosition(), e.Value.getRange()));
                        if (e.Value.hasTarget())
                        {
                            e.Value.attack(time);
                        }
                    }

                }
                else if (!e.Value.isAlive())
                {
                    this.threatMap.RemoveThreat(e.Value.GetThreatMatrix(), e.Value.getPosition());
                    locations.RemoveTower(e.Value);
                    this.towers.Remove(e);
                }
            }
        }
    }
}
