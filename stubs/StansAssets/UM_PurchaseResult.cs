// Stand-in for Stan's Assets' Ultimate Mobile UM_PurchaseResult (the plug-in can't be had here).

public class UM_PurchaseResult
{
	private readonly string _productId;
	private readonly bool _isSucceeded;

	public UM_PurchaseResult(string productId, bool isSucceeded)
	{
		_productId = productId;
		_isSucceeded = isSucceeded;
	}

	public string ProductId
	{
		get { return _productId; }
	}

	public bool IsSucceeded
	{
		get { return _isSucceeded; }
	}
}
