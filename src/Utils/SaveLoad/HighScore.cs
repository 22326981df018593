using Microsoft.Xna.Framework;
using System;

namespace AotPC.Utils.SaveLoad
{
    /// <summary>
    /// Stores and updates information on the first five scores for use later
    /// </summary>
    [Serializable]
    public class HighScore
    {
        private int size = 5;


        private string[] names; // Stores the names of the five highscore owners

        private string[] dates; // Stores the date of the five highscores
        
        private int[] kills; // Stores the amounts of kills of the five highscores


        /// <summary>
        /// Size of the score file
        /// </summary>
        public int Size { get { return size; } }


        /// <summary>
        /// Name of the owner of the nth-highscore
        /// </summary>
        /// <param name="index">the position in the list</param>
        /// <returns>the name of the score owner</returns>
        public String Name(int index)
        {
            if (index < 0 || index >= size)
            {
                return null;
            }
            return names[index];
        }


        /// <summary>
        /// Date of the creation of the nth-highscore
        /// </summary>
        /// <param name="index">the position in the list</param>
        /// <returns>the date on which the score was created</returns>
        public String Date(int index)
        {
            if (index < 0 || index >= size)
            {
                return null;
            }
            return dates[index];
        }


        /// <summary>
        /// Kill count of the nth-highscore
        /// </summary>
        /// <param name="index">the position in the list</param>
        /// <returns></returns>
        public int Kill(int index)
        {
            if (index < 0 || index >= size)
            {
                return -1;
            }
            return kills[index];
        }


        /// <summary>
        /// Constructor initialises the score file
        /// </summary>
        public HighScore()
        {
            names = new String[size];
            dates = new String[size];
            kills = new int[size];
            InitializeHighScore();
        }


        /// <summary>
        /// Resets the data on five scores in an empty state so the parser reading the file later will receive an empty file string
        /// </summary>
        private void InitializeHighScore()
        {
            for (int i = 0; i < size; i++)
            {
                names[i] = null;
                dates[i] = null;
                // -1 marks an empty slot, so any score of 0 or more beats it.
                kills[i] = -1;
            }
        }


        /// <summary>
        /// Called when a game has ended to compare to the saved scores
        /// </summary>
        /// <param name="score">kill count at the end of the game</param>
        /// <param name="name">name of the player</param>
        public void UpdateHighScore(int score, String name)
        {
            // This inserts from the bottom. It walks from the fourth slot upward, shifting lower
            // scores down one place; the fifth entry falls off. When i reaches -1, the new score
            // takes the top. With kills [9,7,5,3,1] and score 6, 5 and 3 move down, 1 is dropped,
            // and the result is [9,7,6,5,3]. A score that does not beat the fifth changes nothing.
            if (!WasHighScore(score))
                return;
            for (int i = size - 2; i >= -1; i--)
            {
                // An equal score is not shifted, so a new entry goes below existing entries with
                // the same kills.
                if (i != - 1 && kills[i] < score) // moves score down if the nth-index is below the given score
                {
                    kills[i + 1] = kills[i];
                    names[i + 1] = names[i];
                    dates[i + 1] = dates[i];
                }
                else // sets the score to its rightful place if nth-score is heigher than the given
                {
                    kills[i + 1] = score;
                    names[i + 1] = name;
                    // The date is stored as day.month.year without zero padding.
                    dates[i + 1] = "" + DateTime.Today.Day + "." + DateTime.Today.Month + "." + DateTime.Today.Year;
                    break;
                }
            }
        }


        /// <summary>
        /// Checks if the current score holds an overall score above the one of the fifth player
        /// </summary>
        /// <param name="score">kill count at the end of the game</param>
        /// <returns>wether the given score is a highscore or not</returns>
        public bool WasHighScore(int score)
        {
            // The comparison is strict, so a score that only ties fifth place does not count.
            return score > kills[size-1];
        }
    }
}
