using System.Collections.Generic;
using System.IO;
using System.Linq;
using CasinoMiniJSON;
using PokerHelper;
using Xunit;

// PokerHandChecker: the combination, the best five cards and the kickers that the showdown shows for a winner.
// Cards are written "Ah", "Td", ...: the tests find their ids in Resources/Data/pokercard.json (the card pictures),
// so the checker's numbering is held against the data file the table draws.
public class PokerHandCheckerTests : GameTest
{
	static readonly Dictionary<char, string> rankNames = new Dictionary<char, string> {
		{'A', "ace"}, {'K', "king"}, {'Q', "queen"}, {'J', "jack"}, {'T', "10"} };
	static readonly Dictionary<char, string> suitNames = new Dictionary<char, string> {
		{'c', "club"}, {'d', "diamond"}, {'h', "heart"}, {'s', "spade"} };
	static readonly Dictionary<char, CardSymbol> suits = new Dictionary<char, CardSymbol> {
		{'c', CardSymbol.Clubs}, {'d', CardSymbol.Diamonds}, {'h', CardSymbol.Hearts}, {'s', CardSymbol.Spades} };

	/// <summary>
	/// '2' gives 2 and 'A' gives 14, so the ace is always high here, also in the wheel row; a
	/// letter outside the string gives 1.
	/// </summary>
	static int Rank(char r) { return "23456789TJQKA".IndexOf(r) + 2; }

	// The card's id in pokercard.json, checked against the checker's own card of that id.
	static string Id(string card)
	{
		// "Ah" becomes card_heart_ace and "9c" becomes card_club_9: T, J, Q, K and A take the
		// names in rankNames, other ranks their digit.
		string image = "card_" + suitNames[card[1]] + "_" + (rankNames.ContainsKey(card[0]) ? rankNames[card[0]] : card[0].ToString());
		string json = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Data", "pokercard.json"));
		// First throws when no entry has that image name, so a mistyped card fails the test rather
		// than taking another id.
		string id = (Json.Deserialize(json) as List<object>).Cast<Dictionary<string, object>>()
			.First(x => (string)x["image_name"] == image)["id"].ToString();
		PokerHandChecker.Init();
		Card checkerCard = PokerHandChecker.GetCardById(id);
		Assert.Equal(Rank(card[0]), (int)checkerCard.number);
		Assert.Equal(suits[card[1]], checkerCard.symbol);
		return id;
	}

	static List<string> Ids(string cards) { return cards.Split(' ').Select(Id).ToList(); }

	/// <summary>
	/// The rows hold the checker's own order. A high card runs high to low, a flush low to high,
	/// and a full house pair before trips. The wheel leads with its ace, a six-high straight beats
	/// the wheel, and the 4h 5h row's flush beats the 6-to-10 straight in the same seven cards.
	/// </summary>
	[Theory]
	[InlineData("Ah 9c", "Kd Qs 7h 4c 2d", CardCombination.HighCard, "Ah Kd Qs 9c 7h")]
	[InlineData("Ah 4c", "Kd Ks 9h 7c 2d", CardCombination.OnePair, "Kd Ks Ah 9h 7c")]
	[InlineData("Ah Ac", "Kd Ks 5h 5c Jd", CardCombination.TwoPair, "Ah Ac Kd Ks Jd")]
	[InlineData("7h 7c", "7d Ks 4h 3c 2d", CardCombination.ThreeOfAKind, "7h 7c 7d Ks 4h")]
	[InlineData("8h 9c", "Td Js Qh Kc 2d", CardCombination.Straight, "9c Td Js Qh Kc")]
	[InlineData("2c 3d", "Ah Kh Qs Jd Tc", CardCombination.Straight, "Tc Jd Qs Kh Ah")]
	[InlineData("Ah 2c", "3d 4s 5h 9c 9d", CardCombination.Straight, "Ah 2c 3d 4s 5h")]
	[InlineData("Ah 2c", "3d 4s 5h 6c Kd", CardCombination.Straight, "2c 3d 4s 5h 6c")]
	[InlineData("Ah 2h", "9h 7h 4h Jh Kc", CardCombination.Flush, "4h 7h 9h Jh Ah")]
	[InlineData("7h 7c", "7d 2h 9h Jh Kh", CardCombination.Flush, "2h 7h 9h Jh Kh")]
	[InlineData("4h 5h", "6s 7h 8h 9c Th", CardCombination.Flush, "4h 5h 7h 8h Th")]
	[InlineData("Kh Kc", "Kd 4h 4c 9h 2h", CardCombination.FullHouse, "4h 4c Kh Kc Kd")]
	[InlineData("Kh Kc", "Kd 4h 4c 9h 9c", CardCombination.FullHouse, "9h 9c Kh Kc Kd")]
	[InlineData("7h 7c", "7d 4s 4h 4c Kd", CardCombination.FullHouse, "4s 4h 7h 7c 7d")]
	[InlineData("9h 9c", "9d 9s Kh Kc 3d", CardCombination.FourOfAKind, "9h 9c 9d 9s Kh")]
	[InlineData("6h 6s", "5h 7h 8h 9h 2c", CardCombination.StraightFlush, "5h 6h 7h 8h 9h")]
	[InlineData("9h Th", "Jh Qh Kh As 2c", CardCombination.StraightFlush, "9h Th Jh Qh Kh")]
	[InlineData("Ah 2h", "3h 4h 5h Kc 9d", CardCombination.StraightFlush, "Ah 2h 3h 4h 5h")]
	[InlineData("Ah Kh", "Qh Jh Th 2c 3d", CardCombination.RoyalFlush, "Th Jh Qh Kh Ah")]
	public void GivesTheCombinationAndTheBestFiveWithKickersInOrder(string hole, string board, CardCombination combination, string best)
	{
		PlayerWinnerData result = PokerHandChecker.GetCardCombinations(Ids(hole), Ids(board));

		Assert.Equal(combination, result.combinationType);
		// Ranks in the order the showdown reads them (made cards first, then kickers high to low), and the very cards.
		Assert.Equal(best.Split(' ').Select(c => Rank(c[0])), result.comboCards.Select(id => (int)PokerHandChecker.GetCardById(id).number));
		// The ranks above say nothing of suits; the sorted ids check the very cards, in any order.
		Assert.Equal(Ids(best).OrderBy(x => x), result.comboCards.OrderBy(x => x));
	}
}
