/*
 * Keeps float totals keyed by stat type. Values can be set, added or subtracted from single stats,
 * lists or another Stats object. A missing type reads as 0.
 */
using System;
using System.Collections.Generic;

namespace Wish
{
    [Serializable]
    public class Stats 
    {
        public Dictionary<StatType, float> stats;


        public Stats()
        {
            stats = new Dictionary<StatType, float>();
        }

        /// <summary>
        /// Builds by accumulating, so duplicate types in the list are summed.
        /// </summary>
        public Stats(List<Stat> stats)
        {
            this.stats = new Dictionary<StatType, float>();
            Add(stats);
        }

        public void Clear() => stats.Clear();

        /// <summary>
        /// Overwrites any existing value, unlike Add.
        /// </summary>
        public void Set(StatType statType, float statAmount)
        {
            if (stats.ContainsKey(statType))
            {
                stats[statType] = statAmount;
            }
            else
            {
                stats.Add(statType, statAmount);
            }
        }

        public void Set(Stat stat) => Set(stat.statType, stat.value);

        /// <summary>
        /// Adds to an existing total or creates it; adding 2 twice to the same type gives 4.
        /// </summary>
        public void Add(StatType statType, float statAmount)
        {
            if (stats.ContainsKey(statType))
            {
                stats[statType] += statAmount;
            }
            else
            {
                stats.Add(statType, statAmount);
            }
        }

        public void Add(Stat stat) => Add(stat.statType , stat.value);
        public void Add(List<Stat> stats) => stats.ForEach(x => Add(x));
        public void Add(Stats newStats)
        {
            foreach (KeyValuePair<StatType, float> stat in newStats.stats)
            {
                Add(stat.Key, stat.Value);
            }
        }

        /// <summary>
        /// Subtracts only from types already present; a missing type stays absent instead of going
        /// below zero.
        /// </summary>
        public void Remove(StatType statType, float statAmount)
        {
            if (stats.ContainsKey(statType))
            {
                stats[statType] -= statAmount;
            }
            else
            {
                return;
            }
        }

        public void Remove(Stat stat) => Remove(stat.statType, stat.value);
        public void Remove(List<Stat> stats) => stats.ForEach(x => Remove(x));
        /// <summary>
        /// TryGetValue leaves the default float 0 for a missing type.
        /// </summary>
        public float GetStat(StatType statType)
        {
            stats.TryGetValue(statType, out var stat);
            return stat;
        }
    }
}
