// Stand-in of the in-app billing (store) plug-in: lists the four wrench products with prices and
// answers purchases; every purchase is unpaid unless a test switches `answersPaid` on. Not a real store.
using System;
using System.Collections.Generic;

public sealed class BillingProduct
{
	public string sku;
	public string price;
	public string title;
}

public static class Billing
{
	/// <summary>Whether purchases come back paid; only tests (InternalsVisibleTo) set it.</summary>
	internal static bool answersPaid;

	public static List<BillingProduct> Products
	{
		get
		{
			return new List<BillingProduct>
			{
				new BillingProduct { sku = "wrench001", price = "0.99 USD", title = "20 wrenches" },
				new BillingProduct { sku = "wrench002", price = "1.99 USD", title = "50 wrenches" },
				new BillingProduct { sku = "wrench003", price = "4.99 USD", title = "150 wrenches" },
				new BillingProduct { sku = "wrench004", price = "9.99 USD", title = "500 wrenches" },
			};
		}
	}

	public static void QueryProducts(Action<List<BillingProduct>> onDone)
	{
		if (onDone != null) onDone(Products);
	}

	public static void Purchase(string sku, Action<string, bool> onDone)
	{
		bool known = Products.Exists(p => p.sku == sku);
		bool paid = known && answersPaid;
		StandIn.Engine.Print("[billing] purchase " + sku + ": " + (known ? (paid ? "paid" : "unpaid") : "no such product"));
		if (onDone != null) onDone(sku, paid);
	}
}
