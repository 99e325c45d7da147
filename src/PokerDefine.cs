/*
 * Enums for table seats, betting rounds and poker hand ranks.
 */
using PokerHelper;

public enum PlayerPosition
{
    Top_Left,
    Bottom_Left,
    Top_Right,
    Bottom_Right,
    /// <summary>
    /// Total is 4, the count of real seats.
    /// </summary>
    Total,
    None
}



public enum TurnState
{
    preflop,
    postflop,
    turn,
    river
}

namespace PokerHelper
{
/// <summary>
/// Declared weakest to strongest: HighCard is 0, RoyalFlush 9.
/// </summary>
public enum CardCombination
{
    HighCard,
    OnePair,
    TwoPair,
    ThreeOfAKind,
    Straight,
    Flush,
    FullHouse,
    FourOfAKind,
    StraightFlush,
    RoyalFlush
}
}
