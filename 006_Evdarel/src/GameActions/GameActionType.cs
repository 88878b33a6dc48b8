/*
 * Flag set of action kinds. Values are powers of two starting at None = 1, so no member is zero,
 * and Amass equals Construct (16). Example: Attack | Expand = 2 + 8 = 10.
 */
using System;

namespace Evdarel.GameActions
{
    [Flags]
    public enum GameActionType
    {
        None         = 1,
        Attack       = 2,
        Defend       = 4,
        Expand       = 8,
        Construct    = 16,
        Amass        = Construct,
        Deconstruct  = 32,
        Cooldown     = 64,
        Research     = 128,
        Negotiate    = 256,
        Stun         = 512,
        Return       = 1024,
        Composite    = 2048,
        Spawn        = 4096
    }
}
