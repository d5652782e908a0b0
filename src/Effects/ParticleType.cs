/*
 * Names the kinds of particle effect; Confetti is the only one declared.
 */
namespace Game.Effects
{
    public enum ParticleType
    {
        Confetti
    }
}
