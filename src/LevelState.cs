/*
 * States a level can be in; Undef is zero, the default value.
 */
namespace Game {

	public enum LevelState {
		Undef,
		MainMenu,
		Playing,
		Win,
		Lose,
		ReviveMenu,
		ShowingInterstitial
	}

}
