/*
 * Declares void delegate types for game events, one taking no argument and one taking a single
 * generic argument.
 */
using UnityEngine;

public delegate void AndroidSDKGameEvent();
public delegate void AndroidSDKGameEvent<T>(T obj);
