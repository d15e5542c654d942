/// <summary>
/// Plain value sets with no logic: game, mode and character states, UI animation kinds, a shop
/// bird's flap styles and a shader choice.
/// </summary>
public enum GAME_STATE
{
	IDLE,
	RESULTS
}

public enum MODE_STATE_LEVEL
{
	NEUTRAL,
	IDLE,
	INGAME,
	GAIN_POINTS,
	COMBO,
	DIE
}

public enum CHAR_STATE
{
	IDLE
}

public enum ZJCHAR_STATE
{
	RUN,
	DIE
}

public enum ANIM_TYPE
{
	BOUNCE_SCALE,
	BUTTON_ROTATE_LOOP,
	LOOP_ALPHA_INOUT,
	BUTTON_SCALE_LOOP
}

public enum ShopBirdFlapAnimType
{
	FLIP,
	FLAPPY,
	REVERSEFLIP,
	FLIPPY
}

public enum ShaderEnum
{
	Diffuse,
	Transparent
}
