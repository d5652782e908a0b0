/*
 * Star rewards whose underlying value equals the star count, None being 0.
 */
namespace Game {

	public enum RewardType {
		None,
		OneStar,
		TwoStars,
		ThreeStars
	}

}
