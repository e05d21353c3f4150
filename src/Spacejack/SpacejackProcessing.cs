using System;

namespace Startron.Spacejack
{
    /// <summary>
    /// Spacejack input and play. Seats are 0 bottom (the player), 1 left, 2 top and 3 right. Modes:
    /// 0 deal, 1 bet, 2 draw, 3 result. The best total not over 21 among the seats still in wins
    /// the pot.
    /// </summary>
    class SpacejackProcessing
    {
        /// <summary>
        /// The bet the player is about to place, chosen with up and down.
        /// </summary>
        public static int stake;

        private static long lastDealTime, lastHorizontalMoveTime, lastVerticalMoveTime;
        private static readonly global::System.Random random = new global::System.Random();

        public static void Process(Input input)
        {
            if(!GameState.captainsLogOpen)
            {
                switch(SpacejackGameState.mode)
                {
                    case 1:
                        if(SpacejackGameState.playerBetting == 0)
                        {
                            ProcessPlayerBet(input);
                        }
                        break;
                    case 2:
                        if(SpacejackGameState.playerBetting == 0)
                        {
                            if(input.hKey)
                            {
                                DealCard(0);
                            }
                            // The player stands on s, or when the hand is full or bust.
                            if(input.sKey || GetCardCount(0) >= 5 || GetBestTotal(SpacejackGameState.playerBottomHand) == 0)
                            {
                                NextDrawer();
                            }
                        }
                        break;
                    case 3:
                        if(input.pKey)
                        {
                            MiniGameUtil.ResetSpacejack();
                        }
                        break;
                }
            }

            long millis = ProgramUtil.GetMillis();
            // The opponents act, and the opening hand is dealt, one step per deal tick.
            if(millis >= lastDealTime + MiniGameConstant.DEAL_TICK)
            {
                switch(SpacejackGameState.mode)
                {
                    case 0:
                        DealCard((byte)(SpacejackGameState.dealCounter % 4));
                        SpacejackGameState.dealCounter++;
                        // Two cards each, then the betting starts with the player.
                        if(SpacejackGameState.dealCounter >= 8)
                        {
                            SpacejackGameState.mode = 1;
                            SpacejackGameState.playerBetting = 0;
                            stake = SpacejackGameState.lastHighestBet;
                        }
                        break;
                    case 1:
                        if(SpacejackGameState.playerBetting != 0)
                        {
                            OpponentBet(SpacejackGameState.playerBetting);
                        }
                        break;
                    case 2:
                        if(SpacejackGameState.playerBetting != 0)
                        {
                            byte seat = SpacejackGameState.playerBetting;
                            int best = GetBestTotal(GetHand(seat));
                            // An opponent draws while under 17, then stands.
                            if(best != 0 && best < 17 && GetCardCount(seat) < 5)
                            {
                                DealCard(seat);
                                MiniGameUtil.Fidget(seat);
                            }
                            else
                            {
                                NextDrawer();
                            }
                        }
                        break;
                }
                lastDealTime = millis;
            }

            // Cards slide toward their places, one column per horizontal tick and one row per
            // vertical tick.
            // A long gap is capped at a screen's width, which is as far as any card travels.
            int stepsX = (int)Math.Min((millis - lastHorizontalMoveTime) / MiniGameConstant.CARD_HORIZONTAL_MOVE_TICK, GameState.screenWidth);
            int stepsY = (int)Math.Min((millis - lastVerticalMoveTime) / MiniGameConstant.CARD_VERTICAL_MOVE_TICK, GameState.screenWidth);
            if(stepsX > 0)
            {
                lastHorizontalMoveTime = millis;
            }
            if(stepsY > 0)
            {
                lastVerticalMoveTime = millis;
            }
            foreach(Card card in SpacejackGameState.cards)
            {
                if(card != null)
                {
                    card.x += Math.Clamp(card.destinationX - card.x, -stepsX, stepsX);
                    card.y += Math.Clamp(card.destinationY - card.y, -stepsY, stepsY);
                }
            }
        }

        /// <summary>
        /// Up and down choose the stake, enter or space places it, and f folds. A bet is the total
        /// put in this round, so a second turn only adds the difference.
        /// </summary>
        private static void ProcessPlayerBet(Input input)
        {
            int paid = Math.Max(SpacejackGameState.playerBottomBet, 0);
            int most = paid + GameState.chits;
            if(input.upKey)
            {
                stake++;
            }
            if(input.downKey)
            {
                stake--;
            }
            stake = Math.Max(SpacejackGameState.lastHighestBet, Math.Min(stake, most));

            if(input.enterKey || input.spaceKey)
            {
                if(most < SpacejackGameState.lastHighestBet)
                {
                    GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                }
                else
                {
                    GameState.chits -= stake - paid;
                    SpacejackGameState.pot += stake - paid;
                    SpacejackGameState.playerBottomBet = stake;
                    SpacejackGameState.lastHighestBet = Math.Max(SpacejackGameState.lastHighestBet, stake);
                    NextBetter();
                }
            }
            else if(input.fKey)
            {
                SetFold(0);
                NextBetter();
            }
        }

        /// <summary>
        /// A strong hand raises on its first turn, a fair one calls, and a weak one sometimes folds.
        /// The opponents' chits are not counted.
        /// </summary>
        private static void OpponentBet(byte seat)
        {
            int best = GetBestTotal(GetHand(seat));
            int bet;
            if(GetBet(seat) == -1 && best >= 17)
            {
                bet = SpacejackGameState.lastHighestBet + random.Next(1, 4);
            }
            else if(best >= 12 || random.Next(3) != 0)
            {
                bet = SpacejackGameState.lastHighestBet;
            }
            else
            {
                SetFold(seat);
                MiniGameUtil.Fidget(seat);
                NextBetter();
                return;
            }
            SpacejackGameState.pot += bet - Math.Max(GetBet(seat), 0);
            SetBet(seat, bet);
            SpacejackGameState.lastHighestBet = Math.Max(SpacejackGameState.lastHighestBet, bet);
            MiniGameUtil.Fidget(seat);
            NextBetter();
        }

        /// <summary>
        /// Passes the bet to the next seat still in that has not matched the highest bet. When all
        /// have, the draw starts; when only one seat is left in, it wins at once.
        /// </summary>
        private static void NextBetter()
        {
            if(SeatsIn() == 1)
            {
                EndRound();
                return;
            }
            for(int i = 1; i <= 4; i++)
            {
                byte seat = (byte)((SpacejackGameState.playerBetting + i) % 4);
                if(!IsFolded(seat) && GetBet(seat) < SpacejackGameState.lastHighestBet)
                {
                    SpacejackGameState.playerBetting = seat;
                    if(seat == 0)
                    {
                        stake = SpacejackGameState.lastHighestBet;
                    }
                    return;
                }
            }
            SpacejackGameState.mode = 2;
            SpacejackGameState.playerBetting = 0;
            if(IsFolded(0))
            {
                NextDrawer();
            }
        }

        /// <summary>
        /// Passes the draw to the next seat still in, in seat order; after the right seat the round
        /// ends.
        /// </summary>
        private static void NextDrawer()
        {
            for(int seat = SpacejackGameState.playerBetting + 1; seat < 4; seat++)
            {
                if(!IsFolded(seat))
                {
                    SpacejackGameState.playerBetting = (byte)seat;
                    return;
                }
            }
            EndRound();
        }

        /// <summary>
        /// Shows every card and names the winner: the highest total not over 21 among the seats
        /// still in, the earlier seat on a tie, or 4 when every seat is bust. A win by the player
        /// pays the pot into chits.
        /// </summary>
        private static void EndRound()
        {
            SpacejackGameState.mode = 3;
            foreach(Card card in SpacejackGameState.cards)
            {
                if(card != null)
                {
                    card.shown = true;
                }
            }
            int best = 0;
            SpacejackGameState.playerWon = 4;
            for(byte seat = 0; seat < 4; seat++)
            {
                int total = GetBestTotal(GetHand(seat));
                if(!IsFolded(seat) && (total > best || SeatsIn() == 1))
                {
                    best = total;
                    SpacejackGameState.playerWon = seat;
                }
            }
            if(SpacejackGameState.playerWon == 0)
            {
                GameState.chits += SpacejackGameState.pot;
                GameState.headline = GameState.text.GetText("eventGamble") + GameUtil.GetCurrentEntity().name;
            }
        }

        /// <summary>
        /// Deals a card from the deck at the table's centre to the seat's next place; only the
        /// player's cards are face up.
        /// </summary>
        private static void DealCard(byte seat)
        {
            byte face;
            do
            {
                face = (byte)random.Next(MiniGameConstant.CARDS_IN_DECK);
            }
            while(SpacejackGameState.cardsInPlay[face]);
            SpacejackGameState.cardsInPlay[face] = true;

            int slot = GetCardCount(seat);
            int destinationX;
            int destinationY;
            switch(seat)
            {
                case 0:
                    destinationX = GameState.midScreenX - 22 + slot * 11;
                    destinationY = GameState.midScreenY + 10;
                    break;
                case 1:
                    destinationX = GameState.midScreenX - 40;
                    destinationY = GameState.midScreenY - 8 + slot * 3;
                    break;
                case 2:
                    destinationX = GameState.midScreenX - 22 + slot * 11;
                    destinationY = GameState.midScreenY - 14;
                    break;
                default:
                    destinationX = GameState.midScreenX + 40;
                    destinationY = GameState.midScreenY - 8 + slot * 3;
                    break;
            }
            Card card = new Card(face, seat == 0, GameState.midScreenX, GameState.midScreenY - 2, destinationX, destinationY, seat == 1 || seat == 3);
            SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
            SpacejackGameState.lastCard++;
            GetHand(seat)[slot] = card;
            switch(seat)
            {
                case 0:
                    SpacejackGameState.playerBottomLastCard++;
                    break;
                case 1:
                    SpacejackGameState.playerLeftLastCard++;
                    break;
                case 2:
                    SpacejackGameState.playerTopLastCard++;
                    break;
                default:
                    SpacejackGameState.playerRightLastCard++;
                    break;
            }
        }

        /// <summary>
        /// The total closest to 21 without going over, counting each ace as 1 or 11; 0 when bust.
        /// </summary>
        public static int GetBestTotal(Card[] hand)
        {
            int[] totals = MiniGameUtil.GetTotalsWithAces(hand);
            if(MiniGameUtil.GetLowestTotal(totals) > 21)
            {
                return 0;
            }
            return MiniGameUtil.GetClosestTotal(Array.FindAll(totals, total => total <= 21), 21);
        }

        private static int SeatsIn()
        {
            int count = 0;
            for(int seat = 0; seat < 4; seat++)
            {
                if(!IsFolded(seat))
                {
                    count++;
                }
            }
            return count;
        }

        public static Card[] GetHand(int seat)
        {
            return seat switch
            {
                0 => SpacejackGameState.playerBottomHand,
                1 => SpacejackGameState.playerLeftHand,
                2 => SpacejackGameState.playerTopHand,
                _ => SpacejackGameState.playerRightHand,
            };
        }

        private static int GetCardCount(int seat)
        {
            return seat switch
            {
                0 => SpacejackGameState.playerBottomLastCard,
                1 => SpacejackGameState.playerLeftLastCard,
                2 => SpacejackGameState.playerTopLastCard,
                _ => SpacejackGameState.playerRightLastCard,
            };
        }

        public static int GetBet(int seat)
        {
            return seat switch
            {
                0 => SpacejackGameState.playerBottomBet,
                1 => SpacejackGameState.playerLeftBet,
                2 => SpacejackGameState.playerTopBet,
                _ => SpacejackGameState.playerRightBet,
            };
        }

        private static void SetBet(int seat, int bet)
        {
            switch(seat)
            {
                case 0:
                    SpacejackGameState.playerBottomBet = bet;
                    break;
                case 1:
                    SpacejackGameState.playerLeftBet = bet;
                    break;
                case 2:
                    SpacejackGameState.playerTopBet = bet;
                    break;
                default:
                    SpacejackGameState.playerRightBet = bet;
                    break;
            }
        }

        public static bool IsFolded(int seat)
        {
            return seat switch
            {
                0 => SpacejackGameState.playerBottomFold,
                1 => SpacejackGameState.playerLeftFold,
                2 => SpacejackGameState.playerTopFold,
                _ => SpacejackGameState.playerRightFold,
            };
        }

        private static void SetFold(int seat)
        {
            switch(seat)
            {
                case 0:
                    SpacejackGameState.playerBottomFold = true;
                    break;
                case 1:
                    SpacejackGameState.playerLeftFold = true;
                    break;
                case 2:
                    SpacejackGameState.playerTopFold = true;
                    break;
                default:
                    SpacejackGameState.playerRightFold = true;
                    break;
            }
        }
    }
}
