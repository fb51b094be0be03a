using System;

using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;
using VoxelBusters.DesignPatterns;

#if NATIVE_PLUGINS
public class BillingManager : SingletonPattern<BillingManager>
{
    private string _ReceiptOrderID = string.Empty;

    private System.Action<bool> m_billingCallback = null;

    private ShopData m_shopData;
    private BillingProduct m_product;

    public void init()
    {
        RequestBillingProducts();
    }

    public void RequestBillingProducts()
    {
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    protected override void OnEnable()
    {
        // Registering for local payment event
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        // Unregistering from local payment event
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    private void OnDidFinishProductsRequest(BillingProduct[] _regProductsList, string _error)
    {
    }

    private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        Debug.Log("Received restore purchases response. Error = " + _error.GetPrintableString() + ".");

        if (_transactions != null)
        {

            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));

            foreach (BillingTransaction _transaction in _transactions)
            {
                Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);

                Debug.Log("Transaction State = " + _transaction.TransactionState.ToString());

                Debug.Log("Verification State = " + _transaction.VerificationState.ToString());

                Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC.ToString());

                Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal.ToString());

                Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);

                Debug.Log("Transaction Receipt = " + (string.IsNullOrEmpty(_transaction.TransactionReceipt) ? "<none>" : "<redacted>"));

                Debug.Log("Error = " + _transaction.Error.GetPrintableString());
            }
        }
    }

    public void BuyItem(BillingProduct _product )
    {
        m_product = _product;
        if (ReferenceEquals(_product, null) == true ||
            NPBinding.Billing.IsProductPurchased(_product.ProductIdentifier) == true)
        {
            if (m_billingCallback != null)
            {
                m_billingCallback.Invoke(false);
            }
        }
        else
        {
            CommonIndicatorManager.Show();
            if (NPBinding.GameServices.IsAvailable() == true)
            {
                if (NPBinding.GameServices.LocalUser.IsAuthenticated == true)
                {
                    NPBinding.Billing.BuyProduct(_product);
                }
                else
                {
                    NPBinding.GameServices.LocalUser.Authenticate(
                        (bool _success, string _error) =>
                        {
                            if (_success)
                            {
                                Debug.Log("Sign-In Successfully");
                                Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());

                                NPBinding.Billing.BuyProduct(_product);
                            }
                            else
                            {
                                Debug.Log("Sign-In Failed with error " + _error);
                            }
                            CommonIndicatorManager.Hide();
                            NPBinding.GameServices.LocalUser.Authenticate(null);
                        });
                }
            }
        }
    }

    
    public void BuyItem( ShopData shopData, System.Action<bool> callback)
    {
        m_shopData = shopData;
        m_billingCallback = callback;
        if (shopData)
        {
            BuyItem(GetProduct(shopData.InappID));
        }
    }

    void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        bool isSuccess = false;

        if (_transaction != null)
        {
            if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS &&
           _transaction.TransactionState == eBillingTransactionState.PURCHASED)
            {
                isSuccess = true;
            }
        }

        if (!isSuccess)
        {
            if (ReferenceEquals(m_billingCallback, null) == false)
            {
                m_billingCallback.Invoke(false);
            }
            CommonIndicatorManager.Hide();
        }
    }

    private void ReceiptDelegate(bool _isSuccest, JSONObject _json)
    {
        if( m_billingCallback != null)
        {
            if (_json != null && _json.Get("success") != null && _json.GetBoolean("success"))
            {
                m_billingCallback.Invoke(true);
            }
            else
            {
                m_billingCallback.Invoke(false);
            }
        }
        CommonIndicatorManager.Hide();
    }

    private void RestorePurchases()
    {
        NPBinding.Billing.RestorePurchases();
    }

    public string GetToken(BillingTransaction result)
    {
        string token = string.Empty;
        if(UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            JSONObject json = new JSONObject(result.RawPurchaseData);
            token = json.GetString("purchaseToken");
        }
        else
        {
            token = result.TransactionReceipt;
        }

        return token;
    }

    public static BillingProduct GetProduct(string productID)
    {
        BillingProduct _product = NPBinding.Billing.GetStoreProduct(productID);

        return _product;
    }
}
#endif
