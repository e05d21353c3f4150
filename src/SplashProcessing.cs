namespace Startron {
	/// <summary>
	/// Credits splash: two banners slide left, then the game moves on to the menu or to mode 2 when no
	/// cosmos exists.
	/// </summary>
	class SplashProcessing {

		static long lastMoveTime;

		public static void Process(Input input, Beeper beeper) {
			// Any key sets keyLock here, which skips the splash.
			if(GameState.keyLock) {
				GameState.mode = Constant.MODE_MENU;
			}

			long millis = ProgramUtil.GetMillis();
			if(millis >= lastMoveTime + 30) {
				GameState.menuStarsX++;
				// Banner 2 is held at mid-screen while banner 1 moves 4 columns per tick; banner 2
				// then moves 32 per tick.
				if(GameState.creditsSplashPosition1 > -GameState.midScreenX) {
					GameState.creditsSplashPosition2 = GameState.midScreenX;
					GameState.creditsSplashPosition1 -= 4;
				}
				else if(GameState.creditsSplashPosition1 < -GameState.midScreenX) {
					if(GameState.creditsSplashPosition2 > -GameState.midScreenX) {
						GameState.creditsSplashPosition2 -= 32;
					}
					else {
						ReadUtil.CheckForCosmos(GameState.cosmosName);
						if(GameState.cosmosExists) {
							GameState.mode = Constant.MODE_MENU;
						}
						else {
							GameState.mode = 2;
						}
					}
				}
				lastMoveTime = millis;
			}

		}
	}
}
