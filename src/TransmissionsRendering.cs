/*
 * Draws the transmissions panel for the entry that GameState.viewingTransmission points at, or an
 * empty panel when there is none; the box grows by the transmission's lineCount. Comms damage, a
 * black hole in the current system, a static frame or a running static timer degrade the output:
 * the portrait flickers between static frames, and the text is randomly garbled again on every
 * call.
 */
using System;

namespace Startron
{
  class TransmissionsRendering
  {
    private static readonly Random random = new Random();

    public static void Draw()
    {
      Transmission transmission = null;

      // An index past the end leaves transmission null, and the empty panel is shown.
      if(GameState.transmissions != null && GameState.viewingTransmission < GameState.transmissions.Count)
        transmission = GameState.transmissions[GameState.viewingTransmission];

      int lineCount = 0;
      if(transmission == null)
      {
        GeneralDrawUtil.DrawBox(Constant.WHITE, 1, 10, 67, 19);

        GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions"), 2, 11);

        GeneralDrawUtil.DrawBox(Constant.BLACK, 2, 13, 10, 17);
        GeneralDrawUtil.DrawBox(Constant.BLACK, 11, 13, 65, 16);

        GeneralDrawUtil.DrawText(GameState.text.GetText("noTransmissions"), 12, 14);
      }
      else
      {
        lineCount = transmission.lineCount;

        GeneralDrawUtil.DrawBox(Constant.WHITE, 1, 10, 67, 19 + lineCount);

        GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions"), 2, 11);

        GeneralDrawUtil.DrawBox(Constant.BLACK, 2, 13, 10, 17);
        GeneralDrawUtil.DrawBox(Constant.BLACK, 11, 13, 65, 16 + lineCount);

        // The portrait shows static when the frame itself is static, comms are damaged, or
        // transmissionStaticUpdate is still later than the current time. GameState.flash switches
        // between the two static frames.
        if(transmission.frame == Constant.EVENT_STATIC || transmission.frame == 25 ||
          AttributeUtil.Contains(GameState.damages, Tile.COMMS) ||
          GameState.transmissionStaticUpdate > ProgramUtil.GetMillis())
        {
          ImageDrawUtil.DrawCharacterFrame(GameState.flash ? Constant.EVENT_STATIC : (byte)25, 3, 13);
        }
        else
        {
          ImageDrawUtil.DrawCharacterFrame(transmission.frame, 3, 13);
        }

        if(AttributeUtil.Contains(GameState.damages, Tile.COMMS) || GameUtil.SystemHasBlackHole(GameState.systems[GameState.inSystem]))
        {
          string text = "";

          string[] lines = transmission.text.Split(("<br/>"));

          foreach(string line in lines)
          {
            for(int i = 0; i < line.Length; i++)
            {
              char c = line[i];

              // Three of the ten outcomes replace the character with a random capital letter,
              // lowercase letter or digit, so about 30% of characters change on each call.
              switch(random.Next(10))
              {
                case 0:
                {
                  text += ((char)('A' + random.Next(26))).ToString();
                  break;
                }
                case 1:
                {
                  text += ((char)('a' + random.Next(26))).ToString();
                  break;
                }
                case 2:
                {
                  text += ((char)('0' + random.Next(10))).ToString();
                  break;
                }
                default:
                {
                  text += c;
                  break;
                }
              }
            }

            // Text is split on <br/> and each line is closed with it again, so the multiline
            // layout is kept.
            text += "<br/>";
          }

          GeneralDrawUtil.DrawMultilineText(text, 12, 14);
        }
        else
        {
          GeneralDrawUtil.DrawMultilineText(transmission.text, 12, 14);
        }
      }

      // The counter and scroll hint sit just below the text box, moved down by lineCount.
      if(GameState.transmissions.Count > 0)
      {
        GeneralDrawUtil.DrawText((GameState.viewingTransmission + 1) + GameState.text.GetText("of") + GameState.transmissions.Count, 11, 17 + lineCount);
        GeneralDrawUtil.DrawRightText(GameState.text.GetText("scrollTransmissions"), 65, 17 + lineCount);
      }
    }
  }
}
