/*
 * A food asset, creatable from the editor menu, that adds a power-up kind, a duration and an
 * active flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PowerUp", menuName = "ScriptableObjects/PowerUp")]
public class PowerUp : Food
{
    public enum PowerUpType
    {
        None,
        Life,
        Points10,
        InstaExplode
    }

    public PowerUpType type;
    public float duration;

    public bool isActive = false;
}
