/*
 * Draws the current intro slide, chosen by GameState.introSlide from Resource.introSlides. The
 * slide's mode selects how its images are placed or animated, with GameState.introFrame choosing
 * the animation frame. Every mode then writes the same three centred text lines below the image
 * area.
 */
namespace Startron
{
	class IntroRendering
	{
		public static void Draw()
		{
			// An index past the last slide draws nothing, so the intro simply goes blank once it
			// runs out.
			if (GameState.introSlide < Resource.introSlides.Length)
			{
				IntroSlide introSlide = Resource.introSlides[GameState.introSlide];
				switch (introSlide.mode)
				{
					default:
						// Any mode other than 1, 2 or 3 shows image1 alone, if present. The anchor
						// midScreen - (16, 6) is the image's top-left position.
						if (introSlide.hasImage1)
						{
							ImageDrawUtil.DrawImage(introSlide.image1, GameState.midScreenX - 16, GameState.midScreenY - 6);
						}

						GeneralDrawUtil.DrawCentreText(introSlide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
						GeneralDrawUtil.DrawCentreText(introSlide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
						GeneralDrawUtil.DrawCentreText(introSlide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
						break;
					case 1:
						if (introSlide.hasImage1 && introSlide.hasImage2)
						{
							// Flips between the two images on even and odd frames. If either image
							// is missing, no image is drawn at all.
							ImageDrawUtil.DrawImage(GameState.introFrame % 2 == 0 ? introSlide.image1 : introSlide.image2, GameState.midScreenX - 16, GameState.midScreenY - 6);
						}

						GeneralDrawUtil.DrawCentreText(introSlide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
						GeneralDrawUtil.DrawCentreText(introSlide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
						GeneralDrawUtil.DrawCentreText(introSlide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
						break;
					case 2:
						if (introSlide.hasImage1 && introSlide.hasImage2 && introSlide.hasImage3)
						{
							// Cycles frame by frame: frames 0, 3, 6 show image1; frames 1, 4 show
							// image2; frames 2, 5 show image3.
							switch (GameState.introFrame % 3)
							{
								case 0:
									ImageDrawUtil.DrawImage(introSlide.image1, GameState.midScreenX - 16, GameState.midScreenY - 6);
									break;
								case 1:
									ImageDrawUtil.DrawImage(introSlide.image2, GameState.midScreenX - 16, GameState.midScreenY - 6);
									break;
								case 2:
									ImageDrawUtil.DrawImage(introSlide.image3, GameState.midScreenX - 16, GameState.midScreenY - 6);
									break;
							}
						}

						GeneralDrawUtil.DrawCentreText(introSlide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
						GeneralDrawUtil.DrawCentreText(introSlide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
						GeneralDrawUtil.DrawCentreText(introSlide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
						break;
					case 3:
						// Two images side by side, image1 at midScreenX - 26 and image2 at
						// midScreenX - 6. image2 is drawn first, so image1 wins any overlapping
						// cells.
						if (introSlide.hasImage2)
						{
							ImageDrawUtil.DrawImage(introSlide.image2, GameState.midScreenX - 6, GameState.midScreenY - 6);
						}
						if (introSlide.hasImage1)
						{
							ImageDrawUtil.DrawImage(introSlide.image1, GameState.midScreenX - 26, GameState.midScreenY - 6);
						}

						GeneralDrawUtil.DrawCentreText(introSlide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
						GeneralDrawUtil.DrawCentreText(introSlide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
						GeneralDrawUtil.DrawCentreText(introSlide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
						break;
				}
			}
		}
	}
}
