/*
 * Shared delegate types and enums used across the game: parameterless and int callbacks, a
 * three-way boolean override, straight and diagonal directions, game status, and platform
 * categories.
 */
using UnityEngine;

public delegate void BaseDelegate ();
public delegate void BaseIntDelegate (int i);
public delegate void OnAnimationComplete ();

public enum ForceBoolean { none, forceTrue, forceFalse }
public enum direction { none, left, right, up, down }
public enum diagDirection { none, leftUp, rightUp, rightDown, leftDown }

public enum GameStatus { pre, inProgress, defeated, victory, restarting, quitting };

public enum PlatformType { PC, Mobile, Unknown };
public enum SubPlatformType { PC, Web, Android, iOS, Unknown };
