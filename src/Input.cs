using System;
using System.Collections.Concurrent;

namespace Startron
{
    /// <summary>
    /// Keyboard state: keys are read on their own task and queued, then each frame's Reset moves
    /// them into the key flags, so a key press is seen by exactly one frame
    /// </summary>
    class Input
    {
        public bool aKey, bKey, cKey, dKey, eKey, fKey, gKey, hKey, iKey, jKey, kKey, lKey, mKey, nKey, oKey, pKey, qKey, rKey, sKey, tKey, uKey, vKey, zKey;
        public bool upKey, downKey, leftKey, rightKey, enterKey, escapeKey, spaceKey, backSpaceKey, minusKey, plusKey, graveKey;

        // Keys read since the last Reset
        public readonly ConcurrentQueue<ConsoleKeyInfo> keys = new ConcurrentQueue<ConsoleKeyInfo>();

        // Set when any key at all reached this frame, mapped or not
        private bool anyKey;

        /// <summary>
        /// Reads keys for as long as the program runs; the mode is not used
        /// </summary>
        public void Update(byte mode)
        {
            while (true)
            {
                keys.Enqueue(Console.ReadKey(true));
            }
        }

        /// <summary>
        /// True when any key reached the frame just processed, which locks keys out of the next
        /// frame
        /// </summary>
        public bool GetKeyLock()
        {
            return anyKey;
        }

        /// <summary>
        /// Clears this frame's keys and sets the flags of the keys read since, for the next frame.
        /// While the captain's log is open in play, characters and Backspace edit the typed string instead
        /// </summary>
        public void Reset()
        {
            aKey = bKey = cKey = dKey = eKey = fKey = gKey = hKey = iKey = jKey = kKey = lKey = mKey = nKey = oKey = pKey = qKey = rKey = sKey = tKey = uKey = vKey = zKey = false;
            upKey = downKey = leftKey = rightKey = enterKey = escapeKey = spaceKey = backSpaceKey = minusKey = plusKey = graveKey = false;
            anyKey = false;

            while (keys.TryDequeue(out ConsoleKeyInfo key))
            {
                bool grave = key.KeyChar == '`' || key.KeyChar == '~' || key.KeyChar == '¬';

                if (GameState.captainsLogOpen && GameState.mode == Constant.MODE_PLAY && !grave)
                {
                    string typed = GameState.typedString ?? "";
                    if (key.Key == ConsoleKey.Backspace)
                    {
                        GameState.typedString = typed.Length > 0 ? typed.Substring(0, typed.Length - 1) : typed;
                        continue;
                    }
                    if (key.KeyChar >= ' ')
                    {
                        // The log box holds 47 characters on a line
                        GameState.typedString = typed.Length < 47 ? typed + key.KeyChar : typed;
                        continue;
                    }
                }

                anyKey = true;
                if (grave)
                {
                    graveKey = true;
                }
                else if (key.KeyChar == '-' || key.KeyChar == '_' || key.Key == ConsoleKey.Subtract)
                {
                    minusKey = true;
                }
                else if (key.KeyChar == '+' || key.KeyChar == '=' || key.Key == ConsoleKey.Add)
                {
                    plusKey = true;
                }

                switch (key.Key)
                {
                    case ConsoleKey.A: aKey = true; break;
                    case ConsoleKey.B: bKey = true; break;
                    case ConsoleKey.C: cKey = true; break;
                    case ConsoleKey.D: dKey = true; break;
                    case ConsoleKey.E: eKey = true; break;
                    case ConsoleKey.F: fKey = true; break;
                    case ConsoleKey.G: gKey = true; break;
                    case ConsoleKey.H: hKey = true; break;
                    case ConsoleKey.I: iKey = true; break;
                    case ConsoleKey.J: jKey = true; break;
                    case ConsoleKey.K: kKey = true; break;
                    case ConsoleKey.L: lKey = true; break;
                    case ConsoleKey.M: mKey = true; break;
                    case ConsoleKey.N: nKey = true; break;
                    case ConsoleKey.O: oKey = true; break;
                    case ConsoleKey.P: pKey = true; break;
                    case ConsoleKey.Q: qKey = true; break;
                    case ConsoleKey.R: rKey = true; break;
                    case ConsoleKey.S: sKey = true; break;
                    case ConsoleKey.T: tKey = true; break;
                    case ConsoleKey.U: uKey = true; break;
                    case ConsoleKey.V: vKey = true; break;
                    case ConsoleKey.Z: zKey = true; break;
                    case ConsoleKey.UpArrow: upKey = true; break;
                    case ConsoleKey.DownArrow: downKey = true; break;
                    case ConsoleKey.LeftArrow: leftKey = true; break;
                    case ConsoleKey.RightArrow: rightKey = true; break;
                    case ConsoleKey.Enter: enterKey = true; break;
                    case ConsoleKey.Escape: escapeKey = true; break;
                    case ConsoleKey.Spacebar: spaceKey = true; break;
                    case ConsoleKey.Backspace: backSpaceKey = true; break;
                }
            }
        }
    }
}
