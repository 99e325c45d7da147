using PokerHelper;

public enum PlayerPosition
{
    Top_Left,
    Bottom_Left,
    Top_Right,
    Bottom_Right,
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

public class PlayerWinnerData
{
    public CardCombination combinationType;
    public string comboMessage;
    public System.Collections.Generic.List<string> comboCards;

    public PlayerWinnerData()
    {
        comboCards = new System.Collections.Generic.List<string>();
    }
}
