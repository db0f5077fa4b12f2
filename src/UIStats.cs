/*
 * Defines two records that can be sorted through IComparable. PlayerInGameInfo holds one player's
 * game stats and orders by score, high to low with a PlayerNumber tie-break, or low to high with
 * no tie-break while the static UIHud.ReverseSort is set. Since that flag is read on every
 * comparison, it must not change while a sort is running. SortablePlayerScore is a smaller record
 * that orders only by score, high to low. Both throw ArgumentException for null or for an object
 * of another type.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace UILibrary
{
    public class PlayerInGameInfo : IComparable
    {
        /// <summary>
        /// The default order is score descending, with ties broken by lower PlayerNumber first.
        /// Only the same score and PlayerNumber compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                throw new ArgumentException("Can't compare Player to null");

            PlayerInGameInfo p = obj as PlayerInGameInfo;
            if (p == null)
                throw new ArgumentException("Tried to compare a Player with a " + obj.GetType().Name);

            // With ReverseSort the order becomes score ascending with no tie-break, so equal
            // scores compare as equal.
            if (UIHud.ReverseSort == true)
            {
                // Reverse example: scores 10 and 20 give -1, so 10 comes first.
                if (Score < p.Score)
                    return -1;
                if (Score == p.Score)
                    return 0;
                return 1;
            }

            // Default example: scores 80 (player 3), 50 (player 1) and 50 (player 2) sort as
            // player 3, then player 1, then player 2.
            if (Score > p.Score)
                return -1;
            if (Score == p.Score)
            {
                if (PlayerNumber < p.PlayerNumber)
                    return -1;
                if (PlayerNumber == p.PlayerNumber)
                    return 0;
                return 1;
            }
            return 1;
        }

        public int      Score = 0;
        public int      Kills = 0;
    	public int      Team = 0;
        public int      Rank = 1;
        public bool     IsPlaying = false;
        public bool     IsActive = true;
        public bool     IsLocalPlayer = false;
        public int      PlayerNumber = 0;
        public string   Name = "UnknownPlayer";
        public Texture2D      GamerIcon = null;
        public Texture2D      FavoriteIcon = null;
        public int      BombsDropped = 0;
        public int      BombsHit = 0;
        public int      Pickups = 0;
        public long     LastRank = -1;
        public long     CurrentRank = -1;
        public int      Crashes = 0;
    }

    public class SortablePlayerScore : IComparable
    {
        /// <summary>
        /// Unlike PlayerInGameInfo, this ignores UIHud.ReverseSort and has no tie-break, so the
        /// order of equal scores is left to the sort routine.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                throw new ArgumentException("Can't compare Sortable Score to null");

            SortablePlayerScore other = obj as SortablePlayerScore;
            if (other == null)
                throw new ArgumentException("Tried to compare a Sortable Score with a " + obj.GetType().Name);

            // Score descending; equal scores compare as equal.
            if (Score > other.Score)
                return -1;
            if (Score == other.Score)
                return 0;
            return 1;
        }

        public int Score = 0;
        public bool IsPlaying = false;
        public bool IsActive = true;
        public bool IsLocalPlayer = false;
    }
}
