// Stand-in for the game's soldier classes (Hurtable, Actor, ActorController, FpsActorController,
// LocalPlayer, DamageInfo). A plain stand-in: fields hold the state the host or a test sets, queries
// answer from that state, commands record what they were told. Patched methods are NoInlining.
using System.Runtime.CompilerServices;
using UnityEngine;

public class Hurtable : MonoBehaviour
{
    public int team;
}

public class Actor : Hurtable
{
    public enum TargetType { Infantry, InfantryGroup, Unarmored, Armored, Air, AirFastMover, Undefined }

    public ActorController controller;
    public Weapon activeWeapon;
    public Weapon[] weapons = new Weapon[0];
    public Seat seat;
    public int actorIndex;
    public bool aiControlled = true, dead, isDeactivated, fallenOver, parachuteDeployed;
    public bool swimming, onLadder;
    public float health = 100f;
    public bool hasMedipack, hasAmmoBox, hasRepairTool, needsResupply;
    public int medipackSlot, ammoBoxSlot;
    public Vector3 velocity;
    /// <summary>The last hand signal given (EmoteHail, EmoteRegroup, EmoteHalt, EmoteMove).</summary>
    public string lastEmote;
    public float highlightedUntil = -1f, highPriorityUntil = -1f;

    public Vector3 Position() { return transform.position; }
    public Vector3 CenterPosition() { return transform.position + Vector3.up; }
    public Vector3 WeaponMuzzlePosition() { return CenterPosition() + transform.forward * 0.5f; }
    public Vector3 Velocity() { return velocity; }
    public bool IsSeated() { return seat != null; }
    public bool IsDriver() { return seat != null && seat.IsDriverSeat(); }
    public bool IsSeatedInVehicle(Vehicle vehicle) { return seat != null && seat.vehicle == vehicle; }
    public bool IsInBurningVehicle() { return seat != null && seat.vehicle != null && seat.vehicle.burning; }
    public bool IsSwimming() { return swimming; }
    public bool IsOnLadder() { return onLadder; }
    public bool HasUnholsteredWeapon() { return activeWeapon != null; }
    public TargetType GetTargetType() { return seat != null && seat.vehicle != null ? seat.vehicle.targetType : TargetType.Infantry; }
    public void Highlight(float duration) { highlightedUntil = Time.time + duration; }
    public bool IsHighlighted() { return Time.time < highlightedUntil; }
    public void MarkHighPriorityTarget(float duration) { highPriorityUntil = Time.time + duration; }
    public bool IsHighPriorityTarget() { return Time.time < highPriorityUntil; }
    /// <summary>
    /// Each emote only records its own name in lastEmote, so no animation plays as it does in the
    /// game.
    /// </summary>
    public void EmoteHail() { lastEmote = "EmoteHail"; }
    public void EmoteRegroup() { lastEmote = "EmoteRegroup"; }
    public void EmoteHalt() { lastEmote = "EmoteHalt"; }
    public void EmoteMove() { lastEmote = "EmoteMove"; }

    /// <summary>
    /// Die only sets dead and zeroes health; the DamageInfo and the silent-kill flag are ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Die(DamageInfo info, bool isSilentKill) { dead = true; health = 0f; }
}

public class ActorController : MonoBehaviour
{
    public Actor actor;
    public bool crouching, proning, sprinting;
    public bool Crouch() { return crouching; }
    public bool Prone() { return proning; }
    public bool IsSprinting() { return sprinting; }
}

public class FpsActorController : ActorController
{
    public bool movementInputEnabled = true;
    public bool unlockCursorRavenscriptOverride;
}

public static class LocalPlayer
{
    public static FpsActorController controller;
}

public struct DamageInfo
{
    public Actor sourceActor;
    public Vector3 point, direction;
    public float healthDamage;
}
