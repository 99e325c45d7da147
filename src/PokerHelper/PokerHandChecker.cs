/*
 * Ranks a poker hand from card id strings. A static table of 52 cards is built once, the ids are
 * turned into cards, and the hole and community cards are merged and sorted by number. The merged
 * list is then scanned for same-number groups, a flush and a straight. A high-card default is
 * overridden first by the best same-number combination and then, where it ranks, by a flush,
 * straight or straight flush. Finally the highlighted cards are padded or trimmed to five, taking
 * the highest remaining cards, and their ids are returned with the combination type.
 */
using System.Collections.Generic;
using PokerHelper;
using UnityEngine;

namespace PokerHelper
{
    public class PokerHandChecker
    {
        /// <summary>
        /// Shared deck of 52 cards filled by Init; every id lookup searches this list.
        /// </summary>
        static List<Card> listAllCards = new List<Card>();
        /// <summary>
        /// Set after the first Init so that later calls leave the deck as it is.
        /// </summary>
        static bool isInitialize = false;

        public static void Init()
        {
            if (!isInitialize)
            {
                listAllCards.Clear();
                int cardIndex = 0;
                // Ids run in symbol-major order, so a card's id is (symbol - 1) * 13 + (number -
                // 1); symbol 2 with number 1 gets id "13".
                for (int symbolIndex = 1; symbolIndex <= 4; symbolIndex++)
                {
                    for (int numberIndex = 1; numberIndex <= 13; numberIndex++)
                    {
                        Card card = new Card(cardIndex.ToString(), numberIndex, symbolIndex);
                        listAllCards.Add(card);
                        cardIndex++;
                    }
                }
                isInitialize = true;
            }
        }

        /// <summary>
        /// Linear search of the deck by id; returns the first match, or the default for Card when
        /// the id is absent or Init has not run.
        /// </summary>
        public static Card GetCardById(string id)
        {
            return listAllCards.Find(x => x.id == id);
        }

        public static PlayerWinnerData GetCardCombinations(List<string> holeCardId, List<string> communityCardId)
        {
            // Builds the deck on first use so the id lookups below can succeed.
            Init();

            PlayerWinnerData winnerData = new PlayerWinnerData();
            List<Card> communityCard = new List<Card>();
            List<Card> playerHand = new List<Card>();

            int communityCardAmount = communityCardId.Count;
            for (int i = 0; i < communityCardAmount; i++)
            {
                Card card = GetCardById(communityCardId[i]);
                communityCard.Add(card);
            }

            int playerHoleCardAmount = holeCardId.Count;
            for (int i = 0; i < playerHoleCardAmount; i++)
            {
                Card card = GetCardById(holeCardId[i]);
                playerHand.Add(card);
            }

            CombinationResult result = CalculateHandStrength(communityCard, playerHand);

            // Only the ids of the highlighted cards are copied out, and the message is left empty.
            int highLightCardAmount = result.comboCards.Count;
            for (int i = 0; i < highLightCardAmount; i++)
            {
                winnerData.comboCards.Add(result.comboCards[i].id);
            }

            winnerData.combinationType = result.combinationType;
            winnerData.comboMessage = string.Empty;

            return winnerData;
        }

        /// <summary>
        /// Order matters: the default high card must exist before the same-number step may replace
        /// it, the pattern step runs after it so a flush or straight can override weaker types, and
        /// padding to five comes last.
        /// </summary>
        static CombinationResult CalculateHandStrength(List<Card> communityCard, List<Card> playerHand)
        {
            List<Card> checkCards = CombineHandAndCommunityCard(playerHand, communityCard);
            // The scans below rely on ascending number order: groups and runs are built lowest
            // first, and the highest card sits at the end.
            SortCards(checkCards);

            List<MatchCardNumber> matches = GetMatchingCard(checkCards);

            MatchCard flush = GetFlushCombination(checkCards);
            MatchCard straight = GetStraightCombination(checkCards);

            CombinationResult result = GenerateDefaultCombinationResult(checkCards);
            GenerateResultByMatchingNumber(result, matches);
            GenerateResultByPattern(result, flush, straight);
            Highlight5StrongestCards(checkCards, result);

            return result;
        }

        /// <summary>
        /// Starting from the highest card, adds cards not yet highlighted until five are held. If
        /// more than five were already held, entries are removed from the front, which for the
        /// ascending flush and straight lists drops the lowest ones. For example, a seven-card
        /// flush loses its two lowest cards, and two pair of 9s and 5s gains the highest card that
        /// is not one of those four.
        /// </summary>
        static void Highlight5StrongestCards(List<Card> checkCards, CombinationResult result)
        {
            int highlightedCount = result.comboCards.Count;
            for (int k = checkCards.Count - 1; k >= 0; k--)
            {
                // The count check runs at the top of the next pass, so when the fifth card is
                // added at index 0 the loop ends without logging.
                if (highlightedCount >= 5)
                {
                    if(highlightedCount > 5)
                    {
                        for (int j = highlightedCount; j > 5; j--)
                        {
                            result.comboCards.RemoveAt(0);
                        }
                    }
                    Debug.Log("Highlighted Card Count: "+highlightedCount);
                    break;
                }
                else
                {
                    // Contains skips cards already in the combination, so a pair's cards are not
                    // added twice.
                    if (!result.comboCards.Contains(checkCards[k]))
                    {
                        result.comboCards.Add(checkCards[k]);
                        highlightedCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the combination type's integer value times 100 plus strNum; each case leaves
        /// strNum at 0, so an enum value of 3 gives 300.
        /// </summary>
        static void CalculateResultStrength(CombinationResult result)
        {
            int strList = (int)result.combinationType * 100;
            int strNum = 0;
            switch (result.combinationType)
            {
                case CardCombination.HighCard:
                    break;
                case CardCombination.Straight:
                    break;
                case CardCombination.Flush:
                    break;
                case CardCombination.OnePair:
                    break;
                case CardCombination.TwoPair:
                    break;
                case CardCombination.ThreeOfAKind:
                    break;
                case CardCombination.FullHouse:
                    break;
                case CardCombination.FourOfAKind:
                    break;
                case CardCombination.StraightFlush:
                case CardCombination.RoyalFlush:
                    break;
            }
            result.stregth = strList + strNum;
        }

        /// <summary>
        /// Groups arrive in ascending number order, so the last entry of each filtered list is the
        /// highest. Four of a kind wins outright. Otherwise two triples, or a triple plus a pair,
        /// give a full house, followed by a lone triple, then the two highest pairs, then a single
        /// pair. With no groups the high-card default is kept.
        /// </summary>
        static void GenerateResultByMatchingNumber(CombinationResult result, List<MatchCardNumber> matches)
        {
            MatchCardNumber match4 = matches.Find(x => x.count == 4);
            if (match4 != null)
            {
                result.combinationType = CardCombination.FourOfAKind;
                result.comboCards.Clear();
                AppendList(result.comboCards, match4.cards);
            }
            else
            {
                List<MatchCardNumber> match3 = matches.FindAll(x => x.count == 3);
                List<MatchCardNumber> match2 = matches.FindAll(x => x.count == 2);

                int match2Amount = match2.Count;
                int match3Amount = match3.Count;
                
                if (match3Amount > 1 || (match3Amount > 0 && match2Amount > 0))
                {
                    result.combinationType = CardCombination.FullHouse;
                    result.comboCards.Clear();
                    // With two triples, the lower triple supplies its first two cards as the pair;
                    // otherwise the highest pair is used. The highest triple is appended after it.
                    AppendList(result.comboCards, match3Amount > 1 ? match3[0].cards.GetRange(0, 2) : match2[match2Amount - 1].cards);
                    AppendList(result.comboCards, match3[match3Amount - 1].cards);
                }
                else
                {
                    if (match3Amount > 0)
                    {
                        result.combinationType = CardCombination.ThreeOfAKind;
                        result.comboCards.Clear();
                        AppendList(result.comboCards, match3[match3Amount - 1].cards);
                    }
                    else
                    {
                        if (match2Amount >= 2)
                        {
                            result.combinationType = CardCombination.TwoPair;
                            result.comboCards.Clear();
                            // Appends the highest pair first: pairs of 3, 5 and 9 give the 9s,
                            // then the 5s.
                            for (int i = match2Amount - 1; i >= match2Amount - 2; i--)
                            {
                                AppendList(result.comboCards, match2[i].cards);
                            }
                        }
                        else
                        {
                            if (match2Amount == 1)
                            {
                                result.combinationType = CardCombination.OnePair;
                                result.comboCards.Clear();
                                AppendList(result.comboCards, match2[0].cards);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides using the type set by the number step, captured before any change. A straight
        /// flush is searched for only inside the flush's cards; when found, it returns at once and
        /// replaces every other result.
        /// </summary>
        static void GenerateResultByPattern(CombinationResult result, MatchCard flush, MatchCard straight)
        {
            CardCombination cardCombination = result.combinationType;
            if (flush != null && straight != null)
            {
                MatchCard straightFlush = GetStraightCombination(flush.cards);
                if (straightFlush != null)
                {
                    int sFCount = straightFlush.cards.Count;
                    result.combinationType = CardCombination.StraightFlush;
                    // The flush cards are ascending, so the last card of the run is its top; a run
                    // ending on Ace marks a royal flush.
                    if (straightFlush.cards[sFCount - 1].number == CardNumber.Ace)
                    {
                        result.combinationType = CardCombination.RoyalFlush;
                    }
                    Debug.Log("Find a straight flush");
                    result.comboCards = straightFlush.cards;
                    return;
                }
            }
            // Compares the enum's integer values: any type at or above FourOfAKind keeps its
            // cards, while anything lower is replaced by a flush or, failing that, by a straight.
            if ((int)cardCombination >= (int)CardCombination.FourOfAKind)
            {
                Debug.Log("No need to check pattern, Already FH or FOK");
            }
            else if (flush != null)
            {
                Debug.Log("Flush is the final");
                result.combinationType = CardCombination.Flush;
                result.comboCards = flush.cards;
            }
            else if (straight != null)
            {
                Debug.Log("Straight is the final");
                result.combinationType = CardCombination.Straight;
                result.comboCards = straight.cards;
            }
        }

        /// <summary>
        /// Picks the last, highest card of the sorted list as the lone highlight; an empty list
        /// makes index -1 throw ArgumentOutOfRangeException.
        /// </summary>
        static CombinationResult GenerateDefaultCombinationResult(List<Card> cards)
        {
            // The collection initializer calls Add on the comboCards list the object already
            // holds.
            CombinationResult result = new CombinationResult
            {
                comboCards = { cards[cards.Count - 1] },
                combinationType = CardCombination.HighCard
            };
            return result;
        }

        /// <summary>
        /// Tries each start index that still leaves five cards and walks forward from it. Equal
        /// numbers are skipped, a number one above the current top extends the run, and any other
        /// gap stops it. The first start that reaches five wins, so the lowest run is returned,
        /// extended as far as it goes. For example, 3 to 9 gives seven cards, later trimmed to 5 to
        /// 9. Fewer than five cards returns null.
        /// </summary>
        static MatchCard GetStraightCombination(List<Card> checkCards)
        {
            MatchCard matchStraight = null;
            int totalCount = checkCards.Count;
            for (int i = 0; i <= totalCount - 5; i++)
            {
                MatchCard match = new MatchCard();
                match.highCard = checkCards[i].number;
                match.cards.Add(checkCards[i]);
                match.count = 1;
                // A run starting at Two may use Ace as its low card. Every Ace is put in front,
                // but the count rises by one only, so a run from Two with two Aces holds A A 2 3 4
                // 5 with count 5.
                if (match.highCard == CardNumber.Two)
                {
                    List<Card> aCard = checkCards.FindAll(x => x.number == CardNumber.Ace);
                    int aCardCount = aCard.Count;
                    if (aCardCount > 0)
                    {
                        match.count++;    
                        for (int j = 0; j < aCardCount; j++)
                        {
                            match.cards.Insert(0,aCard[j]);    
                        }
                    }
                }
                for (int j = i + 1; j < totalCount; j++)
                {
                    if(checkCards[j].number == match.highCard)
                    {
                        continue;
                    }
                    if ((int)checkCards[j].number == (int)match.highCard + 1)
                    {
                        match.count++;
                        match.cards.Add(checkCards[j]);
                        match.highCard = checkCards[j].number;
                    }else
                    {
                        break;
                    }
                }
                if(match.count >= 5)
                {
                    matchStraight = match;
                    Debug.Log("Straight " + match.highCard);
                    break;
                }
            }

            return matchStraight;
        }

        /// <summary>
        /// Takes the first start index whose symbol appears at least five times among it and the
        /// later cards. Those cards are collected in ascending order, with highCard set to the
        /// last. Stopping at count - 5 loses nothing, because a suit with five or more cards has
        /// its lowest card at or before that index.
        /// </summary>
        static MatchCard GetFlushCombination(List<Card> checkCards)
        {
            MatchCard matchFlush = null;

            int totalCount = checkCards.Count;
            for (int i = 0; i <= totalCount - 5; i++)
            {
                MatchCard match = new MatchCard();
                match.highCard = checkCards[i].number;
                match.symbol = checkCards[i].symbol;
                match.cards.Add(checkCards[i]);
                match.count = 1;
                for (int j = i + 1; j < totalCount; j++)
                {
                    if(checkCards[j].symbol == match.symbol)
                    {
                        match.count++;
                        match.cards.Add(checkCards[j]);
                        match.highCard = checkCards[j].number;
                    }
                }
                if(match.count >=5)
                {
                    matchFlush = match;
                    Debug.Log("Flush "+ match.symbol+" >> "+match.highCard);
                    break;
                }
            }

            return matchFlush;
        }

        /// <summary>
        /// Builds one group for each number that occurs more than once. A group is created at the
        /// number's first occurrence and counts that card plus every later card with the same
        /// number. On a sorted list, groups come out in ascending number order.
        /// </summary>
        static List<MatchCardNumber> GetMatchingCard(List<Card> checkCards)
        {
            List<MatchCardNumber> matches = new List<MatchCardNumber>();

            int listAmount = checkCards.Count;

            for (int i = 0; i < listAmount; i++)
            {
                CardNumber checkNumber = checkCards[i].number;
                // A number already grouped is skipped, so its later cards do not form a second,
                // smaller group.
                int matchIndex = matches.FindIndex(x => x.number == checkNumber);

                if (matchIndex < 0)
                {
                    MatchCardNumber newMatch = new MatchCardNumber();
                    newMatch.number = checkNumber;
                    newMatch.count = 1;
                    newMatch.cards.Add(checkCards[i]);

                    for (int j = i + 1; j < listAmount; j++)
                    {
                        if (checkCards[j].number == newMatch.number)
                        {
                            newMatch.count++;
                            newMatch.cards.Add(checkCards[j]);
                        }
                    }
                    // Singles are dropped, so an empty result means there are no pairs.
                    if (newMatch.count > 1)
                    {
                        matches.Add(newMatch);
                        Debug.Log("Find match " + newMatch.number + " = " + newMatch.count + "");
                    }
                }
            }
            return matches;
        }

        /// <summary>
        /// Selection sort by the number's integer value, ascending; cards with equal numbers end up
        /// in no defined suit order.
        /// </summary>
        static void SortCards(List<Card> checkCards)
        {
            int listAmount = checkCards.Count;
            
            
            for (int i = 0; i < listAmount; i++)
            {
                int min = i;
                for (int j = i + 1; j < listAmount; j++)
                {
                    if ((int)checkCards[j].number < (int)checkCards[min].number)
                    {
                        min = j;
                    }
                }
                if (min != i)
                {
                    Card temp = checkCards[i];
                    checkCards[i] = checkCards[min];
                    checkCards[min] = temp;
                }
            }
        }

        /// <summary>
        /// Returns a new list with the hand cards first, leaving both inputs unchanged.
        /// </summary>
        static List<Card> CombineHandAndCommunityCard(List<Card> handCards, List<Card> communityCards)
        {
            List<Card> combinedCards = new List<Card>();
            AppendList(combinedCards, handCards);
            AppendList(combinedCards, communityCards);
            return combinedCards;
        }

        /// <summary>
        /// Logs each card's number and symbol on its own line.
        /// </summary>
        static void PrintCards(List<Card> checkCard)
        {
            string cardString = string.Empty;

            int listAmount = checkCard.Count;
            for (int j = 0; j < listAmount; j++)
            {
                cardString += checkCard[j].number + " " + checkCard[j].symbol + " \n";
            }

            Debug.Log(cardString);
        }

        /// <summary>
        /// Adds every element of additionList to the end of masterList, in order.
        /// </summary>
        static void AppendList<T>(List<T> masterList, List<T> additionList)
        {
            int additionListAmount = additionList.Count;
            for (int i = 0; i < additionListAmount; i++)
            {
                masterList.Add(additionList[i]);
            }
        }
    }
}
