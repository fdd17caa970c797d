/// <summary>
/// Values are indexes into the garage's vehicle lists and names are catalog ids, so keep garage order.
/// </summary>
public enum VehicleID
{
    Roadkill69, Bulldog, Hornet, Viper, Outlaw, Phantom
}

/// <summary>
/// Ten levels a world, in WorldType order.
/// </summary>
public enum LevelID
{
    Level01, Level02, Level03, Level04, Level05, Level06, Level07, Level08, Level09, Level10,
    Level11, Level12, Level13, Level14, Level15, Level16, Level17, Level18, Level19, Level20
}

/// <summary>
/// Each name is the name of the world's scene.
/// </summary>
public enum WorldType
{
    Desert, Snow
}

public enum ItemClass
{
    Vehicle, PowerUp, Prize, IAPItem, CurrencyBundle, LootBox
}

public enum CollectableID
{
    None, Chest, Grim1, Grim2, Grim3
}

public enum TotemType
{
    Red, Green, Blue
}

public enum PowerUpID
{
    Turbo, Shield, Bomb, Invincibility
}

/// <summary>
/// Order matters: statuses at or after COMPLETED count as passed.
/// </summary>
public enum LevelStatus
{
    Locked, Available, COMPLETED, REWARDED, Passed = COMPLETED, Complete = REWARDED
}

public enum CurrencyCode
{
    CO, GR, RM
}

/// <summary>
/// Music first; the others index AudioSystem's SFX sources by value - 1.
/// </summary>
public enum AudioLayer
{
    Music, Gameplay, UI, Vehicle, Environment
}

public enum StatType
{
    Lives
}

public enum PanelState
{
    Active, Inactive
}

public enum PrizeType
{
    CurrencyBundle, PowerUp, Vehicle, Premium
}

public enum PrizeID
{
    LevelCompletePrize, RewardedVideoPrize
}

public enum MarketItemType
{
    Available, TooExpensive, Locked, InInventory
}

public enum LevelEndMode
{
    Return, Replay, Continue
}

public enum IAPItemType
{
    CurrencyBundle, NoAds, LootBox
}

public enum LootBoxID
{
    ChestLootBox, rc_chase_loot_box_01
}

public enum CurrencyBundleID
{
}

public enum GameOverType
{
    Death, Collision, DeadZone
}

public enum LaunchMode
{
    Production, Test
}

/// <summary>
/// Build indexes of the scenes.
/// </summary>
public enum Scenes
{
    Load, Game
}

public enum SceneIndex
{
    Load, Main
}

public enum TagType
{
    DeadZone
}

public enum ColliderMode
{
    All, OnlyTriggers
}

public enum Direction
{
    Left, Right, Up, Down
}

public enum Axis
{
    Horizontal, Vertical
}

public enum TractionType
{
    FWD, RWD, AWD
}

/// <summary>
/// On first: a new player's settings start at the enum default, with music and sound on.
/// </summary>
public enum AudioMode
{
    On, Off
}

public enum CameraMode
{
}

public enum InputMode
{
}

public enum QualityLevel
{
}

public enum UserType
{
    Unregistered
}

public static class Enums
{
    /// <summary>
    /// Physics layers. 8 (collectable), 13 (finish) and 14 are named by number in the code.
    /// </summary>
    public enum CollisionLayer
    {
        Player = 9,
        Enemy = 10,
        PickUp = 12,
        Totem = 11,
        DeadZone = 15,
        DisablingObstacle = 16,
        Projectiles = 17
    }
}
