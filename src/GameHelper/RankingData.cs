/*
 * Holds one row of the ranking table: a rank number, the score as display text, the decoded name,
 * and the date and host strings taken from the reply.
 */
using System;

namespace GameHelper
{
    // ランキングの各要素のデータ
    public class RankingData
    {
        private int rank;
        /// <summary>
        /// Kept as a string because it holds text with thousand separators, not a number.
        /// </summary>
        private String score;
        private String name;
        public String date;
        public String host; // IPアドレス？

        // プロパティの記述
        public int Rank
        {
            get{return rank;}
            set{ rank = value;}
        }

        public String Score
        {
            get{return score;}
            set{ score = value;}
        }

        public String Name
        {
            get{return name;}
            set{ name = value;}
        }
    }
}
