/*
 * Fixed Unity layer numbers for actors, effects, Live2D and NGUI.
 */
using UnityEngine;

public static class Layers {
	public static int ACTOR = 8;
	public static int ACTOR2 = 9;
	public static int EFFECT = 10;
	public static int EFFECT_EXHIBITION = 9;
	public static int LIVE2D = 11;
	public static int NGUI = 27;
}
