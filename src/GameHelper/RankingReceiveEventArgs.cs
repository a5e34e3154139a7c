/*
 * Carries the list of ranking rows given to RankingReceive; the list can be empty.
 */
using System;
using System.Collections.Generic;

namespace GameHelper
{
    public class RankingReceiveEventArgs : EventArgs
    {
        public List<RankingData> data;
    }
}
