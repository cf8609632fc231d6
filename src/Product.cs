/*
 * Serializable value record for a purchasable product, with its price kept as a string.
 */
using System;
using UnityEngine;

[Serializable]
public struct Product
{
	public string id;

	public string payCode;

	public string name;

	public string price;

	public Product(string id, string payCode, string name, string price)
	{
		this.id = id;
		this.payCode = payCode;
		this.name = name;
		this.price = price;
	}
}
