/*
 * Serializable value record for one step, with ids for a choice, the next step, background, music,
 * sound, text and current role, the roles to show, and string keys for a widget, an effect and an
 * event.
 */
using System;
using UnityEngine;

[Serializable]
public struct BaseObject
{
	public int id;

	public int chooseID;

	public int nextId;

	public byte bgId;

	public byte musicId;

	/// <summary>
	/// RoleObject is a class, so copying this struct copies only the array reference, and both
	/// copies share the same role objects.
	/// </summary>
	public RoleObject[] roles;

	public string widget;

	public string effect;

	public byte soundId;

	public int textId;

	public byte curRole;

	public string eventId;

	public BaseObject(int id, int chooseID, int nextId, byte bgId, byte musicId, RoleObject[] roles, string widget, string effect, byte soundId, int textId, byte curRole, string eventId)
	{
		this.id = id;
		this.chooseID = chooseID;
		this.nextId = nextId;
		this.bgId = bgId;
		this.musicId = musicId;
		this.roles = roles;
		this.widget = widget;
		this.effect = effect;
		this.soundId = soundId;
		this.textId = textId;
		this.curRole = curRole;
		this.eventId = eventId;
	}
}
