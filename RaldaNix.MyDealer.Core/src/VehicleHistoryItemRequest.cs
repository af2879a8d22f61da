/*
 * A request that sends one vehicle identifier under the key "vin".
 */
namespace RaldaNix.MyDealer.Core
{	
	public class VehicleHistoryItemRequest: BaseRequest
	{
		[RequestKey("vin")]
		public string Vin { get; set; }

		public VehicleHistoryItemRequest(string vin)
		{
            Vin = vin;
		}
	}
}
