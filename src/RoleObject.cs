/*
 * Display data for one role: ids, a ratio, a start position and a move position.
 */
using UnityEngine;

/// <summary>
/// A class, so BaseObject arrays share these references.
/// </summary>
public class RoleObject
{
	public byte roleId;

	public byte phizId;

	public float ratio;

	public Vector3 rolePos;

	public Vector3 movePos;

	public RoleObject(byte roleId, byte phizId, float ratio, Vector3 rolePos, Vector3 movePos)
	{
		this.roleId = roleId;
		this.phizId = phizId;
		this.ratio = ratio;
		this.rolePos = rolePos;
		this.movePos = movePos;
	}
}
