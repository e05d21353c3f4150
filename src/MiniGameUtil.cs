/*
 * Holds the card arithmetic and reset logic for Spacejack, all working on the shared static fields
 * of SpacejackGameState. ResetSpacejack returns that state to its starting values and then calls
 * Fidget for seats 1 to 3. Scoring a hand takes two steps: GetTotalsWithAces lists every total the
 * ace choices can give, and GetClosestTotal or GetLowestTotal picks one of them.
 */
using System;
using Startron.Spacejack;

namespace Startron
{
    class MiniGameUtil
    {
        /// <summary>
        /// Ranks above 10 count as 10 and an ace as 1. For example, CLUBS_QUEEN (37) gives 37 % 13
        /// + 1 = 12, which is capped to 10.
        /// </summary>
        public static byte GetCardValue(byte card)
        {
            int rank = card % (MiniGameConstant.CARDS_IN_DECK / 4) + 1;
            return (byte)(rank > 10 ? 10 : rank);
        }

        public static void ResetSpacejack()
        {
            SpacejackGameState.mode = 0;
            SpacejackGameState.dealCounter = 0;
            SpacejackGameState.pot = 0;
			
            SpacejackGameState.playerBottomFold = false;
            SpacejackGameState.playerLeftFold = false;
            SpacejackGameState.playerTopFold = false;
            SpacejackGameState.playerRightFold = false;

            // Bets start at -1 while lastHighestBet starts at 1. All card arrays are replaced by
            // new ones full of nulls, which GetTotal skips.
            SpacejackGameState.playerBottomBet = -1;
            SpacejackGameState.playerLeftBet = -1;
            SpacejackGameState.playerTopBet = -1;
            SpacejackGameState.playerRightBet = -1;
            SpacejackGameState.lastHighestBet = 1;

            SpacejackGameState.lastCard = 0;
            SpacejackGameState.playerBottomLastCard = 0;
            SpacejackGameState.playerLeftLastCard = 0;
            SpacejackGameState.playerTopLastCard = 0;
            SpacejackGameState.playerRightLastCard = 0;
            SpacejackGameState.cardsInPlay = new bool[MiniGameConstant.CARDS_IN_DECK];
            SpacejackGameState.cards = new Card[MiniGameConstant.CARDS_IN_DECK];
			
            SpacejackGameState.playerBottomHand = new Card[5];
            SpacejackGameState.playerLeftHand = new Card[5];
            SpacejackGameState.playerTopHand = new Card[5];
            SpacejackGameState.playerRightHand = new Card[5];
            SpacejackGameState.playerBetting = 0;
            SpacejackGameState.playerWon = 4;
            Fidget(1);
            Fidget(2);
            Fidget(3);
        }

        public static void Fidget(byte player)
        {
            // Player 1 sets leftFrame, player 2 sets topFrame and player 3 sets rightFrame, each
            // with its own GetRandomFrame argument; any other number changes nothing.
            switch(player)
            {
                case 1:
                    SpacejackGameState.leftFrame = GameUtil.GetRandomFrame(1);
                    break;
                case 2:
                    SpacejackGameState.topFrame = GameUtil.GetRandomFrame(4);
                    break;
                case 3:
                    SpacejackGameState.rightFrame = GameUtil.GetRandomFrame(2);
                    break;
            }
        }

        public static int[] GetTotalsWithAces(Card[] hand)
        {
            // Bit n of i, for n from 0 to 3, makes the ace of hearts, diamonds, clubs or spades
            // count as 1 when set and 11 when clear. Example: the ace of hearts with a king gives
            // 21 at i = 0 and 11 at i = 1. If the hand has no aces, all 16 entries are equal.
            int[] totals = new int[16];
            for(int i = 0; i < 16; i++)
            {
                totals[i] = GetTotal(hand, (i & 1) == 0, (i & 2) == 0, (i & 4) == 0, (i & 8) == 0);
            }
            return totals;
        }

        private static int GetTotal(Card[] hand, bool heartsAceHigh, bool diamondsAceHigh, bool clubsAceHigh, bool spadesAceHigh)
        {
            int total = 0;
            foreach(Card card in hand)
            {
                if(card != null)
                {
                    if((heartsAceHigh && card.face == MiniGameConstant.HEARTS_ACE) || (diamondsAceHigh && card.face == MiniGameConstant.DIAMONDS_ACE)
                        || (clubsAceHigh && card.face == MiniGameConstant.CLUBS_ACE) || (spadesAceHigh && card.face == MiniGameConstant.SPADES_ACE))
                    {
                        total += 11;
                    }
                    else
                    {
                        total += GetCardValue(card.face);
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Compares by absolute distance, so a total over the goal can win. Ties keep the first
        /// total seen, so totals {20, 22} with goal 21 give 20. An empty array returns 0.
        /// </summary>
        public static int GetClosestTotal(int[] totals, int goal)
        {
            int closest = 0;
            int dist = int.MaxValue;
            foreach(int total in totals)
            {
                int newDist = Math.Abs(total - goal);
                if(newDist < dist)
                {
                    closest = total;
                    dist = newDist;
                }
            }
            return closest;
        }

        public static int GetLowestTotal(int[] totals)
        {
            // An empty array returns int.MaxValue.
            int lowest = int.MaxValue;
            foreach(int total in totals)
            {
                if(total < lowest)
                {
                    lowest = total;
                }
            }
            return lowest;
        }
    }
}
