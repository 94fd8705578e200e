/*
 * Calls HellpodDrop.Abort for the set player whenever this component is disabled or destroyed.
 */
using MultiverseCards.Core;

namespace MultiverseCards.Kits
{
    public class HellpodEffect : Technique
    {
        private void OnDisable()
        {
            if (player != null) HellpodDrop.Abort(player);
        }

        private void OnDestroy()
        {
            if (player != null) HellpodDrop.Abort(player);
        }
    }
}
