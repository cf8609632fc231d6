/*
 * Serializable value record for a selection screen, holding background, music and button ids.
 */
using System;

[Serializable]
public struct SelectObject
{
	public int id;

	public byte bgId;

	public byte musicId;

	public int[] btns;

	public SelectObject(int id, byte bgId, byte musicId, int[] btns)
	{
		this.id = id;
		this.bgId = bgId;
		this.musicId = musicId;
		this.btns = btns;
	}
}
