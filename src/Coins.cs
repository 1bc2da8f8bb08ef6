/*
 * Plain serializable holder for three currency counts: gems, gold and tokens.
 */
using System;

[Serializable]
public class Coins {
    public int gems;
    public int gold;
    public int tokens;
}
