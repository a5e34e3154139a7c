/*
 * Carries the text of a ranking failure, such as "canceled", a server result code or exception
 * text.
 */
using System;

namespace GameHelper
{
    public class RankingErrorEventArgs : EventArgs
    {
        public string Error;
    }
}
