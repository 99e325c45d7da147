/*
 * Plain data holder: a CardCombination kind, its cards and an int stregth.
 */
using System.Collections.Generic;

namespace PokerHelper
{
    public class CombinationResult
    {
        public CardCombination combinationType;
        public List<Card> comboCards = new List<Card>();
        public int stregth;
    }
}
