using Startron.Draw;

namespace Startron.Spacejack
{
    /// <summary>
    /// Draws the Spacejack table: the deck, the cards, the three opponents' portraits, each seat's
    /// bet, the pot, the winner and the keys of the moment.
    /// </summary>
    class SpacejackRendering
    {
        public static void Draw()
        {
            int midX = GameState.midScreenX;
            int midY = GameState.midScreenY;

            GeneralDrawUtil.DrawBox(2, midX - 58, midY - 20, midX + 58, midY + 16);
            GeneralDrawUtil.DrawText(GameState.text.GetText("spacejack"), midX - 57, midY - 19);

            // The deck, then the cards in deal order, so later cards lie over earlier ones.
            MiniGameDrawUtil.DrawPlayingCardBack(midX, midY - 2, false);
            for(int i = 0; i < SpacejackGameState.lastCard; i++)
            {
                Card card = SpacejackGameState.cards[i];
                if(card.shown)
                {
                    MiniGameDrawUtil.DrawPlayingCardFront(card.face, card.x, card.y, card.sideways);
                }
                else
                {
                    MiniGameDrawUtil.DrawPlayingCardBack(card.x, card.y, card.sideways);
                }
            }

            // The opponents: portrait, bet or fold and, once the round is over, their total.
            GeneralDrawUtil.DrawBox((short)BoxStyle.black, midX - 57, midY - 8, midX - 49, midY - 4);
            ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.leftFrame, midX - 56, midY - 8);
            DrawSeat(1, midX - 56, midY - 3);
            GeneralDrawUtil.DrawBox((short)BoxStyle.black, midX - 37, midY - 17, midX - 29, midY - 13);
            ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.topFrame, midX - 36, midY - 17);
            DrawSeat(2, midX - 36, midY - 12);
            GeneralDrawUtil.DrawBox((short)BoxStyle.black, midX + 48, midY - 8, midX + 56, midY - 4);
            ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.rightFrame, midX + 49, midY - 8);
            DrawSeat(3, midX + 49, midY - 3);

            // The player: chits, then bet and total.
            GeneralDrawUtil.DrawText(GameState.text.GetText("you"), midX - 56, midY + 7);
            GeneralDrawUtil.DrawText("¢" + GameState.chits, midX - 56, midY + 8);
            DrawSeat(0, midX - 56, midY + 9);

            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("pot") + " ¢" + SpacejackGameState.pot, midX, midY + 2);

            // The keys of the moment.
            if(SpacejackGameState.mode == 1 && SpacejackGameState.playerBetting == 0)
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("bet") + " ¢" + SpacejackProcessing.stake + " ↑↓", midX + 30, midY + 7);
                GeneralDrawUtil.DrawText(GameState.text.GetText("placeBet"), midX + 30, midY + 8);
                GeneralDrawUtil.DrawText(GameState.text.GetText("fold"), midX + 30, midY + 9, 'f');
            }
            if(SpacejackGameState.mode == 2 && SpacejackGameState.playerBetting == 0)
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("hit"), midX + 30, midY + 7, 'h');
                GeneralDrawUtil.DrawText(GameState.text.GetText("stand"), midX + 30, midY + 8, 's');
            }
            if(SpacejackGameState.mode == 3)
            {
                string result;
                short colour;
                if(SpacejackGameState.playerWon == 0)
                {
                    result = GameState.text.GetText("youWin");
                    colour = (short)ColourCore.good;
                }
                else if(SpacejackGameState.playerWon < 4)
                {
                    result = GameState.text.GetText("opponentWins");
                    colour = (short)ColourCore.warning;
                }
                else
                {
                    result = GameState.text.GetText("noWinner");
                    colour = (short)ColourCore.warning;
                }
                GeneralDrawUtil.DrawButton(result, colour, midX - result.Length / 2 - 2, midY + 3);
                GeneralDrawUtil.DrawText(GameState.text.GetText("playSpacejack"), midX + 30, midY + 7, 'p');
            }
            GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), midX + 30, midY + 13, 'l');
        }

        /// <summary>
        /// A seat's bet ("?" before it bets) or fold, marked with ► on its turn or when it won, and
        /// its total below: always for the player, and for the others once the round is over.
        /// </summary>
        private static void DrawSeat(byte seat, int x, int y)
        {
            int bet = SpacejackProcessing.GetBet(seat);
            if(SpacejackProcessing.IsFolded(seat))
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("folded"), x, y);
            }
            else
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("bet") + " " + (bet == -1 ? "?" : "¢" + bet), x, y);
            }
            // The marker points at the seat whose turn it is, or at the winner once the round is over.
            if(((SpacejackGameState.mode == 1 || SpacejackGameState.mode == 2) && SpacejackGameState.playerBetting == seat)
                || (SpacejackGameState.mode == 3 && SpacejackGameState.playerWon == seat))
            {
                GeneralDrawUtil.DrawCharacter((short)ColourCore.highlight, '►', x - 1, y);
            }
            if((seat == 0 || SpacejackGameState.mode == 3) && SpacejackProcessing.GetHand(seat)[0] != null)
            {
                int total = SpacejackProcessing.GetBestTotal(SpacejackProcessing.GetHand(seat));
                GeneralDrawUtil.DrawText(total == 0 ? GameState.text.GetText("bust") : GameState.text.GetText("total") + " " + total, x, y + 1);
            }
        }
    }
}
