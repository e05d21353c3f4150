/*
 * Plays Spacejack through SpacejackProcessing with hands fixed in advance. SetUpTable builds a
 * one-station cosmos and resets the game. It then deals two chosen cards to each of the four seats
 * through Hand and leaves the table at the player's first bet. Each test feeds keys to Process and
 * reads SpacejackGameState and GameState for the winner, bets, pot, chits and headline.
 */
using System.Diagnostics;
using System.Threading;
using Startron.Spacejack;
using Xunit;

namespace Startron.Tests
{
    public class SpacejackTests
    {
        /// <summary>
        /// A new game at a station's bar with 100 chits, every seat holding two known cards, at the
        /// player's first bet
        /// </summary>
        private static void SetUpTable(byte[] bottom, byte[] left, byte[] top, byte[] right)
        {
            InitialisationUtil.ResetSettings();
            GameState.screenWidth = 120;
            GameState.screenHeight = 60;
            GameState.midScreenX = 60;
            GameState.midScreenY = 30;
            GeneralDrawUtil.CreateScreen();
            // One slot, holding a station whose name the win headline ends with.
            System system = new System("Testa", 12, 0, 0, 1);
            system.entities[0] = new Entity("Dockside", Constant.ENTITY_STATION, 0, 10, 0);
            GameState.systems = new[] { system };
            GameState.inSystem = 0;
            GameState.inEntity = 0;
            GameState.captainsLogOpen = false;
            GameState.chits = 100;
            // Cleared so the EndsWith check can only pass on a headline set by the round.
            GameState.headline = null;

            MiniGameUtil.ResetSpacejack();
            SpacejackGameState.playerBottomHand = Hand(bottom);
            SpacejackGameState.playerLeftHand = Hand(left);
            SpacejackGameState.playerTopHand = Hand(top);
            SpacejackGameState.playerRightHand = Hand(right);
            SpacejackGameState.playerBottomLastCard = 2;
            SpacejackGameState.playerLeftLastCard = 2;
            SpacejackGameState.playerTopLastCard = 2;
            SpacejackGameState.playerRightLastCard = 2;
            // Eight cards, two for each of four seats, already count as dealt.
            SpacejackGameState.dealCounter = 8;
            SpacejackGameState.mode = 1;
        }

        private static Card[] Hand(byte[] faces)
        {
            Card[] hand = new Card[5];
            for (int i = 0; i < faces.Length; i++)
            {
                hand[i] = new Card(faces[i], false, 60, 28, 60, 28, false);
                // Each card also goes into the shared deck list at lastCard, which then counts up,
                // and its face is marked as in play.
                SpacejackGameState.cards[SpacejackGameState.lastCard++] = hand[i];
                SpacejackGameState.cardsInPlay[faces[i]] = true;
            }
            return hand;
        }

        [Fact]
        public void BestHandWinsThePotAndPaysThePlayer()
        {
            // 21 against 18, 19 and 17: every opponent raises, then calls, then stands
            SetUpTable(new[] { MiniGameConstant.SPADES_ACE, MiniGameConstant.HEARTS_KING },
                new[] { MiniGameConstant.CLUBS_10, MiniGameConstant.CLUBS_8 },
                new[] { MiniGameConstant.DIAMONDS_10, MiniGameConstant.DIAMONDS_9 },
                new[] { MiniGameConstant.HEARTS_10, MiniGameConstant.HEARTS_7 });
            SpacejackProcessing.stake = 10;

            // The player places each bet and stands; the opponents act on the deal ticks
            Stopwatch clock = Stopwatch.StartNew();
            // The loop ends at mode 3 or after 10 seconds, so a stalled round fails the mode check
            // instead of hanging.
            while (SpacejackGameState.mode != 3 && clock.ElapsedMilliseconds < 10000)
            {
                // Keys are sent only when playerBetting is 0; on other frames Process gets no key,
                // and the opponents act alone.
                bool myTurn = SpacejackGameState.playerBetting == 0;
                // Enter places the bet in mode 1, and S stands in mode 2.
                SpacejackProcessing.Process(new Input { enterKey = myTurn && SpacejackGameState.mode == 1, sKey = myTurn && SpacejackGameState.mode == 2 });
                Thread.Sleep(5);
            }

            Assert.Equal(3, SpacejackGameState.mode);
            Assert.Equal(0, SpacejackGameState.playerWon);
            int bet = SpacejackGameState.playerBottomBet;
            // The opponents' raises push the bet above the stake of 10, and all four seats end on
            // the same amount.
            Assert.True(bet > 10);
            Assert.Equal(bet, SpacejackGameState.playerLeftBet);
            Assert.Equal(bet, SpacejackGameState.playerTopBet);
            Assert.Equal(bet, SpacejackGameState.playerRightBet);
            Assert.Equal(4 * bet, SpacejackGameState.pot);
            // The player paid one bet and won a pot of four. With a bet of 20, the chits go 100 -
            // 20 + 80 = 160.
            Assert.Equal(100 - bet + 4 * bet, GameState.chits);
            Assert.EndsWith("Dockside", GameState.headline);
            // By the order Hand fills the deck, cards[2] is the left seat's first card, and at the
            // end it is face up.
            Assert.True(SpacejackGameState.cards[2].shown);

            // p deals a new round
            SpacejackProcessing.Process(new Input { pKey = true });
            // The new round starts at mode 0 with an empty pot.
            Assert.Equal(0, SpacejackGameState.mode);
            Assert.Equal(0, SpacejackGameState.pot);
        }

        [Fact]
        public void FoldLeavesTheLastSeatInTheWinner()
        {
            SetUpTable(new[] { MiniGameConstant.SPADES_ACE, MiniGameConstant.HEARTS_KING },
                new[] { MiniGameConstant.CLUBS_2, MiniGameConstant.CLUBS_3 },
                new[] { MiniGameConstant.DIAMONDS_2, MiniGameConstant.DIAMONDS_3 },
                new[] { MiniGameConstant.HEARTS_2, MiniGameConstant.HEARTS_3 });
            // With left and top folded and right's 6 already in the pot, the player's fold leaves
            // one seat.
            SpacejackGameState.playerLeftFold = true;
            SpacejackGameState.playerTopFold = true;
            SpacejackGameState.playerRightBet = 6;
            SpacejackGameState.lastHighestBet = 6;
            SpacejackGameState.pot = 6;

            // Folding with only the right seat still in ends the round at once: its 5 wins
            // against the player's 21, and the player's chits stay as they were
            SpacejackProcessing.Process(new Input { fKey = true });

            Assert.True(SpacejackGameState.playerBottomFold);
            Assert.Equal(3, SpacejackGameState.mode);
            // Winner 3 is the right seat; in the first test, 0 is the player.
            Assert.Equal(3, SpacejackGameState.playerWon);
            // The player never bet, so folding costs nothing and the pot keeps only right's 6.
            Assert.Equal(100, GameState.chits);
            Assert.Equal(6, SpacejackGameState.pot);

            GeneralDrawUtil.ClearScreenBuffer();
            SpacejackRendering.Draw();
            string folded = GameState.text.GetText("folded");
            for (int i = 0; i < folded.Length; i++)
            {
                // The screen is indexed column first, so the label runs from column 4 along row
                // 39.
                Assert.Equal(folded[i], GeneralDrawUtil.screen[4 + i, 39].Character);
            }
        }
    }
}
