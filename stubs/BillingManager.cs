// Stand-in for the in-app billing plugin's BillingManager: every purchase answers unpaid and changes nothing.
using UnityEngine;

public class BillingManager
{
    static BillingManager s_instance;

    public static BillingManager Instance
    {
        get { return s_instance ?? (s_instance = new BillingManager()); }
    }

    public void Purchase(string id)
    {
        Debug.Log("BillingManager: the purchase of " + id + " was not paid");
    }
}
