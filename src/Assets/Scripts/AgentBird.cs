using System;
using UnityEngine;

/// <summary>
/// Serializable, so Unity can store and edit it inside other components' fields.
/// </summary>
[Serializable]
public class AgentBird
{
	public Sprite imagePortrait;
	public string name;
	public string desc;
	public string agentno;
	public int price;
	public int type;
	public Color color;
	public Color colorTail;
	public ShopBirdFlapAnimType flipAnimType;
	public bool willFlat;
}
