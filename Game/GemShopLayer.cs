/*
 * A gem shop screen that adds only an empty Start to ShopLayer.
 */
using UnityEngine;

public class GemShopLayer : ShopLayer {

	private void Start()
	{
		
	}
}
