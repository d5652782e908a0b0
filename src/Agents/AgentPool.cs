/*
 * A pool of Agent behaviours that AgentManager draws balls from and returns them to.
 */
using UnityEngine;
using Talnofen.Utils;

namespace Game.Agents
{
    public class AgentPool : BehaviourPool<Agent>
    {
    }
}
