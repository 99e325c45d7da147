namespace PokerHelper
{
    public enum CardSymbol
    {
        Clubs = 1,
        Diamonds = 2,
        Hearts = 3,
        Spades = 4
    }
}
