/*
 * Holds one matched group of cards with its high number, symbol and count.
 */
using System.Collections.Generic;

namespace PokerHelper
{
    public class MatchCard
    {
        public CardNumber highCard;
        public CardSymbol symbol;
        public List<Card> cards = new List<Card>();
        public int count;
    }
}
