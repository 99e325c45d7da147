/*
 * Holds a card as an id plus number and suit enums built from integer codes.
 */
namespace PokerHelper
{
    public class Card
    {
        public string id;
        public CardNumber number;
        public CardSymbol symbol;

        public Card(string cardId, int inputNumber, int inputSymbol)
        {
            id = cardId;
            // An input of 1 becomes Ace; other codes cast directly, unchecked against the enum.
            if (inputNumber == 1)
            {
                inputNumber = (int)CardNumber.Ace;
            }
            number = (CardNumber)inputNumber;
            symbol = (CardSymbol)inputSymbol;
        }
    }
}
