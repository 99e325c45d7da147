/*
 * The start point, end point and arrival callback that AnimEffectEmot.Init consumes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EffectEmotData
{
	public Vector3 currentPosition;
	public Vector3 destinationPosition;
	public Action callback;
}
