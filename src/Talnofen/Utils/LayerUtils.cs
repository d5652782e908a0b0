/*
 * Tests a layer's bit in a mask: layer 3 checks the bit worth 8.
 */
using UnityEngine;

namespace Talnofen.Utils
{
    public static class LayerUtils
    {
        public static bool LayerInMask(int layer, LayerMask mask)
        {
            return (mask.value & (1 << layer)) != 0;
        }
    }
}
