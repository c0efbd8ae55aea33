/*
 * Defines the shop pack ids with their star counts and prices. The constructor maps each pack id
 * to its count in a dictionary.
 */
using System.Collections.Generic;

public class mStoreInventory
{
	//shop
	public Dictionary<string,int> items; 
	
	/// <summary>
	/// Pack 0 maps to a count of zero and has no price constant.
	/// </summary>
	public const string SHOP_PACK_0_ID = "shop_pack_0"; 
	public const int SHOP_PACK_0_COUNT = 0;

	public const string SHOP_PACK_1_ID = "shop_pack_1";
	public const int SHOP_PACK_1_COUNT = 10;
	public const float SHOP_PACK_1_PRICE = 0.99f;
	
	public const string SHOP_PACK_2_ID = "shop_pack_2";
	public const int SHOP_PACK_2_COUNT = 25;
	public const float SHOP_PACK_2_PRICE = 1.99f;

	public const string SHOP_PACK_3_ID = "shop_pack_3";
	public const int SHOP_PACK_3_COUNT = 50;
	public const float SHOP_PACK_3_PRICE = 2.99f;

	public const string SHOP_PACK_4_ID = "shop_pack_4";
	public const int SHOP_PACK_4_COUNT = 100; 
	public const float SHOP_PACK_4_PRICE = 3.99f;
	
	/// <summary>
	/// The currency id is not added to the items dictionary.
	/// </summary>
	public const string SHOP_CURRENCY_ID = "currency_shop";

	public mStoreInventory(){

		// Dictionary.Add throws on a repeated key, so every pack id here must stay distinct.
		items = new Dictionary<string, int>();
		items.Add(SHOP_PACK_0_ID,0);
		items.Add(SHOP_PACK_1_ID,SHOP_PACK_1_COUNT);
		items.Add(SHOP_PACK_2_ID,SHOP_PACK_2_COUNT);
		items.Add(SHOP_PACK_3_ID,SHOP_PACK_3_COUNT);
		items.Add(SHOP_PACK_4_ID,SHOP_PACK_4_COUNT);
	}
}
