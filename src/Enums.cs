/// <summary>
/// Attack themes: 0-3 the four map themes, POISON the castles' neutral theme that skills also pass.
/// </summary>
public enum eTheme { LIGHT, DARK, WATER, FIRE, POISON, GRAVITY }

/// <summary>
/// Unity layers (build objects are on 8, allied ground units on 9).
/// </summary>
public enum eLayer { BT_ENEMY = 10, PLAYERRANGE = 11, ENEMYRANGE = 12, BOSS = 13, SKILL = 14 }

/// <summary>
/// The turret's splash ids, past the units' splashes 0-9.
/// </summary>
public enum eObject { SPLASH_HIT = 10, SPLASH_BULLET = 11 }

/// <summary>
/// Projectile ids of the allies' thrown attacks.
/// </summary>
public enum eProjectiles { Stone = 0, Dagger = 1, Light = 3 }
