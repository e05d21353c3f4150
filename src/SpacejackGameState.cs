using Startron.Spacejack;

namespace Startron
{
    /// <summary>
    /// The state of a Spacejack game at the bar-cade. Players 0-3 are bottom (the captain), left,
    /// top and right; a bet of -1 means not bet yet and playerWon 4 means no winner yet.
    /// MiniGameUtil.ResetSpacejack sets every field for a new round.
    /// </summary>
    static class SpacejackGameState
    {
        public static byte mode = 0;

        public static bool playerBottomFold;
        public static bool playerLeftFold;
        public static bool playerTopFold;
        public static bool playerRightFold;

        public static int playerBottomBet = -1;
        public static int playerLeftBet = -1;
        public static int playerTopBet = -1;
        public static int playerRightBet = -1;
        public static int lastHighestBet = 1;
        public static int pot;
        public static int dealCounter;

        public static byte playerBetting;
        public static byte playerWon = 4;

        public static byte lastCard;
        public static byte playerBottomLastCard;
        public static byte playerLeftLastCard;
        public static byte playerTopLastCard;
        public static byte playerRightLastCard;

        public static bool[] cardsInPlay = new bool[MiniGameConstant.CARDS_IN_DECK];
        public static Card[] cards = new Card[MiniGameConstant.CARDS_IN_DECK];
        public static Card[] playerBottomHand = new Card[5];
        public static Card[] playerLeftHand = new Card[5];
        public static Card[] playerTopHand = new Card[5];
        public static Card[] playerRightHand = new Card[5];

        public static byte leftFrame;
        public static byte topFrame;
        public static byte rightFrame;
    }
}
