/*
 * Serializable value record that holds one constellation's text fields next to a byte id, with
 * every descriptive value, including the lucky number, kept as a string.
 */
using System;

[Serializable]
public struct ConstellationObject
{
	/// <summary>
	/// A byte, so ids can only range from 0 to 255.
	/// </summary>
	public byte id;

	public string name;

	public string birth;

	public string desc;

	public string keyword;

	public string summary;

	public string feature;

	public string color;

	public string jewelry;

	public string property;

	/// <summary>
	/// Kept as text, so any number it holds must be parsed before arithmetic.
	/// </summary>
	public string luckyNum;

	public string country;

	public ConstellationObject(byte id, string name, string birth, string desc, string keyword, string summary, string feature, string color, string jewelry, string property, string luckyNum, string country)
	{
		this.id = id;
		this.name = name;
		this.birth = birth;
		this.desc = desc;
		this.keyword = keyword;
		this.summary = summary;
		this.feature = feature;
		this.color = color;
		this.jewelry = jewelry;
		this.property = property;
		this.luckyNum = luckyNum;
		this.country = country;
	}
}
