/*
 * Holds a gamer tag with a score and a rank, is marked serializable, and sets the order in which
 * such entries sort.
 */
using System;

namespace UILibrary
{
    [Serializable]
    public class WorldStatData : IComparable
    {
        public string GamerTag = "Unknown Gamer";
        public float Score = 0;
        public long Rank = 0;
        public WorldStatData()
        {
        }

        public WorldStatData(string Name, float NewScore)
        {
            GamerTag = Name;
            Score = NewScore;
            Rank = 0;
        }

        /// <summary>
        /// Higher scores sort first unless WorldStatsClass.ReverseSort is true, which puts lower
        /// scores first. Equal scores fall back to string.Compare on the gamer tags. For example,
        /// comparing a 90 entry with a 70 entry gives -1 normally and 1 when reversed. A null or
        /// non-WorldStatData argument throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) throw new ArgumentException("Can't compare Data to null");
            WorldStatData CompareStat = obj as WorldStatData;
            if (CompareStat == null) throw new ArgumentException("Tried to compare a World Stats Data with a " + obj.GetType().Name);
            if (this.Score == CompareStat.Score)
            {
                return (string.Compare(this.GamerTag, CompareStat.GamerTag));
            }
            else
            {
                if (WorldStatsClass.ReverseSort==false)
                {
                    if (this.Score > CompareStat.Score)
                        return (-1);
                    else
                        return (1);
                }
                else
                {
                    if (this.Score < CompareStat.Score)
                        return (-1);
                    else
                        return (1);
                }
            }
        }
    }
}
