using System;
using LitJson;

/// <summary>
/// Reads the store signature out of a purchase receipt in the form
/// {"Store":..,"TransactionID":..,"Payload":"{\"json\":..,\"signature\":..}"}. Any other receipt
/// leaves the signature empty.
/// </summary>
public class GooglePurchaseData
{
    public string inAppDataSignature = string.Empty;

    public GooglePurchaseData(string _receipt)
    {
        try
        {
            JsonData _data = JsonMapper.ToObject(_receipt);
            JsonData _payload = JsonMapper.ToObject((string)_data["Payload"]);

            inAppDataSignature = (string)_payload["signature"];
        }
        catch (Exception)
        {
            inAppDataSignature = string.Empty;
        }
    }
}
