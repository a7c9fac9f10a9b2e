using UnityEngine;

// A head or body armour the player wears (Player.current_Head, current_Body).
public class Armor : Item
{
}
