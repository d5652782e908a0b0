/*
 * A pool of ForceController behaviours, from which ForceManager draws one per live ball.
 */
using Talnofen.Utils;

namespace Game.Agents.Forces
{
    public class ForceControllerPool : BehaviourPool<ForceController>
    {
    }
}
