/*
 * Holds the cards found for one card number and their count.
 */
using System.Collections.Generic;

namespace PokerHelper
{
    public class MatchCardNumber
    {
        public CardNumber number;
        public List<Card> cards = new List<Card>();
        public int count;
    }
}
