/*
 * Purchase kinds the publishing SDK distinguishes, each with a fixed numeric code.
 */
namespace PublishingSDK
{
	public enum PurchaseAction
	{
		NEW_PURCHASE    		= 124735,
		RESTORE         		= 124736,
		SUBSCRIBE       		= 240959,
		REDEEM          		= 243271,
		RENEW_SUBSCRIPTION      = 247246
	}
}
