/*
 * Suit values run from 1 to 4: Diamonds 1, Clubs 2, Hearts 3, Spades 4.
 */
namespace PokerHelper
{
    public enum CardSymbol
    {
        Clubs = 2,
        Diamonds = 1,
        Hearts = 3,
        Spades = 4
    }
}
