// Stand-in for the rds random distribution library (rds); a plain replacement for weighted draws from a table.
using System.Collections.Generic;

namespace rds
{
    /// <summary>An entry that can be drawn from an RDSTable, weighted by rdsProbability.</summary>
    [System.Serializable]
    public class RDSObject
    {
        public double rdsProbability { get; set; }
    }

    public class RDSTable
    {
        private readonly List<RDSObject> entries = new List<RDSObject>();

        /// <summary>How many entries one read of rdsResult draws.</summary>
        public int rdsCount { get; set; } = 1;

        public void AddEntry(RDSObject entry)
        {
            entries.Add(entry);
        }

        /// <summary>
        /// rdsCount weighted draws (with UnityEngine.Random); entries with weight &lt;= 0 are never
        /// drawn, and with no weighted entry the result is empty.
        /// </summary>
        public IEnumerable<RDSObject> rdsResult
        {
            get
            {
                List<RDSObject> result = new List<RDSObject>();
                double total = 0;
                foreach (RDSObject entry in entries) total += entry.rdsProbability > 0 ? entry.rdsProbability : 0;
                if (total <= 0) return result;
                for (int i = 0; i < rdsCount; i++) result.Add(Draw(total));
                return result;
            }
        }

        private RDSObject Draw(double total)
        {
            double hit = UnityEngine.Random.value * total;
            RDSObject last = null;
            foreach (RDSObject entry in entries)
            {
                if (entry.rdsProbability <= 0) continue;
                last = entry;
                hit -= entry.rdsProbability;
                if (hit < 0) return entry;
            }
            return last;
        }
    }
}
