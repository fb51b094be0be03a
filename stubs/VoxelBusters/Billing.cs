// Stands in for VoxelBusters NativePlugins billing (Billing, BillingProduct, BillingTransaction, BillingSettings): a store that sells nothing.
using System;

namespace VoxelBusters.NativePlugins
{
	public enum eBillingTransactionState
	{
		PURCHASED,
		FAILED
	}

	public enum eBillingTransactionVerificationState
	{
		SUCCESS,
		FAILED
	}

	public class BillingProduct
	{
		public string ProductIdentifier { get; private set; }
		// no store answers here, so no price is known
		public string LocalizedPrice { get; private set; }
	}

	public class BillingTransaction
	{
		public string ProductIdentifier { get; private set; }
		public eBillingTransactionState TransactionState { get; private set; }
		public eBillingTransactionVerificationState VerificationState { get; private set; }
		public DateTime TransactionDateUTC { get; private set; }
		public DateTime TransactionDateLocal { get; private set; }
		public string TransactionIdentifier { get; private set; }
		public string TransactionReceipt { get; private set; }
		public string RawPurchaseData { get; private set; }
		public string Error { get; private set; }

		/// <summary>
		/// TransactionIdentifier, TransactionReceipt and RawPurchaseData are never set, so they
		/// stay null; here only BuyProduct makes one, and always as FAILED.
		/// </summary>
		public BillingTransaction(string _productIdentifier, eBillingTransactionState _state, eBillingTransactionVerificationState _verificationState, string _error)
		{
			ProductIdentifier = _productIdentifier;
			TransactionState = _state;
			VerificationState = _verificationState;
			TransactionDateUTC = DateTime.UtcNow;
			TransactionDateLocal = TransactionDateUTC.ToLocalTime();
			Error = _error;
		}
	}

	public class BillingSettings
	{
		// no product list is configured
		public BillingProduct[] Products { get; private set; } = new BillingProduct[0];
	}

	// Unpaid: the store lists no product, every purchase fails and nothing is restored.
	// Results are raised at once, through the static events.
	public class Billing
	{
		public delegate void RequestForBillingProductsCompletion(BillingProduct[] _regProductsList, string _error);
		public delegate void BuyProductCompletion(BillingTransaction _transaction);
		public delegate void RestorePurchasesCompletion(BillingTransaction[] _transactions, string _error);

		public static event RequestForBillingProductsCompletion DidFinishRequestForBillingProductsEvent;
		public static event BuyProductCompletion DidFinishProductPurchaseEvent;
		public static event RestorePurchasesCompletion DidFinishRestoringPurchasesEvent;

		const string kUnavailable = "billing unavailable";

		public void RequestForBillingProducts(BillingProduct[] _products)
		{
			if (DidFinishRequestForBillingProductsEvent != null)
				DidFinishRequestForBillingProductsEvent(null, kUnavailable);
		}

		// null: the store listed no product
		public BillingProduct GetStoreProduct(string _productIdentifier)
		{
			return null;
		}

		/// <summary>
		/// Always false, because the stub keeps no record of purchases, whereas the plug-in reports
		/// products bought earlier.
		/// </summary>
		public bool IsProductPurchased(string _productIdentifier)
		{
			return false;
		}

		public void BuyProduct(BillingProduct _product)
		{
			if (DidFinishProductPurchaseEvent != null)
				DidFinishProductPurchaseEvent(new BillingTransaction(_product.ProductIdentifier, eBillingTransactionState.FAILED, eBillingTransactionVerificationState.FAILED, kUnavailable));
		}

		public void RestorePurchases()
		{
			if (DidFinishRestoringPurchasesEvent != null)
				DidFinishRestoringPurchasesEvent(null, kUnavailable);
		}
	}
}
