/*
 * Draws the station screen each frame: a backdrop, then the contents of the room chosen by
 * GameState.room, then a fixed frame of hotkey boxes and status buttons on top, so each later call
 * draws over the earlier ones. Outside and in the database room, Draw3D projects the current map's
 * nodes from the camera position and yaw, culls and queues faces and lines, and has Graphics3DUtil
 * compose and output its buffers. DrawRooms then reuses the node screen positions that Draw3D
 * stored to place the location buttons, so Draw3D must run before those buttons are drawn. The
 * shop rooms share DrawShop, which lists GameState.currentMenu around the current choice.
 */
using System;
using Startron.Draw;

namespace Startron
{
  class StationRendering
  {
    /// <summary>
    /// Star grid twice the screen width, so horizontal panning can wrap around it; it is built
    /// once, when the class is first used. A cell of 0 is empty, 1 draws in colour 15, 2 in colour
    /// 7 and any other nonzero value in colour 8.
    /// </summary>
    private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth * 2, GameState.screenHeight);

    public static void Draw()
    {
      // The backdrop goes first and the UI last, because each call draws over what the earlier
      // ones left.
      SpaceDrawUtil.DrawBackdrop(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());

      DrawRooms();
      DrawGeneralUi();
    }

    public static void DrawBackdrop()
    {
      for(short i = 0; i < GameState.screenWidth * 2; i++)
      {
        for(short j = 0; j < GameState.screenHeight; j++)
        {
          if(stars[i, j] > 0)
          {
            // Yaw pans the stars three columns per unit, and the other camera angle shifts them
            // one row per unit. The loops below wrap the result back into the grid: on a screen 80
            // wide, star column 10 at yaw 5 gives 10 - 15 = -5, which wraps to 155.
            int x = i - (((int)GameState.cam3DAY) * 3);
            int y = j - (((int)GameState.cam3DAX));

            while(x < 0) x += GameState.screenWidth * 2;
            while(x >= GameState.screenWidth * 2) x -= GameState.screenWidth * 2;
            while(y < 0) y += GameState.screenHeight;
            while(y >= GameState.screenHeight) y -= GameState.screenHeight;

            GeneralDrawUtil.DrawCharacter((stars[i, j] == 1) ? (short)15 : (stars[i, j] == 2) ? (short)7 : (short)8, GameState.wipeColour, '.', x, y);
          }
        }
      }
    }

    public static void Draw3D()
    {
      // The buffers are cleared at the start of every call, because the faces below are added to
      // them.
      Graphics3DUtil.ClearBuffers();

      int nodeCount = 0;
      // This first pass stores angleToNode, drawX and drawY on each node, and the face and line
      // passes read those fields, so it must run first. The counter also counts null slots, so
      // lastNode is a slot count, and the first slot is visited even when lastNode is 0.
      foreach(Node3D node in GameState.currentMap.nodes)
      {
        if(node != null)
        {
          // Bearing of the node from the camera in degrees, taken from the X and Z offsets and
          // added to the camera yaw; it is not wrapped here.
          node.angleToNode = GameState.cam3DAY + (Math.Atan2(GameState.cam3DX - node.x, node.z - GameState.cam3DZ) * 180 / Math.PI);

          double sineNode = Math.Sin(node.angleToNode * Math.PI / 180);
          double nodeSize = 1.0 - (sineNode * 0.1);

          // The column follows the sine of the bearing: 0 degrees lands on midScreenX, 90 degrees
          // lands 150 columns left of it and -90 degrees 150 columns right. The same sine gives
          // nodeSize, a height factor between 0.9 and 1.1.
          node.drawX = (int)(GameState.midScreenX - (sineNode * 150));
          // Height falls with the log of ground distance: at distance 1 it is 45, at 10 it is 45 -
          // 25 = 20, and at 100 it is -5, which is clamped to 0 below (all before the nodeSize
          // factor).
          node.drawY = nodeSize * (45 - (25 * Math.Log10(Math.Sqrt((GameState.cam3DX - node.x) * (GameState.cam3DX - node.x) + (GameState.cam3DZ - node.z) * (GameState.cam3DZ - node.z)))));

          if(node.drawY < 0) node.drawY = 0;
        }

        nodeCount++;

        if(nodeCount >= GameState.currentMap.lastNode) break;
      }

      int faceCount = 0;
      foreach(Face3D face in GameState.currentMap.faces)
      {
        if(face != null)
        {
          Node3D nodeA = GameState.currentMap.nodes[face.nodeIndexA];
          Node3D nodeB = GameState.currentMap.nodes[face.nodeIndexB];

          // A face is drawn only when node A projects left of node B, so a face seen from its
          // other side, where the order is reversed, is skipped.
          if(nodeA.drawX < nodeB.drawX)
          {
            double angleA = nodeA.angleToNode;
            double angleB = nodeB.angleToNode;

            // Unwrap the two bearings so that their average is the midpoint of the short arc
            // between them: with A = 350 and B = 10, B becomes 370 and the average is 360 rather
            // than 180.
            if(angleA < angleB - 180) angleA += 360;
            if(angleB < angleA - 180) angleB += 360;

            double angleToFace = ProgramUtil.WrapValue((angleA + angleB) / 2);

            // Keep faces whose midpoint bearing is within 120 degrees of straight ahead, tested
            // both near 0 and near 360 because the value may fall in either range.
            if((angleToFace < 120 && angleToFace > -120) || (angleToFace < (120 + 360) && angleToFace > (360 - 120)))
            {
              // The face is queued under the buffer type its texture names. The y values are the
              // projected heights doubled and set around screenHeight, and the last argument is
              // node A's height relative to the camera, doubled the same way.
              Graphics3DUtil.AddFaceToDepthBuffer(Resource.textures[face.textureIndex].bufferType,
                                              face.textureIndex,
                                              nodeA.drawX,
                                              (int)(GameState.screenHeight - (nodeA.drawY * 2)),
                                              nodeB.drawX,
                                              (int)(GameState.screenHeight + (nodeB.drawY * 2)),
                                              (int)((nodeA.y - GameState.cam3DY) * 2));
            }
          }
        }

        faceCount++;

        if(faceCount >= GameState.currentMap.lastFace) break;
      }

      // Ceilings and floors are drawn after all faces are queued and before the lines and walls.
      Graphics3DUtil.DrawCeilingsAndFloors();

      // Lines are only drawn on maps that have no ceiling.
      if(!GameState.currentMap.drawCeiling)
      {
        int lineCount = 0;
        foreach(Line3D line in GameState.currentMap.lines)
        {
          if(line != null)
          {
            Node3D nodeA = GameState.currentMap.nodes[line.nodeIndexA];
            Node3D nodeB = GameState.currentMap.nodes[line.nodeIndexB];

            double angleA = nodeA.angleToNode;
            double angleB = nodeB.angleToNode;

            if(angleA < angleB - 180) angleA += 360;
            if(angleB < angleA - 180) angleB += 360;

            double angleToLine = ProgramUtil.WrapValue((angleA + angleB) / 2);

            // Lines use a narrower cone than faces, 60 degrees each side. Below, at least one end
            // must also lie within 80 columns beyond either screen edge.
            if((angleToLine < 60 && angleToLine > -60) || ((angleToLine < 60 + 360) && (angleToLine > 360 - 60)))
            {
              if((nodeA.drawX >= -80 && nodeA.drawX < GameState.screenWidth + 80) || (nodeB.drawX >= -80 && nodeB.drawX < GameState.screenWidth + 80))
              {
                double heightA;
                double heightB;

                // Top lines sit at the node's height, and other lines are mirrored to the negative
                // height.
                if(line.top)
                {
                  heightA = nodeA.y;
                  heightB = nodeB.y;
                }
                else
                {
                  heightA = -nodeA.y;
                  heightB = -nodeB.y;
                }

                // Three parallel strokes make each line three columns wide: the light one a column
                // to the left, and dark ones at the node column and one column to the right.
                Graphics3DUtil.DrawLine(line.lightColour,
                                    nodeA.drawX - 1,
                                    (int)(GameState.screenHeight - ((nodeA.drawY + heightA - GameState.cam3DY) * 2)),
                                    nodeB.drawX - 1,
                                    (int)(GameState.screenHeight - ((nodeB.drawY + heightB - GameState.cam3DY) * 2)));

                Graphics3DUtil.DrawLine(line.darkColour,
                                    nodeA.drawX,
                                    (int)(GameState.screenHeight - ((nodeA.drawY + heightA - GameState.cam3DY) * 2)),
                                    nodeB.drawX,
                                    (int)(GameState.screenHeight - ((nodeB.drawY + heightB - GameState.cam3DY) * 2)));

                Graphics3DUtil.DrawLine(line.darkColour,
                                    nodeA.drawX + 1,
                                    (int)(GameState.screenHeight - ((nodeA.drawY + heightA - GameState.cam3DY) * 2)),
                                    nodeB.drawX + 1,
                                    (int)(GameState.screenHeight - ((nodeB.drawY + heightB - GameState.cam3DY) * 2)));
              }
            }
          }

          lineCount++;

          if(lineCount >= GameState.currentMap.lastLine) break;
        }
      }

      // DrawScreenBuffer is called last, after the walls and every other pass above has been drawn
      // into the buffers.
      Graphics3DUtil.DrawWalls();

      Graphics3DUtil.DrawScreenBuffer();
    }

    public static void DrawRooms()
    {
      System system = GameUtil.GetCurrentSystem();
      Entity entity = GameUtil.GetCurrentEntity(system);

      // A pirate port needs at least one of the system's n, s, e or w fields to be -1 or less, and
      // the system type to be 1, 3 or 7. Here it only decides which database text room 0 shows.
      bool isPiratePort = ((system.n <= -1 || system.s <= -1 || system.e <= -1 || system.w <= -1)
                           && (system.type == 1 || system.type == 3 || system.type == 7));

      // Each case draws one room, and any room value not listed falls into the outside view.
      switch(GameState.room)
      {
        case Constant.OUTSIDE:
        default:
        {
          // The 3D pass runs first because the buttons below are placed at the node drawX values
          // it has just computed.
          Draw3D();

          GeneralDrawUtil.DrawButton(entity.name, 1, GameState.midScreenX - 8, 0, 2);

          // Each button appears only while the camera yaw is inside the window facing its
          // location. The database has windows at 0 to 20 and 340 to 360, to cover the wrap at
          // 360, and a third at 160 to 200 on node 44. Most buttons add midScreenX to the node's
          // drawX; the database ones do not.
          if(GameState.cam3DAY >= 0 && GameState.cam3DAY <= 20) GeneralDrawUtil.DrawButton(GameState.text.GetText("database"), 1, GameState.currentMap.nodes[Constant.DATABASE_NODE].drawX, GameState.midScreenY, 1, 'd');

          if(GameState.cam3DAY >= 12 && GameState.cam3DAY <= 42)
          {
            // The same spot holds the addons shop at stations with an even inEntity and the parts
            // shop at odd ones: inEntity 4 shows addons and 5 shows parts.
            if(GameState.inEntity % 2 == 0) GeneralDrawUtil.DrawButton(GameState.text.GetText("addonsShop"), 1, GameState.currentMap.nodes[21].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'a');
            else GeneralDrawUtil.DrawButton(GameState.text.GetText("partsShop"), 1, GameState.currentMap.nodes[21].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'p');
          }
          if(GameState.cam3DAY >= 102 && GameState.cam3DAY <= 132) GeneralDrawUtil.DrawButton(GameState.text.GetText("scrapShop"), 1, GameState.currentMap.nodes[9].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'c');

          if(GameState.cam3DAY >= 160 && GameState.cam3DAY <= 200) GeneralDrawUtil.DrawButton(GameState.text.GetText("database"), 1, GameState.currentMap.nodes[44].drawX, GameState.midScreenY, 1, 'd');

          if(GameState.cam3DAY >= 238 && GameState.cam3DAY <= 270) GeneralDrawUtil.DrawButton(GameState.text.GetText("leave"), 1, GameState.currentMap.nodes[15].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'l');

          if(GameState.cam3DAY >= 282 && GameState.cam3DAY <= 312) GeneralDrawUtil.DrawButton(GameState.text.GetText("bar"), 1, GameState.currentMap.nodes[17].drawX + GameState.midScreenX, GameState.midScreenY, 1, 'b');

          if(GameState.cam3DAY >= 340 && GameState.cam3DAY <= 360) GeneralDrawUtil.DrawButton(GameState.text.GetText("database"), 1, GameState.currentMap.nodes[Constant.DATABASE_NODE].drawX, GameState.midScreenY, 1, 'd');

          break;
        }
        case 6:
        {
          ImageDrawUtil.DrawScene(Resource.scrapScene);

          DrawShop(GameState.text.GetText("scrapShop"));

          break;
        }
        case 1:
        {
          // Stations whose inEntity is divisible by 3 (0, 3, 6 and so on) get the arcade bar with
          // the rock blaster button.
          if(GameState.inEntity % 3 == 0)
          {
            ImageDrawUtil.DrawScene(Resource.barcadeScene);

            GeneralDrawUtil.DrawButton(GameState.text.GetText("rockBlaster"), 1, GameState.screenWidth - 25, GameState.midScreenY - 13, 0, 'a');
          }
          else ImageDrawUtil.DrawScene(Resource.barScene);

          // With no conversation the bar works as a shop with talk and Spacejack hotkeys. During a
          // conversation a dialog replaces them.
          if(GameState.conversation == null)
          {
            DrawShop(GameState.text.GetText("bar"));

            GeneralDrawUtil.DrawText(GameState.text.GetText("talk"), GameState.midScreenX, GameState.midScreenY + 8, 't');

            GeneralDrawUtil.DrawText(GameState.text.GetText("playSpacejack"), GameState.midScreenX - 19, GameState.midScreenY + 8, 'p');
          }
          else
          {
            // The outer box, the text panel and the leave hotkey all extend downward by
            // conversation.lineCount rows, so longer text fits.
            GeneralDrawUtil.DrawBox((short)BoxStyle.blue, 10, 20, 76, 29 + GameState.conversation.lineCount);

            GeneralDrawUtil.DrawText(GameState.text.GetText("randomPatron"), 11, 21);

            GeneralDrawUtil.DrawBox((short)BoxStyle.black, 11, 23, 19, 27);
            GeneralDrawUtil.DrawBox((short)BoxStyle.black, 20, 23, 74, 26 + GameState.conversation.lineCount);

            ImageDrawUtil.DrawCharacterFrame(GameState.conversation.frame, 12, 23);

            GeneralDrawUtil.DrawMultilineText(GameState.conversation.text, 21, 24);
            GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), 11, 27 + GameState.conversation.lineCount, 'l');
          }

          // The headline marquee is drawn in both bar variants, with or without a conversation.
          GeneralDrawUtil.DrawMarquee(GameState.headline, GameState.screenWidth - 33, 7, GameState.screenWidth - 18);

          break;
        }
        case 3:
        {
          ImageDrawUtil.DrawScene(Resource.partsScene);

          DrawShop(GameState.text.GetText("partsShop"));

          break;
        }
        case 4:
        {
          ImageDrawUtil.DrawScene(Resource.addonsScene);

          GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.midScreenX - 40, GameState.midScreenY - 5, GameState.midScreenX + 20, GameState.midScreenY + 8);

          GeneralDrawUtil.DrawText(GameState.text.GetText("addonsShop"), GameState.midScreenX - 39, GameState.midScreenY - 4);
          GeneralDrawUtil.DrawRightText("¢" + GameState.chits, GameState.midScreenX + 18, GameState.midScreenY - 4);

          GeneralDrawUtil.DrawRightText(GameState.text.GetText("buy"), GameState.midScreenX + 18, GameState.midScreenY - 2);

          // The arrow sits on row midScreenY + menuChoice, which matches the five fixed rows below
          // when menuChoice is 0 to 4. Each row's price is read from column 1 of ADDONS_MENU.
          GeneralDrawUtil.DrawText("→", GameState.midScreenX - 19, GameState.midScreenY + GameState.menuChoice);

          GeneralDrawUtil.DrawText(GameState.text.GetText("grabberAddon"), GameState.midScreenX - 18, GameState.midScreenY);
          GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[0, 1], GameState.midScreenX + 18, GameState.midScreenY);

          GeneralDrawUtil.DrawText(GameState.text.GetText("wormHoleAddon"), GameState.midScreenX - 18, GameState.midScreenY + 1);
          GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[1, 1], GameState.midScreenX + 18, GameState.midScreenY + 1);

          GeneralDrawUtil.DrawText(GameState.text.GetText("pinkThrusters"), GameState.midScreenX - 18, GameState.midScreenY + 2);
          GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[2, 1], GameState.midScreenX + 18, GameState.midScreenY + 2);

          GeneralDrawUtil.DrawText(GameState.text.GetText("mintThrusters"), GameState.midScreenX - 18, GameState.midScreenY + 3);
          GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[3, 1], GameState.midScreenX + 18, GameState.midScreenY + 3);

          GeneralDrawUtil.DrawText(GameState.text.GetText("cyanThrusters"), GameState.midScreenX - 18, GameState.midScreenY + 4);
          GeneralDrawUtil.DrawRightText("¢" + Constant.ADDONS_MENU[4, 1], GameState.midScreenX + 18, GameState.midScreenY + 4);

          GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 39, GameState.midScreenY + 6, 'l');

          break;
        }
        case 0:
        {
          // The database is drawn as an overlay on the live 3D view.
          Draw3D();

          GeneralDrawUtil.DrawBox(Constant.WHITE, GameState.midScreenX - 30, GameState.midScreenY - 10, GameState.midScreenX + 30, GameState.midScreenY + 10);

          GeneralDrawUtil.DrawText(GameState.text.GetText("database"), GameState.midScreenX - 29, GameState.midScreenY - 9);

          if(isPiratePort)
          {
            // Shows one page, row GameState.page of the chosen table, with one text line per
            // column. The footer numbers the page as page + 1 out of the row count, so page 0 of a
            // 3-row table shows as 1 out of 3.
            for(int i = 0; i < GameState.text.pirateDatabase.GetLength(1); i++)
            {
              GeneralDrawUtil.DrawText(GameState.text.pirateDatabase[GameState.page, i], GameState.midScreenX - 29, GameState.midScreenY - 7 + i);
            }

            GeneralDrawUtil.DrawRightText(GameState.text.GetText("page") + (GameState.page + 1).ToString() + GameState.text.GetText("of") + GameState.text.pirateDatabase.GetLength(0).ToString(), GameState.midScreenX + 28, GameState.midScreenY + 8);
          }
          else
          {
            for(int i = 0; i < GameState.text.database.GetLength(1); i++)
            {
              GeneralDrawUtil.DrawText(GameState.text.database[GameState.page, i], GameState.midScreenX - 29, GameState.midScreenY - 7 + i);
            }

            GeneralDrawUtil.DrawRightText(GameState.text.GetText("page") + (GameState.page + 1).ToString() + GameState.text.GetText("of") + GameState.text.database.GetLength(0).ToString(), GameState.midScreenX + 28, GameState.midScreenY + 8);
          }

          GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 29, GameState.midScreenY + 8, 'l');

          break;
        }
        case 7:
        {
          RockBlaster.RockBlasterRendering.Draw();

          break;
        }
        case 8:
        {
          ImageDrawUtil.DrawScene(Resource.pirateScene);

          DrawShop(GameState.text.GetText("pirateHideout"));

          break;
        }
        case 9:
        {
          Spacejack.SpacejackRendering.Draw();

          break;
        }
      }
    }

    /// <summary>
    /// Shared shop panel: a header with the title and current chits, then "you", buy and sell
    /// columns right-aligned at +8, +13 and +18 from midScreenX and filled row by row below.
    /// </summary>
    private static void DrawShop(string title)
    {
      GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.midScreenX - 40, GameState.midScreenY - 10, GameState.midScreenX + 20, GameState.midScreenY + 10);

      GeneralDrawUtil.DrawText(title, GameState.midScreenX - 39, GameState.midScreenY - 9);
      GeneralDrawUtil.DrawRightText("¢" + GameState.chits, GameState.midScreenX + 18, GameState.midScreenY - 9);

      GeneralDrawUtil.DrawRightText(GameState.text.GetText("you"), GameState.midScreenX + 8, GameState.midScreenY - 8);
      GeneralDrawUtil.DrawRightText(GameState.text.GetText("buy"), GameState.midScreenX + 13, GameState.midScreenY - 8);
      GeneralDrawUtil.DrawRightText(GameState.text.GetText("sell"), GameState.midScreenX + 18, GameState.midScreenY - 8);

      if(GameState.currentMenu != null)
      {
        // Six rows, two lines apart, run from two before the current choice to three after it,
        // with the choice fixed on midScreenY - 3 next to the arrow. Indexes wrap once, so a menu
        // of 10 at choice 0 lists 8, 9, 0, 1, 2, 3. One wrap step keeps indexes in range only when
        // menuChoice is inside the menu and the menu has at least three rows.
        for(int i = -2; i <= 3; i++)
        {
          int index = GameState.menuChoice + i;

          if(index < 0) index += GameState.currentMenu.GetLength(0);
          if(index >= GameState.currentMenu.GetLength(0)) index -= GameState.currentMenu.GetLength(0);

          // Column 0 of a menu row is the resource id, used for the name, the owned amount and the
          // item image; columns 1 and 2 hold the buy and sell prices.
          GeneralDrawUtil.DrawText(GameState.text.GetResourceName(GameState.currentMenu[index, 0]), GameState.midScreenX - 18, GameState.midScreenY - 3 + (i * 2));
          GeneralDrawUtil.DrawRightText("(x" + InventoryUtil.GetAmount(GameState.inventory, GameState.currentMenu[index, 0]) + ")", GameState.midScreenX + 8, GameState.midScreenY - 3 + (i * 2));
          GeneralDrawUtil.DrawRightText("¢" + GameState.currentMenu[index, 1], GameState.midScreenX + 13, GameState.midScreenY - 3 + (i * 2));
          GeneralDrawUtil.DrawRightText("¢" + GameState.currentMenu[index, 2], GameState.midScreenX + 18, GameState.midScreenY - 3 + (i * 2));
        }

        GeneralDrawUtil.DrawText("→", GameState.midScreenX - 19, GameState.midScreenY - 3);

        GeneralDrawUtil.DrawBox(Constant.BLACK, GameState.midScreenX - 39, GameState.midScreenY - 4, GameState.midScreenX - 21, GameState.midScreenY + 4);

        // Picture of the selected item, drawn inside the black box on the left.
        ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice, 0]], GameState.midScreenX - 38, GameState.midScreenY - 3);
      }

      GeneralDrawUtil.DrawText(GameState.text.GetText("buyHelp"), GameState.midScreenX - 19, GameState.midScreenY + 6);
      GeneralDrawUtil.DrawRightText(GameState.text.GetText("sellHelp"), GameState.midScreenX + 18, GameState.midScreenY + 6);

      GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), GameState.midScreenX - 39, GameState.midScreenY + 8, 'l');
    }

    private static void DrawGeneralUi()
    {
      GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, GameState.screenHeight - 4, 16, GameState.screenHeight);

      // The music hotkey is listed only on Windows.
      if(ProgramUtil.isWindows) GeneralDrawUtil.DrawText(GameState.text.GetText("music"), 1, GameState.screenHeight - 3, 'm');
      GeneralDrawUtil.DrawText(GameState.text.GetText("quit"), 1, GameState.screenHeight - 2, 'q');

      GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, GameState.screenWidth - 16, GameState.screenHeight - 8, GameState.screenWidth, GameState.screenHeight);

      GeneralDrawUtil.DrawText(GameState.text.GetText("log"), GameState.screenWidth - 15, GameState.screenHeight - 7, '`');
      // A ‼ mark follows the transmissions label while flashTransmission is set.
      GeneralDrawUtil.DrawText(GameState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), GameState.screenWidth - 15, GameState.screenHeight - 6, 'r');
      if(GameState.room == Constant.OUTSIDE) GeneralDrawUtil.DrawText(GameState.text.GetText("walk"), GameState.screenWidth - 15, GameState.screenHeight - 2);

      // While the latest transmission is unseen, a button at the top switches between two texts as
      // flashTransmission changes.
      if(GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen) GeneralDrawUtil.DrawButton((GameState.flashTransmission) ? GameState.text.GetText("incomingTransmission") : GameState.text.GetText("incomingTransmissionBlank"), (short)ColourCore.cursor, GameState.midScreenX - 13, -1, 2, 'r');
      if(GameState.message != null) GeneralDrawUtil.DrawButton(GameState.message, (short)ColourCore.good, 18, GameState.screenHeight - 8);
      // Message and warning share one position. The warning is drawn second, so it covers the
      // message when both are set.
      if(GameState.warning != null) GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 18, GameState.screenHeight - 8);
    }
  }
}
