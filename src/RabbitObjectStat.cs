/*
 * Serializable holder for an object's movement speed, jump height and sight value, with properties
 * that read and write those fields directly.
 */
using System;
using UnityEngine;

[Serializable]
public class RabbitObjectStat
{
	public float Speed = 0.0f;
	public float JumpHeight = 0.0f;
	public int Sight = 0;

	public float SpeedValue { get { return Speed; } set { Speed = value; } }
	public float JumpHeightValue { get { return JumpHeight; } set { JumpHeight = value; } }
	public int SightValue { get { return Sight; } set { Sight = value; } }

}
