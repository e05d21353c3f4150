using System;

namespace Startron.RockBlaster
{
    /// <summary>
    /// Rock Blaster, the bar-cade's arcade game: a ship on the bottom row of a box shoots the
    /// rocks falling on it. A shot rock scores and splits in two halves, the smallest break up,
    /// and a rock that reaches the ship ends the game. Mode 0 is the title or game over, mode 1
    /// a game in play.
    /// </summary>
    class RockBlasterProcessing
    {
        public const int MAX_ROCKS = 24;
        public const int MAX_BULLETS = 6;

        public static byte mode = 0;
        public static bool played;
        public static int score;
        public static bool newHighScore;
        public static int shipX;

        public static int[] bulletX = new int[MAX_BULLETS];
        public static int[] bulletY = new int[MAX_BULLETS];
        public static bool[] bulletActive = new bool[MAX_BULLETS];

        public static double[] rockX = new double[MAX_ROCKS];
        public static double[] rockY = new double[MAX_ROCKS];
        private static double[] rockDrift = new double[MAX_ROCKS];
        public static int[] rockRadius = new int[MAX_ROCKS];
        public static int[] rockAngle = new int[MAX_ROCKS];
        private static int[] rockSpin = new int[MAX_ROCKS];
        public static bool[] rockActive = new bool[MAX_ROCKS];

        // Game ticks are 50 ms; a new rock comes when spawnTicks runs out
        private static long lastTick;
        public static int spawnTicks;

        private static Random random = new Random();

        // The play area is 58 by 28 cells centred on the screen, inside a frame; these are its
        // bounds, right and bottom exclusive
        public static int Left() { return GameState.midScreenX - 29; }
        public static int Right() { return GameState.midScreenX + 29; }
        public static int Top() { return GameState.midScreenY - 14; }
        public static int Bottom() { return GameState.midScreenY + 14; }

        /// <summary> The row of the ship, the last of the play area </summary>
        public static int ShipY() { return Bottom() - 1; }

        public static void Process(Input input)
        {
            if (GameState.captainsLogOpen)
            {
                return;
            }

            if (mode == 0)
            {
                if (input.pKey || input.enterKey || input.spaceKey)
                {
                    Start();
                }

                return;
            }

            // Leaving ends the game, so the next visit starts at the title
            if (input.lKey)
            {
                EndGame();
                return;
            }

            if (input.leftKey)
            {
                shipX = Math.Max(Left(), shipX - 2);
            }
            else if (input.rightKey)
            {
                shipX = Math.Min(Right() - 1, shipX + 2);
            }

            if (input.spaceKey)
            {
                Fire();
            }

            long millis = ProgramUtil.GetMillis();

            if (millis >= lastTick + 50)
            {
                lastTick = millis;
                Tick();
            }
        }

        /// <summary> Starts a new game with the ship centred and no rocks </summary>
        public static void Start()
        {
            mode = 1;
            played = true;
            score = 0;
            newHighScore = false;
            shipX = GameState.midScreenX;
            spawnTicks = 0;
            lastTick = 0;

            for (int i = 0; i < MAX_BULLETS; i++)
            {
                bulletActive[i] = false;
            }

            for (int i = 0; i < MAX_ROCKS; i++)
            {
                rockActive[i] = false;
            }
        }

        /// <summary> Ends the game; a score above the high score becomes the high score </summary>
        private static void EndGame()
        {
            mode = 0;

            if (score > GameState.rockBlasterHighScore)
            {
                GameState.rockBlasterHighScore = score;
                newHighScore = true;
            }
        }

        /// <summary> Fires a shot from the nose of the ship, if one is free </summary>
        private static void Fire()
        {
            for (int i = 0; i < MAX_BULLETS; i++)
            {
                if (!bulletActive[i])
                {
                    bulletActive[i] = true;
                    bulletX[i] = shipX;
                    bulletY[i] = ShipY() - 1;
                    return;
                }
            }
        }

        /// <summary> Moves the shots and rocks one step, then hits, losses and new rocks </summary>
        private static void Tick()
        {
            for (int i = 0; i < MAX_BULLETS; i++)
            {
                if (bulletActive[i])
                {
                    bulletY[i]--;

                    if (bulletY[i] < Top())
                    {
                        bulletActive[i] = false;
                    }
                }
            }

            for (int r = 0; r < MAX_ROCKS; r++)
            {
                if (!rockActive[r]) continue;

                rockY[r] += 0.15;
                rockX[r] += rockDrift[r];
                rockAngle[r] = ProgramUtil.WrapValue(rockAngle[r] + rockSpin[r]);

                // Hits: the rock spans its radius across and half of it up and down
                bool hit = false;

                for (int b = 0; b < MAX_BULLETS && !hit; b++)
                {
                    if (bulletActive[b] && Math.Abs(bulletX[b] - (int)rockX[r]) <= rockRadius[r] && Math.Abs(bulletY[b] - (int)rockY[r]) <= rockRadius[r] / 2)
                    {
                        bulletActive[b] = false;
                        hit = true;
                    }
                }

                if (hit)
                {
                    Split(r);
                    continue;
                }

                // A rock that reaches the bottom row ends the game over the ship, or falls away
                if ((int)rockY[r] + rockRadius[r] / 2 >= ShipY())
                {
                    if (Math.Abs(shipX - (int)rockX[r]) <= rockRadius[r])
                    {
                        EndGame();
                        return;
                    }

                    rockActive[r] = false;
                }
                // A rock drifting out at the sides is gone
                else if (rockX[r] + rockRadius[r] < Left() || rockX[r] - rockRadius[r] >= Right())
                {
                    rockActive[r] = false;
                }
            }

            // Rocks come more often as the score grows
            spawnTicks--;

            if (spawnTicks <= 0)
            {
                int radius = random.Next(2, 5);
                AddRock(random.Next(Left(), Right()), Top() - radius / 2, radius, 0);
                spawnTicks = Math.Max(10, 40 - score / 50);
            }
        }

        /// <summary> Scores a shot rock, and splits it into two halves drifting apart </summary>
        public static void Split(int r)
        {
            // Smaller rocks score more
            score += 10 * (5 - rockRadius[r]);
            rockActive[r] = false;

            // The first half may take the rock's own slot, so its values are read first
            double x = rockX[r];
            double y = rockY[r];
            int radius = rockRadius[r] / 2;

            if (radius > 0)
            {
                AddRock(x - 1, y, radius, -0.3);
                AddRock(x + 1, y, radius, 0.3);
            }
        }

        /// <summary> Puts a rock in the first free slot; none when all are taken </summary>
        public static void AddRock(double x, double y, int radius, double drift)
        {
            for (int i = 0; i < MAX_ROCKS; i++)
            {
                if (!rockActive[i])
                {
                    rockActive[i] = true;
                    rockX[i] = x;
                    rockY[i] = y;
                    rockRadius[i] = radius;
                    rockDrift[i] = drift;
                    rockAngle[i] = random.Next(360);
                    rockSpin[i] = random.Next(2) == 0 ? -10 : 10;
                    return;
                }
            }
        }
    }
}
