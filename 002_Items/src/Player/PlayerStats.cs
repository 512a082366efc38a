using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The player's named stats, set in the scene, and the experience gathered so far.
    /// </summary>
    public class PlayerStats : Overridable.SingletonBehaviour<PlayerStats>
    {
        [Serializable]
        public class Stat
        {
            public string name;
            public float value;
        }

        [SerializeField] private List<Stat> stats;

        public long xp;

        /// <summary>
        /// A stat that the scene does not set reads as 0.
        /// </summary>
        public float GetStatByName(string statName)
        {
            Stat stat = stats.Find(s => s.name == statName);
            return stat != null ? stat.value : 0;
        }

        public void IncreaseXp(long amount)
        {
            xp += amount;
        }
    }
}
